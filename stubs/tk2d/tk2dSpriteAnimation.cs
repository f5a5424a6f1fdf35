// Stand-in for 2D Toolkit's tk2dSpriteAnimation: the animation library component, a list of clips.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour {
	public tk2dSpriteAnimationClip[] clips;
}
