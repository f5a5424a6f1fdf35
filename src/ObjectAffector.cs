/*
 * Records each collider on the Obstacle layer that enters this trigger, keyed by its Obstacle
 * component with its GameObject as the value. The key check skips an obstacle that is already
 * recorded, so Add never sees a duplicate.
 */
using UnityEngine;

public class ObjectAffector : MonoBehaviour {
	
	private BetterDictionary<Obstacle, GameObject> pulledObstacles = new BetterDictionary<Obstacle, GameObject>(10);
	private BetterList<Obstacle> removedObstacles = new BetterList<Obstacle>(5);
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer != (int)PhysicsLayers.Obstacle) { return; }
		Obstacle o = other.GetComponent<Obstacle>();
		if(pulledObstacles.ContainsKey(o)) { return; }
		
		pulledObstacles.Add(other.GetComponent<Obstacle>(), other.gameObject);
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.layer != (int)PhysicsLayers.Obstacle) { return; }
		Obstacle o = other.GetComponent<Obstacle>();
		if(!pulledObstacles.ContainsKey(o)) { return; }
	}	

}
