// Stand-in for the engine's Application: level loading (at the end of the frame, as the engine does), the
// data folder (PROGRAM_DATA, else ./data), and the platform of the build (Android).
using System;
using System.IO;

namespace UnityEngine {

	public enum RuntimePlatform { Android = 11 }

	public static class Application {

		public static int targetFrameRate = -1;

		public static void LoadLevel(int index) { World.pendingLevel = index; }
		public static void LoadLevel(string name) {
			foreach (var kv in World.levels) {
				if (kv.Value.Key == name) { World.pendingLevel = kv.Key; return; }
			}
			Debug.LogError("Level '" + name + "' is not registered");
		}
		public static int loadedLevel { get { return World.loadedLevel; } }

		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("PROGRAM_DATA");
				return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isPlaying { get { return true; } }

		public static void OpenURL(string url) { Player.Log("OpenURL: " + url); }

		public static void Quit() {
			Player.Log("Application.Quit");
			Player.quitRequested = true;
		}
	}
}
