// Stand-in for NGUI's UIScrollBar: a bar showing how far a panel is scrolled. Nothing is drawn,
// so ForceUpdate has nothing to redraw.
using UnityEngine;

public class UIScrollBar : MonoBehaviour {
	public void ForceUpdate() {
	}
}
