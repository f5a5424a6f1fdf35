// Stand-in for the engine's GUIText: holds its text and pixel offset; the host's screen listing shows the text.
namespace UnityEngine {
	public class GUIText : Behaviour, IScreenText {
		public string text = "";
		public Vector2 pixelOffset;

		public string ScreenText { get { return text; } }
	}
}
