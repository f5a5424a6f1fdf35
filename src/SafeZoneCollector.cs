/*
 * Collects pedestrians entering this trigger on the Person layer by passing their
 * CollectableObject to collectObject.
 */
using UnityEngine;

public class SafeZoneCollector : Collector {
  void OnTriggerEnter(Collider other) {
    if(other.gameObject.layer == (int)PhysicsLayers.Person) {
      AIPeople person = other.GetComponent<AIPeople>();
      if(person) {
        collectObject(other.GetComponent<CollectableObject>());
      }
    }
  }
}
