// Stand-in for the Android Facebook plug-in (FacebookAndroid, FacebookManager): nothing is posted. The post
// dialog prints the post and completes on the next frame (FacebookManager.dialogCompletedEvent, run by the live
// FacebookManager's Update). Each call prints what was asked.
using System;
using UnityEngine;

public static class FacebookAndroid {
	public static void init(string appId) {
		Player.Log("Facebook: init (app " + appId + ")");
	}

	public static void showPostMessageDialogWithOptions(string link, string name, string picture, string caption) {
		Player.Log("Facebook: post \"" + caption + "\" (link " + link + ", name " + name + ", image " + picture + ")");
		FacebookManager.AnswerDialogCompleted();
	}
}

// The plug-in's manager object: renames its object "FacebookManager", keeps it across levels, raises the event.
public class FacebookManager : MonoBehaviour {
	public static event Action dialogCompletedEvent;

	static readonly LaterFrameAnswers answers = new LaterFrameAnswers();

	internal static void AnswerDialogCompleted() {
		answers.Add(() => { if (dialogCompletedEvent != null) dialogCompletedEvent(); });
	}

	void Awake() {
		gameObject.name = "FacebookManager";
		DontDestroyOnLoad(gameObject);
	}

	void Update() {
		answers.RunDue();
	}
}
