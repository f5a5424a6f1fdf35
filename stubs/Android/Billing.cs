// Stand-in for the Android in-app billing plug-in (IABAndroid, IABAndroidManager). There is no store to pay in:
// after init, billing is reported supported on a later frame (so the coin packs show), and every purchase is
// answered "cancelled" on a later frame, so nothing is ever paid for. Each call prints what was asked.
// The answers are run by the live IABAndroidManager's Update; only test code may raise a success (by reflection).
using System;
using UnityEngine;

public static class IABAndroid {
	public static void init(string publicKey) {
		Player.Log("Billing: init (key " + publicKey + ")");
		IABAndroidManager.AnswerBillingSupported();
	}

	public static void purchaseProduct(string productId) {
		Player.Log("Billing: purchase of " + productId + " asked; it will be cancelled (the stand-in takes no payment)");
		IABAndroidManager.AnswerCancelled(productId);
	}
}

// The plug-in's manager object: renames its object "IABAndroidManager", keeps it across levels, raises the events.
public class IABAndroidManager : MonoBehaviour {
	public static event Action<bool> billingSupportedEvent;
#pragma warning disable 67 // never raised by the stand-in: no purchase succeeds or fails (tests may raise them)
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
#pragma warning restore 67
	public static event Action<string> purchaseCancelledEvent;

	static readonly LaterFrameAnswers answers = new LaterFrameAnswers();

	internal static void AnswerBillingSupported() {
		answers.Add(() => { if (billingSupportedEvent != null) billingSupportedEvent(true); });
	}

	internal static void AnswerCancelled(string productId) {
		answers.Add(() => {
			Player.Log("Billing: purchase of " + productId + " cancelled");
			if (purchaseCancelledEvent != null) purchaseCancelledEvent("purchase of " + productId + " cancelled");
		});
	}

	void Awake() {
		gameObject.name = "IABAndroidManager";
		DontDestroyOnLoad(gameObject);
	}

	void Update() {
		answers.RunDue();
	}
}
