using UnityEngine;

/* Attach instances of this prefab to your ground so every tile of the ground that should be spawned onto gets an instance of this prefab that
 * points to objectType which is an instance of another prefab that you want to come out repeatedly, along with a properly-set ObjectManager.
 * See the custom ObjectSpawners for examples on how to do this, but most of the time you'll only need to use ObjectSpawner.
 */
[ExecuteInEditMode]
public class Spawner : MonoBehaviour {

    public RecycleableObject objectType;
    public bool LateSpawn;
    protected ObjectManager manager;

    protected virtual void Awake() {
        InitManager();		
    }

    protected virtual void InitManager() { }

    public virtual RecycleableObject spawnObject(GroundTile g) {
        RecycleableObject next;
        if(objectType) {
            next = objectType.GetNext();
        }
        else {
            return null;
        }

        //if the y position doesn't match the ground plane, set it to the ground plane
        Vector3 spawnedPosition = transform.position;
        spawnedPosition.y = Managers.groundManager.groundY;

        //set the position after object creation to make sure whatever information is in Awake doesn't make an issue
        next.transform.position = spawnedPosition;
        next.transform.rotation = transform.rotation;

        return next;
    }
}
