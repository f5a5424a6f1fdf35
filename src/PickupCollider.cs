/*
 * Routes colliders that carry a Pickup: layers 14 and 15 go to AddCoinOrPowerup, while the Person
 * layer and layer 12 go to AddPickup.
 */
using UnityEngine;

public class PickupCollider : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		GameObject hitObject = other.gameObject;
		if(hitObject.layer != (int)PhysicsLayers.Person 
		&& hitObject.layer != 12
		&& hitObject.layer != 14
		&& hitObject.layer != 15) { return; }
		
		Pickup p = hitObject.GetComponent<Pickup>();
		if(!p) { return; }
		
		if(hitObject.layer == 14 
		|| hitObject.layer == 15) {
			UFOParts.beam.AddCoinOrPowerup(p);
			
			// With the magnet on, a layer-14 pickup arriving here also leaves the magnet's list.
			if(UFOParts.beamController.magnetized 
			&& other.gameObject.layer == 14) {
				UFOParts.magnet.RemovePickup(p);
			}
			return;
		}
		
		UFOParts.beam.AddPickup(p);
		
	}
}
