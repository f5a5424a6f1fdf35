/*
 * Holds a serialized kerning adjustment for one character pair.
 */
using System;

[Serializable]
public class tk2dFontKerning
{
	public int c0, c1;
	public float amount;
}
