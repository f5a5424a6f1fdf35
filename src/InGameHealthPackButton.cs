/*
 * Powerup button whose click uses a health pack through InGameUI.
 */
using UnityEngine;

public class InGameHealthPackButton : InGamePowerupButton {
	
	void OnClick() {
		InGameUI.UseHealthPack();
	}
}
