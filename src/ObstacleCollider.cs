/*
 * While the beam is active, hands each entering collider on the Obstacle layer or layer 20 to the
 * beam.
 */
using UnityEngine;

public class ObstacleCollider : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if(!UFOParts.beamController.beamActive) { return; }
	
		GameObject hitObject = other.gameObject;
		if(hitObject.layer != (int)PhysicsLayers.Obstacle
		&& hitObject.layer != 20) { return; }
		UFOParts.beam.AddObstacle(hitObject.GetComponent<Obstacle>());
	}
}
