using UnityEngine;

public class ChartboostWrapper : MonoBehaviour {


    #if UNITY_ANDROID
        private const string appID = "YOUR_ANDROID_APP_ID";
        private const string appSecret = "YOUR_ANDROID_APP_SECRET";
    #elif UNITY_IPHONE
        private const string appID = "YOUR_IOS_APP_ID";
        private const string appSecret = "YOUR_IOS_APP_SECRET";
    #endif // UNITY_IPHONE


    public void Init()
    {
    #if UNITY_ANDROID
        ChartBoostAndroid.init(appID, appSecret);
    #endif
    }

    public static void ShowInterstitial(string location)
    {
    #if UNITY_ANDROID
        ChartBoostAndroid.showInterstitial(location);
    #endif
    }
}
