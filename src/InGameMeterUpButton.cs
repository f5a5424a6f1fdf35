/*
 * Powerup button whose click uses a meter-up through InGameUI.
 */
using UnityEngine;

public class InGameMeterUpButton : InGamePowerupButton {
	
	void OnClick() {
		InGameUI.UseMeterUp();
	}
}
