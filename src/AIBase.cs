/*
 * Base of the behaviours that drive a collectable object (people, animals, vehicles, tanks,
 * windmills). The host's OnAdd sets host, and the host passes its spawn, pick-up and collection
 * on through the three methods below, which subclasses override and call through base.
 */
using UnityEngine;

public class AIBase : MonoBehaviour {

	public CollectableObject host;

	public virtual void OnHostSpawned(SerializableTile gt = null) {
	}

	public virtual void OnHostCollected(bool ufo = false) {
	}

	public virtual void OnHostPickedUp() {
	}
}
