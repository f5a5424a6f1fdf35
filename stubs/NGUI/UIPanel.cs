// Stand-in for NGUI's UIPanel: holds the clip rectangle of a scrolling area
// (x, y = centre, z, w = size); nothing is clipped since nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public Vector4 clipRange;
}
