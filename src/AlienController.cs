/*
 * Keeps the alien pilot facing the camera and sways a joint sideways like a spring, driven by the
 * saucer's motion. It also picks the idle, hit and happy animations through a TextureAnimator. All
 * of this pauses while the UFO's rigidbody uses gravity.
 */
using UnityEngine;

public class AlienController : MonoBehaviour 
{
	public GameObject wiggleJoint;
	public float idleInterval;
	public TextureAnimator animationController;
	
	private Transform thisTransform;
	private Transform parentTransform;
	private Transform cameraTransform;

	private Vector3 centerPosition;
	private Renderer childRenderer;

	private float wiggleForce;
	private Vector3 initialJointPosition;
	private Vector3 lastPosition;

	private float idleCounter;
	private bool justBlinked;
	
	private float happyCooldown;
	
	private void Awake()
	{
		thisTransform = transform;
		parentTransform = thisTransform.parent;
		cameraTransform = Camera.main.transform;
		childRenderer = GetComponentInChildren<Renderer>();
		
		// Stored in the parent's space so FaceCamera can later undo any drift of the visible
		// centre caused by rotating.
		centerPosition = parentTransform.InverseTransformPoint( childRenderer.bounds.center );
		initialJointPosition = thisTransform.InverseTransformPoint( wiggleJoint.transform.position );
		thisTransform.forward = cameraTransform.forward;
	}

	private void LateUpdate () 
	{			
		// Gravity on the UFO body stops every pilot update, including the idle timer and the happy
		// cooldown; only the last position follows the saucer, so the sway does not jump on resuming.
		if ( UFOParts.ufoController.rigidbody.useGravity )
		{
			lastPosition = parentTransform.position;
			return;
		}
		
		FaceCamera();
		ApplyWiggle();

		idleCounter += Time.deltaTime;
		
		if ( happyCooldown > 0 )
		{
			happyCooldown -= Time.deltaTime;
		}

		// idleCounter keeps growing while an animation plays, so an overdue idle animation starts
		// as soon as that one ends.
		if ( animationController.IsPlaying() )
		{
			return;
		}
		
		if ( idleCounter > idleInterval )
		{
			if ( justBlinked )
			{
				animationController.SetCurrentAnimation( "LookLeft" );
				animationController.PlayCurrentAnimation();
			}
			else
			{
				animationController.SetCurrentAnimation( "Blink" );
				animationController.PlayCurrentAnimation();
			}
			
			// Each idle period alternates between Blink and LookLeft.
			justBlinked = !justBlinked;
			idleCounter = 0f;
		}
	}

	public void TakeDamage()
	{
		animationController.SetCurrentAnimation( "Hit" );
		animationController.PlayCurrentAnimation();
		// Restarts the idle wait so an idle animation doesn't follow the hit right away.
		idleCounter = 0f;
	}
	
	public void HappyTime()
	{
		if ( happyCooldown > 0 )
		{
			return;
		}
		
		animationController.SetCurrentAnimation( "Happy" );
		animationController.PlayCurrentAnimation();
		
		// Seconds before another Happy may play; LateUpdate counts it down.
		happyCooldown = 20f;

	}
	
	private void FaceCamera()
	{
		thisTransform.forward = cameraTransform.forward;
		
		Vector3 newRotation = thisTransform.eulerAngles;
		newRotation.z = thisTransform.parent.eulerAngles.z;
		thisTransform.eulerAngles = newRotation;
		
		// Moves the alien by how far the renderer's centre has drifted from its stored
		// parent-space spot, so rotating about the pivot doesn't make it slide.
		thisTransform.Translate( centerPosition - parentTransform.InverseTransformPoint( childRenderer.bounds.center ) );
	}
	
	private void ApplyWiggle()
	{
		// The parent's sideways movement since last frame, with its sign reversed, plus the speed
		// controller's last step, so movement pushes the joint against it.
		float acceleration = lastPosition.x - parentTransform.position.x + UFOSpeedController.amountMovedLastUpdate;
		float jointDist = thisTransform.InverseTransformPoint( wiggleJoint.transform.position ).x - initialJointPosition.x;
		
		// A damped spring: it pulls back by 30×dt per unit of offset and keeps half the previous
		// force. With offset 0.2, dt 0.02 and prior force 0.1 this gives -0.12 + 0.05 = -0.07,
		// before the motion term is added.
		wiggleForce = -( jointDist * 30f * Time.deltaTime ) + wiggleForce * 0.5f;
		wiggleForce += acceleration;
		
		Vector3 newPos = wiggleJoint.transform.localPosition;
		newPos.x = Mathf.Clamp( newPos.x + wiggleForce, -1f, 1f );
		wiggleJoint.transform.localPosition = newPos;
		
		lastPosition = parentTransform.position;
	}
}
