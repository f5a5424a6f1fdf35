// Stand-in for the engine's RenderTexture: a size, a depth and a format, and the static active target.
namespace UnityEngine {
	public class RenderTexture : Texture {
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) {
			_width = width;
			_height = height;
			this.depth = depth;
			this.format = format;
		}
	}

	public enum RenderTextureFormat { ARGB32 = 0 }
}
