// Stand-in for the engine's Screen: a fixed 960 x 640 screen at 326 dpi.
namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static float dpi { get { return 326f; } }
	}
}
