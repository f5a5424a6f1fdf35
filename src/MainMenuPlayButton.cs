using UnityEngine;
using System.Collections;

public class MainMenuPlayButton : MonoBehaviour {

	public MainMenuLoading camera2Pivot;
	public SoundManager soundManager;
	public Animation outroBeam;
	public Animation outroFarmer;
	public Animation outroLogo;
	public ParticleSystem particles;
	public ParticleSystem beamParticles;
	public GameObject menuPivot;
	public iTween.EaseType easeType;
	public BlurEffect cameraBlur;
	bool clicked;
	
	void Awake(){
		camera2Pivot.gameObject.SetActiveRecursively(false);
	}
	
	void OnClick () {
		if(clicked) return;
		clicked = true;
		StartCoroutine(DelayClick());
		
	}
	
	IEnumerator DelayClick () {
		//fade out music
		soundManager.FadeOutMusic(0.7f);
		//turn off the particle beam
		beamParticles.Stop();
		//play the outro anims
		outroBeam.Play("menu_beam_outro");
		outroFarmer.Play("outro_farmer_grp");
		outroLogo.Play("outro_logo");
		//activate the flinging particles
		particles.Play();
		//log game start from menu
		UFOFlurry.logEvent("startGameMenu",false);
		//play the invitation sound
		yield return new WaitForSeconds(0.5f);
		audio.Play();
		
		camera2Pivot.gameObject.SetActiveRecursively(true);
		camera2Pivot.SetNewTip();
		//rotate the camera
		iTween.RotateTo(camera2Pivot.gameObject, iTween.Hash(
			"rotation", new Vector3(0f,0f,0f),
			"time", 0.45f,
			"easetype", easeType.ToString()
		));
	
		yield return new WaitForSeconds(0.5f);
		yield return 1;

		Application.LoadLevel("Level");
	}
}
