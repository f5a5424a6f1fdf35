/*
 * Runs each frame after Update. Clamps this panel's local Y between the two limits, then sets the
 * clip range Y to minus that Y, so the clipped area stays put while the content moves.
 */
using UnityEngine;

public class DragLimitY : MonoBehaviour {
	public float yTopLimit = 0;
	public float yBottomLimit = 0;
	
	private UIPanel panel;
	private Transform thisTransform;
	
	void Awake() {
		panel = gameObject.GetComponent<UIPanel>();
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 pos = thisTransform.localPosition;
		
		if(pos.y > yTopLimit) {
			pos.y = yTopLimit;
		}
		
		if(pos.y < yBottomLimit) {
			pos.y = yBottomLimit;	
		}
		
		thisTransform.localPosition = pos;
		
		Vector4 clipRange = panel.clipRange;
		clipRange.y = -pos.y;
		panel.clipRange = clipRange;
	}
}
