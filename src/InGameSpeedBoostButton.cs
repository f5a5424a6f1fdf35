/*
 * Powerup button whose click uses a speed boost through InGameUI.
 */
using UnityEngine;

public class InGameSpeedBoostButton : InGamePowerupButton {
	
	void OnClick() {
		InGameUI.UseSpeedBoost();
	}
}
