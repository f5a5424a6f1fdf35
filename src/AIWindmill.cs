/*
 * Spins the windmill blades by the ground manager's wind strength each frame until the host
 * obstacle is destroyed, and points the rudder along the wind direction on spawn.
 */
using UnityEngine;

public class AIWindmill : AIBase {
  public Transform windmillBlades;
  public Transform windmillRudder;
  private Obstacle hostObstacle;

  void Start() {
    hostObstacle = host as Obstacle;
  }

  void Update() {
    if(hostObstacle.destroyed) {
      return;
    }
    windmillBlades.RotateAroundLocal(Vector3.forward, GroundManager.windStrength * Time.deltaTime);
  }

  public override void OnHostSpawned(SerializableTile gt) {
    base.OnHostSpawned(gt);
    windmillRudder.forward = GroundManager.windDirection;
  }
}
