/*
 * Runs each frame after Update. Clamps this panel's local X between the two limits, then sets the
 * clip range X to minus that X, so the clipped area stays put while the content moves.
 */
using UnityEngine;

public class DragLimit : MonoBehaviour {
	public float xRightLimit = 0;
	public float xLeftLimit = -300;
	
	private UIPanel panel;
	private Transform thisTransform;
	
	void Awake() {
		panel = gameObject.GetComponent<UIPanel>();
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 pos = thisTransform.localPosition;
		
		if(pos.x > xRightLimit) {
			pos.x = xRightLimit;
		}
		
		if(pos.x < xLeftLimit) {
			pos.x = xLeftLimit;	
		}
		
		thisTransform.localPosition = pos;
		
		Vector4 clipRange = panel.clipRange;
		clipRange.x = -pos.x;
		panel.clipRange = clipRange;
	}
}
