/*
 * Moves a road vehicle along one of the ground manager's waypoint lists, forward or backward, or
 * simply drives straight ahead when followsRoad is off. Each frame checkNextWaypoint advances the
 * waypoint when the vehicle is within waypointDistance of a plane through the current target,
 * setTarget rebuilds that plane, and the six-point window nextPoints slides along so
 * getInterpTarget can return a smoothed point on an iTween spline. turnVehicle steers toward that
 * point at a limited rate, leanVehicle tilts the body, and the position advances with a blended
 * velocity. A forward vehicle that gets too far past the visible waypoints, or any vehicle off the
 * path and over 10 units from its ends, is collected and recycled.
 */
using UnityEngine;

public class AIVehicle : AIBase {
#region Public Variables  
  public float speedOverUFO;
  public float minimumTurn;
  public float turningSpeed;
  public float brakingLimit;
  public float brakingModifier;
  public float waypointDistance;
  /// <summary>
  /// Weight of the previous moveForce when blending; 0.8 keeps 80 percent of the old velocity each
  /// frame.
  /// </summary>
  public float velocityRetention;
  public float shockStrength;
  public Transform carObject;
  public Transform frontWheels;
  public Transform backWheels;
  public AudioSource introSound;
  public MeshRenderer[] lights;
  public ParticleSystem exhaustEffect;
  public bool followsRoad;
  public bool drawGizmos;
  /// <summary>
  /// Picks the path, the sign of each waypoint step and the sign of the plane distance.
  /// </summary>
  [HideInInspector] public bool forwardMoving;
#endregion


#region Private Variables
  private Transform myTransform;
  private ReferenceList<Vector3> activePath;
  private int currentWaypoint;
  private Vector3 target;
  private Vector3 interpTarget;
  private float maxTargetDistance;
  private Vector3 moveDirection;
  private Vector3 moveForce;
  private float leanVelocity;
  private bool introPlayed;
  private bool destroyed;
  private int currentTargetIndex;
  private float percentIncrement;
  private Plane targetPlane = new Plane(Vector3.right, Vector3.zero);
  /// <summary>
  /// Slots 1 to 4 hold path points pointOffset waypoints apart; slots 0 and 5 are extrapolated end
  /// control points for the spline.
  /// </summary>
  private Vector3[] nextPoints = new Vector3[6];
  private int pointOffset = 2;
  private int waypointOffset = 1;
  private float leadDistance = 0.35f;
  private bool spawned;
#endregion

  public int CurrentWaypoint {
    get {
      return currentWaypoint;
    }
    set {
      currentWaypoint = value;
    }
  }


#region MonoBehaviour methods
  void Awake() {
    myTransform = transform;
    // With 6 points and pointOffset 2 this is 1 / (4 * 2 - 2) = 1/6, the spline fraction covered
    // per currentTargetIndex step.
    percentIncrement = (1f / ((nextPoints.Length - 2) * pointOffset - pointOffset));
  }

