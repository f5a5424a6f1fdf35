// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame: one frame of a clip, the sprite it shows.
using System;

[Serializable]
public class tk2dSpriteAnimationFrame {
	public int spriteId;
}
