// Stand-in for the engine's AudioSource: nothing is heard. A played clip runs for its length (at
// pitch, in real time like the engine's sound, whatever the time scale) and then stops unless it loops;
// Pause keeps the time and a later Play resumes from there. One-shots count as playing for their length.
namespace UnityEngine {
	public class AudioSource : Behaviour, IEngineTick {
		public AudioClip clip;
		public float pitch = 1f;
		public float time;
		public bool loop;
		public bool ignoreListenerVolume;
		float _volume = 1f;
		bool playing, paused;
		float oneShotLeft;

		public float volume {
			get { return _volume; }
			set { _volume = Mathf.Clamp01(value); }
		}

		public bool isPlaying { get { return playing || oneShotLeft > 0f; } }

		public void Play() {
			if (clip == null) return;
			if (!paused) time = 0f;
			playing = true;
			paused = false;
		}

		public void Pause() {
			if (!playing) return;
			playing = false;
			paused = true;
		}

		public void Stop() {
			playing = paused = false;
			time = 0f;
			oneShotLeft = 0f;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if (clip != null) oneShotLeft = Mathf.Max(oneShotLeft, clip.length);
		}

		// The engine's one-shot at a point: a new object "One shot audio" whose source plays the clip, removed after it.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Destroy(go, clip.length);
		}

		void IEngineTick.EngineTick() {
			float dt = Time.unscaledDeltaTime * pitch;
			if (oneShotLeft > 0f) oneShotLeft -= dt;
			if (!playing) return;
			time += dt;
			if (clip == null || time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else { playing = false; time = 0f; }
		}
	}
}
