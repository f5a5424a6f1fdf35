/*
 * Slides a button between a hidden X and an active X in local space over 0.6 s. The object is
 * deactivated when the hide tween ends. isVisible stops repeated calls from restarting a tween.
 */
using UnityEngine;

public class InGamePowerupButton : MonoBehaviour {

	public float activeXPos = -95f;
	public float hiddenXPos = 10f;

	private Vector3 moveToPos;
	public bool isVisible = false;
	
	void Awake() {
		// Y and Z keep their placed values; only X is changed, here and in every later move.
		moveToPos = this.transform.localPosition;
		moveToPos.x = hiddenXPos;
		this.transform.localPosition = moveToPos;
		isVisible = false;
	}
	
	public void ShowButton() {
		gameObject.SetActiveRecursively(true);
		if(!isVisible) {
			isVisible = true;
			moveToPos.x = activeXPos;
			iTween.MoveTo(this.gameObject, iTween.Hash("position",moveToPos, "time", 0.6f, "islocal", true, "easetype", "easeOutExpo"));
		}
	}
	
	public void HideButton() {		
		if(isVisible) {
			isVisible = false;
			moveToPos.x = hiddenXPos;
			iTween.MoveTo(this.gameObject, iTween.Hash("position",moveToPos, "time", 0.6f, "islocal", true, "oncomplete", "SetActiveFalse", "easetype", "easeOutExpo"));
		}
		else if(gameObject.active) {
			SetActiveFalse();
		}
	}
	
	public void SetActiveFalse() {
		gameObject.SetActiveRecursively(false);
	}
}
