// Stand-in for the Android Twitter plug-in (TwitterAndroid, TwitterManager): nothing is sent. Not logged in
// until the login dialog is shown; after it, logged in as the stand-in's own user. postUpdate prints the tweet.
// Each call that asks for something prints it (the isLoggedIn/getUsername queries do not).
using UnityEngine;

public static class TwitterAndroid {
	const string standInUser = "standin_user";
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret) {
		Player.Log("Twitter: init (key " + consumerKey + ")");
	}

	public static bool isLoggedIn() {
		return loggedIn;
	}

	public static void showLoginDialog() {
		loggedIn = true;
		Player.Log("Twitter: login dialog; logged in as " + standInUser);
	}

	public static string getUsername() {
		return loggedIn ? standInUser : string.Empty;
	}

	public static void logout() {
		loggedIn = false;
		Player.Log("Twitter: logged out");
	}

	public static void postUpdate(string status) {
		if (loggedIn)
			Player.Log("Twitter: tweet by " + standInUser + ": \"" + status + "\"");
		else
			Player.Log("Twitter: tweet not sent (not logged in): \"" + status + "\"");
	}
}

// The plug-in's manager object: renames its object "TwitterManager" and keeps it across levels.
public class TwitterManager : MonoBehaviour {
	void Awake() {
		gameObject.name = "TwitterManager";
		DontDestroyOnLoad(gameObject);
	}
}
