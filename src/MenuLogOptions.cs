/*
 * Records the option values in PlayerPrefs when the options screen is enabled. On click, it sends
 * one analytics event for each option whose value has changed since then. A single shared
 * dictionary carries the device name, set in Awake, and a "setting" entry that each logger
 * overwrites just before sending.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuLogOptions : MonoBehaviour
{
	private int startingMusicValue;
	private int startingSoundValue;
	private int startingTutorialValue;
	private float startingSensitivityValue;
	private int startingPowerupValue;
	
	/// <summary>
	/// Both entries are overwritten before use: "device" in Awake and "setting" by each logger.
	/// </summary>
	Dictionary<string, string> eventLog = new Dictionary<string,string>(2) { {"device", "iPhone"}, {"setting", "0.5"}};
	
	private void Awake()
	{
		eventLog["device"] = Quality.Device;
	}
	
	/// <summary>
	/// Snapshots every value here, so each visit to the screen compares against what it was on
	/// entry. PlayerPrefs returns 0 for keys that are not stored.
	/// </summary>
	private void OnEnable()
	{
		startingMusicValue	= PlayerPrefs.GetInt("Music");
		startingSoundValue	= PlayerPrefs.GetInt("Sound");
		startingTutorialValue = PlayerPrefs.GetInt("Tutorial");
		startingSensitivityValue = PlayerPrefs.GetFloat("touchSense");
		startingPowerupValue = PlayerPrefs.GetInt("singleUsePos");
	}
	
	/// <summary>
	/// Each logger checks its own setting, so one click can send from zero to five events.
	/// </summary>
	public void OnClick()
	{
		LogMusicChanged();
		LogSoundChanged();
		LogTutorialChanged();
		LogSensitivityChanged();
		LogPowerupPlacementChanged();
	}
	
	private void LogMusicChanged()
	{
		int value = PlayerPrefs.GetInt("Music");
		if(startingMusicValue == value)
			return;
		
		// Music 1 logs "on" and any other value logs "off".
		eventLog["setting"] = value == 1 ? "on" : "off";
		UFOFlurry.logEventWithParameters("changeMusic", eventLog, false);
	}
	
	private void LogSoundChanged()
	{
		int value = PlayerPrefs.GetInt("Sound");
		if(startingSoundValue == value)
			return;
		
		eventLog["setting"] = value == 1 ? "on" : "off";
		UFOFlurry.logEventWithParameters("changeSound", eventLog, false);
	}
	
	private void LogTutorialChanged()
	{
		int value = PlayerPrefs.GetInt("Tutorial");
		if(startingTutorialValue == value)
			return;
		
		// Inverted compared with music and sound: a stored 0 logs "on".
		eventLog["setting"] = value == 0 ? "on" : "off";
		UFOFlurry.logEventWithParameters("changeTutorial", eventLog, false);
	}
	
	private void LogSensitivityChanged()
	{
		float value = PlayerPrefs.GetFloat("touchSense");
		// Compared exactly as floats. The new value is sent as its default ToString text.
		if(startingSensitivityValue == value)
			return;
		
		eventLog["setting"] = value.ToString();
		UFOFlurry.logEventWithParameters("changeSensitivity", eventLog, false);
	}
	
	private void LogPowerupPlacementChanged()
	{
		int value = PlayerPrefs.GetInt("singleUsePos");
		if(startingPowerupValue == value)
			return;
		
		// A value matching none of the enum cases keeps "bottomLeft".
		string desc = "bottomLeft";
		switch(value)
		{
			case (int)MenuSingleUsePos.SINGLE_USE_POS.BOTTOM_LEFT: desc = "bottomLeft"; break;
			case (int)MenuSingleUsePos.SINGLE_USE_POS.BOTTOM_RIGHT: desc = "bottomRight"; break;
			case (int)MenuSingleUsePos.SINGLE_USE_POS.TOP_LEFT: desc = "topLeft"; break;
			case (int)MenuSingleUsePos.SINGLE_USE_POS.TOP_RIGHT: desc = "topRight"; break;
		}
		eventLog["setting"] = desc;
		UFOFlurry.logEventWithParameters("changePowerupButtons", eventLog, false);
	}
}
