/*
 * Boid that gets a vertical boost equal to its current speed when it touches something that is not
 * part of another boid, then has LimitVelocity applied.
 */
using UnityEngine;

public class WaterBoid : Boid {

    //adds a bit of mph when you hit the  water
	void OnTriggerEnter(Collider c)
    {
        // Objects whose root holds a Boid in its children are ignored, so boids do not boost each
        // other.
        if(c.gameObject.transform.root.GetComponentInChildren<Boid>() != null)
        {
            return;
        }
        rigidbody.velocity += Vector3.up * rigidbody.velocity.magnitude;
        LimitVelocity();
    }

    void OnCollisionEnter(Collision c)
    {
        if(c.gameObject.transform.root.GetComponentInChildren<Boid>() != null)
        {
            return;
        }
        rigidbody.velocity += Vector3.up * rigidbody.velocity.magnitude;
        LimitVelocity();
    }
}
