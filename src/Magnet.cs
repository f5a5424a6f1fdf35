/*
 * While this object is active, a collider on layer 14 with a Pickup that enters this trigger is
 * passed to the beam's AddCoinOrPowerup. Pickups leave the local list on exit, on RemovePickup, or
 * all at once on Deactivate.
 */
using UnityEngine;
using System.Collections.Generic;

public class Magnet : MonoBehaviour {

	private List<Pickup> pulledPickups = new List<Pickup>();
	
	private void OnTriggerEnter(Collider other) {
		// Don't run if the magnet isn't even on
		if(!gameObject.active) { return; }
		
		// Did we catch a pickup?
		if(other.gameObject.layer != 14) { return; }
		Pickup p = other.GetComponent<Pickup>();
		
		if(p) { 
			UFOParts.beam.AddCoinOrPowerup(p);
			return; 
		}
	}
	
	private void OnTriggerExit(Collider other) {
		if(!gameObject.active) { return; }
		if(other.gameObject.layer != 14) { return; }
		
		Pickup p = other.GetComponent<Pickup>();
		if(p) { 
			pulledPickups.Remove(p); 
			return; 
		}
	}
	
	public void RemovePickup(Pickup p) {
		pulledPickups.Remove(p);
	}
	
	/// <summary>
	/// BeamController calls this when magnetized is set to false.
	/// </summary>
	public void Deactivate() {
		pulledPickups.Clear();
	}
}
