// Stand-in for the engine's AudioListener: only the static master volume, kept as set.
namespace UnityEngine {
	public class AudioListener : Behaviour {
		public static float volume = 1f;
	}
}
