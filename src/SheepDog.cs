/*
 * The dog that may run with a flock. Flock.SpawnSheepDog calls Initialize, which puts the dog on
 * the ground near the flock and remembers the flock; the flock then calls UpdateDog on each of
 * its updates, and the dog runs to a point spawnRadius behind the flock's centre, no faster than
 * the flock's members may go. JumpObject starts a jump over a fence as GroundBoid does: up toward
 * a raised midpoint, then down toward the landing point. Once picked up, collected or past the
 * left edge of the view, the dog leaves its flock (Flock.RemoveSheepDog, once), so that an empty
 * flock can be freed.
 */
using UnityEngine;

public class SheepDog : AIBase {

	private Flock flock;
	private Transform myTransform;
	private Vector3 velocity;
	private Vector3 target;

	private bool jumping;
	private Vector3 jumpEnd;
	private float halfJumpDuration;
	private float jumpSpeed = 13;
	private float jumpCounter;

	void Awake() {
		myTransform = transform;
	}

	public void Initialize(Flock f) {
		flock = f;

		Vector3 position = f.transform.TransformPoint(Random.insideUnitSphere * f.spawnRadius);
		position.y = Managers.groundManager.groundY;
		myTransform.position = position;
		myTransform.rotation = Quaternion.identity;
		target = position;
		velocity = Vector3.zero;
		jumping = false;
		placeShadow();
	}

	public void UpdateDog(float time) {
		if (jumping) {
			// The velocity set in JumpObject is kept for the rising leg, then turned toward jumpEnd.
			if (jumpCounter < halfJumpDuration) {
				jumpCounter += time;
				if (jumpCounter >= halfJumpDuration) {
					velocity = Vector3.Normalize(jumpEnd - myTransform.position) * jumpSpeed;
				}
			}
		}
		else if (flock.Boids.Count > 0) {
			target = flock.flockCenter - flock.flockVelocity.normalized * flock.spawnRadius;
			velocity = flock.flockVelocity + (target - myTransform.position);
			velocity.y = 0;
			if (velocity.sqrMagnitude > flock.calculatedMaxVelocity * flock.calculatedMaxVelocity) {
				velocity = velocity.normalized * flock.calculatedMaxVelocity;
			}
		}

		float groundY = Managers.groundManager.groundY;
		Vector3 position = myTransform.position + velocity * time;
		if (jumping && jumpCounter >= halfJumpDuration && position.y <= groundY) {
			jumping = false;
		}
		if (!jumping) {
			position.y = groundY;
		}
		myTransform.position = position;

		Vector3 direction = velocity;
		direction.y = 0;
		if (direction != Vector3.zero) {
			myTransform.forward = direction;
		}
		placeShadow();

		if (Camera.mainCamera.WorldToViewportPoint(position).x < 0f) {
			LeaveFlock();
		}
	}

	public void JumpObject(float height, float distance, Transform _jumpableObjectTranform) {
		if (jumping || flock == null) return;

		// Jumps only when the point it runs to lies on the other side of the fence.
		float side = _jumpableObjectTranform.InverseTransformPoint(myTransform.position).x;
		if (side * _jumpableObjectTranform.InverseTransformPoint(target).x > 0) return;

		jumpEnd = myTransform.position + myTransform.forward * distance;
		Vector3 jumpMidpoint = myTransform.position + myTransform.forward * distance * 0.5f;
		jumpMidpoint.y += height;
		halfJumpDuration = Vector3.Distance(jumpMidpoint, myTransform.position) / jumpSpeed;
		velocity = Vector3.Normalize(jumpMidpoint - myTransform.position) * jumpSpeed;
		jumpCounter = 0;
		jumping = true;
	}

	public override void OnHostPickedUp() {
		base.OnHostPickedUp();
		LeaveFlock();
	}

	public override void OnHostCollected(bool ufo = false) {
		base.OnHostCollected(ufo);
		LeaveFlock();
	}

	private void LeaveFlock() {
		if (flock == null) return;
		Flock f = flock;
		flock = null;
		jumping = false;
		f.RemoveSheepDog();
	}

	private void placeShadow() {
		if (!host.shadow) return;
		Vector3 position = myTransform.position;
		position.y = Managers.groundManager.groundY + 0.01f;
		host.shadow.transform.position = position;
	}
}
