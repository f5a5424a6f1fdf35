/*
 * Runs a photographer as a small state machine whose nested state objects share the outer
 * component through _base. It starts Idle; Idle switches to Photographing once the photographer's
 * viewport x drops below 1.1. Photographing takes a random number of shots facing the UFO and then
 * hands over to Walking, which paths toward the beam end and goes back to Photographing when the
 * path runs out or walkTime elapses. A pickup switches to PickedUp, which has no behaviour, and a
 * respawn returns to Idle. Transitions go through ChangeState, which runs the old state's exit
 * hook and then the new state's entry hook.
 */
using UnityEngine;

public class AIPhotographer : AIBase {
  public float moveSpeed;
  public float walkTime;
  public int minPhotographs;
  public int maxPhotographs;
  public Seeker seeker;
  public ToggleMover mover;
  public MeshAnimator animator;
  public AudioSource cameraSound;
  private PhotographerState _currentState;
  private Walking _walkingState;
  private Photographing _photographingState;
  private PickedUp _pickedUpState;
  private Idle _idleState;

  /// <summary>
  /// Assigning here routes through ChangeState so the exit and entry hooks run; Awake writes the
  /// field directly because there is no previous state to exit.
  /// </summary>
  private PhotographerState currentState {
    get {
      return _currentState;
    }
    set {
      _currentState.ChangeState(value);
    }
  }

  void Awake() {
    _walkingState = new Walking(this);
    _photographingState = new Photographing(this);
    _pickedUpState = new PickedUp(this);
    _idleState = new Idle(this);

    _currentState = _idleState;
    _currentState.OnStateEntered();
  }

  void Update() {
    _currentState.Update(); 
  }

  public override void OnHostSpawned(SerializableTile gt) {
    base.OnHostSpawned(gt);
    // Even if already Idle, ChangeState still exits and re-enters it, and both hooks are empty for
    // Idle.
    currentState = _idleState;
    rigidbody.isKinematic = false;
    // Clears Walking's stored path so its next entry requests a fresh one instead of resuming.
    _walkingState.OnBaseSpawn();
  }

  public override void OnHostPickedUp() {
    base.OnHostPickedUp();
    currentState = _pickedUpState;
    mover.SwitchToBeam();
  }

  private class PhotographerState {
    protected AIPhotographer _base;

    public PhotographerState(AIPhotographer creator) {
      _base = creator;     
    }
      
    /// <summary>
    /// Acts on _base's current state rather than on this instance, so a state can call it from
    /// inside its own hooks.
    /// </summary>
    public void ChangeState(PhotographerState next) {
      _base._currentState.OnStateExited();
      _base._currentState = next;
      _base._currentState.OnStateEntered();
    }

    public virtual void OnStateEntered() {

    }

    public virtual void OnStateExited() {

    }

    public virtual void Update() {

    }

    public virtual void OnBaseSpawn() {

    }
  }

  private class Walking : PhotographerState {
    Path currentPath;
    int currentWaypoint;
    float timer;

    public Walking(AIPhotographer current) : base(current) {
      
    }

    public override void OnBaseSpawn() {
      base.OnBaseSpawn();
      currentPath = null;
    }

    /// <summary>
    /// Each entry resets the walk timer, so walkTime limits each stint separately. With no path a
    /// new one is requested; a finished path sends the photographer straight back to Photographing;
    /// otherwise the old path resumes at currentWaypoint.
    /// </summary>
    public override void OnStateEntered() {
      _base.mover.ResetMover();
      timer = 0f;
      if(currentPath == null) {
        startPath();
        return;
      } else {
        if(currentWaypoint >= currentPath.vectorPath.Length) {
          ChangeState(_base._photographingState);
        }
      }
    }

    /// <summary>
    /// Stops the body so it does not slide on into the next state.
    /// </summary>
    public override void OnStateExited() {
      _base.rigidbody.velocity = Vector3.zero;
    }

