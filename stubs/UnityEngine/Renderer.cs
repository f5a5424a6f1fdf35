// Stand-in for the engine's Renderer: keeps enabled and its material; nothing is drawn. bounds is the
// world box around the MeshFilter's mesh bounds (a unit box without a mesh) through the transform.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;

		// Like the engine, the first get makes this renderer its own copy of a shared material.
		public Material material {
			get {
				if (sharedMaterial != null && sharedMaterial.owner != this) {
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		public Bounds bounds {
			get {
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				Vector3 c = mesh != null ? mesh.bounds.center : Vector3.zero;
				Vector3 e = mesh != null ? mesh.bounds.extents : new Vector3(0.5f, 0.5f, 0.5f);
				Transform t = transform;
				Vector3 min = Vector3.zero, max = Vector3.zero;
				for (int i = 0; i < 8; i++) {
					Vector3 p = t.TransformPoint(new Vector3(
						c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z)));
					min = i == 0 ? p : Vector3.Min(min, p);
					max = i == 0 ? p : Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}
}
