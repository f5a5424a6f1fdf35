// Stand-in for the engine's Texture: a size only; no pixels are kept.
namespace UnityEngine {
	public class Texture : Object {
		protected int _width, _height;

		protected Texture() { }

		public int width { get { return _width; } }
		public int height { get { return _height; } }
	}
}
