// Stand-in for the engine's Social API: the local user is never signed in, so every report answers false;
// each report prints a line.
using System;

namespace UnityEngine {
	public static class Social {
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Player.Log("Social: score " + score + " for " + board + " not reported (not signed in)");
			if (callback != null) callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Player.Log("Social: progress " + progress + " on " + achievementID + " not reported (not signed in)");
			if (callback != null) callback(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
	}

	class LocalUser : ILocalUser {
		public bool authenticated { get { return false; } }
		public string userName { get { return "Stand-in user"; } }
	}
}
