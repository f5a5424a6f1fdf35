// Stand-in for NGUI's UIDragPanelContents: sits on an item inside a draggable panel and names that
// panel, so that a drag on the item (OnDrag from the host's finger) drags the panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour {
	public UIDraggablePanel draggablePanel;

	void OnDrag(Vector2 delta) {
		if (draggablePanel != null) draggablePanel.Drag(delta);
	}
}