  void Update() {
    if(destroyed || !spawned) {
      return;
    }

    // Only forward vehicles are retired this way, once more than five waypoints beyond the last
    // visible one.
    if(forwardMoving && currentWaypoint > Managers.groundManager.lastVisibleWaypoint + 5) {
      host.OnCollected();
      host.recycler.freeObject(host); 
      return;
    }

    // Speed is relative to the UFO's current speed.
    float moveSpeed = UFOSpeedController.moveSpeed + speedOverUFO;
    frontWheels.RotateAroundLocal(Vector3.right, 420 * Time.deltaTime);
    backWheels.RotateAroundLocal(Vector3.right, 420 * Time.deltaTime);
    if(!followsRoad) {
      myTransform.Translate(0, 0, moveSpeed * Time.deltaTime);
    } else {
      if(!introPlayed) {
        float cameraX = Camera.mainCamera.WorldToViewportPoint(myTransform.position).x;
        // Forward vehicles trigger once viewport x exceeds -0.35, backward ones once it drops
        // below 1.35.
        bool inFrustum = forwardMoving ? cameraX > -leadDistance : cameraX < leadDistance + 1;
        if(inFrustum) {
          introSound.Play();
          introPlayed = true;
        }
      }
      // Off either end of the path the vehicle keeps driving straight while within 10 units (100
      // squared) of the nearest end point, and is recycled once farther away.
      if(currentWaypoint < 0 || currentWaypoint >= activePath.Length) {
        if(activePath.Length == 0) {
          return;
        }
        int index = Mathf.Clamp(currentWaypoint, 0, activePath.Length - 1);
        if(Vector3.SqrMagnitude(activePath[index] - myTransform.position) < 100) {
          myTransform.Translate(0, 0, moveSpeed * Time.deltaTime);
        } else {
          host.OnCollected();
          host.recycler.freeObject(host); 
        }

        return;
      }

      checkNextWaypoint();

      float turn = turnVehicle();

      leanVehicle(turn);

      // Example with retention 0.8: old z speed 10 and target z speed 20 blend to 0.8 * 10 + 0.2 *
      // 20 = 12.
      moveForce = velocityRetention * moveForce + (1 - velocityRetention) * myTransform.forward * moveSpeed;
      myTransform.position += moveForce * Time.deltaTime;
    }
  }

  /// <summary>
  /// Returns the new target's full distance so the loop in checkNextWaypoint compares a fresh
  /// value, or infinity once the index leaves the path so that loop ends.
  /// </summary>
  float incrementWaypoint() {    
    float newDistance = float.PositiveInfinity;    
    currentWaypoint += forwardMoving ? 1 : -1;
    if(currentWaypoint >= 0 && currentWaypoint < activePath.Length) {
      setTarget();
      incrementNextPoints();
      newDistance = maxTargetDistance;
    }

    return newDistance;
  }

  void checkNextWaypoint() {
    // The signed distance is negated for forward vehicles; while it is under waypointDistance the
    // waypoint advances, possibly several times in one frame.
    float distanceRemaining = targetPlane.GetDistanceToPoint(myTransform.position);
    distanceRemaining *= forwardMoving ? -1 : 1;
    while(distanceRemaining < waypointDistance) {
      distanceRemaining = incrementWaypoint();
    }

    interpTarget = getInterpTarget(Mathf.Abs(distanceRemaining));
  }

  float turnVehicle() {
    Vector3 directionTarget = interpTarget - myTransform.position;
    // Vector3.Angle is unsigned, so the right-vector dot supplies the sign; the clamp limits
    // turning to turningSpeed * dt degrees, e.g. 90 * 0.02 = 1.8.
    float angle = Vector3.Angle(directionTarget, myTransform.forward);
    angle *= Vector3.Dot(myTransform.right, directionTarget) >= 0 ? 1 : -1;
    angle = Mathf.Clamp(angle, -turningSpeed * Time.deltaTime, turningSpeed * Time.deltaTime);
    // The degree value is converted to radians for this RotateAround overload; the degree value is
    // returned for leaning.
    myTransform.RotateAround(Vector3.up, angle * Mathf.Deg2Rad);

    return angle;
  }

  void leanVehicle(float turn) {
    // Maps 0 to 360 into -180 to 180, so 350 reads as -10.
    float currentAngle = carObject.eulerAngles.z > 180 ? carObject.eulerAngles.z - 360 : carObject.eulerAngles.z;
    // Acts as a damped spring: a pull back toward 0 scaled by shockStrength, half of the previous
    // velocity kept, and the turn added so steering pushes the lean.
    leanVelocity = (-currentAngle * shockStrength * Time.deltaTime) + (leanVelocity * .5f);
    leanVelocity += turn;

    carObject.RotateAround(myTransform.forward, leanVelocity * Mathf.Deg2Rad);
  }
#endregion

