// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: one clip of an animation library, its frames,
// its speed in frames per second, and how it wraps (AnimationManager reads all four).
using System;

[Serializable]
public class tk2dSpriteAnimationClip {
	public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomLoop }

	public tk2dSpriteAnimationFrame[] frames;
	public float fps = 30f;
	public int loopStart;
	public WrapMode wrapMode = WrapMode.Loop;
}
