/*
 * When blitBackgroud is set, draws the pause background texture to the screen before each render.
 */
using UnityEngine;

public class InGamePauseCamera : MonoBehaviour {
	
	public static bool blitBackgroud = false;
	RenderTexture null_rt;
	
	void OnPreRender() {
		if(!blitBackgroud)
			return;
		
		Graphics.Blit(InGameUI.pauseBackgroundTexture, null_rt);
	}
}
