/*
 * Every frame, sets each animation state to a random speed from 10 to 20, then plays the default
 * clip.
 */
using UnityEngine;

public class FishScript : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if(animation != null) {
			foreach(AnimationState state in animation) {
				float fishSpeed = Random.Range(10.0f, 20.0f);
				state.speed = fishSpeed;
			}
			animation.Play(animation.clip.name);
		}
	}
}
