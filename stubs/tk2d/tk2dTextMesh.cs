// Stand-in for 2D Toolkit's tk2dTextMesh: a text mesh holding text and colour. As in the plug-in, what
// is set shows after Commit() (the mesh is also built at Start); the screen lists the shown text.
// Commit sizes the object's own mesh (when it has a MeshFilter) to the text: one unit wide per
// character and one high, starting at the object's origin, so renderer.bounds follows the text.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour, IScreenText {
	public string text = "";
	public Color color = Color.white;
	string shownText = "";
	int meshOwnerId;    // the instance id of the text mesh that made the MeshFilter's mesh (copies make their own)

	void Start() {
		Commit();
	}

	public void Commit() {
		shownText = text ?? "";
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null) return;
		if (filter.sharedMesh == null || meshOwnerId != GetInstanceID()) {
			filter.sharedMesh = new Mesh();
			meshOwnerId = GetInstanceID();
		}
		float width = shownText.Length;
		filter.sharedMesh.bounds = new Bounds(new Vector3(width / 2f, 0f, 0f), new Vector3(width, 1f, 0f));
	}

	public string ScreenText { get { return shownText; } }
}
