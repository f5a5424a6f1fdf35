// Stand-in for the engine's Mesh: vertices, uv, triangles and normals kept as arrays; bounds follow the
// vertices (set bounds directly for a mesh without vertices); RecalculateNormals averages face normals.
namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] _vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public Vector3[] vertices {
			get { return _vertices; }
			set { _vertices = value; RecalculateBounds(); }
		}

		public void RecalculateBounds() {
			if (_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = _vertices[0], max = _vertices[0];
			foreach (Vector3 v in _vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		public void RecalculateNormals() {
			Vector3[] n = new Vector3[_vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 a = _vertices[triangles[i]], u = _vertices[triangles[i + 1]] - a, v = _vertices[triangles[i + 2]] - a;
				Vector3 face = Vector3.Cross(u, v);
				for (int k = 0; k < 3; k++) n[triangles[i + k]] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}
}
