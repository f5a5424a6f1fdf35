// Stand-in for 2D Toolkit's tk2dSprite: a sprite component that holds which sprite of its collection
// it shows (spriteId). src reaches only its gameObject and renderer (UIMeter, UIPowerUpTimer).
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public int spriteId;
}
