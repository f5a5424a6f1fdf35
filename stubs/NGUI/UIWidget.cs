// Stand-in for NGUI's UIWidget: the base of labels and sprites. Holds a colour and a pivot
// (the point of the widget that sits at its transform); draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	public Transform cachedTransform { get { return transform; } }
}
