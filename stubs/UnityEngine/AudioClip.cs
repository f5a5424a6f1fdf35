// Stand-in for the engine's AudioClip: a silent clip with a name and a length in seconds.
namespace UnityEngine {
	public class AudioClip : Object {
		float _length;

		public float length { get { return _length; } }

		// Stand-in only (the engine loads clips as assets): a silent clip of the given length.
		public static AudioClip Create(string name, float seconds) {
			return new AudioClip { name = name, _length = seconds };
		}
	}
}
