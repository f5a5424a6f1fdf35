// Stand-in for NGUI's UIDraggablePanel: a panel whose contents the finger drags: a drag moves the panel
// by the world distance that the finger's move covers through the camera that sees it. Its scroll bars
// are only pictures here, so updating them has nothing to redraw.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour {
	public void UpdateScrollbars(bool recalculateBounds) {
	}

	public void Drag(Vector2 delta) {
		foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera))) {
			if (!cam.enabled || (cam.cullingMask & (1 << gameObject.layer)) == 0) continue;
			Vector3 at = cam.WorldToScreenPoint(transform.position);
			transform.position = cam.ScreenToWorldPoint(at + new Vector3(delta.x, delta.y, 0f));
			return;
		}
	}
}
