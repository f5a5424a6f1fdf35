/*
 * Places a trigger target under a helper object that follows the flock center. Until the flock has
 * been seen, the target sits at the center. While the beam is on, and for chaseTime afterwards,
 * the helper faces away from the beam end and the target moves forward, kept inside the ground
 * plane's z range.
 */
using UnityEngine;

public class FlockLeader : MonoBehaviour
{
	public float targetRadius;

	private Flock flockParent;
	private GameObject rotationParent;
	private SphereCollider targetArea;
	private bool hasBeenSeen;
	private float cooldownTime;
	private float cooldownCounter;
	
	private float edgePadding = 10f;
	private float moveDistance = 20f;
	
	private void Awake()
	{
		flockParent = transform.parent.GetComponent<Flock>();
		targetArea = gameObject.AddComponent<SphereCollider>();
		targetArea.radius = targetRadius;
		targetArea.isTrigger = true;
		
		cooldownTime = flockParent.chaseTime;
		
		rotationParent = new GameObject("TargetRotation");
		transform.parent = rotationParent.transform;
		rotationParent.transform.parent = flockParent.transform;
        
        Rigidbody targetBody = gameObject.AddComponent<Rigidbody>();
        targetBody.isKinematic = true;
	}
	
	private void OnEnable()
	{
		Initialize();
	}
	
	private void Update()
	{
		rotationParent.transform.position = flockParent.flockCenter;

		if ( !hasBeenSeen )
		{
			transform.localPosition = Vector3.zero;
			return;
		}
	
		// An active beam refills the cooldown, so the target stays at full distance until the beam
		// stops.
		if ( UFOParts.beamController.beamActive )
		{
			cooldownCounter = cooldownTime;
			
			rotationParent.transform.forward = Vector3.Normalize(rotationParent.transform.position - UFOParts.beamController.beamEnd);
			RestrictPositionToBounds();
		}
		else if ( cooldownCounter > 0f )
		{
			RestrictPositionToBounds();
			cooldownCounter -= Time.deltaTime;
		}
		else
		{
			transform.localPosition = Vector3.zero;
		}
	}
	
	public void Initialize()
	{
		hasBeenSeen = false;
		transform.localPosition = Vector3.zero;
	}
	
	private void RestrictPositionToBounds()
	{
		// The distance shrinks as the cooldown runs down. With moveDistance 20 and half the
		// cooldown left, the target is 10 units ahead.
		Vector3 target = rotationParent.transform.TransformPoint(Vector3.forward * ( cooldownCounter / cooldownTime ) * moveDistance);

		float max = Managers.groundManager.maxGroundPlaneZ - edgePadding;
		float min = Managers.groundManager.minVisibleZ + edgePadding;
		
		// Overshoot is mirrored back inside. With max 50 and a target z of 53, z becomes 47.
		if ( target.z > max )
		{
			target.z -= 2f * (target.z - max);
		}
		else if ( target.z < min )
		{
			target.z += 2f * (min - target.z);
		}
		
		transform.position = target;
	}
}
