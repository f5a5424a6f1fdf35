// Stand-in for the engine's Debug: every line goes to the host's output.
using System;

namespace UnityEngine {

	public static class Debug {
		public static void Log(object message) { Player.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Player.Log("Error: " + message); }
		public static void LogException(Exception e) { Player.Log("Exception: " + e); }
	}
}
