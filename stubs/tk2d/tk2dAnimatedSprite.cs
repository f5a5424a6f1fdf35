// Stand-in for 2D Toolkit's tk2dAnimatedSprite: a sprite that shows frames of a clip of its animation
// library. src (AnimationManager) only sets the frame: SetFrame picks the frame's sprite.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite {
	public tk2dSpriteAnimation anim;
	public int clipId;

	// Shows the given frame of the current clip; a frame past the end holds the last one.
	public void SetFrame(int currFrame) {
		if (anim == null || anim.clips == null || clipId < 0 || clipId >= anim.clips.Length) return;
		tk2dSpriteAnimationFrame[] frames = anim.clips[clipId].frames;
		if (frames == null || frames.Length == 0) return;
		int i = currFrame < 0 ? 0 : (currFrame >= frames.Length ? frames.Length - 1 : currFrame);
		spriteId = frames[i].spriteId;
	}
}
