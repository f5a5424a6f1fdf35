/*
 * Redraws the camera image through the base class material, with _EdgeDistance set to 0.9.
 */
using UnityEngine;

public class BeamImageEffect : ImageEffectBase
{
	
	void OnRenderImage (RenderTexture source, RenderTexture destination) {	
		
		material.SetFloat( "_EdgeDistance", 0.9f );
		Graphics.Blit (source, destination, material);
		
	}
}
