// Stand-in for the Android Flurry analytics plug-in (FlurryAndroid): nothing is sent; each call prints what was
// asked (event parameters sorted by key, so the line is stable).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid {
	public static void onStartSession(string apiKey) {
		Player.Log("Analytics: session start (key " + apiKey + ")");
	}

	public static void onEndSession() {
		Player.Log("Analytics: session end");
	}

	public static void logEvent(string eventName, bool isTimed) {
		Player.Log("Analytics: " + (isTimed ? "timed event " : "event ") + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) {
		Player.Log("Analytics: " + (isTimed ? "timed event " : "event ") + eventName + " {" + Text(parameters) + "}");
	}

	public static void endTimedEvent(string eventName) {
		Player.Log("Analytics: end of timed event " + eventName);
	}

	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters) {
		Player.Log("Analytics: end of timed event " + eventName + " {" + Text(parameters) + "}");
	}

	static string Text(Dictionary<string, string> parameters) {
		return parameters == null ? "" : string.Join(", ",
			parameters.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
	}
}
