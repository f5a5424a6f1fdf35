/*
 * A trigger that makes ground boids or sheep dogs cross it at a steep enough angle jump it, using
 * the collider's half height and full x width.
 */
using UnityEngine;

public class JumpableObject : MonoBehaviour {
	
	float height;
	float jumpDistance;
	Transform myTransform;
			
	void Awake() {
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start () {
		height = collider.bounds.extents.y;
		jumpDistance = collider.bounds.size.x;
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer != (int)PhysicsLayers.Person) {
			return;
		}
		// Ignores entrants nearly parallel to it: an absolute cosine below 0.3 means more than
		// about 72.5 degrees off its right axis.
		if (Mathf.Abs(Vector3.Dot(other.transform.forward, myTransform.right)) < 0.3 ) {
			return;
		}
		GroundBoid g = other.GetComponent<GroundBoid>();
		if (g) {
			g.JumpObject(height, jumpDistance, myTransform);
			return;
		}
		SheepDog sheepy = other.GetComponent<SheepDog>();
		if (sheepy) {
			sheepy.JumpObject(height, jumpDistance, myTransform);
			return;
		}
	}
	
	void OnDrawGizmos() {
		if (!myTransform) {
			return;
		}
		Gizmos.DrawSphere(myTransform.TransformPoint(Vector3.right * 3), 1);
		Gizmos.DrawSphere(myTransform.TransformPoint(Vector3.right * -3), 1);
	}
	
}
