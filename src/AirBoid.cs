/*
 * Pushes a flying boid upward when it touches anything that isn't part of a boid, then caps its
 * speed.
 */
using UnityEngine;

public class AirBoid : Boid
{
	private void OnTriggerEnter( Collider c )
	{
		// Searches the whole hierarchy under the other object's root, so contact with any part of
		// another boid is ignored.
		if ( c.gameObject.transform.root.GetComponentInChildren<Boid>() != null )
		{
			return;
		}

		// Adds the current speed straight up: a velocity of (3,0,4), speed 5, becomes (3,5,4)
		// before LimitVelocity.
		rigidbody.velocity += Vector3.up * rigidbody.velocity.magnitude;
		LimitVelocity();
	}

	private void OnCollisionEnter( Collision c )
	{
		if ( c.gameObject.transform.root.GetComponentInChildren<Boid>() != null )
		{
			return;
		}

		rigidbody.velocity += Vector3.up * rigidbody.velocity.magnitude;
		LimitVelocity();
	}
}
