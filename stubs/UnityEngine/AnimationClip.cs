// Stand-in for the engine's AnimationClip: a name, a length in seconds and a wrap mode; no curves.
namespace UnityEngine {
	public class AnimationClip : Object {
		float _length;
		public WrapMode wrapMode;

		public float length { get { return _length; } }

		// Stand-in only (the engine imports clips as assets): a clip of the given length.
		public static AnimationClip Create(string name, float length) {
			return new AnimationClip { name = name, _length = length };
		}
	}

	public enum WrapMode { Default = 0, Loop = 2 }
}
