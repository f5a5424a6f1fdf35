// The level's data shared by both scenes: the resources "ManagerData/AssetData" and "ManagerData/GroundTileData",
// the Managers prefab and every pooled prefab (host/LevelPrefabs.cs), made in code with blank art, once per
// program start. The ground: y 0, z from -20 to 20, tiles 61.44 wide, the first three centred at x -61.44, 0, 61.44.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Host {

	public static partial class Scenes {

		const float TileWidth = 61.44f, NodeSize = 2.56f;
		const int GridWidth = 24, GridDepth = 14;
		/// <summary>
		/// Both the left and the right connection points of every tile are assigned this same
		/// array, so changing one element changes every tile's edges at once.
		/// </summary>
		static readonly bool[] openEdge = { true, true, true, true, true };

		// The Managers prefab that every AssetManager instantiates once.
		internal static Managers managersPrefab;

		// The scene object that holds the AssetManager (both scenes have one); the data is made on the first call
		// of each program start (Player.Reset clears the resources).
		internal static void AddAssetManager() {
			// The level data is built only when no AssetData is registered under this path; later
			// calls skip the build and reuse managersPrefab as set by the last build.
			if (!(Resources.Load("ManagerData/AssetData") is AssetData)) { UnityEngine.Player.AssetScope(MakeLevelData); }
			// Each call adds a new AssetManager object, and every one gets the same shared prefab.
			new GameObject("AssetManager").AddComponent<AssetManager>().managersPrefab = managersPrefab;
		}

		/// <summary>
		/// MakePrefabs must run first, because MakeTiles reads environmentPrefab, the obstacle and
		/// pickup prefabs and their meshes, and MakeManagers reads the pools and collections; with
		/// the order reversed those reads find null.
		/// </summary>
		static void MakeLevelData() {
			MakePrefabs();
			AssetData assets = ScriptableObject.CreateInstance<AssetData>();
			assets.name = "AssetData";
			assets.preloadTextures = new Texture2D[0];
			UnityEngine.Player.RegisterResource("ManagerData/AssetData", assets);
			UnityEngine.Player.RegisterResource("ManagerData/GroundTileData", MakeTiles());
			managersPrefab = MakeManagers();
		}

		/// <summary>
		/// The manager components are set up inside the callback, and m holds what the callback
		/// stored; it stays null if the callback has not run by the time Prefab returns.
		/// </summary>
		static Managers MakeManagers() {
			Managers m = null;
			UnityEngine.Player.Prefab("Managers", go => {
				m = go.AddComponent<Managers>();
				GroundManager ground = go.AddComponent<GroundManager>();
				ground.groundSpawnPoint = Obj("GroundSpawnPoint", go.transform, 0, 0, 0).transform;
				ground.environmentPrefab = environmentPrefab;
				ground.distanceSigns = new DistanceSign[] { signPrefab };
				ground.distanceSignIncrement = 250;
				ground.groundStateDuration = 30f;
				ground.vehicleStateDuration = 15f;
				ground.vehicleStateDurationIncrease = 5f;

				// ObstacleManager sits on its own child object, while the other managers share the
				// root object.
				ObstacleManager obstacles = Obj("ObstacleManager", go.transform, 0, 0, 0).AddComponent<ObstacleManager>();
				// This copies the pool as MakePrefabs left it: lesson signs, farm obstacles,
				// vehicles, tank, ticker, rubble and dust, so vehicles and the tank appear both
				// here and in their own arrays.
				obstacles.objects = obstaclePool.ToArray();
				obstacles.pieces = new RecycleableObject[] { debrisPrefab };
				obstacles.vehicles = new Obstacle[] { truckPrefab, sedanPrefab, policeCarPrefab, jeepPrefab };
				obstacles.tanks = new Obstacle[] { tankPrefab };
				obstacles.ticker = tickerPrefab;
				obstacles.maxOnScreenVehicles = 4;
				obstacles.minVehicleSpawnRate = 1.5f;
				obstacles.maxVehicleSpawnRate = 3f;
				obstacles.policeSpawnDistance = 1000f;
				obstacles.militarySpawnDistance = 2000f;
				obstacles.vehicleWaypointBuffer = 4;
				obstacles.spawnRateDecrease = 0.2f;
				obstacles.bufferDecrease = 1;
				obstacles.tankSpawnDistance = 1500f;
				obstacles.minTankSpawnRate = 8f;
				obstacles.maxTankSpawnRate = 15f;

				ObjectManager environments = go.AddComponent<ObjectManager>();
				// This manager recycles the same environment prefab that the ground manager and
				// every tile reference.
				environments.objects = new RecycleableObject[] { environmentPrefab };
				PickupManager pickups = go.AddComponent<PickupManager>();
				pickups.objects = pickupPool.ToArray();
				pickups.powerupSpawnDistance = 300f;
				pickups.powerupSpawnRange = 300f;
				AnimationManager animations = go.AddComponent<AnimationManager>();
				animations.anim = go.AddComponent<tk2dSpriteAnimation>();
				// The animation manager gets a single clip with no frames.
				animations.anim.clips = new tk2dSpriteAnimationClip[] { new tk2dSpriteAnimationClip { frames = new tk2dSpriteAnimationFrame[0] } };
				BestiaryManager bestiary = go.AddComponent<BestiaryManager>();
				bestiary.beastCollections = collections.ToArray();

				m.groundManagerInstance = ground;
				m.obstacleManagerInstance = obstacles;
				m.environmentManagerInstance = environments;
				m.pickupManagerInstance = pickups;
				m.animationManagerInstance = animations;
				m.aiManagerInstance = go.AddComponent<AIManager>();
				m.bestiaryManagerInstance = bestiary;
			});
			return m;
		}

		// The tiles: 4 intro, 6 tutorial (coins, people, obstacles, then the same three again), 8 normal tiles for
		// each of the 2 difficulties, and the road: 2 start, 6 road, 2 end tiles. A spawn list is
		// "what x z, ..." in tile coordinates; "coins" is a row of five coins along x; each lesson has its sign.
		static TileData MakeTiles() {
			// A tile's index is its position in this list, and every index list below refers to
			// these positions: intro 0–3, tutorial 4–9, difficulty 0 10–17, difficulty 1 18–25,
			// start 26–27, road 28–33, end 34–35.
			List<SerializableTile> t = new List<SerializableTile> {
				Tile("Intro0", TileType.INTRO, 0, "fence -8 10, barrel 12 -10"),
				Tile("Intro1", TileType.INTRO, 0, "coins 8 0, person 20 8"),
				Tile("Intro2", TileType.INTRO, 0, "person -12 -6, flock 8 6, coins 0 -10"),
				Tile("Intro3", TileType.INTRO, 0, "coins -6 0, cow 14 8"),
				Tile("LessonCoins", TileType.TUTORIAL, 0, "coinsign -24 16, coins -16 0, coins 0 6, coins 16 -6"),
				Tile("LessonPeople", TileType.TUTORIAL, 0, "humansign -24 16, person -16 0, person -6 6, person 6 -6, person 16 0"),
				Tile("LessonObstacles", TileType.TUTORIAL, 0, "obstaclesign -24 16, fence -16 0, barrel -6 6, shed 8 -6, fence 20 4"),
				Tile("LessonCoins2", TileType.TUTORIAL, 0, "coinsign -24 16, coins -16 -6, coins 0 0, coins 16 6"),
				Tile("LessonPeople2", TileType.TUTORIAL, 0, "humansign -24 16, person -16 6, person -6 -6, person 6 6, person 16 0"),
				Tile("LessonObstacles2", TileType.TUTORIAL, 0, "obstaclesign -24 16, barrel -16 -4, fence -6 0, silo 10 8, fence 20 -4"),
				Tile("Pasture", TileType.NORMAL, 0, "person -15 5, coins 0 0, fence 12 -6"),
				Tile("Meadow", TileType.NORMAL, 0, "flock -10 0, barrel 12 8"),
				Tile("Paddock", TileType.NORMAL, 0, "cow -12 -6, person 8 6, coins 10 -4"),
				Tile("Yard", TileType.NORMAL, 0, "shed -14 8, person 0 -4, rampage 14 0"),
				Tile("Mud", TileType.NORMAL, 0, "mud -8 0, coins 12 6"),
				Tile("Homestead", TileType.NORMAL, 0, "house 10 10, person -12 0, magnet 0 -8"),
				Tile("Silo", TileType.NORMAL, 0, "silo -15 -8, flock 5 4"),
				Tile("Windmill", TileType.NORMAL, 0, "windmill 0 10, person -10 -6, multiply 14 -2"),
				Tile("BigBarn", TileType.NORMAL, 1, "barn 0 10, person -15 -4, fence 15 -5, coins 0 -10"),
				Tile("Herd", TileType.NORMAL, 1, "flock -10 -2, house 14 8, barrel 10 -10"),
				Tile("Cattle", TileType.NORMAL, 1, "cow -12 4, person 10 -6, silo 0 10, fence -2 -4"),
				Tile("Sheds", TileType.NORMAL, 1, "shed -14 8, shed 14 -10, person 0 0, rampage 20 4"),
				Tile("Wallow", TileType.NORMAL, 1, "mud -10 -4, windmill 12 10, coins 8 -6"),
				Tile("Village", TileType.NORMAL, 1, "house -12 10, person 6 -4, barrel 0 -12, magnet -20 -6"),
				Tile("Flock", TileType.NORMAL, 1, "silo -15 -8, flock 5 0, fence 20 8"),
				Tile("Mills", TileType.NORMAL, 1, "windmill -8 12, barn 14 10, person 0 -6, multiply -16 0"),
				Tile("RoadStart", TileType.START, 0, "barrel -20 12, coins 10 -10", 0f),
				Tile("RoadStart2", TileType.START, 0, "fence 0 12", 2f),
				Tile("Road", TileType.VEHICLE, 0, "coins 0 10", 0f),
				Tile("RoadBend", TileType.VEHICLE, 0, "shed 10 12", 3f),
				Tile("RoadBend2", TileType.VEHICLE, 0, "coins -10 -10", -3f),
				Tile("RoadFarm", TileType.VEHICLE, 0, "barrel -12 10, fence 12 -12", 0f),
				Tile("RoadSilo", TileType.VEHICLE, 0, "silo 0 14", 2f),
				Tile("RoadCoins", TileType.VEHICLE, 0, "coins 0 -10", -2f),
				Tile("RoadEnd", TileType.END, 0, "coins 0 8", 0f),
				Tile("RoadEnd2", TileType.END, 0, "barrel 10 -12", -2f),
			};
			// Normal tiles are bucketed by difficulty, so a normal tile's difficulty must be 0 or
			// 1, or the Add throws IndexOutOfRangeException.
			List<int>[] normal = { new List<int>(), new List<int>() };
			List<int> start = new List<int>(), road = new List<int>(), end = new List<int>(), intro = new List<int>(), tutorial = new List<int>();
			for (int i = 0; i < t.Count; i++) {
				switch (t[i].tileType) {
					case TileType.NORMAL: normal[t[i].difficulty].Add(i); break;
					case TileType.START: start.Add(i); break;
					case TileType.VEHICLE: road.Add(i); break;
					case TileType.END: end.Add(i); break;
					case TileType.INTRO: intro.Add(i); break;
					case TileType.TUTORIAL: tutorial.Add(i); break;
				}
			}
			// Each tile connects to every tile of its run (road tiles to road tiles, others to the normal tiles of
			// each difficulty), with equal weights; road tiles can end the road.
			for (int i = 0; i < t.Count; i++) {
				// End tiles are not counted as on the road, so like intro and tutorial tiles they
				// lead back to the normal tiles.
				bool onRoad = t[i].tileType == TileType.START || t[i].tileType == TileType.VEHICLE;
				t[i].compatibleTiles = new IntList[normal.Length];
				t[i].tileScores = new FloatList[normal.Length];
				for (int d = 0; d < normal.Length; d++) {
					// The list is copied, so that removing the tile itself leaves the shared
					// bucket intact.
					List<int> next = new List<int>(onRoad ? road : normal[d]);
					// Remove only drops the tile from its own bucket; start tile 26 keeps all six
					// road tiles, while road tile 28 gets 29–33.
					next.Remove(i);
					List<float> scores = new List<float>();
					// Scores rise by one per entry; for Pasture (10) at difficulty 0, the seven
					// tiles 11–17 get 1 to 7, and at difficulty 1 the eight tiles 18–25 get 1 to
					// 8.
					for (int k = 1; k <= next.Count; k++) { scores.Add(k); }
					t[i].compatibleTiles[d] = new IntList(next);
					t[i].tileScores[d] = new FloatList(scores);
				}
				// Start tiles keep the empty end list set in Tile, so the road cannot end straight
				// after a start tile.
				if (t[i].tileType == TileType.VEHICLE) { t[i].compatibleEndTiles = end.ToArray(); }
			}
			TileData data = ScriptableObject.CreateInstance<TileData>();
			data.name = "GroundTileData";
			// This is the highest index into normalTiles, which has two entries.
			data.maxDifficulty = 1;
			data.maxVehicleDifficulty = 0;
			data.tiles = t.ToArray();
			data.normalTiles = new IntList[] { new IntList(normal[0]), new IntList(normal[1]) };
			// Both entries of the vehicle tile list are the same road list, while the start tiles
			// have only the entry for vehicle difficulty 0.
			data.vehicleTiles = new IntList[] { new IntList(road), new IntList(road) };
			data.vehicleStartTiles = new IntList[] { new IntList(start) };
			data.vehicleEndTiles = new IntList(end);
			data.speedBoostTiles = new IntList();
			data.tutorialTiles = new IntList(tutorial);
			data.introTiles = new IntList(intro);
			data.roadIndices = new int[0];
			data.roadPrefabs = new RecycleableObject[0];
			return data;
		}

		/// <summary>
		/// Every spawn lies on the ground plane (y 0) with no rotation.
		/// </summary>
		static Spawn_Lite Spawn(SpawnType type, RecycleableObject what, float x, float z) {
			return new Spawn_Lite { spawnType = type, objectType = what, position = new Vector3(x, 0f, z), rotation = Quaternion.identity };
		}

		// A tile: its spawners, and a nav grid with the nodes under its obstacles blocked (road tiles have lanes
		// along x at z -2.56 and 2.56, bent by `bend` in the middle, and a road mesh instead).
		static SerializableTile Tile(string name, TileType type, int difficulty, string spawns, float bend = float.NaN) {
			SerializableTile tile = new SerializableTile { name = name, tileType = type, difficulty = difficulty, environmentPrefab = environmentPrefab,
				leftConnectionPoints = openEdge, rightConnectionPoints = openEdge, compatibleEndTiles = new int[0] };
			List<Spawn_Lite> list = new List<Spawn_Lite>();
			// Holds one flag per grid node (24 × 14 = 336), indexed row by row along x, and every
			// node starts out walkable.
			bool[] walkable = new bool[GridWidth * GridDepth];
			for (int i = 0; i < walkable.Length; i++) { walkable[i] = true; }
			// Each item must be "word x z" with single spaces; an empty spawn string or a missing
			// number throws (IndexOutOfRangeException or FormatException).
			foreach (string item in spawns.Split(',')) {
				string[] w = item.Trim().Split(' ');
				// Invariant culture makes "-8" and any decimal point parse the same way in every
				// locale.
				float x = float.Parse(w[1], CultureInfo.InvariantCulture), z = float.Parse(w[2], CultureInfo.InvariantCulture);
				switch (w[0]) {
					case "coins":
						// For "coins 8 0" the coins land at x 3, 5.5, 8, 10.5, 13 and z 0, 0.9,
						// 1.2, 0.9, 0, a shallow arch toward +z.
						for (int k = -2; k <= 2; k++) { list.Add(Spawn(SpawnType.PICKUP, coinPrefab, x + 2.5f * k, z + 0.3f * (4 - k * k))); }
						// Pickups and flocks continue here, so they never block nav nodes.
						continue;
					case "flock": list.Add(Spawn(SpawnType.FLOCK, null, x, z)); continue;
					case "person": list.Add(Spawn(SpawnType.PICKUP, peoplePrimary, x, z)); continue;
					case "cow": list.Add(Spawn(SpawnType.PICKUP, cowPrimary, x, z)); continue;
					case "mud": list.Add(Spawn(SpawnType.PICKUP, mudholePrefab, x, z)); continue;
					case "rampage": list.Add(Spawn(SpawnType.PICKUP, rampagePrefab, x, z)); continue;
					case "magnet": list.Add(Spawn(SpawnType.PICKUP, magnetPrefab, x, z)); continue;
					case "multiply": list.Add(Spawn(SpawnType.PICKUP, multiplyPrefab, x, z)); continue;
				}
				// A lesson sign is handed out as it is, like an obstacle (Spawn_Lite.GetObstacle), but blocks no node.
				int sign = Array.IndexOf(new[] { "coinsign", "humansign", "obstaclesign" }, w[0]);
				if (sign >= 0) { list.Add(Spawn(SpawnType.OBSTACLE, lessonSigns[sign], x, z)); continue; }
				Obstacle o = w[0] == "fence" ? fencePrefab : w[0] == "shed" ? shedPrefab : w[0] == "silo" ? siloPrefab : w[0] == "barrel" ? barrelPrefab
					: w[0] == "house" ? housePrefab : w[0] == "barn" ? barnPrefab : w[0] == "windmill" ? windmillPrefab : null;
				// A misspelt spawn word fails the whole level build, and the message names the
				// tile.
				if (o == null) { throw new ArgumentException("unknown spawn " + w[0] + " in tile " + name); }
				list.Add(Spawn(SpawnType.OBSTACLE, o, x, z));
				// Obstacle boxes are meshes with bounds only, so the extents are half the prefab
				// size; a shed (4 × 3 × 4) gives 2, 1.5, 2.
				Vector3 half = o.GetComponent<MeshFilter>().sharedMesh.bounds.extents;
				for (int i = 0; i < walkable.Length; i++) {
					// This is the node's centre relative to the tile's middle; node 0 is at x
					// -29.44, z -16.64, and node 335 at 29.44, 16.64.
					float nx = (i % GridWidth - (GridWidth - 1) * 0.5f) * NodeSize, nz = (i / GridWidth - (GridDepth - 1) * 0.5f) * NodeSize;
					// A node is blocked when its centre lies within the half-extent plus 1 on both
					// axes; Yard's shed at -14, 8 blocks columns 5–7 of rows 9–10, six nodes.
					if (Mathf.Abs(nx - x) < half.x + 1f && Mathf.Abs(nz - z) < half.z + 1f) { walkable[i] = false; }
				}
			}
			tile.spawners = list.ToArray();
			// NaN never equals itself, so the default must be tested with IsNaN; only non-road
			// tiles get a nav grid.
			if (float.IsNaN(bend)) {
				tile.graphFile = new TextAsset(Pathfinding.GridGraph.MakeGridBytes(GridWidth, GridDepth, NodeSize, walkable)) { name = name + "Grid" };
				return tile;
			}
			Vector3[] forward = new Vector3[12], back = new Vector3[12];
			for (int i = 0; i < 12; i++) {
				// Waypoints run from x -28.16 to 28.16 in steps of 5.12; the sine is 0 at the tile
				// edges and 1 in the middle, so RoadBend (bend 3) shifts the first waypoint by
				// about 0.39 and the two middle ones by about 2.97.
				float x = -TileWidth * 0.5f + NodeSize + 2f * NodeSize * i, shift = bend * Mathf.Sin(Mathf.PI * (x / TileWidth + 0.5f));
				forward[i] = new Vector3(x, 0f, shift - GroundManager.laneWidth * 0.5f);
				back[i] = new Vector3(x, 0f, shift + GroundManager.laneWidth * 0.5f);
			}
			tile.forwardLane = forward;
			tile.backLane = back;
			// The road mesh has bounds only, as wide as the tile and two lanes deep.
			tile.roadMeshes = new Mesh[] { new Mesh { name = name + "Road", bounds = new Bounds(Vector3.zero, new Vector3(TileWidth, 0.02f, 2f * GroundManager.laneWidth)) } };
			tile.roadMaterial = blank;
			return tile;
		}
	}
}
