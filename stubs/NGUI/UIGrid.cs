// Stand-in for NGUI's UIGrid: Reposition lays the active children out in name order, one cell
// apart, along x (Horizontal: cellWidth apart) or down y (Vertical: cellHeight apart).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition() {
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.GetChildCount(); i++) {
			Transform child = transform.GetChild(i);
			if (child.gameObject.active) children.Add(child);
		}
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) {
			float z = children[i].localPosition.z;
			children[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(i * cellWidth, 0f, z)
				: new Vector3(0f, -i * cellHeight, z);
		}
	}
}
