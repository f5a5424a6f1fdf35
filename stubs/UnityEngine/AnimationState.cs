// Stand-in for the engine's AnimationState: the playing state of one clip in an Animation.
namespace UnityEngine {
	[System.Serializable]
	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public float weight;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 0f; } }
	}
}
