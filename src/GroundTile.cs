/*
 * Manages one recyclable ground tile in a chain of tiles, from editor-time matching to the objects
 * it spawns at runtime. At build time, logTileCompatibility is called once per candidate tile and
 * then logTileScores turns the accepted followers into cumulative weights per difficulty. At
 * runtime, getNextCompatibleTile draws a follower from those weights. Between beginTileActivation
 * and deactivateGroundTile, preloadTile and activateGroundTile work through the child spawners and
 * place the tile's nav graph, and createNextPath starts paths for the spawned people and flocks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class GroundTile : RecycleableObject {
	
	/// <summary>
	/// Wrapper class so an array of lists can be serialized, since Unity does not serialize arrays
	/// of lists directly.
	/// </summary>
	[Serializable]
	private class tileList {
		public List<GroundTile> list = new List<GroundTile>();
	}
	
	[Serializable]
	private class scoresList {
		public List<float> list = new List<float>();
	}

	public UFOEnvironment environmentPrefab;
	public TextAsset graphFile;
	public Pathfinding.NavGraph navGraph;
	public int difficulty;
	public bool compile = true;
	public TileType tileType;
	public Material roadMaterial;
	
	[HideInInspector]
	public int indexInGroundTiles;
	[HideInInspector]
	public Mesh[] roadMeshes;
	
	private RecycleableObject environmentInstance;
	
	[HideInInspector,SerializeField]
	private Vector3[] _forwardLane;
	[SerializeField, HideInInspector]
	private Vector3[] _forwardLaneDirections;

	[HideInInspector,SerializeField]
	private Vector3[] _backLane;	
	[HideInInspector,SerializeField]
	private Vector3[] _backLaneDirections;
	private Vector3[] _forwardLaneWorld;
	private Vector3[] _backLaneWorld;
	/// <summary>
	/// Z offsets of the five connection slots along each tile edge, 5.12 apart, with index 0 at the
	/// largest z; both bool arrays below use the same indexing.
	/// </summary>
	static float[] connectionPoints_Z = new float[5] {10.24f, 5.12f, 0, -5.12f, -10.24f};
	
	[SerializeField] private bool[] _leftConnectionPoints = new bool[5];
	[SerializeField] private bool[] _rightConnectionPoints = new bool[5];
	
	/// <summary>
	/// Indexed by difficulty; each entry lists accepted follower tiles, with tileScores and
	/// compatibleTileIndices kept parallel to that list.
	/// </summary>
	[SerializeField] private tileList[] compatibleTiles = new tileList[0];
	public FloatList[] tileScores = new FloatList[0];
	public IntList[] compatibleTileIndices = new IntList[0];
	[SerializeField] private List<GroundTile> compatibleEndTiles = new List<GroundTile>();
	public List<int> compatibleEndTileIndices = new List<int>();
	
	/// <summary>
	/// A follower needs at least this many slots open on both this tile's right edge and its left
	/// edge.
	/// </summary>
	static int minMatchingPoints = 2;
	
	List<Flock> spawnedFlocks = new List<Flock>(4);
	List<AIPeople> spawnedPeople = new List<AIPeople>(10);
	private List<RecycleableObject> spawnedObjects = new List<RecycleableObject>(35);
	
	
	private Spawner[] spawners;
	private int spawnIndex = 0;
	
	/// <summary>
	/// Flipped on every preloadTile call, so the preload work runs only on every second call.
	/// </summary>
	private bool everyOtherUpdate = false;
	/// <summary>
	/// Next position in spawnedObjects that createNextPath inspects.
	/// </summary>
	private int pathIndex = 0;
	private bool navGraphPlaced;
	
	/// <summary>
	/// Per difficulty, the number of tiles that accepted this tile as a follower; logTileScores
	/// uses it as an inverse weight.
	/// </summary>
	public List<int> tileReferences = new List<int>();
	/// <summary>
	/// Private and unserialized, so it exists only during a compile pass; logTileScores copies it
	/// into compatibleTileIndices.
	/// </summary>
	private List<int>[] compatibleTempIndices;
	
	private float _environmentXSize = 0;
	public float EnvironmentXSize { 
		get {
			// Zero means the width has not been measured yet: mesh bounds x times local scale x,
			// e.g. a 20-wide mesh at scale 2 gives 40, with edges at -20 and +20.
			if (_environmentXSize == 0 && environmentPrefab) {
				_environmentXSize = environmentPrefab.GetComponent<MeshFilter>().sharedMesh.bounds.size.x * environmentPrefab.transform.localScale.x;
			}
			return _environmentXSize;				
		}
	}
	
	public float LeftEdgeLocal {
		get {
			return -EnvironmentXSize*0.5f;
		}
	}

	public float RightEdgeLocal {
		get {
			return EnvironmentXSize*0.5f;
		}
	}
	
	public float LeftEdgeWorld {
		get {
			// Transforms the local edge point into world space and keeps only its x.
			return transform.TransformPoint( LeftEdgeLocal, 0, 0).x;
		}
	}

	public float RightEdgeWorld {
		get {
			return transform.TransformPoint( RightEdgeLocal, 0, 0).x;
		}
	}
	
	public bool[] leftConnectionPoints {
		get {
			return this._leftConnectionPoints;
		}
		set {
			this._leftConnectionPoints = value;
		}
	}
	
	public bool[] rightConnectionPoints {
		get {
			return this._rightConnectionPoints;
		}
		set {
			this._rightConnectionPoints = value;
		}
	}
	
    public Vector3[] forwardLane {
		get {  
			return _forwardLane;
		}
		set {
			_forwardLane = value;
			// Each direction is the unit vector toward the next point, and the last point gets
			// Vector3.right, e.g. points (0,0,0) and (3,0,4) give (0.6,0,0.8) and then (1,0,0).
			_forwardLaneDirections = new Vector3[_forwardLane.Length];
			for (int i = 0; i < _forwardLane.Length - 1; i++) {
				_forwardLaneDirections[i] = (_forwardLane[i + 1]-_forwardLane[i]).normalized;
			}
			_forwardLaneDirections[_forwardLane.Length - 1] = Vector3.right;			
		}
    }
    public Vector3[] backLane {
		get {  
			return _backLane;
		}
		set {
			_backLane = value;
			_backLaneDirections = new Vector3[_backLane.Length];
			for (int i = 0; i < _backLane.Length - 1; i++) {
				_backLaneDirections[i] = (_backLane[i + 1]-_backLane[i]).normalized;
			}			
			_backLaneDirections[_backLane.Length - 1] = Vector3.right;			
		}
    }
    
	public Vector3[] forwardLaneWorld {
		get { 
			// Overwrites and returns the same cached buffer on every read, so a caller holding the
			// array sees it change on the next read; Awake allocates the buffer.
			for (int i = 0; i < _forwardLaneWorld.Length; i++) {
				_forwardLaneWorld[i] = transform.TransformPoint(_forwardLane[i]);
			}
			return _forwardLaneWorld;
		}
	}
    public Vector3[] backLaneWorld {
		get { 
			for (int i = 0; i < _backLaneWorld.Length; i++) {
				_backLaneWorld[i] = transform.TransformPoint(_backLane[i]);
			}
			return _backLaneWorld;
		}
	}

	public Vector3[] forwardLaneDirections {
		get { return _forwardLaneDirections; }
	}
	public Vector3[] backLaneDirections {
		get { return _backLaneDirections; }
	}	
	
    public bool connectsToEndTile { 
		get {
			// True once logTileCompatibility has recorded at least one end tile.
			return (compatibleEndTiles.Count == 0) ? false: true;
		}
	}
	public bool vehicleTile {
		get {
			// Start and end tiles also count as vehicle tiles, so they skip nav graph and path
			// work.
			return (tileType == TileType.VEHICLE || tileType == TileType.START || tileType == TileType.END);
		}
	}
	public bool startTile {
		get {
			return (tileType == TileType.START);
		}
	}
	public bool endTile {
		get {
			return (tileType == TileType.END);
		}
	}
	public bool speedBoostTile {
		get {
			return (tileType == TileType.SPEEDBOOST);
		}
	}
	public bool tutorialTile {
		get {
			return (tileType == TileType.TUTORIAL);
		}
	}
	
	void Awake () {
		// Sizes the world-space lane buffers from the serialized lanes; only the forward lane is
		// null-checked.
		if (_forwardLane != null) {
			_forwardLaneWorld = new Vector3[_forwardLane.Length];									
			_backLaneWorld = new Vector3[_backLane.Length];									
		}
	}
	public override void OnAdd() {
		base.OnAdd();
		// Caches the child spawners that preloadTile, activateGroundTile and spawnNextObject index
		// by spawnIndex.
		spawners = GetComponentsInChildren<Spawner>();
	}
	
	void OnDrawGizmos() {
		if (!environmentPrefab) {
			return;
		}
		for (int i = 0; i < leftConnectionPoints.Length; i++) {
			DrawConnectionPoint(i, true);
			DrawConnectionPoint(i, false);
		}
	}
	
	public void beginTileActivation() {
		// Takes an environment instance from the environment type's pool and aligns it with the
		// tile before any spawning begins.
		environmentInstance = environmentPrefab.environmentType.GetNext();
		environmentInstance.transform.position = transform.position;
		environmentInstance.transform.rotation = transform.rotation;
		spawnIndex = 0;
		everyOtherUpdate = false;
		pathIndex = 0;
		
		spawnedFlocks.Clear();
		spawnedPeople.Clear();
		spawnedObjects.Clear();
				
		// Vehicle tiles return here, so navGraphPlaced is not reset for them.
		if (vehicleTile) {
			return;
		}
        if (this.navGraph == null) {
			setupNavGraph();
        }
		// Cleared so that preloadTile or activateGroundTile adds the graph again for this
		// activation.
		navGraphPlaced = false;
	}
	
	public void preloadTile() {
		// Spreads spawning over frames: each accepted call handles at most one spawner.
		everyOtherUpdate = !everyOtherUpdate;
		if (!everyOtherUpdate) {
			return;
		}
		var isBoosting = UFOParts.ufoController.ufoStatus == UFOStatus.BOOSTING;
        if (spawnIndex < spawners.Length) {
			// While boosting, non-obstacle spawners are passed over for this activation instead of
			// waiting.
			if (isBoosting && !(spawners[spawnIndex].objectType as Obstacle)) {
				spawnIndex++;
				return;
			}
            spawnNextObject();
        } else if (!navGraphPlaced && !isBoosting) {
            placeNavGraph();
        }				
	}

	public void activateGroundTile() {
		
		// Does nothing while boosting, so the remaining spawns stay with preloadTile.
		if (UFOParts.ufoController.ufoStatus == UFOStatus.BOOSTING) {
			return;
		}
		for (int i = spawnIndex; i < spawners.Length; i++) {
			// Each spawnNextObject call advances spawnIndex by one, which keeps it in step with i.
			spawnNextObject();				
		}
		
        if (!navGraphPlaced) {
            placeNavGraph();
        }
		
	}
	
	public void deactivateAllObjects() {
		foreach (RecycleableObject o in spawnedObjects) {
			// Returns each spawned object to its own recycler; the list itself is cleared by
			// beginTileActivation.
			o.recycler.freeObject(o);
		}
	}

	public void deactivateGroundTile() {
		// Removes this tile's graph from active pathfinding and returns the environment instance
		// to its pool.
		AstarPath.active.astarData.RemoveGraph(navGraph);
		environmentInstance.Free();
		spawnIndex = 0;
	}

	public void setupNavGraph() {
		if (!graphFile) {
			return;
		}
		if (vehicleTile) {
			return;
		}
		if (navGraph != null) {
			return;
		}
		// Loads a graph only for non-vehicle tiles that have a graph file and no graph yet.
		navGraph = AssetManager.GetNavGraph(graphFile);
	}

	private void placeNavGraph() {	
		if (navGraph != null) {
			// Moves the grid nodes to the tile position with no rotation and unit scale before
			// registering the graph.
			Matrix4x4 matrix = Matrix4x4.TRS(transform.position, Quaternion.identity, Vector3.one);
			(navGraph as Pathfinding.GridGraph).RelocateNodes(matrix);	
			AstarPath.active.astarData.AddGraph(navGraph);
		}	
		// Set even when there is no graph, so preloading and activation stop trying.
		navGraphPlaced = true;
	}

	/// <summary>
	/// Starts at most one path per call and skips objects that are neither people nor flocks, e.g.
	/// with [rock, flock, person] and pathIndex 0, the rock is skipped, the flock starts and
	/// pathIndex ends at 2.
	/// </summary>
	public void createNextPath() {
		if (vehicleTile) {
			return;
		}
		if (pathIndex >= spawnedObjects.Count) {
			return;
		}
		bool path = false;
		for (int i = pathIndex; i < spawnedObjects.Count; i++) {
			if (path) {
				break;
			}
			pathIndex++;
			AIPeople p = spawnedObjects[i].GetComponent<AIPeople>();
			if (p) {
				p.StartPath();
				path = true;
			} else {
				Flock f = spawnedObjects[i] as Flock;	
				if (f) {
					f.StartPath();
					path = true;
				} else {
					continue;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts paths for every remaining person or flock in one pass and leaves pathIndex unchanged.
	/// </summary>
	public void createPathsImmediately() {
		for (int i = pathIndex; i < spawnedObjects.Count; i++) {
			AIPeople p = spawnedObjects[i].GetComponent<AIPeople>();
			if (p) {
				p.StartPath();
			} else {
				Flock f = spawnedObjects[i] as Flock;	
				if (f) {
					f.StartPath();
				} else {
					continue;
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the compatibility results before a new compile pass; tileReferences and
	/// compatibleTileIndices are left as they are.
	/// </summary>
	public void clearTileCompatibility() {
		if (compatibleTiles != null) {
			compatibleTiles = new tileList[0];
		}
		if (tileScores != null) {
			tileScores = new FloatList[0];
		}
		if (compatibleEndTiles != null) {
			compatibleEndTiles.Clear();
		}
		if (compatibleEndTileIndices != null) {
			compatibleEndTileIndices.Clear();
		}
	}
	
	/// <summary>
	/// Records g as a follower when both tiles compile, g is not intro, boost, tutorial or start,
	/// this tile is not tutorial, g is not this tile, and both tiles agree on vehicleTile.
	/// </summary>
	public void logTileCompatibility(GroundTile g, int tileIndex, int maxDifficulty) {
		if (!compile || !g.compile) {
			return;
		}
		if (g.tileType == TileType.INTRO) {
			return;
		}
		if (g.speedBoostTile || g.tutorialTile || this.tutorialTile) {
			return;
		}
		if (g == this) {
			return;
		}
		if (g.vehicleTile != vehicleTile) {
			return;
		}
		if (g.startTile) {
			return;
		}
		
		// Resizing throws away every follower recorded so far, so maxDifficulty must stay the same
		// across one pass.
		if (compatibleTiles.Length != maxDifficulty + 1) {
			compatibleTiles = new tileList[maxDifficulty + 1];				
			compatibleTempIndices = new List<int>[maxDifficulty + 1];							
		}

		int matchingPoints = 0;
		// Counts slots open on both this right edge and g's left edge, e.g. [T,T,F,F,F] against
		// [T,F,F,F,F] gives 1 and is rejected, while against [T,T,T,F,F] it gives 2 and is
		// accepted.
		for (int i = 0; i < _rightConnectionPoints.Length; i++) {
			if (!_rightConnectionPoints[i]) {
				continue;
			}
			if (!g.leftConnectionPoints[i]) {
				continue;
			}
			matchingPoints++;
		}
		if (matchingPoints < minMatchingPoints) {
			return;
		}
		
		// End tiles go to their own list and are not counted in tileReferences.
		if (g.endTile) {
			compatibleEndTiles.Add(g);
			compatibleEndTileIndices.Add(tileIndex);
			return;
		}
		if (compatibleTiles[g.difficulty] == null) {
			compatibleTiles[g.difficulty] = new tileList();
			compatibleTempIndices[g.difficulty] = new List<int>();
		}
		compatibleTiles[g.difficulty].list.Add(g);	
		compatibleTempIndices[g.difficulty].Add(tileIndex);	
		// Pads with zeros so that index g.difficulty exists before it is incremented.
		while (g.tileReferences.Count <= maxDifficulty) {
			g.tileReferences.Add(0);
		}
		g.tileReferences[g.difficulty]++;
	}
	
	/// <summary>
	/// Must run after every logTileCompatibility call of the pass, because the weights read the
	/// final tileReferences of each follower.
	/// </summary>
	public void logTileScores(int maxDifficulty) {
		if (compatibleTempIndices != null) {
			compatibleTileIndices = new IntList[compatibleTempIndices.Length];
		}
		if (tileScores.Length != maxDifficulty + 1) {
			tileScores = new FloatList[maxDifficulty + 1];
		}
		for (int diff = 0; diff < compatibleTiles.Length; diff++) {
			if (compatibleTiles[diff] == null) {
				continue;
			}
			compatibleTileIndices[diff] = new IntList(compatibleTempIndices[diff]);
			for (int i = 0; i < compatibleTiles[diff].list.Count; i++) {
				if (tileScores[diff] == null) {
					tileScores[diff] = new FloatList(compatibleTiles[diff].list.Count);
				}
				
				// Weight is 10 divided by how many tiles accept that follower, summed into a
				// running total, e.g. references 1, 2 and 4 give scores 10, 15 and 17.5, which
				// favours rarely accepted tiles.
				float c = 10.0f / compatibleTiles[diff].list[i].tileReferences[diff];
				if (i == 0) {
					tileScores[diff].list.Add(c);					
				} else { 
					c = c + tileScores[diff][i-1];
					tileScores[diff].list.Add(c);					
				}
			}
		}
		if (vehicleTile && difficulty < compatibleTiles.Length && compatibleTiles[difficulty] != null) {
			// For vehicle tiles the pool size is ceil(5 / followers at its own difficulty) with a
			// minimum of 3, e.g. 1 follower gives 5 and 2 followers give 3; ObjectRecycler uses
			// objectCount when no count is given.
			objectCount = Mathf.CeilToInt(5.0f / compatibleTiles[difficulty].list.Count);
			objectCount = Mathf.Max(objectCount, 3);
		}
		
	}
	
	public GroundTile getNextCompatibleTile(int currentDifficulty, bool needEndTile) {
		// An end tile is picked uniformly when one is needed; with none available, the normal
		// weighted pick follows.
		if (needEndTile && compatibleEndTiles.Count > 0) {
			int index = UnityEngine.Random.Range(0, compatibleEndTiles.Count);
			return compatibleEndTiles[index];
		}
		
		var list = (currentDifficulty < compatibleTiles.Length && compatibleTiles[currentDifficulty] != null) ? compatibleTiles[currentDifficulty].list : null;
		if (list == null || list.Count == 0) {
			// Returns null when there are no followers at this difficulty.
			return null;
		}
		var scores = tileScores[currentDifficulty].list;
		float rando = UnityEngine.Random.Range(0.001f, scores[scores.Count - 1]);
		int resultIndex = 0;
		// Picks the first cumulative score above the random value, e.g. scores 10, 15 and 17.5
		// with rando 12 select index 1.
		for (int i = 0; i < scores.Count; i++) {
			if (rando < scores[i]) {
				resultIndex = i;
				break;
			}
		}
		return list[resultIndex];
	}	
	
	public Vector3 GetConnectionPointPosition(int index, bool leftSide) {
		if (leftSide) {
            // Edge x and slot z in local space, transformed to world space.
            return transform.TransformPoint(new Vector3(LeftEdgeLocal, 0.0f, connectionPoints_Z[index]));
		} else {
            return transform.TransformPoint(new Vector3(RightEdgeLocal, 0.0f, connectionPoints_Z[index]));
		}
	}
	
	private void DrawConnectionPoint(int index, bool leftSide) {
		bool isOpen;
		Vector3 position = GetConnectionPointPosition(index, leftSide);
		// Raised 0.5 and drawn grey when the slot is open, red when it is closed.
		position.y += 0.5f;
		if (leftSide) {
			isOpen = _leftConnectionPoints[index];
		} else {
			isOpen = _rightConnectionPoints[index];
		}
		if (isOpen) {
			Gizmos.color = Color.grey;
		} else {
			Gizmos.color = Color.red;			
		}
		
		Gizmos.DrawCube(position, Vector3.one);
	}
    
	/// <summary>
	/// Moves a world position onto the nearer edge, taking the left edge when x is at or below the
	/// tile centre, and onto the nearest slot, then returns that slot index.
	/// </summary>
	public int SnapToConnectionPoint(ref Vector3 position) {
		position.y = transform.position.y + 0.5f;
		if (position.x <= transform.position.x) {
			position.x = this.LeftEdgeWorld;
		} else {
			position.x = this.RightEdgeWorld;
		}
        
        if (position.z >= connectionPoints_Z[0]) {
            position.z = connectionPoints_Z[0];
            return 0;
        } else if (position.z <= connectionPoints_Z[4]) {
            position.z = connectionPoints_Z[4];
            return 4;
        }
        
        // Half the slot spacing, 2.56; e.g. z = 6 is 0.88 from 5.12 and snaps to slot 1, while z
        // above 10.24 is clamped to slot 0.
        float halfWorldDifference = (connectionPoints_Z[0] - connectionPoints_Z[1]) * 0.5f;
        int i = 0;
        for (; i < connectionPoints_Z.Length; i++) {
            if (Mathf.Abs(connectionPoints_Z[i] - position.z) <= halfWorldDifference) {
                position.z = connectionPoints_Z[i];
                break;
            }
        }
        
        return i;

	}
	
	/// <summary>
	/// Like SnapToConnectionPoint, but snaps z to a midpoint between neighbouring slots (7.68,
	/// 2.56, -2.56 or -7.68), e.g. z = 4 is 1.44 from 2.56 and snaps there.
	/// </summary>
	public void SnapToConnectionMidpoint(ref Vector3 position) {
		position.y = transform.position.y + 0.5f;
		if (position.x <= transform.position.x) {
			position.x = this.LeftEdgeWorld;
		} else {
			position.x = this.RightEdgeWorld;
		}
        
        if (position.z >= connectionPoints_Z[0]) {
            position.z = (connectionPoints_Z[0] + connectionPoints_Z[1]) * 0.5f;
            return;
        } else if (position.z <= connectionPoints_Z[4]) {
            position.z = (connectionPoints_Z[3] + connectionPoints_Z[4]) * 0.5f;
            return;
        }
        
        float halfWorldDifference = (connectionPoints_Z[0] - connectionPoints_Z[1]) * 0.5f;
        
        for (int i = 0; i < connectionPoints_Z.Length - 1; i++) {
			float connectionPointZ = (connectionPoints_Z[i] + connectionPoints_Z[i+1]) * 0.5f;
            if (Mathf.Abs(connectionPointZ - position.z) <= halfWorldDifference) {
                position.z = connectionPointZ;
                return;
            }
        }
        
	}
	
	public void SetAllConnectionPoints(bool open) {
		// Uses the left array's length for both arrays, so both must have the same length.
		for (int i = 0; i < _leftConnectionPoints.Length; i++) {
			_leftConnectionPoints[i] = open;
			_rightConnectionPoints[i] = open;
		}
	}
	
	public void CopyConnectionPoints(GroundTile g) {
		// Clones so that the two tiles do not share arrays and later edits stay separate.
		this._leftConnectionPoints = (bool[])g.leftConnectionPoints.Clone();
		this._rightConnectionPoints = (bool[])g._rightConnectionPoints.Clone();
	}
	
	void spawnNextObject() {
		// A powerup spawner that the pickup manager declines is passed over; spawnIndex advances
		// whether or not anything spawns.
		if (spawners[spawnIndex].objectType as Powerup && !Managers.pickupManager.shouldSpawnPowerup()) {
			spawnIndex ++;
			return; 
		}
        RecycleableObject helperObject = spawners[spawnIndex].spawnObject(this);
		spawnIndex ++;
		if (helperObject == null) {
			return;
		}
		spawnedObjects.Add( helperObject );
        // Flocks and people are also tracked by kind, on top of spawnedObjects.
        Flock f = helperObject.GetComponent<Flock>();
        if (f) {
            spawnedFlocks.Add(f);
            return;
        } else {
			AIPeople p = helperObject.GetComponent<AIPeople>();
	        if (p) {
	            spawnedPeople.Add(p);
	            return;
	        }
		}
	}
	
}
