// Stand-in for the engine's Animation: a list of AnimationStates, one per clip. Play starts a state
// (stopping the others; a state already playing goes on without rewinding); it runs for the clip's
// length in scaled time times its speed, then stops, unless it wraps with Loop. Nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Animation : Behaviour, IEnumerable, IEngineTick {
		AnimationClip _clip;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();

		// The default clip; setting it also adds a state for it.
		public AnimationClip clip {
			get { return _clip; }
			set {
				_clip = value;
				if (value != null && this[value.name] == null) AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] {
			get { return states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName) {
			AnimationState s = this[newName];
			if (s == null) states.Add(s = new AnimationState { name = newName });
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play() { return _clip != null && Play(_clip.name); }

		public bool Play(string animation) {
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState other in states) {
				if (other != s) Stop(other);
			}
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		static void Stop(AnimationState s) {
			s.enabled = false;
			s.time = 0f;
			s.weight = 0f;
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		void IEngineTick.EngineTick() {
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (mode != WrapMode.Loop && s.time >= s.length) Stop(s);
			}
		}
	}
}
