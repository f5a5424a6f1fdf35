/*
 * Drives a tank that accelerates forward toward topSpeed, tips its chassis back when it hits an
 * Obstacle, and collects that obstacle once the tilt reaches its target. OnTriggerEnter cuts speed
 * by the obstacle's weight and sets targetRotation; Update rotates the chassis down to that angle,
 * then clears targetRotation and lets the chassis fall back to level with accelerating
 * rotationalVelocity. Being picked up or collected sets destroyed, which stops Update.
 */
using UnityEngine;

public class AITank : AIBase {
  public float topSpeed;
  public float acceleration;
  public float rotationSpeed;
  public float maxRotation;
  public float fallAcceleration;
  public AudioSource introSound;
  public Transform chassis;
  public Transform[] cogs;
  private float currentSpeed;
  private float targetRotation;
  private float rotationalVelocity;
  private bool destroyed;
  private Obstacle targetObstacle;
  private Transform myTransform;
  private Rigidbody myRigidbody;
  private Camera mainCamera;
  private bool introPlayed;

  void Awake() {
    myTransform = transform;
    myRigidbody = rigidbody;
  }

  public override void OnHostSpawned(SerializableTile gt) {
    base.OnHostSpawned(gt);
    gameObject.layer = 20;
    destroyed = false;
    myRigidbody.isKinematic = false;
    targetObstacle = null;
    introPlayed = false;
    mainCamera = Camera.mainCamera;
  }

  public override void OnHostPickedUp() {
    base.OnHostPickedUp(); 
    destroyed = true;
  }

  public override void OnHostCollected(bool ufo) {
    base.OnHostCollected(ufo);
    destroyed = true;
    chassis.forward = myTransform.forward;
  }

  void OnTriggerEnter(Collider other) {
    if(other.gameObject.layer != (int)PhysicsLayers.Obstacle) {
      return;
    }
    Obstacle forwardObject = other.gameObject.GetComponent<Obstacle>();
    // Further triggers from the obstacle already being handled do not slow the tank again.
    if(forwardObject == targetObstacle) {
      return;
    }
    targetObstacle = forwardObject;
    currentSpeed -= forwardObject.weight;
    currentSpeed = Mathf.Max(currentSpeed, 0);
    // Example with maxRotation 30: weight 5 gives 15 and a target of 345; weight 20 gives 60,
    // capped to 30, so 330. It is stored as 360 minus the tilt to match eulerAngles.x, which Unity
    // reports in 0 to 360.
    targetRotation = (forwardObject.weight / 10f) * maxRotation;
    targetRotation = 360f - Mathf.Min(targetRotation, maxRotation);
    rotationalVelocity = 0f;
  }

  void Update() {
    if(destroyed) {
      return;
    }
    if(!introPlayed && mainCamera) {
      float cameraX = mainCamera.WorldToViewportPoint(myTransform.position).x;
      bool inFrustum = cameraX > -0.1f && cameraX < 1.1f;
      if(inFrustum) {
        introPlayed = true;
        introSound.Play();
      }
    }
    for(int i = 0; i < cogs.Length; i++) {
      cogs[i].RotateAroundLocal(Vector3.right, 10f * Time.deltaTime);
    }
    if(targetRotation != 0) {
      Vector3 euler = chassis.eulerAngles;
      // From 0 the first step wraps the angle to just under 360, and it then decreases until it is
      // at or below the target.
      euler.x -= rotationSpeed * Time.deltaTime;
      chassis.eulerAngles = euler;
      if(chassis.eulerAngles.x <= targetRotation) {
        targetRotation = 0;
        // The obstacle is collected only if it is still active.
        if(targetObstacle && targetObstacle.gameObject.active) {
          targetObstacle.OnCollected(true, true);
        }
      }
    } else if(chassis.eulerAngles.x != 0) {
      rotationalVelocity += fallAcceleration * Time.deltaTime;
      Vector3 euler = chassis.eulerAngles;
      euler.x += rotationalVelocity * Time.deltaTime;
      // Once the angle wraps past 360 it reads below 180 and is snapped to exactly 0, which ends
      // the fall.
      if(euler.x < 180) {
        euler.x = 0;
      }
      chassis.eulerAngles = euler;
    }

    if(currentSpeed < topSpeed) {
      // Speed can overshoot topSpeed by at most one frame's step.
      currentSpeed += acceleration * Time.deltaTime;
    }

    myRigidbody.velocity = myTransform.forward * currentSpeed;
  }
}
