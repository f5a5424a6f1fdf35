/*
 * Sets up Twitter and Facebook on Android, posts scores, and grants a 100-coin bonus once per day
 * for each network. Because of a static flag, only the first init call does any work; that call
 * also hooks Facebook's dialog-completed event. Tweets and completed Facebook dialogs call
 * UseSocialIncentive, which checks the last award date stored in PlayerPrefs under that network's
 * key before crediting StatKeeper.availableCoins.
 */
using UnityEngine;

public class UFOSocial : MonoBehaviour
{
	private static bool initialized = false;
	
	public static void init()
	{
		if ( initialized )
			return;
		
		initialized = true;
		
		// initialize Twitter
		TwitterAndroid.init( "YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET" );
		
		// initialize Facebook
		FacebookAndroid.init( "YOUR_FACEBOOK_APP_ID" );
   
		FacebookManager.dialogCompletedEvent += FacebookSuccessHandler;
	}
	
	void OnDestroy()
	{
		FacebookManager.dialogCompletedEvent -= FacebookSuccessHandler;
	}
	
	/// <summary>
	/// Each read logs the OAuth-opened event, and the getter always returns false.
	/// </summary>
	public static bool willShowTweetComposer
  {

    get
    {
		UFOFlurry.logEvent( UFOFlurry.TWITTER_OPENOAUTH, false );
		return false;
    }
  }
  public static void checkTwitterLogin()
  {
    if (!TwitterAndroid.isLoggedIn())
    {
		TwitterAndroid.showLoginDialog();
    }
  }
  
  public static string twitterUserName {
	get {
		return TwitterAndroid.getUsername();
	}
  }
	
	public static void twitterLogout() {
		if ( TwitterAndroid.isLoggedIn() )
		{
			TwitterAndroid.logout();
		}
	}
	
	public static void facebookScore( string url, string title, string iconUrl, string message )
	{
		
		UFOFlurry.logEvent( UFOFlurry.FACEBOOK_OPEN, false );
		
		FacebookAndroid.showPostMessageDialogWithOptions( url, title, iconUrl, message );
	}
	
	/// <summary>
	/// When not logged in, it only shows the login dialog and drops the tweet, so the caller has to
	/// call again. After posting, the bonus is granted at once without waiting for a result. A
	/// later TweetSuccessHandler call on the same day finds today's date recorded and grants
	/// nothing more.
	/// </summary>
	public static void tweetScore( string tweet )
	{
    	if ( !TwitterAndroid.isLoggedIn() )
    	{
      		TwitterAndroid.showLoginDialog();
      		return;
    	}
		TwitterAndroid.postUpdate( tweet );
		UseSocialIncentive( "tweetIncent" );
	}
	
	public static void TweetSuccessHandler() {
		UseSocialIncentive( "tweetIncent" );
		Debug.Log( "Tweet Success!" );
		UFOFlurry.logEvent( UFOFlurry.TWITTER_OAUTHFINISH, false );
	}
	public static void TweetFailHandler( string error ) {
	}
	
	public static void FacebookSuccessHandler() {
		Debug.Log("Facebook Success!");
		UseSocialIncentive( "facebookIncent" );
		UFOFlurry.logEvent( UFOFlurry.FACEBOOK_FINISH, false );
		
		// Records that a Facebook dialog has completed.
		UnityEngine.PlayerPrefs.SetInt( "fblogin", 1 );
	}
	
	public static void UseSocialIncentive( string socialKey ) {
		if ( IsSocialIncentiveAvailable( socialKey ) )
		{
			StatKeeper.availableCoins.Value += 100;
			StatKeeper.availableCoins.Save();
			// Saves today's date as text; IsSocialIncentiveAvailable parses it back in the same
			// culture.
			PlayerPrefs.SetString( socialKey, System.DateTime.Today.ToString() );
			InGameUI.SocialIncentiveUsed( socialKey );
			string bodyMsg = GRLanguage.GetString( GRLang.langID.COIN_BONUS_DESC, 
				"%0", 100.ToString() );
			EtceteraWrapper.ShowAlert( GRLanguage.GetString( GRLang.langID.COIN_BONUS_TITLE ), 
				bodyMsg,
				GRLanguage.GetString( GRLang.langID.OK ) );
		}
	}
	
	/// <summary>
	/// Example: if the stored date is today, nextLogin is tomorrow, today compares lower, and the
	/// result is false. If the stored date is yesterday, nextLogin is today, the comparison gives
	/// 0, and the result is true.
	/// </summary>
	public static bool IsSocialIncentiveAvailable( string socialKey )
	{
		
		System.DateTime today = System.DateTime.Today;
		System.DateTime last = today;
		
		if ( !PlayerPrefs.HasKey( socialKey ) ) {
			return true;
		}
		// When parsing fails, last becomes DateTime.MinValue, so the bonus becomes available.
		System.DateTime.TryParse( PlayerPrefs.GetString( socialKey ), out last );
		System.DateTime nextLogin = last.AddDays( 1 );
		if ( today.CompareTo( nextLogin ) < 0 )
		{
			return false;
		}
		return true;
	}
	
}
