// Stand-in for the engine's Time: deltaTime is the frame's time times timeScale; realtimeSinceStartup
// advances with every frame whatever the timeScale.
namespace UnityEngine {

	public static class Time {

		static float _timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;

		public static float timeScale {
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float seconds) {
			unscaledDeltaTime = seconds;
			deltaTime = seconds * _timeScale;
			time += deltaTime;
			realtimeSinceStartup += seconds;
			frameCount++;
		}

		internal static void Reset() {
			_timeScale = 1f; deltaTime = 0f; unscaledDeltaTime = 0f; time = 0f; realtimeSinceStartup = 0f; frameCount = 0;
		}
	}
}
