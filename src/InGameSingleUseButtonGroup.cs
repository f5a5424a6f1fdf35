/*
 * Picks the normal or double-size version of three powerup buttons by screen height. The unused
 * version is destroyed and the other is returned.
 */
using UnityEngine;

public class InGameSingleUseButtonGroup : MonoBehaviour {
	
	public InGamePowerupButton healthPackButton;
	public InGamePowerupButton meterUpButton;
	public InGamePowerupButton headStartButton;
	
	public InGamePowerupButton healthPackButton2x;
	public InGamePowerupButton meterUpButton2x;
	public InGamePowerupButton headStartButton2x;
	
	public InGamePowerupButton ActiveHealthPackButton() {
		//Check screen resolution
		if(UseLargeMeters())
		{
			// The variant not chosen is destroyed, so each pair is left with one button in the
			// scene.
			Object.Destroy(healthPackButton.gameObject);
			return healthPackButton2x;
		}
		else{
			Object.Destroy(healthPackButton2x.gameObject);
			return healthPackButton;
		}
	}
	
	public InGamePowerupButton ActiveMeterUpButton() {
		
		if(UseLargeMeters())		{
			Object.Destroy(meterUpButton.gameObject);
			return meterUpButton2x;
		}else{
			Object.Destroy(meterUpButton2x.gameObject);
			return meterUpButton;
		}
	}
	
	public InGamePowerupButton ActiveHeadStartButton() {
		
		if(UseLargeMeters()){
			Object.Destroy(headStartButton.gameObject);
			return headStartButton2x;
		}else{
			Object.Destroy(headStartButton2x.gameObject);
			return headStartButton;
		}
	}

	/// <summary>
	/// Large buttons are used only when the screen is more than 1024 pixels tall; exactly 1024 gets
	/// the normal size.
	/// </summary>
	public static bool UseLargeMeters() {
		return Screen.height > 1024 ? true : false;
	}
}
