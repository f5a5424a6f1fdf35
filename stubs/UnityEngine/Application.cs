// Stand-in for the engine's Application: level loading (at the end of the frame, as the engine does), the
// data folder (PROGRAM_DATA, else ./data), and the platform of the build (Android).
using System;
using System.IO;

namespace UnityEngine {

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application {

		public static int targetFrameRate = -1;
		public static bool runInBackground;

		public static void LoadLevel(int index) { World.pendingLevel = index; }
		public static void LoadLevel(string name) {
			foreach (var kv in World.levels) {
				if (kv.Value.Key == name) { World.pendingLevel = kv.Key; return; }
			}
			Debug.LogError("Level '" + name + "' is not registered");
		}
		public static int loadedLevel { get { return World.loadedLevel; } }
		public static string loadedLevelName { get { return World.loadedLevelName; } }
		public static bool isLoadingLevel { get { return World.pendingLevel >= 0; } }
		public static int levelCount { get { return World.levels.Count; } }

		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("PROGRAM_DATA");
				return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }

		public static void OpenURL(string url) { Player.Log("OpenURL: " + url); }

		public static void Quit() {
			Player.Log("Application.Quit");
			Player.quitRequested = true;
		}
	}
}
