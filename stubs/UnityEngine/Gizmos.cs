// Stand-in for the engine's Gizmos (editor drawing): the colour is kept, the draw calls do nothing.
namespace UnityEngine {
	public static class Gizmos {
		public static Color color = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
