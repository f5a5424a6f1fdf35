// The scenes' contents, built in code: scene 0 "Menu" and scene 1 "Level", and the resources they load.
using UnityEngine;

namespace Host {

	public static partial class Scenes {

		public static bool debug;

		public static void Register() {
			UnityEngine.Player.RegisterLevel(0, "Menu", BuildMenu);
			UnityEngine.Player.RegisterLevel(1, "Level", BuildLevel);
			RegisterUFOs();
			RegisterMenuResources();
		}

	}
}
