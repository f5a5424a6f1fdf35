/*
 * Makes any pedestrian that enters this trigger face this object's position and walk straight
 * toward it.
 */
using UnityEngine;

public class AITarget : MonoBehaviour {
  public Vector3 gizmoSize;

  void OnTriggerEnter(Collider other) {
    AIPeople person = other.GetComponent<AIPeople>();
    if(person) {
      person.SetTarget(this);
    }
  }

  void OnDrawGizmos() {
    Gizmos.DrawCube(transform.position, gizmoSize);
  }
} 
