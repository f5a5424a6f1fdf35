/*
 * Spawns animals for a flock, choosing among up to three beast collections by how far the current
 * game has gone. Awake fills all three slots with sheep and replaces slot 1 with pigs and slot 2
 * with military when the first beast of that collection is unlocked. spawnObject counts how many
 * slots are open at the current distance, picks one at random and places its next object on the
 * ground at the spawner.
 */
using UnityEngine;

public class FlockSpawner : Spawner {

    PickupManager pickupManager;

    private BestiaryManager.BeastCollection[] spawnTypes;
    private BestiaryManager.BeastCollection pigs;
    private BestiaryManager.BeastCollection military;

    protected override void Awake()
    {
        base.Awake();
        spawnTypes = new BestiaryManager.BeastCollection[3];
        BestiaryManager.BeastCollection sheep = Managers.bestiaryManager.GetCollectionByName("Sheep");
        spawnTypes[0] = sheep;
        spawnTypes[1] = sheep;
        spawnTypes[2] = sheep;
        pigs = Managers.bestiaryManager.GetCollectionByName("Pigs");
        if(pigs.beasts[0].unlocked)
        {
            spawnTypes[1] = pigs;
        }
        military = Managers.bestiaryManager.GetCollectionByName("Military");
        if(military.beasts[0].unlocked)
        {
            spawnTypes[2] = military;
        }
    }

    protected override void InitManager()
    {
        pickupManager = Managers.pickupManager;
        // The base Spawner's manager is set to the pickup manager.
        manager = pickupManager;
    }

    public override RecycleableObject spawnObject(GroundTile g)
    {
        //determine which pickup to spawn, currently does sheep, pigs, and military
        int distance = StatKeeper.distance.game;
        int selectRange = 0;
        int skips = 0;
        // The loop stops at the first slot whose threshold is above the current distance. A slot
        // whose threshold is lower than the one before it is counted as a skip and only added when
        // a later slot is counted.
        for(int i=0;i<spawnTypes.Length;i++)
        {
            if(spawnTypes[i].beasts[0].distance > distance)
            {
                break;
            }
            else if(i==0 || spawnTypes[i].beasts[0].distance >= spawnTypes[i-1].beasts[0].distance)
            {
                selectRange++;
                selectRange += skips;
                skips = 0;
            }
            else
            {
                skips++;
            }
        }

        // The integer Random.Range excludes its upper bound, so the index runs from 0 to
        // selectRange - 1.
        int pickupToSpawn = Random.Range(0, selectRange);
        RecycleableObject r = spawnTypes[pickupToSpawn].primary.GetNext();
        Vector3 pos = this.transform.position;
        // The spawner's x and z are kept and y is set to the ground height.
        pos.y = Managers.groundManager.groundY;
        r.transform.position = pos;
        return r;
    }
}
