/*
 * Spawner that finds the scene object named ObstacleManager and uses its manager.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObstacleSpawner : Spawner {

    protected override void InitManager() {
        manager = GameObject.Find("ObstacleManager").GetComponent<ObjectManager>();
    }

}
