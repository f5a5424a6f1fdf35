using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class ObstacleManager : ObjectManager {

    //List what vehicles the spawner can potentially spawn here
    //so it can select from them in its SpawnVehicle()
    public Obstacle[] vehicles;
    public Obstacle[] tanks;
    public RecycleableObject[] pieces;
    public ObstaclePointTicker ticker;
    //How many vehicles to spawn at once (any more and the ufo will definitely not be able to go anywhere)
    public int maxOnScreenVehicles;
    public float minVehicleSpawnRate;
    public float maxVehicleSpawnRate;
    public float policeSpawnDistance;
    public float militarySpawnDistance;
    public int vehicleWaypointBuffer;
    public float spawnRateDecrease;
    public int bufferDecrease;
    public float tankSpawnDistance;
    public float minTankSpawnRate;
    public float maxTankSpawnRate;

    [HideInInspector]
    public AIVehicle lastSpawnedForwardVehicle;
    [HideInInspector]
    public AIVehicle lastSpawnedBackVehicle;

    private bool spawningVehicles;
    private bool spawningTanks;
    //We modulate these based on distance traveled to make the spawning more challenging
    //They never change which one is the min and which one is the max
    private float minCurrentSpawnRate;
    private float maxCurrentSpawnRate;
    private float currentBuffer;

    private ObjectRecycler[] piecesRecyclers;

    private void Update() {
        if(!spawningTanks && StatKeeper.distance.game > tankSpawnDistance) {
            BeginTankSpawn();
        }
    }

    public void BeginVehicleSpawn() {
        if(spawningVehicles)
            return;
        StartCoroutine(SpawnVehicles());
        spawningVehicles = true;
        lastSpawnedBackVehicle = null;
        lastSpawnedForwardVehicle = null;
    }

    public override void Create() {
        base.Create();
        minCurrentSpawnRate = minVehicleSpawnRate;
        maxCurrentSpawnRate = maxVehicleSpawnRate;
        currentBuffer = vehicleWaypointBuffer;
        spawningVehicles = false;
        piecesRecyclers = new ObjectRecycler[pieces.Length];
        for(int i = 0; i < pieces.Length; i++) {
            piecesRecyclers[i] = new ObjectRecycler(pieces[i], 0, null);
        }
    }

    public override void InitializeObjects() {
        base.InitializeObjects();
        minCurrentSpawnRate = minVehicleSpawnRate;
        maxCurrentSpawnRate = maxVehicleSpawnRate;
        currentBuffer = vehicleWaypointBuffer;
        StopAllCoroutines();
        spawningVehicles = false;
        spawningTanks = false;

        //clear the destroyed pieces
        for(int i = 0; i < piecesRecyclers.Length; i++) {
            piecesRecyclers[i].freeAll();
        }
    }

    public void BeginTankSpawn() {
        spawningTanks = true;
        StartCoroutine(SpawnTanks());
    }

    public ObstaclePointTicker GetObstacleTicker() {
        return ticker.GetNext() as ObstaclePointTicker;
    }

    private Obstacle GetNextVehicle() {
        int vehicleRange = 2;
        int distance = StatKeeper.distance.game;
        if(distance > policeSpawnDistance)
            vehicleRange++;
        if(distance > militarySpawnDistance)
            vehicleRange++;
        Obstacle randomVehicle = vehicles[UnityEngine.Random.Range(0, vehicleRange)];
        return randomVehicle.GetNext() as Obstacle;
    }

    private Obstacle GetNextTank() {
        Obstacle randomTank = tanks[UnityEngine.Random.Range(0, tanks.Length)];
        return randomTank.GetNext() as Obstacle;
    }

    private IEnumerator SpawnVehicles() {
        while(Managers.groundManager.groundState == GroundManager.GroundState.VEHICLE || Managers.groundManager.GetCurrentGroundTile(UFOParts.ufoController.transform.position).vehicleTile) {
            Obstacle vehicleObstacle = SpawnVehicle();
            yield return 0;
            if(vehicleObstacle) vehicleObstacle.OnSpawn(null);
            yield return new WaitForSeconds(UnityEngine.Random.Range(minCurrentSpawnRate, maxCurrentSpawnRate));
        }
        //Make the game harder if the player just got out of a vehicle path
        minCurrentSpawnRate -= spawnRateDecrease;
        maxCurrentSpawnRate -= spawnRateDecrease;
        currentBuffer -= bufferDecrease;
        minCurrentSpawnRate = Mathf.Max(0, minCurrentSpawnRate);
        maxCurrentSpawnRate = Mathf.Max(1, maxCurrentSpawnRate);
        currentBuffer = Mathf.Max(2, currentBuffer);
        spawningVehicles = false;
    }

    //spawns a vehicle at either end of the screen
    private Obstacle SpawnVehicle() {
        if(Managers.groundManager.forwardVehiclePath.Length == 0)
            return null;

        //we need to make sure we have a ground tile that's either a vehicle tile, or it's behind us a bit
        Vector3 ufoPosition = UFOParts.ufoController.transform.position;
        SerializableTile myTile = Managers.groundManager.GetCurrentGroundTile(ufoPosition);
        SerializableTile nextTile = myTile.nextTile;
        if(!nextTile.vehicleTile || (!myTile.vehicleTile && myTile.position.x > ufoPosition.x)) return null;

        //Decide whether we have room to spawn forward and/or back
        //They both have the possibility to spawn forward and back, so we have fast traffic opposite slow traffic
        int spawnSpot = 0;
        bool spawnForward = lastSpawnedForwardVehicle == null;
        if(!spawnForward) {
            spawnSpot = Managers.groundManager.firstVisibleWaypoint - 5;
            spawnSpot = Mathf.Max(spawnSpot, 0);
            spawnForward = lastSpawnedForwardVehicle.CurrentWaypoint - currentBuffer > spawnSpot;
        }
        bool spawnBack = lastSpawnedBackVehicle == null;
        if(!spawnBack) {
            spawnSpot = Managers.groundManager.lastVisibleWaypoint + 5;
            spawnSpot = Mathf.Min(spawnSpot, Managers.groundManager.backVehiclePath.Length);
            spawnBack = lastSpawnedBackVehicle.CurrentWaypoint + currentBuffer < spawnSpot;
        }
        //If both of these are false, then don't spawn at all
        if(!spawnForward && !spawnBack)
            return null;

        Obstacle vehicleObstacle = GetNextVehicle();
        AIVehicle vehicle = vehicleObstacle.aiController as AIVehicle;
        bool movingForward;
        if(!spawnForward || Managers.groundManager.firstVisibleWaypoint == 0) {
            movingForward = false;
        }
        else if(!spawnBack) {
            movingForward = true;
        }
        else {
            movingForward = UnityEngine.Random.Range(0, 2) == 1;
        }

        vehicle.forwardMoving = movingForward;
        int spawnWaypoint;
        Vector3 direction;
        ReferenceList<Vector3> vehiclePath;
        if(movingForward) {
            spawnWaypoint = Managers.groundManager.firstVisibleWaypoint - 5;
            //make sure we don't spawn on top of the starting waypoint at the very beginning
            //there are often obstacles there
            spawnWaypoint = Mathf.Max(spawnWaypoint, 1);
            vehiclePath = Managers.groundManager.forwardVehiclePath;
            direction = (vehiclePath[spawnWaypoint] - vehiclePath[spawnWaypoint - 1]).normalized;
        }
        else {
            spawnWaypoint = Managers.groundManager.lastVisibleWaypoint + 5;
            spawnWaypoint = Mathf.Min(spawnWaypoint, Managers.groundManager.backVehiclePath.Length - 2);
            vehiclePath = Managers.groundManager.backVehiclePath;
            direction = (vehiclePath[spawnWaypoint] - vehiclePath[spawnWaypoint + 1]).normalized;
        }
        direction.y = 0;
        Vector3 finalPosition = vehiclePath[spawnWaypoint];
        Vector3 offset = -direction*(vehicle.waypointDistance + 2);

        finalPosition += offset;

        vehicle.transform.position = finalPosition;
        vehicle.transform.forward = direction;
        vehicle.CurrentWaypoint = spawnWaypoint;
        Managers.groundManager.onVehiclePathChanged += vehicle.UpdatePath;
        if(vehicle.forwardMoving) {
            lastSpawnedForwardVehicle = vehicle;
        }
        else {
            lastSpawnedBackVehicle = vehicle;
        }

        return vehicleObstacle;
    }

    private IEnumerator SpawnTanks() {
        while(UFOParts.ufoController.ufoStatus != UFOStatus.DEAD && StatKeeper.distance.game > tankSpawnDistance) {
            SpawnTank();
            yield return new WaitForSeconds(UnityEngine.Random.Range(minTankSpawnRate, maxTankSpawnRate));
        }
    }

    private void SpawnTank() {
        //the first live ground tile has a big enough range that it will be off screen to the left
        //making the tank not accelerate
        Vector3 myPosition;
        myPosition.x = Managers.groundManager.LiveGroundTiles[3].position.x;
        myPosition.y = Managers.groundManager.groundY;
        myPosition.z = UnityEngine.Random.Range(Managers.groundManager.minVisibleZ + 4, Managers.groundManager.maxGroundPlaneZ - 4);

        Obstacle currentTank = GetNextTank();
        currentTank.transform.position = myPosition;
        currentTank.transform.forward = -Vector3.right;
        currentTank.OnSpawn(null);
    }
}
