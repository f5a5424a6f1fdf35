/*
 * Holds a per-resolution scale entry that matches only an exact pixel width and height.
 */
using System;

// Consider this internal
[Serializable]
public class tk2dCameraResolutionOverride
{
	public int width;
	public int height;
	public float scale;

	/// <summary>
	/// scale plays no part in matching.
	/// </summary>
	public bool Match(int pixelWidth, int pixelHeight)
	{
		return (pixelWidth == width && pixelHeight == height);
	}
}