  public override void OnHostSpawned(SerializableTile gt = null) {
    base.OnHostSpawned();
    // An inactive object gets no further setup.
    if(!gameObject.active) {
      return;
    }
    toggleLights(true);
    destroyed = false;
    spawned = true;

    if(!followsRoad) {
      return;
    }
    moveForce = Vector3.zero;  

    if(forwardMoving) {
      activePath = Managers.groundManager.forwardVehiclePath;
    } else {
      activePath = Managers.groundManager.backVehiclePath;
    }

    // currentWaypoint must already be set; setupNextPoints reads two offsets ahead, so a forward
    // vehicle needs currentWaypoint + 4 inside the path and a backward one needs currentWaypoint -
    // 4 at or above 0.
    setTarget();
    setupNextPoints();
    introPlayed = false;
    if(Quality.HighQuality) {
      exhaustEffect.Play();
    }
  }

  public override void OnHostCollected(bool ufo = false) {
    base.OnHostCollected(ufo);
    // Clears the obstacle manager's last-spawned reference only if it still points at this
    // vehicle.
    if(forwardMoving && Managers.obstacleManager.lastSpawnedForwardVehicle == this) {
      Managers.obstacleManager.lastSpawnedForwardVehicle = null;
    }
    if(!forwardMoving && Managers.obstacleManager.lastSpawnedBackVehicle == this) {
      Managers.obstacleManager.lastSpawnedBackVehicle = null;
    }
    // A UFO collection turns the lights off, hides the wheels and sets destroyed, which stops
    // Update.
    if(ufo) {
      if(lights[0].enabled) {
        toggleLights(false);
      }
      frontWheels.gameObject.active = false;
      backWheels.gameObject.active = false;
      destroyed = true;
    }
    spawned = false;
    exhaustEffect.Stop();
    if(!followsRoad) {
      return;
    }

    // UpdatePath is unsubscribed only for road-following vehicles.
    Managers.groundManager.onVehiclePathChanged -= UpdatePath;
  }

  public override void OnHostPickedUp() {
    base.OnHostPickedUp();
    destroyed = true;
    toggleLights(false);
  }

  /// <summary>
  /// When the path loses points at its start the index shifts back to keep pointing at the same
  /// point: index 10 with difference -3 becomes 7. Positive differences leave it unchanged.
  /// </summary>
  public void UpdatePath(int forwardDifference, int backDifference) {
    if(Managers.groundManager.forwardVehiclePath.Length == 0) {
      return;
    }
    int difference = forwardMoving ? forwardDifference : backDifference;
    if(difference < 0) {
      currentWaypoint += difference;
    }    
  }

  void setTarget() {
    target = activePath[currentWaypoint];
    // The target is raised to the vehicle's height so the height gap does not count in the plane
    // distance.
    target.y = myTransform.position.y;
    Vector3 normal = forwardMoving ? Managers.groundManager.forwardVehicleDirections[currentWaypoint] : Managers.groundManager.backVehicleDirections[currentWaypoint];
    // The plane's normal is the path direction stored for this waypoint; maxTargetDistance is the
    // starting distance that getInterpTarget measures progress against.
    targetPlane.SetNormalAndPosition(normal, target);
    maxTargetDistance = Mathf.Abs(targetPlane.GetDistanceToPoint(myTransform.position));
  }

  Vector3 getInterpTarget(float currentDistance) {
    // Falls back to the raw target when there is no point behind (marked by Vector3.zero) or the
    // window has collapsed, and to the path end once the window reaches either end.
    if(nextPoints[1] == Vector3.zero) {
      return target;
    }
    if(nextPoints[4] == nextPoints[3]) {
      return target;
    }
    if(nextPoints[4] == activePath[0]) {
      return activePath[0];
    }
    if(nextPoints[4] == activePath[activePath.Length - 1]) {
      return activePath[activePath.Length - 1];
    }

    float minVal = (currentTargetIndex * percentIncrement);
    // Example: percentIncrement 1/6 and currentTargetIndex 3 give a minimum of 0.5; with
    // waypointDistance 2, maxTargetDistance 12 and distance 7, (1 - 5/10) / 6 + 0.5 is about
    // 0.583, clamped to 0.5 to 0.667.
    float value = (1 - ((currentDistance - waypointDistance) / (maxTargetDistance - waypointDistance))) * percentIncrement + minVal;
    value = Mathf.Clamp(value, minVal, minVal + percentIncrement);
    return iTween.Interp(nextPoints, value);
  }

