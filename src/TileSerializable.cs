/*
 * Holds one level tile's serialized data and drives its runtime life. Create sizes the tile from
 * its environment mesh and builds road objects, and Initialize resets it. beginTileActivation
 * places the tile, preloadTile spreads the road, nav graph and spawns over several calls,
 * activateGroundTile forces whatever remains, and deactivateGroundTile releases it. Spawn_Lite
 * turns each spawn record into a pooled object at ground height, and getNextCompatibleTile picks a
 * follower tile by a weighted roll. FloatList and IntList wrap lists because Unity's serializer
 * cannot store arrays of lists directly.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FloatList{
	public List<float> list;
	public FloatList(List<float> newList){
		list = newList;
	}
	public FloatList(int length){
		list = new List<float>(length);
	}
	
	/// <summary>
	/// The indexer forwards to the list, so i must be below list.Count; the int constructors only
	/// set capacity and leave the list empty.
	/// </summary>
	public float this[int i]{
		get{ return list[i]; }
		set { list[i] = value; }
	}
}

[System.Serializable]
public class IntList{
	public List<int> list;
	public IntList(){ list = new List<int>(); }
	public IntList(List<int> newList){ list = newList; }
	public IntList(int length){ list = new List<int>(length); }
	
	public int this[int i]{
		get{ return list[i]; }
		set { list[i] = value; }
	}
	
	public int Count{
		get{ return list.Count; }
	}
}

[System.Serializable]
public class SerializableTile {
	
	/// <summary>
	/// Z offsets of the five connection points, from 10.24 down to -10.24 in steps of 5.12;
	/// GetConnectionPointPosition accepts indices 0 to 4.
	/// </summary>
	private static float[] connectionPoints_Z = new float[]{
		10.24f,
		5.12f,
		0,
		-5.12f,
		-10.24f
	};
	
	public string name;
	
	public TileType tileType;
	
	public UFOEnvironment environmentPrefab;
	
	public TextAsset graphFile;
	
	public int difficulty;
	
	public Material roadMaterial;
	public Mesh[] roadMeshes;
	
	//Compatible tile indices and their cumulative scores, per difficulty
	//the last score is the total used to calculate randomizer rolls
	public IntList[] compatibleTiles;
	/// <summary>
	/// Indexed in step with compatibleTiles[difficulty]: entry i is the running score total up to
	/// and including tile i.
	/// </summary>
	public FloatList[] tileScores; //specific to difficulty of tile
	
	//For each this tile is compatible with an end tile, the index is stored here
	public int[] compatibleEndTiles;
	
	public bool[] leftConnectionPoints;
	public bool[] rightConnectionPoints;
	
	public Spawn_Lite[] spawners;
	
	[SerializeField,HideInInspector]
	private Vector3[] _forwardLane;
		
	[SerializeField,HideInInspector]
	private Vector3[] _forwardLaneDirections;
	
	[HideInInspector,SerializeField]
	private Vector3[] _backLane;
	
	[SerializeField,HideInInspector]
	private Vector3[] _backLaneDirections;

	Vector3[] _forwardLaneWorld;
	Vector3[] _backLaneWorld;
	
	GameObject[] roadObjects;
	
	RecycleableObject environmentInstance;
	List<RecycleableObject> spawnedObjects;
	/// <summary>
	/// spawnIndex is the next spawner to run; pathIndex is the next spawned object that may start a
	/// path.
	/// </summary>
	int spawnIndex;
	int pathIndex;
	
	private bool everyOtherUpdate;
	
	//Generated stuff
	private Pathfinding.NavGraph _navGraph;
		
	public Pathfinding.NavGraph navGraph{
		get{ return _navGraph; }
	}
	
	private bool _navGraphPlaced;
	
	public bool navGraphPlaced {
		get { return _navGraphPlaced; }
	}
	
	private bool _active;
	
	public bool active{
		get{ return _active; }
	}
	
	private Vector3 _position;
		
	public Vector3 position{
		get{ return _position; }
	}
	
	private float environmentWidth;
	
	public float EnvironmentWidth {
		get { return environmentWidth; }
	}
	
	
	//Adjecency data
	SerializableTile _nextTile;
	
	public SerializableTile nextTile{
		get{ return _nextTile; }
		set{ _nextTile = value; }
	}
	
	SerializableTile _previousTile;
	
	public SerializableTile previousTile{
		get { return _previousTile; }
		set { _previousTile = value; }
	}
	
	//Positional Helpers
	public float LeftEdgeLocal{
		get{
			return -(environmentWidth) * 0.5f;
		}
	}
	
	public float RightEdgeLocal{
		get{
			return environmentWidth * 0.5f;
		}
	}
	
	public float LeftEdgeWorld{
		get{
			return (_position.x + this.LeftEdgeLocal);
		}
	}
	
	public float RightEdgeWorld{
		get{
			return (_position.x + this.RightEdgeLocal);
		}
	}

	public Vector3[] forwardLane{
		get { return _forwardLane; }
		set {
			// Empty arrays are ignored. Each direction is the unit vector toward the next point,
			// and the last point gets Vector3.right; for example, (0,0,0), (0,0,2), (3,0,2) give
			// forward, right, right.
			if(value.Length == 0) return;
			
			_forwardLane = value;
			_forwardLaneDirections = new Vector3[_forwardLane.Length];
			for(int i = 0; i < _forwardLane.Length - 1; i++)
				_forwardLaneDirections[i] = (_forwardLane[i + 1] - _forwardLane[i]).normalized;
			
			_forwardLaneDirections[_forwardLane.Length - 1] = Vector3.right;
		}
	}
	
	public Vector3[] backLane{
		get { return _backLane; }
		set {
			// Same direction derivation as forwardLane.
			if(value.Length == 0) return;
			
			_backLane = value;
			_backLaneDirections = new Vector3[_backLane.Length];
			for(int i = 0; i < _backLane.Length - 1; i++)
				_backLaneDirections[i] = (_backLane[i + 1] - _backLane[i]).normalized;
			
			_backLaneDirections[_backLane.Length - 1] = Vector3.right;
		}
	}
	
	public Vector3[] forwardLaneWorld{
		get{
			// The shared array is refilled on every read, so callers hold one instance that
			// follows position; it exists only after Create on a vehicle tile with lanes.
			for(int i = 0; i < _forwardLaneWorld.Length; i++)
				_forwardLaneWorld[i] = _position + _forwardLane[i];
			return _forwardLaneWorld;
		}
	}
	
	public Vector3[] backLaneWorld{
		get{
			for(int i = 0; i < _backLaneWorld.Length; i++)
				_backLaneWorld[i] = _position +_backLane[i];
			return _backLaneWorld;
		}
	}
	
	public Vector3[] forwardLaneDirections{
		get{ return _forwardLaneDirections; }
	}
	
	public Vector3[] backLaneDirections{
		get{ return _backLaneDirections; }
	}
	
	public bool connectsToEndTile{
		get{ return (compatibleEndTiles.Length != 0); }
	}
	
	/// <summary>
	/// Start and end tiles count as vehicle tiles, so they get road objects and skip nav graphs.
	/// </summary>
	public bool vehicleTile{
		get{ return (tileType == TileType.VEHICLE || tileType == TileType.START || tileType == TileType.END); }
	}
	
	public bool startTile{
		get{ return (tileType == TileType.START); }
	}
	
	public bool endTile{
		get{ return (tileType == TileType.END); }
	}
	
	public bool speedBoostTile{
		get{ return (tileType == TileType.SPEEDBOOST); }
	}
	
	public bool tutorialTile{
		get{ return (tileType == TileType.TUTORIAL); }
	}
	
	//Stuff
	
	public void Create(){
		spawnedObjects = new List<RecycleableObject>(spawners.Length);
		
		Mesh environmentMesh = environmentPrefab.GetComponent<MeshFilter>().sharedMesh;
		Vector3 environmentScale = environmentPrefab.transform.localScale;
		// For example, a mesh 10.24 units wide at scale 2 gives 20.48, and the edge helpers use
		// half of that.
		environmentWidth = environmentMesh.bounds.size.x * environmentScale.x;
		
		if(!vehicleTile)
			return;
		
		if(_forwardLane != null){
			_forwardLaneWorld = new Vector3[_forwardLane.Length];
			_backLaneWorld = new Vector3[_backLane.Length];
		}
		
		// The null check makes repeated Create calls reuse the existing road objects.
		if(roadObjects == null)
		{
			roadObjects = new GameObject[roadMeshes.Length];
			for(int i = 0; i < roadObjects.Length; i++){
				roadObjects[i] = new GameObject(name + "Road");
				
				MeshFilter mf = roadObjects[i].AddComponent<MeshFilter>();
				mf.sharedMesh = roadMeshes[i];
				
				MeshRenderer mr = roadObjects[i].AddComponent<MeshRenderer>();
				mr.material = roadMaterial;
				GameObject.DontDestroyOnLoad(roadObjects[i]);
				roadObjects[i].active = false;
			}
		}
	}
	
	/// <summary>
	/// Reads roadObjects for vehicle tiles, so Create must run first.
	/// </summary>
	public void Initialize(){
		_active = false;
		
		for(int i = 0; i < spawners.Length; i++)
			spawners[i].Initialize();
		
		if(!vehicleTile)
			return;
		
		for(int i = 0; i < roadObjects.Length; i++)
			roadObjects[i].active = false;
	}
	
	public void beginTileActivation(Vector3 position, UFOEnvironment tutEnvironment = null){
		_position = position;
		_active = true;
		// A tutorial environment is used as given; otherwise one comes from the environment type's
		// pool and is moved to the tile.
		if(!tutEnvironment){
			environmentInstance = environmentPrefab.environmentType.GetNext();
			environmentInstance.transform.position = _position;
		}
		else{
			environmentInstance = tutEnvironment;
		}
		spawnIndex = 0;
		pathIndex = 0;
		everyOtherUpdate = false;
		
		spawnedObjects.Clear();
		
		// The graph is loaded only on the first activation; later activations reuse it.
		if(navGraph == null)
			setupNavGraph();
	}
	
	/// <summary>
	/// Does at most one unit of work per call: show the road on vehicle tiles, place the nav graph
	/// on other tiles when not boosting, otherwise run one spawner. For example, a vehicle tile
	/// with three spawners needs four calls.
	/// </summary>
	public void preloadTile(){
		bool boosting = UFOParts.ufoController.ufoStatus == UFOStatus.BOOSTING;
		
		if(vehicleTile && !roadObjects[0].active)
		{
			for(int i = 0; i < roadObjects.Length; i++)
			{
				roadObjects[i].active = true;
				roadObjects[i].transform.position = _position;
			}
			return;
		}
		
		if(!vehicleTile && !_navGraphPlaced && !boosting){
			placeNavGraph();
			return;
		}
		
		if(spawnIndex < spawners.Length) {	
			
			// While boosting, non-obstacle spawners are skipped for good, because
			// activateGroundTile resumes from spawnIndex.
			if(boosting && spawners[spawnIndex].spawnType != SpawnType.OBSTACLE) {
				spawnIndex++;
				return;
			}
			
			spawnNextObject();
		}
	}
	
	public void activateGroundTile(){
		
		// While boosting, nothing is done; otherwise every remaining spawner runs at once, because
		// spawnNextObject advances spawnIndex itself.
		if(UFOParts.ufoController.ufoStatus == UFOStatus.BOOSTING)
			return;
		
		for(int i = spawnIndex; i < spawners.Length; i++)
			spawnNextObject();
		
		if(spawnIndex < spawners.Length)
			Debug.Log("Had to force " + (spawners.Length - spawnIndex) + " spawns");
		
		if(!_navGraphPlaced)
			placeNavGraph();
	}
	
	/// <summary>
	/// Returns each spawned object to its own recycler; the list is cleared only on the next
	/// activation.
	/// </summary>
	public void deactivateAllObjects(){
		
		foreach(RecycleableObject obj in spawnedObjects){
			obj.recycler.freeObject(obj);
		}
	}
	
	/// <summary>
	/// Spawned objects are released separately by deactivateAllObjects, and pathIndex is reset only
	/// on the next activation.
	/// </summary>
	public void deactivateGroundTile(){
		AstarPath.active.astarData.RemoveGraph(navGraph);
		
		environmentInstance.Free();
		spawnIndex = 0;
		_active = false;
		_nextTile = null;
		_previousTile = null;
		_navGraphPlaced = false;
		if(vehicleTile){
			for(int i = 0; i < roadObjects.Length; i++)
				roadObjects[i].active = false;
		}
	}
	
	public void setupNavGraph(){
		
		if(!graphFile)
			return;
		
		if(vehicleTile)
			return;
		
		if(navGraph != null)
			return;
		
		_navGraph = AssetManager.GetNavGraph(graphFile);
		//Do NOT invoke Relocate Nodes every time, it gets expensive
	}
	
	/// <summary>
	/// Relocates the grid graph's nodes to the tile position and registers the graph with the
	/// pathfinder. The flag is set even without a graph, so callers stop asking.
	/// </summary>
	private void placeNavGraph(){
		if(navGraph != null){
			Matrix4x4 translationMatrix = Matrix4x4.TRS(_position, Quaternion.identity, Vector3.one);
			(navGraph as Pathfinding.GridGraph).RelocateNodes(translationMatrix);
			
			AstarPath.active.astarData.AddGraph(navGraph);
		}
		
		_navGraphPlaced = true;
	}
	
	public void createNextPath(){
		if(vehicleTile)
			return;
		
		if(pathIndex >= spawnedObjects.Count)
			return;
		
		
		// Starts at most one path per call, advancing pathIndex past every object it checks. For
		// example, with [rock, flock, person] from 0, the first call starts the flock and leaves
		// pathIndex at 2, and the next call starts the person.
		bool pathSpawned = false;
		for( int i = pathIndex; i < spawnedObjects.Count; i++){
			if(pathSpawned)
				break;
			pathIndex++;
			AIPeople aip = spawnedObjects[i].GetComponent<AIPeople>();
			if(aip){
				aip.StartPath();
				pathSpawned = true;
				continue;
			}
			
			Flock flock = spawnedObjects[i] as Flock;
			if(flock){
				flock.StartPath();
				pathSpawned = true;
				continue;
			}
		}
	}
	
	public void createPathsImmediately(){
		// Starts every remaining path in one pass and leaves pathIndex unchanged.
		for( int i = pathIndex; i < spawnedObjects.Count; i++){
			AIPeople aip = spawnedObjects[i].GetComponent<AIPeople>();
			if(aip){
				aip.StartPath();
				continue;
			}
			
			Flock flock = spawnedObjects[i] as Flock;
			if(flock)
				flock.StartPath();
		}
	}

	//sort of psuedo-random with weights going toward end of list
	public int getNextCompatibleTile(int currentDifficulty, bool needEndTile){
		
		// A needed end tile is chosen uniformly, ignoring difficulty and scores.
		if(needEndTile && compatibleEndTiles.Length > 0){
			int rand = Random.Range(0, compatibleEndTiles.Length);
			return compatibleEndTiles[rand];
		}
		
		List<int> compatibleTileIndeces = compatibleTiles[currentDifficulty].list;
		
		//These will all be null because we are assuming connected tiles share difficulty
		if(compatibleTileIndeces == null || compatibleTileIndeces.Count == 0)
			return -1;
		
		List<float> tileScore = tileScores[currentDifficulty].list;
		
		// Weighted roll: with totals [2, 5, 10], a roll of 6.3 first falls below 10 and picks the
		// third tile, so larger score gaps win more often.
		float random = Random.Range(0, tileScore[tileScore.Count-1]);
		bool restarting = false;
		int nextTileListIndex = 0;
		for(int i = 0; i < tileScore.Count; i++){
			if(random < tileScore[i])
			{
				SerializableTile nextTile = Managers.groundManager.tiles[compatibleTileIndeces[i]];
				if(!nextTile.active){
					nextTileListIndex = i;
					break;
				}
				// If the last candidate is also active, the scan restarts once from index 0 with a
				// roll of 0 and takes the first inactive tile. A second pass that fails returns
				// -1.
				if(i == tileScore.Count - 1){
					if(restarting){
						Debug.Log(tileScore.Count + ": " + this.name);
						return -1;
					}
					
					restarting = true;
					random = 0;
					i = -1;
				}
			}
		}
		
		// If the loop ends without a break, nextTileListIndex is still 0 and the first compatible
		// tile is returned.
		return compatibleTileIndeces[nextTileListIndex];
	}
	
	/// <summary>
	/// For example, index 1 on the right of a 20.48-wide tile at the origin gives (10.24, 0, 5.12).
	/// </summary>
	public Vector3 GetConnectionPointPosition(int index, bool leftSide = false){
		Vector3 local = Vector3.zero;
		if(leftSide){
			local = new Vector3(LeftEdgeLocal, 0, connectionPoints_Z[index]);
		}
		else{
			local = new Vector3(RightEdgeLocal, 0, connectionPoints_Z[index]);
		}
		return _position + local;
	}
	
	private void spawnNextObject()
	{
		// Each call consumes exactly one spawner, whether it spawns, is vetoed or yields nothing;
		// only non-null results are kept.
		if(spawners[spawnIndex].objectType as Powerup && !Managers.pickupManager.shouldSpawnPowerup()) {
			spawnIndex++;
			return;
		}
		
		RecycleableObject obj = spawners[spawnIndex].SpawnObject(_position, this);
		spawnIndex++;
		if(!obj)
			return;
		
		spawnedObjects.Add(obj);
		
	}
}

[System.Serializable]
public class Spawn_Lite {
	
	public SpawnType spawnType;
	public RecycleableObject objectType;
	public Vector3 position;
	public Quaternion rotation;
	
	ObjectManager manager;
	BestiaryManager.BeastCollection[] spawnTypes;
	BestiaryManager.BeastCollection pigs;
	BestiaryManager.BeastCollection military;
	
	/// <summary>
	/// Obstacles use the obstacle manager and all other types use the pickup manager. Flock
	/// spawners fill three sheep slots and switch slots to pigs and military once the first beast
	/// of each is unlocked.
	/// </summary>
	public void Initialize(){
		if(spawnType == SpawnType.OBSTACLE)
			manager = Managers.obstacleManager;
		else
			manager = Managers.pickupManager;
		
		if(spawnType == SpawnType.FLOCK){
			spawnTypes = new BestiaryManager.BeastCollection[3];
			
			BestiaryManager.BeastCollection sheep = Managers.bestiaryManager.GetCollectionByName("Sheep");
			spawnTypes[0] = sheep;
			spawnTypes[1] = sheep;
			spawnTypes[2] = sheep;
			
			pigs = Managers.bestiaryManager.GetCollectionByName("Pigs");
			if(pigs.beasts[0].unlocked)
				spawnTypes[1] = pigs;
			
			military = Managers.bestiaryManager.GetCollectionByName("Military");
			if(military.beasts[0].unlocked)
				spawnTypes[2] = military;
		}
	}
	
	public RecycleableObject SpawnObject(Vector3 tilePosition, SerializableTile tile)
	{
		RecycleableObject newObject = null;
		switch(spawnType){
		case (SpawnType.PICKUP):
			newObject = GetPickup();
			break;
		
		case(SpawnType.FLOCK):
			newObject = GetFlock();
			break;
		
		case(SpawnType.OBSTACLE):
			newObject = GetObstacle();
			break;
	
		default:
			newObject = objectType;
			break;
		}
		
		if(newObject == null)
			return null;
		
		// The switch picks a source object, and GetNext yields the instance, placed at the tile
		// position plus the local offset, with y at ground height.
		RecycleableObject nextObject = newObject.GetNext();
		
		Vector3 spawnTranslation = tilePosition + position;
		spawnTranslation.y = Managers.groundManager.groundY;
		
		nextObject.transform.position = spawnTranslation;
		nextObject.transform.rotation = rotation;
		nextObject.OnSpawn(tile);
		
		return nextObject;
	}
	
	RecycleableObject GetFlock()
	{
		// Counts reachable slots, stopping at the first slot beyond the current distance, and a
		// slot whose distance is below the previous slot's is counted only when a later
		// non-decreasing slot is. For example, distances 0, 500, 300 at 600 give a range of 2. A
		// range of 0 makes Random.Range return 0, the first slot.
		int currentDistance = StatKeeper.distance.game;
		
		int selectRange = 0;
		int skips = 0;
		for(int i = 0; i < spawnTypes.Length; i++)
		{
			if(spawnTypes[i].beasts[0].distance > currentDistance) 
				break;
			if(i == 0 || spawnTypes[i].beasts[0].distance >= spawnTypes[i-1].beasts[0].distance)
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
		
		int rand = Random.Range(0, selectRange);
		
		return spawnTypes[rand].primary;
	}
	
	RecycleableObject GetPickup(){
		return (objectType as Pickup).GetSpawnInstance();
	}
	
	RecycleableObject GetObstacle(){
		return objectType;
	}
}
