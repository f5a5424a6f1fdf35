// Stand-in for the standard assets' BlurEffect image effect: a behaviour switched on and off through `enabled`.
// Nothing is drawn.
using UnityEngine;

public class BlurEffect : MonoBehaviour {
}
