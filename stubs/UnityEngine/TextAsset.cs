// Stand-in for the engine's TextAsset: a named block of bytes, read as UTF-8 text.
namespace UnityEngine {
	public class TextAsset : Object {
		byte[] _bytes;

		public TextAsset(byte[] bytes) { _bytes = bytes; }

		public byte[] bytes { get { return _bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(_bytes); } }
		public override string ToString() { return text; }
	}
}