    public override void Update() {
      // Nothing happens, not even the timer, until a path with points has arrived.
      if(currentPath == null || currentPath.vectorPath.Length == 0) {
        return;
      }
      timer += Time.deltaTime;
      if(timer >= _base.walkTime) {
        ChangeState(_base._photographingState);
        return;
      }
      _base.mover.UpdateMover();

      // 4 is a squared distance, so waypoints count within 2 units; velocity is only assigned
      // after one is reached, and in between the body keeps its last velocity.
      float distance = Vector3.SqrMagnitude(_base.transform.position - currentPath.vectorPath[currentWaypoint]);
      if(distance > 4) {
        return;
      }
      currentWaypoint++;
      if(currentWaypoint >= currentPath.vectorPath.Length) {
        ChangeState(_base._photographingState);
        return;
      }
      Vector3 direction = Vector3.Normalize(currentPath.vectorPath[currentWaypoint] - _base.transform.position);
      direction.y = 0;
      _base.transform.forward = direction;

      _base.rigidbody.velocity = _base.transform.forward * _base.moveSpeed;
    }

    void startPath() {
      // The destination is where the beam ends at request time; its tile supplies the nav graph,
      // and no path is requested over a vehicle tile or no tile.
      Vector3 endPoint = UFOParts.beamController.beamEnd;
      SerializableTile tile = Managers.groundManager.GetCurrentGroundTile(endPoint);
      if(tile == null || tile.vehicleTile) {
        return;
      }

      NNConstraint nnConstraint = new NNConstraint();
      nnConstraint.constrainWalkability = true;
      NNInfo startInfo = tile.navGraph.GetNearestForce(_base.transform.position, nnConstraint);
      _base.seeker.StartPath(_base.transform.position, endPoint, processPath, -1, startInfo);
    }

    void processPath(Path p) {
      // An empty result is ignored and the previous path, if any, is kept.
      if(p.vectorPath.Length == 0) {
        return;
      }
      currentPath = p;
      currentWaypoint = 0;

      Vector3 direction = Vector3.Normalize(currentPath.vectorPath[currentWaypoint] - _base.transform.position);
      direction.y = 0;
      if(direction == Vector3.zero) {
        return;
      }
      _base.transform.forward = direction;
    }
  }

  private class Photographing : PhotographerState {
    int photosToTake;
    int photosCount;

    public Photographing(AIPhotographer current) : base(current) {
    }

    public override void OnStateEntered() {
      // Random.Range with ints excludes its upper bound, hence the +1; min 2 and max 4 yield 2, 3
      // or 4 shots.
      photosToTake = Random.Range(_base.minPhotographs, _base.maxPhotographs + 1);
      _base.animator.SetCurrentAnimation("Photographing");
      _base.animator.PlayCurrentAnimation();
      photosCount = 0;
    }

    public override void OnStateExited() {
      _base.animator.StopCurrentAnimation();
    }

    public override void Update() {
      // Turns to face the UFO horizontally on every frame, including while the animation plays.
      Vector3 direction = UFOParts.ufoController.transform.position - _base.transform.position;
      direction.y = 0;
      direction.Normalize();
      _base.transform.forward = direction;

      // Each finished animation counts as one photo; with photosToTake 3, the third completed play
      // switches to Walking.
      if(_base.animator.IsPlaying()) {
        return;
      }
      _base.cameraSound.Play();
      photosCount++;
      if(photosCount >= photosToTake) {
        ChangeState(_base._walkingState);
      } else {
        _base.animator.PlayCurrentAnimation();
      }
    }
  }

  private class Idle : PhotographerState {
    public Idle(AIPhotographer current) : base(current) {
    }

    public override void Update() {
      // Viewport x below 1.1 means slightly past the right edge of the screen or anywhere left of
      // it.
      float viewPort = Camera.mainCamera.WorldToViewportPoint(_base.transform.position).x;
      if(viewPort < 1.1) {
        ChangeState(_base._photographingState);
      }
    }
    
  }

  /// <summary>
  /// Has no overrides, so the photographer stays inert until a respawn returns it to Idle.
  /// </summary>
  private class PickedUp : PhotographerState {
    public PickedUp(AIPhotographer current) : base(current) {
    }
  }
}
