using UnityEngine;
using System;

public class PickupManager : ObjectManager {

    public float powerupSpawnDistance;
    public float powerupSpawnRange;
    //We store the last powerup spawn position because we want a maximum
    //powerupSpawnDistance away, and every time we don't spawn one we know it
    //will be farther away than the last time
    private float lastPowerupSpawnPoint;

    public override void InitializeObjects() {
        base.InitializeObjects();
        lastPowerupSpawnPoint = 0;
    }

    public RecycleableObject GetPowerupByType(Powerup.PowerupType type) {
        foreach(RecycleableObject o in objects) {
            Powerup p = o.GetComponent<Powerup>();
            if(p && p.powerupType == type) {
                return p;
            }
        }
        return null;
    }

    public bool shouldSpawnPowerup() {
        //We can't spawn a powerup if the player has one already
        float spawnDistance = StatKeeper.distance.game - lastPowerupSpawnPoint;
        if(spawnDistance < powerupSpawnDistance || UFOParts.ufoController.activePowerup != Powerup.PowerupType.NONE) 
            return false;
        //The closer we get to the distance away we want the powerup,
        //the more likely it is for us to spawn one.
        float spawnChance = (spawnDistance - powerupSpawnDistance)/powerupSpawnRange;

        bool shouldSpawn = UnityEngine.Random.Range(0f, 1f) < spawnChance;
        if(shouldSpawn) lastPowerupSpawnPoint = StatKeeper.distance.game;
        return shouldSpawn;
    }

    public void SetLastPowerupSpawn() {
        lastPowerupSpawnPoint = StatKeeper.distance.game;
    }

}
