// Stand-in for the Android Chartboost ads plug-in (ChartBoostAndroid): no ads are shown; each call prints what
// was asked.
using UnityEngine;

public static class ChartBoostAndroid {
	public static void init(string appId, string appSignature) {
		Player.Log("Ads: init (app " + appId + ")");
	}

	public static void showInterstitial(string location) {
		Player.Log("Ads: interstitial at " + location);
	}
}
