/*
 * On click, sends a message to an optional target and plays a punch-scale bounce on this object. A
 * second target can be notified when the bounce ends.
 */
using UnityEngine;

public class ButtonPunch : MonoBehaviour {
	public GameObject onCompleteTarget;
	public string onCompleteFunction;
	
	public GameObject onClickTarget;
	public string onClickFunction;
	public float duration = 0.5f;
	public Vector3 punchScale = new Vector3(0.3f, 0.3f, 0.3f);
	
	void OnClick() {
		
		if(onClickTarget != null) {
			onClickTarget.SendMessage(onClickFunction, SendMessageOptions.DontRequireReceiver);
		}
		
		if(onCompleteTarget != null) {
			// The time scale is ignored, so the punch still plays while the game runs with
			// Time.timeScale at 0.
			iTween.PunchScale(gameObject,iTween.Hash("amount",punchScale,"time", duration, "ignoretimescale",true,"oncompletetarget",onCompleteTarget,"oncomplete",onCompleteFunction));
		}
		else
		{
			iTween.PunchScale(gameObject,iTween.Hash("amount",punchScale,"time", duration, "ignoretimescale",true));
		}
	}
}
