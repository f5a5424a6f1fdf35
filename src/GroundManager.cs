/*
 * Streams ground tiles across the screen from left to right and decides which tile comes next.
 * Create loads the tile data and builds the distance signs once, and Initialize then resets a run
 * and places three intro tiles. Each Update runs the state timer, signs, vehicle waypoint tracking
 * and tutorial checks. It then drops the leftmost tile once it has scrolled off and spawns a
 * preloaded tile when the right edge comes into view. groundState moves between NORMAL and VEHICLE
 * when the timer sets stateChangeNeeded, and TUTORIAL runs until its steps are done. Vehicle tiles
 * append lane waypoints to shared path lists, which are trimmed from the front as those tiles
 * leave.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

[System.Serializable]
public class GroundManager : MonoBehaviour{

    //shaders change based on these values
    public static Vector3 windDirection;
    public static float windStrength;

    public enum GroundState {NORMAL, VEHICLE, TUTORIAL};
    /// <summary>
    /// Receives the negated waypoint counts removed from the front of the forward and back paths,
    /// so listeners can shift any indices they keep.
    /// </summary>
    public delegate void VehiclePathDispatcher(int forwardDifference, int backDifference);

    //UFOs start on normal grounds
    private GroundState _groundState;
    /// <summary>
    /// Any assignment clears stateChangeNeeded and restarts the timer, even when the same state is
    /// assigned again. Initialize assigns NORMAL before it resets currentVehicleDifficulty and
    /// currentVehicleDuration, so that assignment's increments are overwritten.
    /// </summary>
    public GroundState groundState
    {
        get { return _groundState; }
        set
        {
            _groundState = value;
            switch(_groundState)
            {
                case GroundState.VEHICLE:
                    firstVisibleWaypoint = 0;
                    lastVisibleWaypoint = 0;
                    // difficultyGroup counts the vehicle phases entered and centres the range that
                    // setCurrentDifficulty rolls from.
                    difficultyGroup++;
                    Managers.obstacleManager.BeginVehicleSpawn();
                break;
                case GroundState.NORMAL:
                    //the cars' spawner (SpawnVehicles) ends itself once the UFO has left the road
                    if(currentVehicleDifficulty < maxVehicleDifficulty)
                    {   
                        // Example: vehicleStateDuration 10 and increase 2 give vehicle phases of
                        // 10, 12, 14... seconds, until currentVehicleDifficulty reaches the
                        // maximum.
                        currentVehicleDifficulty++;
                        currentVehicleDuration += vehicleStateDurationIncrease;
                    }
                break;
            }
            // The state is usually assigned while a tile is chosen, so the next phase is timed
            // from that tile pick.
            stateChangeNeeded = false;
            stateSwitchCounter = 0f;
        }
    }

    public Transform groundSpawnPoint;
    public static float laneWidth = 5.12f;

	//environment prefab (assumes each tile has a skybox and walls)
	public UFOEnvironment environmentPrefab;
    //temporary
    public UFOEnvironment transparencyEnvironment;

    //all possible tiles, including vehicle serializable tiles
    public SerializableTile[] tiles;
    //clean looking tiles
    public IntList[] normalGroundTiles;

    //vehicle tiles
    public IntList[] vehicleGroundTiles;
    public IntList[] vehicleStartTiles;
    public IntList vehicleEndTiles;

    //speed boost tiles
    public IntList speedBoostTiles;

    //tutorial tiles
    public IntList tutorialTiles;
    public IntList introTiles;

    //signs place in the world showing distance traveled
    public DistanceSign[] distanceSigns;
    /// <summary>
    /// Pool of twice as many sign objects as entries in distanceSigns, all copies of the first one,
    /// reused round-robin.
    /// </summary>
    private GameObject[] activeDistanceSigns;

    //time before switching from ground to vehicle state and back
    public float groundStateDuration;
    public float vehicleStateDuration;
    public float vehicleStateDurationIncrease;

    //World position of the bottom of the ground, below this is death zone
    public float groundY
    {
        get
        {
            // Without a spawn point the ground height falls back to 0.
            if(!groundSpawnPoint) return 0f;
            return groundSpawnPoint.position.y;
        }
    }

    //Where UFO can go in terms of zimen
    public float minVisibleZ{ get { return _minVisiblePoint.z; } }

    /// <summary>
    /// Horizontal plane at the spawn point's height, used to raycast screen rays onto the ground.
    /// </summary>
    private Plane _groundPlane;
    public Plane GroundPlane{ get { return _groundPlane; } }

    /// <summary>
    /// Far z edge of the ground: the first tile mesh's half-depth added to the spawn point's z.
    /// </summary>
    private float _maxGroundPlaneZ;
    public float maxGroundPlaneZ { get { return _maxGroundPlaneZ; } }
    /// <summary>
    /// Index into normalGroundTiles, rolled again after each tile is picked in NORMAL state.
    /// </summary>
    private int currentDifficulty;
    private int difficultyGroup;

    //highest difficulty loaded
    private int maxDifficulty;
    public int MaxDifficulty { get { return maxDifficulty; } }

    /// <summary>
    /// Indexes vehicleGroundTiles and vehicleStartTiles and is passed to getNextCompatibleTile
    /// while in VEHICLE state.
    /// </summary>
    private int currentVehicleDifficulty;
    public int MaxVehicleDifficulty { get { return maxVehicleDifficulty; } }
    public int CurrentVehicleDifficulty { get { return currentVehicleDifficulty; } }
    private int maxVehicleDifficulty;

    //how far to the side the ground pooling happens
    private float zDistFromCamera;
    private Camera mainCamera;
    private Transform mainCameraTransform;
    /// <summary>
    /// x is in camera-local space, while y and z are in world space.
    /// </summary>
    private Vector3 _minVisiblePoint;
    /// <summary>
    /// Change in the camera-local left-edge x per unit of world z between the near and far ground
    /// edges.
    /// </summary>
    private float perspectiveScale;
    private Vector3 cameraLeftWorldPosition;
    private Vector3 cameraRightWorldPosition;

	//published values
	public List<SerializableTile> LiveGroundTiles{ get { return liveGroundTiles; } }
	/// <summary>
	/// Ordered left to right, so index 0 is the leftmost tile.
	/// </summary>
	private List<SerializableTile> liveGroundTiles;
	/// <summary>
	/// rightSideTile is the newest activated tile. preloadingTile is already spawned one width
	/// further right and becomes rightSideTile on the next PreloadTile.
	/// </summary>
	private SerializableTile rightSideTile;
    private SerializableTile preloadingTile;

    /// <summary>
    /// Set by manageStateSwitch once the phase runs out, and read by GetNextFittingGroundTile when
    /// the next tile is picked.
    /// </summary>
    private bool stateChangeNeeded;
    private bool currentTutorialCompleted;
    private int tutorialIndex;
    private UFOEnvironment tutEnvironment;

    private float stateSwitchCounter;
    private int tileTypePreloadCount = 1;
    private float currentVehicleDuration;

    public VehiclePathDispatcher onVehiclePathChanged;
    /// <summary>
    /// These four lists get one entry per vehicle tile in spawn order, and RemoveGroundTile takes
    /// entries off the front as those tiles leave.
    /// </summary>
    private ReferenceList<Vector3> _forwardVehiclePath = new ReferenceList<Vector3>();
    public ReferenceList<Vector3> forwardVehiclePath { get { return _forwardVehiclePath; } }
    
    private ReferenceList<Vector3> _backVehiclePath = new ReferenceList<Vector3>();
    public ReferenceList<Vector3> backVehiclePath{ get { return _backVehiclePath; } }

    private ReferenceList<Vector3> _forwardVehicleDirections = new ReferenceList<Vector3>();
    public ReferenceList<Vector3> forwardVehicleDirections { get { return _forwardVehicleDirections; } }
    
    private ReferenceList<Vector3> _backVehicleDirections = new ReferenceList<Vector3>();
    public ReferenceList<Vector3> backVehicleDirections { get { return _backVehicleDirections; } }


    //used for visibility on screen for vehicles (I.E. nitro meter)
    [HideInInspector]
    public int firstVisibleWaypoint;
    [HideInInspector]
    public int lastVisibleWaypoint;

    private int signsSpawned;
    private int distanceSignIndex;
    public int distanceSignIncrement;

    /// <summary>
    /// Must run before Initialize, which reads the tiles and introTiles loaded here. The signs
    /// survive scene loads through DontDestroyOnLoad.
    /// </summary>
    public void Create()
    {
        LoadGroundTiles();

        foreach(SerializableTile tile in tiles)
        {
            tile.setupNavGraph();
        }
        // Example: 3 sign prefabs give 6 pooled signs.
        activeDistanceSigns = new GameObject[distanceSigns.Length * 2];

        for(var i=0; i < activeDistanceSigns.Length; i++)
        {
            activeDistanceSigns[i] = Instantiate(distanceSigns[0].gameObject) as GameObject;
            DontDestroyOnLoad(activeDistanceSigns[i]);
        }
    }

    /// <summary>
    /// Can be called again for a new run: tiles from the previous run are deactivated before the
    /// list is replaced.
    /// </summary>
    public void Initialize()
    {
        Debug.Log("Initializing Ground");

        mainCamera = Camera.main;
        mainCameraTransform = mainCamera.transform;

        // The tutorial runs while the key is missing or 0. GetNextFittingGroundTile stores 1 once
        // the tutorial ends.
        if(!PlayerPrefs.HasKey("Tutorial") || PlayerPrefs.GetInt("Tutorial") == 0)
        {
            groundState = GroundState.TUTORIAL;
            currentTutorialCompleted = false;
            tutorialIndex = 0;
        }
        else
        {
            groundState = GroundState.NORMAL;
        }

        if(liveGroundTiles != null)
        {
            foreach(SerializableTile tile in liveGroundTiles)
            {
                tile.deactivateGroundTile();
            }
        }

        if(Application.loadedLevel != 0)
        {
            for(int tileIndex=0; tileIndex < tiles.Length; tileIndex++)
            {
                tiles[tileIndex].Initialize();
            }
        }

        // The capacity of 6 only presizes the list.
        liveGroundTiles = new List<SerializableTile>(6);
        stateChangeNeeded = false;
        stateSwitchCounter = 0f;
        preloadingTile = null;

        currentDifficulty = 0;
        difficultyGroup = 0;

        currentVehicleDifficulty = 0;
        _forwardVehiclePath.Clear();
        _backVehiclePath.Clear();
        _forwardVehicleDirections.Clear();
        _backVehicleDirections.Clear();
        firstVisibleWaypoint = 0;
        lastVisibleWaypoint = 0;

        signsSpawned = 0;
        distanceSignIndex = 0;

		// Zeroing y and normalising again flattens the random sphere point to a horizontal
		// direction.
		windDirection = Random.onUnitSphere;
        windDirection.y = 0f;
        windDirection.Normalize();
        windStrength = Random.Range(1f, 12f);

        currentVehicleDuration = vehicleStateDuration;

        // Needs mainCamera and groundSpawnPoint, so it runs after the camera is cached.
        setupGroundVisiblility();

		zDistFromCamera = groundSpawnPoint.position.z - mainCameraTransform.position.z + 41f;

		cameraRightWorldPosition = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, 0f, zDistFromCamera));

		// Only the returned right tile is activated here; the two to its left are only begun.
		rightSideTile = SpawnFirstTile(groundSpawnPoint.position);
		rightSideTile.activateGroundTile();
    }

    void Update()
    {
		// The timer runs first, so a state change flagged this frame can be used by a tile spawned
		// in the same frame.
		manageStateSwitch();
        manageDistanceSigns();
        manageVehicleWaypoints();
        manageTutorial();

        // Projecting the bottom screen corners at zDistFromCamera gives the world x of the left
        // and right edges on the tile plane.
        cameraLeftWorldPosition = mainCamera.ScreenToWorldPoint(new Vector3(0f, 0f, zDistFromCamera));
        cameraRightWorldPosition = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, 0f, zDistFromCamera));

        if(liveGroundTiles.Count > 1)
        {
            // The first tile is dropped only once the second tile's position is past the left
            // edge. RemoveGroundTile needs at least two tiles.
            if(liveGroundTiles[1].position.x < cameraLeftWorldPosition.x)   RemoveGroundTile();
        }

        // PreloadTile runs only once the right tile is in view. A successful spawn ends the frame;
        // otherwise the preloading tile continues its preload and the right tile builds its next
        // path.
        if(rightSideTile.position.x <= cameraRightWorldPosition.x && PreloadTile())   return;
        if(preloadingTile != null)  preloadingTile.preloadTile();
        if(rightSideTile != null) rightSideTile.createNextPath();
    }

    /// <summary>
    /// Returns false and spawns nothing while the UFO is on a tutorial tile or the third live tile
    /// is one. Meanwhile it reserves an environment two widths right of rightSideTile, which the
    /// next SpawnGroundTile attaches. Otherwise it promotes the preloaded tile and spawns a new one
    /// a width further. Example: right tile at x 100 with width 50 puts the new tile at 150.
    /// </summary>
    private bool PreloadTile()
    {
        if(groundState == GroundState.TUTORIAL)
        {
            var currentTile = GetCurrentGroundTile(UFOParts.ufoController.transform.position);

            if(currentTile.tutorialTile || liveGroundTiles[2].tutorialTile)
            {

                if(tutEnvironment == null)
                {
                    tutEnvironment = environmentPrefab.GetNext() as UFOEnvironment;
                    Vector3 newEnvironmentPosition = rightSideTile.position;
                    newEnvironmentPosition.x += rightSideTile.EnvironmentWidth * 2f;
                    tutEnvironment.transform.position = newEnvironmentPosition;
                }
                return false;
            }
        }

        if(preloadingTile != null) rightSideTile = preloadingTile;

        Vector3 otherPosition = rightSideTile.position;
        otherPosition.x += rightSideTile.EnvironmentWidth;
        preloadingTile = SpawnNewGroundTile(otherPosition);

        if(rightSideTile != null) rightSideTile.activateGroundTile();
        return true;
    }

    //grabs lefmost second, leftmost, and main tiles
    private SerializableTile SpawnFirstTile(Vector3 atPosition)
    {
        //leftmost ground tile
        Vector3 farLeftPosition = atPosition;
        // Every tile is spaced by tiles[0]'s width. Example: spawn x 0 and width 40 place intro
        // tiles 0, 1 and 2 at -40, 0 and 40.
        farLeftPosition.x -= tiles[0].EnvironmentWidth;
        SpawnGroundTile(farLeftPosition, tiles[introTiles[0]]);

        //left ground tile and crtl obj
        SpawnGroundTile(atPosition, tiles[introTiles[1]]);

        //right tile
        Vector3 rightPosition = atPosition;
        rightPosition.x += tiles[0].EnvironmentWidth;
        return SpawnGroundTile(rightPosition, tiles[introTiles[2]]);
    }

    private SerializableTile SpawnNewGroundTile(Vector3 atPosition)
    {
        return SpawnGroundTile(atPosition, GetNextFittingGroundTile());
    }

	/// <summary>
	/// A reserved tutorial environment is used by one spawn only, then cleared. The new tile is
	/// linked both ways to the previous last tile before it is appended.
	/// </summary>
	private SerializableTile SpawnGroundTile(Vector3 atPosition, SerializableTile next)
	{

        if(tutEnvironment != null)
        {
            next.beginTileActivation(atPosition, tutEnvironment);
            tutEnvironment = null;
        }
        else
        {
            next.beginTileActivation(atPosition, null);
        }

        if(liveGroundTiles.Count != 0)
        {
            next.previousTile = liveGroundTiles[liveGroundTiles.Count-1];
            liveGroundTiles[liveGroundTiles.Count-1].nextTile = next;
        }

        liveGroundTiles.Add(next);

		// A vehicle tile adds its lane positions and directions to the end of the shared paths.
		if(next.vehicleTile){
            _forwardVehiclePath.Add(next.forwardLaneWorld);
            _backVehiclePath.Add(next.backLaneWorld);
            _forwardVehicleDirections.Add(next.forwardLaneDirections);
            _backVehicleDirections.Add(next.backLaneDirections);
		}

		return next;
	}

    private void RemoveGroundTile()
    {

        // Callers make sure at least two tiles are live, because index 0 is read again after the
        // removal.
        SerializableTile oldTile = liveGroundTiles[0];

        liveGroundTiles[0].deactivateGroundTile();
        liveGroundTiles.RemoveAt(0);
        liveGroundTiles[0].previousTile = null;

        if(oldTile.vehicleTile)
        {
            int forwardWaypointDifference = oldTile.forwardLane.Length;
            int backwardWaypointDifference = oldTile.backLane.Length;

            _forwardVehiclePath.RemoveFirst();
            _backVehiclePath.RemoveFirst();
            _forwardVehicleDirections.RemoveFirst();
            _backVehicleDirections.RemoveFirst();
            
            // Shifts the visible indices so they still point at the same waypoints. Example:
            // firstVisibleWaypoint 7 after dropping a tile with 5 forward waypoints becomes 2.
            firstVisibleWaypoint -= forwardWaypointDifference;
            lastVisibleWaypoint -= backwardWaypointDifference;

            // case vehicle path is empty
            if(forwardVehiclePath.Length <= 1)
            {
                // When at most one forward entry is left, both paths are emptied and listeners are
                // not told.
                _forwardVehiclePath.Clear();
                _backVehiclePath.Clear();
                return;
            }

            if(onVehiclePathChanged != null)  onVehiclePathChanged.Invoke
            (
                -forwardWaypointDifference,
                -backwardWaypointDifference
            );
        }            
    }

    /// <summary>
    /// Any state other than NORMAL draws from the vehicle lists. Random.Range with ints excludes
    /// its upper bound, so each index stays within the list.
    /// </summary>
    private SerializableTile GetNextRandomGroundTile()
    {
        int nextTileIndex,
			nextTileType;
				
        if(groundState == GroundState.NORMAL) //normal ground tiles
        {
            nextTileIndex = Random.Range(0, normalGroundTiles[currentDifficulty].Count);
            nextTileType = normalGroundTiles[currentDifficulty][nextTileIndex];
        }
        else //vehicle ground tiles
        {
            nextTileIndex = Random.Range(0, vehicleGroundTiles[currentVehicleDifficulty].Count);
            nextTileType = vehicleGroundTiles[currentVehicleDifficulty][nextTileIndex];
        }

        return tiles[nextTileType];
    }

    private SerializableTile GetNextFittingGroundTile()
    {

        // After an end tile the pick is random, whatever the state.
        if(rightSideTile != null && rightSideTile.endTile) return GetNextRandomGroundTile();

        int nextTileType = -1;

        if(groundState == GroundState.TUTORIAL)
        {
            // While the right tile is a tutorial tile, the first inactive intro tile among 0 to 2
            // is used, otherwise intro tile 3.
            if(rightSideTile == null || rightSideTile.tutorialTile)
            {
                if(!tiles[introTiles[0]].active)
                    return tiles[introTiles[0]];
                if(!tiles[introTiles[1]].active)
                    return tiles[introTiles[1]];
                if(!tiles[introTiles[2]].active)
                    return tiles[introTiles[2]];
                return tiles[introTiles[3]];
            }

            // tutorialTiles is read as two halves, with the entry three places later used when the
            // main one is already active. Example: six entries and tutorialIndex 1 pick
            // tutorialTiles[1], or tutorialTiles[4] if that tile is live.
            if(tutorialIndex < tutorialTiles.Count/2)
            {
                if(!tiles[tutorialTiles[tutorialIndex]].active)
                {
                    nextTileType = tutorialTiles[tutorialIndex];
                }
                else
                {
                    nextTileType = tutorialTiles[tutorialIndex+3];
                }
            }
            else
            {
                // Finishing the tutorial records the start distance for the signs, switches to
                // NORMAL, and picks again under the new state.
                UFOParts.ufoController.startDistance = UFOParts.ufoController.transform.position.x;
                groundState = GroundState.NORMAL;
                PlayerPrefs.SetInt("Tutorial", 1);
                return GetNextFittingGroundTile();
            }
        }
        else if(groundState == GroundState.NORMAL && stateChangeNeeded)
        {
            // Leaving NORMAL opens with a start tile for the current vehicle difficulty, and the
            // setter then starts the vehicle phase.
            int nextTileIndex = Random.Range(0, vehicleStartTiles[currentVehicleDifficulty].Count);
            nextTileType = vehicleStartTiles[currentVehicleDifficulty][nextTileIndex];
            groundState = GroundState.VEHICLE;
        }
        else if(groundState == GroundState.VEHICLE && stateChangeNeeded)
        {
			// stateChangeNeeded stays true until the setter runs, so each vehicle tile asks for an
			// ending-compatible tile until the right tile connects to an end tile.
			nextTileType = rightSideTile.getNextCompatibleTile(currentVehicleDifficulty, true);
            if(rightSideTile.connectsToEndTile) groundState = GroundState.NORMAL;
        }
		else //regular normalish tile
		{
			int diff = (groundState == GroundState.VEHICLE)? currentVehicleDifficulty : currentDifficulty;
			nextTileType = rightSideTile.getNextCompatibleTile(diff, false);
        }

        // The roll comes after this tile's pick, so it only affects the following tile.
        if(groundState == GroundState.NORMAL) setCurrentDifficulty();

        SerializableTile next;
        //-1 means no ids were compatible
		if(nextTileType == -1) next = GetNextRandomGroundTile();
		else next = tiles[nextTileType];

		return next;
    }

	public SerializableTile GetCurrentGroundTile(Vector3 position)
    {
        float leftEdge = liveGroundTiles[0].LeftEdgeWorld;
        // Example: left edge -40, width 40 and x 25 give floor(65 / 40) = 1, the second tile.
        // Positions outside the live tiles return null.
        int index = Mathf.FloorToInt((position.x - leftEdge)/liveGroundTiles[0].EnvironmentWidth);
        if(index < 0 || index >= liveGroundTiles.Count) return null;
        else return liveGroundTiles[index];
    }

    /// <summary>
    /// z is clamped to the visible ground band with padding. The left bound follows the
    /// perspective: at point.z, the camera-local x is _minVisiblePoint.x + perspectiveScale × (z −
    /// min z), turned into world space. maxX is a camera-local x, and xPadding applies only on the
    /// left.
    /// </summary>
    public Vector3 restrictPointToVisibleArea(Vector3 point, float maxX, float xPadding, float zPaddingBottom, float zPaddingTop)
    {
		point.z = Mathf.Clamp(point.z, _minVisiblePoint.z + zPaddingBottom, _maxGroundPlaneZ - zPaddingTop);

        Vector3 leftWorldPoint = mainCameraTransform.TransformPoint(
            _minVisiblePoint.x + perspectiveScale * (point.z - _minVisiblePoint.z),
            0f,
            0f
        );

        Vector3 rightWorldPoint = mainCameraTransform.TransformPoint(maxX, 0f, 0f);

		point.x = Mathf.Clamp(point.x, leftWorldPoint.x + xPadding, rightWorldPoint.x);

		return point;
	}

	private void LoadGroundTiles()
    {
        // Replaces the tile arrays set in the inspector with the data asset's contents, then calls
        // Create on each tile.
        TileData info = Resources.Load("ManagerData/GroundTileData") as TileData;

        maxDifficulty = info.maxDifficulty;
        maxVehicleDifficulty = info.maxVehicleDifficulty;
        tiles = info.tiles;
        normalGroundTiles = info.normalTiles;
        vehicleGroundTiles = info.vehicleTiles;
		vehicleStartTiles = info.vehicleStartTiles;
		vehicleEndTiles = info.vehicleEndTiles;
        speedBoostTiles = info.speedBoostTiles;
        tutorialTiles = info.tutorialTiles;
        introTiles = info.introTiles;

        for(int index=0; index < tiles.Length; index++)
        {
            tiles[index].Create();
        }
    }

    /// <summary>
    /// The ray from screen pixel (0, 0) hits the ground at its nearest visible point. The ray from
    /// the left edge at the far edge's screen height gives the left x at max z. Example: local x
    /// -20 at z 0 and -30 at z 20 give perspectiveScale -0.5.
    /// </summary>
    private void setupGroundVisiblility()
    {
        //get the camera bounds
        GameObject first = tiles[0].environmentPrefab.gameObject;
        Mesh firstMesh = first.GetComponent<MeshFilter>().sharedMesh;

        _maxGroundPlaneZ = firstMesh.bounds.extents.z + groundSpawnPoint.position.z;
        _groundPlane = new Plane(Vector3.up, Vector3.up * groundSpawnPoint.position.y);

        Ray minVisibleScreenRay = mainCamera.ScreenPointToRay(new Vector3());
        float rayDistance;
        _groundPlane.Raycast(minVisibleScreenRay, out rayDistance);

        _minVisiblePoint = minVisibleScreenRay.GetPoint(rayDistance);
        _minVisiblePoint.x = mainCameraTransform.InverseTransformPoint(_minVisiblePoint).x;

        float middleWorldVectorY = Camera.main.WorldToScreenPoint(new Vector3(
            mainCameraTransform.position.x,
            groundSpawnPoint.position.y,
            _maxGroundPlaneZ
        )).y;

        minVisibleScreenRay = mainCamera.ScreenPointToRay(new Vector3(0f, middleWorldVectorY));
        _groundPlane.Raycast(minVisibleScreenRay, out rayDistance);
        float minVisibleXAtMaxZ = mainCameraTransform.InverseTransformPoint(
            minVisibleScreenRay.GetPoint(rayDistance)
        ).x;

        perspectiveScale = (minVisibleXAtMaxZ - _minVisiblePoint.x)/(_maxGroundPlaneZ - _minVisiblePoint.z);
    }

    void manageStateSwitch()
    {
        // The timer is paused in the tutorial and while boosting. Only the groundState setter
        // resets it, so the flag stays up until a tile pick changes state.
        if(groundState == GroundState.TUTORIAL)  return;
        if(UFOParts.ufoController.ufoStatus == UFOStatus.BOOSTING)  return;

        stateSwitchCounter += Time.deltaTime;

		float duration = (groundState == GroundState.NORMAL)? groundStateDuration : currentVehicleDuration;
        if (stateSwitchCounter > duration)
        {
            stateChangeNeeded = true;
        }
    }

    void setCurrentDifficulty()
    {
        // The int upper bound is exclusive, giving difficultyGroup-1 to difficultyGroup+1.
        // Example: group 0 rolls -1, 0 or 1; the clamp makes 0 twice as likely as 1.
        currentDifficulty = Random.Range(difficultyGroup-1, difficultyGroup+2);
        currentDifficulty = Mathf.Clamp(currentDifficulty, 0, maxDifficulty);
    }

    void manageDistanceSigns()
    {
        if(groundState == GroundState.TUTORIAL)  return;

        // At most one sign is placed per frame. Example: increment 100, two signs placed and
        // distance 250 place the third at 300, offset by startDistance, below the ground and
        // beyond its far edge.
        if(StatKeeper.distance.game > signsSpawned * distanceSignIncrement)
        {
            // The index advances before use, so the first sign placed is pool entry 1.
            distanceSignIndex ++;
            if(distanceSignIndex >= activeDistanceSigns.Length) distanceSignIndex = 0;
            signsSpawned ++;

            int distance = signsSpawned * distanceSignIncrement;
            Vector3 signPosition = new Vector3(distance + UFOParts.ufoController.startDistance, groundY - 3f, maxGroundPlaneZ + 4f);
            activeDistanceSigns[distanceSignIndex].transform.position = signPosition;
            activeDistanceSigns[distanceSignIndex].GetComponent<DistanceSign>().setDistance(distance);
        }
    }

    void manageVehicleWaypoints()
    {
        if(forwardVehiclePath.Length == 0)  return;

        // indexOutOfBoundsExceptions invokable when groundspeed and vehicle speed is very very high (aka) magic
        // magic is temporary, but it will keep it from ever crashing (is ok)
        if(firstVisibleWaypoint < 0 || lastVisibleWaypoint < 0)     return;
        // Both loops stop early when the indices are near the ends of the paths.
        if(firstVisibleWaypoint >= _forwardVehiclePath.Length - 1 || lastVisibleWaypoint+1 >= _backVehiclePath.Length - 1)    return;

        // The indices only move forward here; RemoveGroundTile shifts them back when waypoints
        // leave.
        while(
            firstVisibleWaypoint < _forwardVehiclePath.Length
            && mainCamera.WorldToViewportPoint(forwardVehiclePath[firstVisibleWaypoint]).x < 0 
        )
        {
            firstVisibleWaypoint ++;
        }

        while(
            lastVisibleWaypoint+1 < _backVehiclePath.Length
            && mainCamera.WorldToViewportPoint(backVehiclePath[lastVisibleWaypoint+1]).x <= 1 
        )
        {
            lastVisibleWaypoint ++;
        }
    }

    void manageTutorial()
    {
        if(groundState != GroundState.TUTORIAL)  return;
        var currentTile = GetCurrentGroundTile(UFOParts.ufoController.transform.position);
        // Standing on a tutorial tile clears the flag so that the next stretch is checked.
        if(currentTile.tutorialTile)
        {
            if(currentTutorialCompleted) currentTutorialCompleted = false;
            return;
        }

        if(currentTutorialCompleted)    return;

        switch(tutorialIndex)
        {
            case 0:
                if(StatKeeper.coins.game > 0)   currentTutorialCompleted = true;
            break;
            case 1:
                if(StatKeeper.coins.game != (StatKeeper.score.game - StatKeeper.distance.game)) currentTutorialCompleted = true;
            break;
            case 2:
                if(UFOParts.ufoController.fullHealth)  currentTutorialCompleted = true;
                else                                   UFOParts.ufoController.AddHealth(100);
            break;
        }

        if(currentTutorialCompleted)
        {
            tutorialIndex++;
        }
        // The flag is set even when the step fails, so each step is checked only in the first
        // frame after leaving a tutorial tile. Case 2 adds health in that frame.
        currentTutorialCompleted = true;
    }

    /// <summary>
    /// In the editor, draws a cube at each waypoint and cyan spheres at both visible indices.
    /// </summary>
    private void OnDrawGizmos()
    {
        if(forwardVehiclePath.Length == 0)  return;

        foreach(Vector3 position in _forwardVehiclePath)
        {
            Gizmos.DrawCube(position, Vector3.one);
        }

        foreach(Vector3 position in _backVehiclePath)
        {
            Gizmos.DrawCube(position, Vector3.one);
        }

        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(forwardVehiclePath[firstVisibleWaypoint], 1.5f);
        Gizmos.DrawSphere(backVehiclePath[lastVisibleWaypoint], 1.5f);
    }
}
