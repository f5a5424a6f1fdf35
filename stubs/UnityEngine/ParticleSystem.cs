// Stand-in for the engine's ParticleSystem: no particles, only whether it plays. A system plays for
// its duration (scaled time), then stops unless it loops; with playOnAwake it starts on its first frame.
namespace UnityEngine {
	public class ParticleSystem : Component, IEngineTick {
		public bool loop = true;
		public float duration = 5f;
		public bool playOnAwake = true;
		public float time;
		bool playing, started;

		public bool isPlaying { get { return playing; } }

		public void Play() {
			started = true;
			if (!playing) time = 0f;
			playing = true;
		}

		public void Stop() {
			started = true;
			playing = false;
		}

		void IEngineTick.EngineTick() {
			if (!started) {
				started = true;
				if (playOnAwake) Play();
			}
			if (!playing) return;
			time += Time.deltaTime;
			if (time >= duration) {
				if (loop && duration > 0f) time %= duration;
				else playing = false;
			}
		}
	}
}