  void incrementNextPoints() {
    currentTargetIndex++;
    // The window shifts only when the target has reached slot 3 or the index has reached 2 * 2 + 1
    // = 5.
    if(nextPoints[3] != target && currentTargetIndex != (pointOffset * 2 + waypointOffset)) {
      return;
    }
    
    // Once the far slot holds an end of the path the window stops shifting.
    if(nextPoints[4] == activePath[activePath.Length - 1] || nextPoints[4] == activePath[0]) {
      return;
    }

    currentTargetIndex = pointOffset + waypointOffset;

    nextPoints[1] = nextPoints[2];
    nextPoints[2] = nextPoints[3];
    nextPoints[3] = nextPoints[4];

    // The new far point lies two offsets ahead, clamped to the first or last path point.
    int index = currentWaypoint + (forwardMoving ? pointOffset * 2 : -pointOffset * 2);
    if(index < activePath.Length && index >= 0) {
      nextPoints[4] = activePath[index];
    } else {
      if(index >= activePath.Length) {
        nextPoints[4] = activePath[activePath.Length - 1];
      } else {
        nextPoints[4] = activePath[0];
      }
    }

    // Control points are mirrored, so slot 0 = p1 + (p1 - p2), and likewise for the last slot.
    nextPoints[0] = nextPoints[1] + (nextPoints[1] - nextPoints[2]);
    nextPoints[nextPoints.Length - 1] = nextPoints[nextPoints.Length - 2] + (nextPoints[nextPoints.Length - 2] - nextPoints[nextPoints.Length - 3]);
  }

  void setupNextPoints() {
    int offset = (forwardMoving ? pointOffset : -pointOffset);
    currentTargetIndex = pointOffset + waypointOffset;
    // A forward vehicle needs currentWaypoint above pointOffset for a point behind; otherwise slot
    // 1 gets Vector3.zero, which getInterpTarget treats as having no point behind.
    bool validIndex = forwardMoving ? currentWaypoint - offset > 0 : currentWaypoint - offset < activePath.Length;
    if(validIndex) {
      nextPoints[1] = activePath[currentWaypoint - offset];
    } else {
      nextPoints[1] = Vector3.zero;
    }
    nextPoints[2] = activePath[currentWaypoint];
    nextPoints[3] = activePath[currentWaypoint + offset];
    nextPoints[4] = activePath[currentWaypoint + offset * 2];
    nextPoints[0] = nextPoints[1] + (nextPoints[1] - nextPoints[2]);
    nextPoints[nextPoints.Length - 1] = nextPoints[nextPoints.Length - 2] + (nextPoints[nextPoints.Length - 2] - nextPoints[nextPoints.Length - 3]);
  } 
  
#region DEBUG
  void OnDrawGizmos() {
    if(!drawGizmos) {
      return;
    }

    Gizmos.color = Color.red;
    Gizmos.DrawSphere(interpTarget, .75f);
    iTween.DrawPath(nextPoints, Color.red);
    Gizmos.color = Color.green;
    Gizmos.DrawSphere(target, .75f);
    Gizmos.color = Color.blue;
    for(int i = 0; i < nextPoints.Length; i++) {
      Gizmos.DrawSphere(nextPoints[i], .75f);
    }
  }
#endregion
    /// <summary>
    /// Turns every light renderer on or off together.
    /// </summary>
    void toggleLights(bool onOff) {
      for(int i = 0; i < lights.Length; i++) {
        lights[i].enabled = onOff;
      }
    }
  }
