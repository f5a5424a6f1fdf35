/*
 * Pickup spawner that asks its original pickup for a distance-based instance on each spawn, and
 * spawns that one instead.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PickupSpawner : Spawner {

    private PickupManager pickupManager;
    private Pickup original;

    protected override void InitManager() {
        pickupManager = Managers.pickupManager;
        manager = pickupManager;
        original = objectType as Pickup;
    }

    public override RecycleableObject spawnObject(GroundTile g) {
        // objectType is swapped before the base spawn. A null result restores the original and
        // spawns nothing.
        objectType = original.GetSpawnInstance();
        //This means the chosen pickup isn't spawnable, so we default to the original pickup
        if(!objectType) {
            objectType = original;
            return null;
        }
        return base.spawnObject(g) as Pickup;
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(transform.position, new Vector3(1f, 0.15f, 1f));
    }

}
