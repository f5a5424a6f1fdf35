/*
 * HeartBeat shows the full heart and punches its scale. When the punch ends, HideFullHeart shows
 * an outline heart if the beat was a crash, or the plain empty heart otherwise.
 */
using UnityEngine;

public class InGameHeart : MonoBehaviour {
	private const string onCompleteFunction = "HideFullHeart";
	
	public GameObject fullHeart;
	public GameObject emptyHeart;
	public GameObject emptyOutlineHeart;
	
	private bool crashed;
	private float duration = 0.6f;
	private Vector3 punchScale = new Vector3(0.6f, 0.6f, 0.6f);
	
	void Awake() {
		fullHeart.active = false;
		emptyOutlineHeart.active = false;
		crashed = false;
	}
	
	public void HeartBeat(bool crash) {
		fullHeart.active = true;
		emptyHeart.active = false;
		// Stored so HideFullHeart, called later by iTween, knows which empty form to show.
		crashed = crash;
		
		iTween.PunchScale(gameObject,iTween.Hash("amount",punchScale,"time",duration,"oncompletetarget", gameObject, "oncomplete",onCompleteFunction));
	}
	
	public void HideFullHeart() {
		fullHeart.active = false;
		if(crashed) {
			emptyOutlineHeart.active = true;
		}
		else
		{
			emptyHeart.active = true;
		}
	}
	
}
