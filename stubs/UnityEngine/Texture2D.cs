// Stand-in for the engine's Texture2D: a blank texture of a given size. ReadPixels has nothing to copy,
// since nothing is drawn.
namespace UnityEngine {
	public class Texture2D : Texture {
		public TextureFormat format = TextureFormat.ARGB32;

		public Texture2D(int width, int height) {
			_width = width;
			_height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {
			this.format = format;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public enum TextureFormat { ARGB32 = 5 }
}
