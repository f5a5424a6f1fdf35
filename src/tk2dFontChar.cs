/*
 * Holds serialized per-glyph geometry, UVs and horizontal advance for a font.
 */
using System;

[Serializable]
public class tk2dFontChar
{
	public UnityEngine.Vector3 p0, p1;
	public UnityEngine.Vector3 uv0, uv1;
	public UnityEngine.Vector2[] gradientUv;
	public float advance;
}
