/*
 * Drives a pedestrian that stays still until the beam end comes within 16 units, waits out a
 * surprise delay, then walks along navigation-graph paths tile by tile, or straight ahead once an
 * AITarget has set its heading. UpdatePerson does the per-step work; it is not a Unity message, so
 * it runs only when called from outside. OnHostSpawned registers the person with the AI manager
 * and resets its state, and OnHostCollected removes it. Paths are requested from the Seeker with
 * an end point from getRandomEndPoint and arrive later in processPath, which stores them and aims
 * the person at the first waypoint. moveDirection decides whether the person heads for the next or
 * the previous tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIPeople : AIBase {
  public float defaultMoveSpeed = 2;
  public float beamActiveMultiplier = 2;
  /// <summary>
  /// Seconds the person stands after first seeing the beam before moving; surpriseCounter counts up
  /// to it.
  /// </summary>
  public float surpriseTime;
  public bool movementEnabled = true;
  public bool randomMoveDirection;
  /// <summary>
  /// Copied into seen at spawn, so the person moves without waiting for the beam.
  /// </summary>
  public bool moveWithoutBeam;
  public ToggleMover mover;
  public Seeker seeker;
  private AITarget target;
  private SerializableTile activeTile;
  /// <summary>
  /// +1 walks toward activeTile.nextTile and the right edge; -1 walks toward previousTile and the
  /// left edge.
  /// </summary>
  private int moveDirection = 1;
  private bool seen;
  private float moveSpeed;
  private Path targetPath;
  private NNInfo startInfo;
  private int currentWaypoint;
  /// <summary>
  /// Set only by getPathOnNextTile and cleared in processPath; while set, moveOnPath skips waypoint
  /// handling so no second request is made.
  /// </summary>
  private bool calculatingPath;
  private float surpriseCounter;
  private Transform myTransform;
  private Rigidbody myRigidbody;
  /// <summary>
  /// Created once in Awake, so the same node can be linked into a LinkedList again after each
  /// respawn.
  /// </summary>
  private LinkedListNode<AIPeople> _managerNode;

  public LinkedListNode<AIPeople> managerNode {
    get {
      return _managerNode;
    }
  }

  void Awake() {
    myTransform = transform;
    myRigidbody = rigidbody;
    _managerNode = new LinkedListNode<AIPeople>(this);
  }

  public void UpdatePerson() {
    if(!movementEnabled) {
      return;
    }
    // 256 is a squared distance, giving a 16-unit radius; seen latches, and speed is recomputed
    // only after seen is true so the beam multiplier can apply.
    if(!seen && Vector3.SqrMagnitude(myTransform.position - UFOParts.beamController.beamEnd) < 256f) {
      seen = true;
      calculateMoveSpeed();
      mover.Surprise();
      myTransform.forward = calculateDirectionToBeam();
    }
    if(!seen) {
      return;
    }
    // No velocity is set during the wait, so the body keeps whatever motion it had.
    if(surpriseCounter < surpriseTime) {
      surpriseCounter += Time.deltaTime;
      return;
    }

    if(!target) {
      moveOnPath();
    } else {
      moveToTarget();
    }
    mover.UpdateMover();
  }

  public override void OnHostSpawned(SerializableTile spawnTile) {    
    base.OnHostSpawned(spawnTile);

    Managers.aiManager.AddPerson(this);
    activeTile = spawnTile;
    target = null;
    movementEnabled = true;
    // With seen already true the proximity check is skipped, but the surpriseTime wait below still
    // applies.
    seen = moveWithoutBeam;
    surpriseCounter = 0;
    myRigidbody.velocity = Vector3.zero;
    mover.ResetMover();
    calculateMoveSpeed();
    if(randomMoveDirection) {
      moveDirection = Random.Range(0, 2) == 1 ? 1 : -1;
    } else {
      // Reads the facing before the next step overwrites it; a spawn facing (0.7, 0, 0.7) gives a
      // dot of 0.7 and direction +1, and facing straight along z gives 0 and also +1.
      if(Vector3.Dot(Vector3.right, myTransform.forward) >= 0) {
        moveDirection = 1;
      } else {
        moveDirection = -1;
      }
    }
    myTransform.forward = -Vector3.forward;
  }

  public override void OnHostCollected(bool ufo = false) {
    base.OnHostCollected();
    Managers.aiManager.RemovePerson(this);
    myRigidbody.isKinematic = false;
    targetPath = null;
  }

  public override void OnHostPickedUp() {
    base.OnHostPickedUp();
    movementEnabled = false;
    mover.SwitchToBeam();
  }

  /// <summary>
  /// The person keeps this heading; moveToTarget never re-aims, so it walks in a straight line from
  /// here on.
  /// </summary>
  public void SetTarget(AITarget t) {
    target = t;
    Vector3 direction = (t.transform.position - myTransform.position).normalized;
    direction.y = 0;
    myTransform.forward = direction;
  }

  void calculateMoveSpeed() {
    // Speed is fixed at spawn and at first sight only; with defaultMoveSpeed 2 and multiplier 2 an
    // active beam gives 4, and later beam changes are not picked up.
    moveSpeed = UFOParts.beamController.beamActive && seen ? defaultMoveSpeed * beamActiveMultiplier : defaultMoveSpeed;
  }

  public void StartPath() {
    Vector3 endPoint = getRandomEndPoint();

    NNConstraint nnConstraint = new NNConstraint();
    nnConstraint.constrainWalkability = true;
    // The walkability constraint makes the start a walkable node, and constrainedNode is preferred
    // when the search found one.
    startInfo = activeTile.navGraph.GetNearestForce(myTransform.position, nnConstraint);
    if(startInfo.constrainedNode != null) {
      startInfo.node = startInfo.constrainedNode;
    }
    seeker.StartPath(myTransform.position, endPoint, processPath, -1, startInfo);
  }

  void processPath(Path p) {
    targetPath = p;
    currentWaypoint = 0;
    calculatingPath = false;

    if(targetPath.vectorPath == null) {
      return;
    }
    // Aims at the first waypoint; the zero check below avoids setting forward to a zero vector
    // when already standing on it.
    Vector3 direction = targetPath.vectorPath[currentWaypoint] - myTransform.position;
    direction = direction.normalized;
    direction.y = 0;
    if(direction != Vector3.zero) {
      myTransform.forward = direction;
    }
  }  

  void moveOnPath() {
    if(targetPath == null) {
      return;
    }    
    if(myRigidbody.isKinematic) {      
      return;
    }
    if(targetPath.vectorPath == null) {      
      return;
    }
    // Velocity is set before the calculatingPath check, so the person keeps walking on its old
    // heading while a new path is computed.
    myRigidbody.velocity = myTransform.forward * moveSpeed;
  
    if(calculatingPath) {
      return;
    }
    // Past the last waypoint the person asks for a path across the next tile.
    if(currentWaypoint >= targetPath.vectorPath.Length) {
      getPathOnNextTile();
      return;
    }

    // 4 is a squared distance, so a waypoint counts as reached within 2 units.
    if(Vector3.SqrMagnitude(myTransform.position - targetPath.vectorPath[currentWaypoint]) < 4) {
      currentWaypoint++;
      if(currentWaypoint < targetPath.vectorPath.Length) {
        Vector3 direction = targetPath.vectorPath[currentWaypoint] - myTransform.position;
        direction.y = 0; 
        myTransform.forward = direction;
      }
    }
  }

  void moveToTarget() {
    myRigidbody.velocity = myTransform.forward * moveSpeed;
  }

  void getPathOnNextTile() {
    SerializableTile nextTile = moveDirection == 1 ? activeTile.nextTile : activeTile.previousTile;
    if(nextTile == null || calculatingPath) {
      return;
    }
    // A vehicle tile halts the person; moveSpeed stays 0 until calculateMoveSpeed runs again, and
    // the check repeats on each call.
    if(nextTile.vehicleTile) {
      moveSpeed = 0;
      return;
    }

    NavGraph nextNavGraph = nextTile.navGraph;

    //Trying to figure out the best place to start searching for a walkable node on this pathway
    int prev = targetPath.endNode.indexInGraph - 21 * moveDirection;
    prev = prev - prev % 24;
    if(prev >= nextNavGraph.nodes.Length) {
      prev -= 24;
    }

    // Used as the start when the scan below finds no walkable node.
    NNInfo startInfo = new NNInfo(nextNavGraph.nodes[prev]);

    // Scans every 24th index from prev and wraps to 0; with 96 nodes and prev 72 it checks 72, 0,
    // 24 and 48.
    for(int i = 0; i < nextNavGraph.nodes.Length; i += 24) {
      if(prev + i >= nextNavGraph.nodes.Length) {
        prev = -i;
      }
      Node node = nextNavGraph.nodes[prev + i];
      if(node.walkable) {
        startInfo = new NNInfo(node);
        startInfo.constrainedNode = node;
        startInfo.constClampedPosition = (Vector3)node.position;
        break;
      }
    }

    // The tile is switched before getRandomEndPoint, because the end point is measured on the new
    // tile.
    activeTile = nextTile;
   
    Vector3 endPoint = getRandomEndPoint();
    calculatingPath = true;
    seeker.StartPath(myTransform.position, endPoint, processPath, -1, startInfo);
  }

  Vector3 getRandomEndPoint() {
    Vector3 endPoint = new Vector3();
    // The end point sits 3 units inside the edge the person is heading toward.
    endPoint.x = moveDirection == 1 ? activeTile.RightEdgeWorld - 3 : activeTile.LeftEdgeWorld + 3;
    endPoint.y = Managers.groundManager.groundY; 

    SerializableTile nextTile = moveDirection == 1 ? activeTile.nextTile : activeTile.previousTile;
    // A vehicle tile is treated as no neighbour, so only this tile's connections are matched.
    if(nextTile != null && nextTile.vehicleTile) {
      nextTile = null;
    }
    bool[] activeConnections = moveDirection == 1 ? activeTile.rightConnectionPoints : activeTile.leftConnectionPoints;
    bool[] nextConnections = null;
    if(nextTile != null) {
      nextConnections = moveDirection == 1 ? nextTile.leftConnectionPoints : nextTile.rightConnectionPoints;
    }

    // Starts at a random connection and wraps, taking the first one open here and, if there is a
    // neighbour, open on its facing side too; with 4 points and random 2 it checks 2, 3, 0 and 1,
    // and leaves z at 0 if none match.
    int random = Random.Range(0, activeConnections.Length);
    float endPointZ = 0;
    for(int i = 0; i < activeConnections.Length; i++) {
      if(random + i >= activeConnections.Length) {
        random = -i;
      }
      if(activeConnections[random + i]) {
        if(nextTile == null) {
          endPointZ = activeTile.GetConnectionPointPosition(random + i).z;
          break;
        } else if(nextConnections[random + i]) {
          endPointZ = activeTile.GetConnectionPointPosition(random + i).z;
          break;
        }
      }   
    }

    endPoint.z = endPointZ;
    return endPoint;
  }

  Vector3 calculateDirectionToBeam() {
    Vector3 beamDirection = Vector3.Normalize(UFOParts.beamController.beamEnd - myTransform.position);
    beamDirection.y = 0;
    return beamDirection;
  }
}
