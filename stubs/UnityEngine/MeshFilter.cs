// Stand-in for the engine's MeshFilter: holds the object's mesh (mesh and sharedMesh are the same mesh here).
namespace UnityEngine {
	public class MeshFilter : Component {
		public Mesh sharedMesh;

		public Mesh mesh {
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}
}
