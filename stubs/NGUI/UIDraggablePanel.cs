// Stand-in for NGUI's UIDraggablePanel: a panel whose contents the finger drags. Its scroll bars
// are only pictures here, so updating them has nothing to redraw.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour {
	public void UpdateScrollbars(bool recalculateBounds) {
	}
}
