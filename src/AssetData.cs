/*
 * Holds the textures that AssetManager loads from Resources at start-up.
 */
using UnityEngine;

public class AssetData : ScriptableObject
{
	public Texture2D[] preloadTextures;
}
