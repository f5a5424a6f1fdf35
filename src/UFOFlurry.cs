using UnityEngine;
using System.Collections.Generic;

#if UNITY_IPHONE
using Prime31;
#endif

public class UFOFlurry : MonoBehaviour
{
	// Events
	public const string GAMEPLAYED = "game";
	
	// Purchase Events
	public const string PURCHASE_UFOBASE = "purcahseUfo_";
	public const string PURCHASE_UFOUPGRADE = "purchaseUfoUpgrade";
	public const string PURCHASE_COINUPGRADE = "purchaseCoinUpgrade";
	public const string PURCHASE_RAMPAGE = "purchaseRampage";
	public const string PURCHASE_MAGNET = "purchaseMagnet";
	public const string PURCHASE_MULTIPLY = "purchaseMultiply";
	public const string PURCHASE_HEALTHPACK = "purchaseHealthPack";
	public const string PURCHASE_HEADSTART = "purchaseHeadStart";
	public const string PURCHASE_METERUP = "purchaseMeterUp";
	
	// Bestiary Unlock
	public const string PURCHASE_FARMER = "purchaseFarmer";
	public const string PURCHASE_FARMGIRL = "purchaseFarmgirl";
	public const string PURCHASE_REPORTER = "purchaseReporter";
	public const string PURCHASE_FIREMAN = "purchaseFireman";
	public const string PURCHASE_SOLDIER = "purchaseSoldier";
	
	public const string PURCHASE_SHEEPBLACK = "purchaseSheepBlack";
	public const string PURCHASE_SHEEPGOLD = "purchaseSheepGold";
	public const string PURCHASE_COWBROWN = "purchaseCowBrown";
	public const string PURCHASE_COWPURPLE = "purchaseCowPurple";
	public const string PURCHASE_SHEEPDOGBROWN = "purchaseSheepDogBrown";
	public const string PURCHASE_SHEEPDOGLIGHT = "purchaseSheepDogLight";
	public const string PURCHASE_SHEEPDOGWHITE = "purchaseSheepDogWhite";
	public const string PURCHASE_PIGPINK = "purchasePigPink";
	public const string PURCHASE_PIGGREY = "purchasePigGrey";
	public const string PURCHASE_PIGGREEN = "purchasePigGreen";
	
	// View Events
	public const string VIEW_STORE = "viewStore";
	public const string VIEW_UFOS = "viewUFOs";
	public const string VIEW_UPGRADES = "viewUpgrades";
	public const string VIEW_STOREBESTIARY = "viewStoreBestiary";
	public const string VIEW_GETCOINS = "viewGetCoins";
	public const string VIEW_STATS = "viewStats";
	public const string VIEW_BESTIARY = "viewBestiary";
	
	public const string RESTART_GAME = "restartGame";
	public const string STARTGAME_MENU = "startGameMenu";
	
	public const string VIEW_MENU = "viewMenu";
	public const string VIEW_OBJECTIVES = "viewObjectives";
	public const string VIEW_MOREGAMES = "viewMoreGames";
	public const string VIEW_OPTIONS = "viewOptions";
	
	// Option Events
	public const string CHANGE_MUSIC = "changeMusic";
	public const string CHANGE_SOUND = "changeSound";
	public const string CHANGE_TUTORIAL = "changeTutorial";
	public const string CHANGE_SENSITIVITY = "changeSensitivity";
	public const string CHANGE_POWERUP_BUTTONS = "changePowerupButtons";
	
	// Twitter Events
	public const string TWITTER_OPENOAUTH = "openedTwitterOauth";
	public const string TWITTER_OPENTWEETSHEET = "openedTwitterTweetsheet";
	public const string TWITTER_OAUTHFINISH = "sentOauthTweet";
	
	// Facebook Events
	public const string FACEBOOK_OPEN = "clickedFacebookButton";
	public const string FACEBOOK_FINISH = "sentFacebookPost";
	
	private static bool sessionStarted = false;

	public static void startSession()
	{
		if ( sessionStarted )
			return;
		
		sessionStarted = true;
		
		FlurryAndroid.onStartSession( "YOUR_FLURRY_API_KEY" );
	}

	public static void endSession()
	{
		FlurryAndroid.onEndSession();		
		sessionStarted = false;
	}
	
	public static void logEvent( string eventName, bool isTimed = false )
	{
		FlurryAndroid.logEvent( eventName, isTimed );
	}
	
	public static void logEventWithParameters( string eventName, Dictionary<string, string> parameters, bool isTimed = false )
	{
		FlurryAndroid.logEvent( eventName, parameters, isTimed );
	}
	
	public static void endTimedEvent( string eventName )
	{
		FlurryAndroid.endTimedEvent( eventName );
	}
	
	public static void endTimedEvent( string eventName, Dictionary<string, string> parameters )
	{
		FlurryAndroid.endTimedEvent( eventName, parameters );
	}
	
}
