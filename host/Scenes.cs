// The scenes' contents, built in code: scene 0 "Menu" and scene 1 "Level", and the resources they load.
using UnityEngine;

namespace Host {

	public static partial class Scenes {

		public static bool debug;

		// The saucer's own layer, which no script tests. The project's physics settings keep it, and layer 16 where the
		// dead saucer goes, apart from layer 17, where an obstacle goes once collected: that obstacle raises no second
		// trigger on the saucer.
		const int ufoLayer = 18;

		public static void Register() {
			Physics.IgnoreLayerCollision(ufoLayer, 17, true);
			Physics.IgnoreLayerCollision(16, 17, true);
			UnityEngine.Player.RegisterLevel(0, "Menu", BuildMenu);
			UnityEngine.Player.RegisterLevel(1, "Level", BuildLevel);
			RegisterUFOs();
			RegisterMenuResources();
		}

		// Pieces that all scenes use.

		static GameObject Obj(string name, Transform parent, float x, float y, float z) {
			GameObject go = new GameObject(name);
			if (parent != null) { go.transform.parent = parent; }
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		static AudioSource Sound(GameObject go, string name, float seconds) {
			AudioSource a = go.AddComponent<AudioSource>();
			a.clip = AudioClip.Create(name, seconds);
			return a;
		}

		// A one-shot particle system that waits to be played.
		static ParticleSystem Burst(GameObject go) {
			ParticleSystem ps = go.AddComponent<ParticleSystem>();
			ps.playOnAwake = false;
			ps.loop = false;
			ps.duration = 1f;
			return ps;
		}

	}
}
