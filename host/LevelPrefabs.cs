// The pooled prefabs that the managers hand out, with blank art: meshes are boxes with bounds, sounds silent
// clips. One prefab per kind that the scripts tell apart; every creature of the Bestiary has its own.
// Layers as the scripts test them: 8 people and animals, 9 obstacles, 14 coins, 15 power-ups, 20 tanks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host {

	public static partial class Scenes {

		// Obstacles (StatManager tells these apart; LvStatManager in LevelScene.cs wires its fields to them).
		internal static Obstacle fencePrefab, shedPrefab, siloPrefab, barrelPrefab, housePrefab, barnPrefab, windmillPrefab;
		// Vehicles (ObstacleManager.vehicles: two civil cars, police, military) and the tank.
		internal static Obstacle truckPrefab, sedanPrefab, policeCarPrefab, jeepPrefab, tankPrefab;
		// Coins and the three power-ups.
		internal static CoinPickup coinPrefab;
		internal static Powerup rampagePrefab, magnetPrefab, multiplyPrefab;

		static Material blank;
		static Mesh standMesh, walkMesh1, walkMesh2, surpriseMesh, beamedMesh, shadowMesh;
		static RecycleableObject debrisPrefab, rubblePrefab, dustPrefab;
		static ObstaclePointTicker tickerPrefab;
		static DistanceSign signPrefab;
		// The lesson signs, one per lesson (TutorialText), spawned by the lesson tiles ("coinsign" etc.).
		static RecycleableObject[] lessonSigns;
		static UFOEnvironment environmentPrefab;
		static Pickup peoplePrimary, cowPrimary;
		static PiggyMudhole mudholePrefab;
		static List<RecycleableObject> obstaclePool, pickupPool;
		static List<BestiaryManager.BeastCollection> collections;

		// A box mesh of the given size standing on its origin.
		static Mesh Box(float x, float y, float z) {
			return new Mesh { name = "Box", bounds = new Bounds(new Vector3(0f, y * 0.5f, 0f), new Vector3(x, y, z)) };
		}

		static MeshRenderer Show(GameObject go, Mesh mesh) {
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			r.sharedMaterial = blank;
			return r;
		}

		// A pooled prefab: T on a box of the given size (none when size is zero) with a solid box collider,
		// objectCount clones made up front, children cached as the editor does.
		static T Pooled<T>(string name, int layer, Vector3 size, int count, Action<GameObject, T> build = null) where T : RecycleableObject {
			T result = null;
			UnityEngine.Player.Prefab(name, go => {
				go.layer = layer;
				if (size != Vector3.zero) {
					Show(go, Box(size.x, size.y, size.z));
					BoxCollider box = go.AddComponent<BoxCollider>();
					box.center = new Vector3(0f, size.y * 0.5f, 0f);
					box.size = size;
				}
				result = go.AddComponent<T>();
				result.objectCount = count;
				if (result is Pickup) { (result as Pickup).assetReference = ""; }
				if (build != null) { build(go, result); }
				List<GameObject> all = new List<GameObject>();
				AddDescendants(go.transform, all);
				result.children = all.ToArray();
			});
			return result;
		}

		static void AddDescendants(Transform t, List<GameObject> all) {
			foreach (Transform c in t) {
				all.Add(c.gameObject);
				AddDescendants(c, all);
			}
		}

		static Rigidbody Body(GameObject go, bool kinematic, bool gravity) {
			Rigidbody rb = go.AddComponent<Rigidbody>();
			rb.isKinematic = kinematic;
			rb.useGravity = gravity;
			return rb;
		}

		// An obstacle on layer 9 with a kinematic body (the beam lifts it) and a shadow.
		static Obstacle MakeObstacle(string name, Vector3 size, int count, int damage, float weight, Action<GameObject, Obstacle> build = null) {
			return Pooled<Obstacle>(name, 9, size, count, (go, o) => {
				Body(go, true, false);
				o.meshFilter = go.GetComponent<MeshFilter>();
				o.meshRenderer = go.GetComponent<MeshRenderer>();
				o.shadow = Show(Obj("Shadow", go.transform, 0, 0.01f, 0), shadowMesh);
				o.damage = damage;
				o.weight = weight;
				o.disableShadowOnPickup = true;
				o.accessories = new MeshRenderer[0];
				o.materialTiers = new Obstacle.MaterialTier[0];
				o.destroyedPieces_Prefab = new Obstacle.DestructionPiece[0];
				o.destructionEffect_Prefab = dustPrefab;
				if (build != null) { build(go, o); }
			});
		}

		static Obstacle.DestructionPiece[] Pieces(params Vector3[] at) {
			Obstacle.DestructionPiece[] pieces = new Obstacle.DestructionPiece[at.Length];
			for (int i = 0; i < at.Length; i++) { pieces[i] = new Obstacle.DestructionPiece { piece = debrisPrefab, position = at[i] }; }
			return pieces;
		}

		// A vehicle: an Obstacle with an AIVehicle that follows the road lanes.
		static Obstacle MakeVehicle(string name, float speedOverUFO, float weight) {
			return MakeObstacle(name, new Vector3(2f, 1.6f, 4.4f), 4, 2, weight, (go, o) => {
				AIVehicle v = go.AddComponent<AIVehicle>();
				o.aiController = v;
				v.speedOverUFO = speedOverUFO;
				v.turningSpeed = 120f;
				v.waypointDistance = 3f;
				v.velocityRetention = 0.8f;
				v.shockStrength = 5f;
				v.followsRoad = true;
				v.carObject = Obj("Body", go.transform, 0, 0, 0).transform;
				v.frontWheels = Obj("FrontWheels", go.transform, 0, 0.4f, 1.4f).transform;
				v.backWheels = Obj("BackWheels", go.transform, 0, 0.4f, -1.4f).transform;
				v.lights = new MeshRenderer[] { Show(Obj("Lights", go.transform, 0, 0.8f, 2.2f), Box(1.6f, 0.2f, 0.1f)) };
				ParticleSystem exhaust = Obj("Exhaust", go.transform, 0, 0.4f, -2.2f).AddComponent<ParticleSystem>();
				exhaust.playOnAwake = false;
				v.exhaustEffect = exhaust;
				v.introSound = Sound(go, name + "Intro", 1.5f);
			});
		}

		// A walker: a Pickup on layer 8 with a ToggleMover, a body that the scripts move by velocity and a shadow.
		static Pickup Walker(string name, int count, Vector3 size, Action<GameObject, Pickup, ToggleMover> build) {
			return Pooled<Pickup>(name, 8, size, count, (go, p) => {
				Body(go, false, false);
				p.shadow = Show(Obj("Shadow", go.transform, 0, 0.01f, 0), shadowMesh);
				p.disableShadowOnPickup = true;
				p.weight = 1f;
				ToggleMover mover = go.AddComponent<ToggleMover>();
				mover.targetFilter = go.GetComponent<MeshFilter>();
				mover.standingMesh = standMesh;
				mover.toggleMeshes = new Mesh[] { walkMesh1, walkMesh2 };
				mover.surpriseMesh = surpriseMesh;
				mover.beamMesh = beamedMesh;
				mover.toggleDistance = 0.6f;
				build(go, p, mover);
			});
		}

		// A person (or a cow) that walks the tile's nav grid once the beam comes near.
		static Pickup Person(string name, int count, float speed) {
			return Walker(name, count, new Vector3(0.8f, 1.8f, 0.8f), (go, p, mover) => {
				AIPeople ai = go.AddComponent<AIPeople>();
				p.aiController = ai;
				ai.mover = mover;
				ai.seeker = go.AddComponent<Seeker>();
				ai.defaultMoveSpeed = speed;
				ai.surpriseTime = 0.5f;
				ai.randomMoveDirection = true;
			});
		}

		// The reporter: photographs the UFO, then walks toward the beam.
		static Pickup Photographer(string name, int count) {
			return Walker(name, count, new Vector3(0.8f, 1.8f, 0.8f), (go, p, mover) => {
				AIPhotographer ai = go.AddComponent<AIPhotographer>();
				p.aiController = ai;
				ai.mover = mover;
				ai.seeker = go.AddComponent<Seeker>();
				ai.moveSpeed = 3f;
				ai.walkTime = 3f;
				ai.minPhotographs = 2;
				ai.maxPhotographs = 4;
				ai.cameraSound = Sound(go, "CameraClick", 0.3f);
				MeshAnimator anim = go.AddComponent<MeshAnimator>();
				anim.animationFilter = go.GetComponent<MeshFilter>();
				anim.animations = new MeshAnimator.MeshAnimation[] { new MeshAnimator.MeshAnimation { name = "Photographing", frames = new MeshAnimator.Frame[] {
					new MeshAnimator.Frame { mesh = standMesh, duration = 0.4f }, new MeshAnimator.Frame { mesh = surpriseMesh, duration = 0.2f } } } };
				ai.animator = anim;
			});
		}

		// A flock member (sheep, pig, soldier): a GroundBoid that its Flock switches on and steers (off for the pigs
		// that a mudhole spawns alone).
		static Pickup Beast(string name, int count) {
			return Walker(name, count, new Vector3(0.9f, 1f, 1.4f), (go, p, mover) => {
				GroundBoid boid = go.AddComponent<GroundBoid>();
				boid.enabled = false;
				boid.mover = mover;
				p.aiController = boid;
			});
		}

		static Pickup Dog(string name) {
			return Walker(name, 2, new Vector3(0.6f, 0.8f, 1.2f), (go, p, mover) => { p.aiController = go.AddComponent<SheepDog>(); });
		}

		static Flock MakeFlock(string name, Pickup[] dogs) {
			return Pooled<Flock>(name, 0, Vector3.zero, 3, (go, f) => {
				go.AddComponent<Seeker>();
				f.flockSize = 5;
				f.spawnRadius = 4f;
				f.distanceBetweenBoids = 2f;
				f.randomFactor = 1f;
				f.leaderStrength = 1f;
				f.minBoidVelocityChased = 2f;
				f.maxBoidVelocityChased = 5f;
				f.chaseTime = 2f;
				f.waypointsPerFrame = 4;
				f.sqrMinScatterDistance = 100f;
				f.sheepDogPrefabs = dogs;
				f.pickupTiers = new Pickup.PickupTier[0];
			});
		}

		static void Collection(string name, Pickup primary, params Pickup[] beasts) {
			BestiaryManager.BeastAsset[] assets = new BestiaryManager.BeastAsset[beasts.Length];
			for (int i = 0; i < beasts.Length; i++) {
				assets[i] = new BestiaryManager.BeastAsset { name = beasts[i].name, prefab = beasts[i] };
				pickupPool.Add(beasts[i]);
			}
			if (Array.IndexOf(beasts, primary) < 0) { pickupPool.Add(primary); }
			collections.Add(new BestiaryManager.BeastCollection { name = name, primary = primary, beasts = assets });
		}

		static Powerup MakePowerup(string name, Powerup.PowerupType type) {
			return Pooled<Powerup>(name, 15, Vector3.zero, 1, (go, p) => {
				Show(go, Box(1.2f, 1.2f, 1.2f));
				SphereCollider s = go.AddComponent<SphereCollider>();
				s.isTrigger = true;
				s.radius = 0.8f;
				Body(go, true, false);
				p.powerupType = type;
				p.scoreValue = 50;
				p.pickupTiers = new Pickup.PickupTier[0];
			});
		}

		// The ground of one tile (all tiles share it): 61.44 wide (24 nodes of 2.56), 40 deep, a solid top at the
		// ground's height for things that fall; a shelter where people's paths pass (they walk along x between z -6 and
		// the edge's connection points up to z 10.24): people who come near run to it (AITarget) and leave there
		// (SafeZoneCollector).
		static UFOEnvironment Environment() {
			return Pooled<UFOEnvironment>("Environment", 0, Vector3.zero, 8, (go, e) => {
				Show(go, new Mesh { name = "Ground", bounds = new Bounds(new Vector3(0f, -0.5f, 0f), new Vector3(TileWidth, 1f, 40f)) });
				BoxCollider ground = go.AddComponent<BoxCollider>();
				ground.center = new Vector3(0f, -0.51f, 0f);
				ground.size = new Vector3(TileWidth, 1f, 40f);
				GameObject shelter = Obj("Shelter", go.transform, 24f, 0, 10f);
				Show(shelter, Box(3f, 2.5f, 3f));
				SphereCollider near = shelter.AddComponent<SphereCollider>();
				near.isTrigger = true;
				near.radius = 8f;
				shelter.AddComponent<AITarget>();
				BoxCollider door = Obj("SafeZone", shelter.transform, 0, 0, 0).AddComponent<BoxCollider>();
				door.isTrigger = true;
				door.center = new Vector3(0f, 1f, 0f);
				door.size = new Vector3(3f, 2f, 3f);
				door.gameObject.AddComponent<SafeZoneCollector>();
			});
		}

		// Every pooled prefab, sorted into the obstacle and pickup managers' lists.
		static void MakePrefabs() {
			blank = new Material(Shader.Find("Diffuse")) { name = "Blank" };
			standMesh = Box(0.8f, 1.8f, 0.8f);
			walkMesh1 = Box(0.8f, 1.8f, 0.9f);
			walkMesh2 = Box(0.8f, 1.8f, 1f);
			surpriseMesh = Box(1f, 1.9f, 0.8f);
			beamedMesh = Box(1f, 1.6f, 1f);
			shadowMesh = Box(1.5f, 0f, 1.5f);
			obstaclePool = new List<RecycleableObject>();
			pickupPool = new List<RecycleableObject>();
			collections = new List<BestiaryManager.BeastCollection>();

			// Thrown pieces fall with no collider (no trigger may take them for a collectable) until their obstacle is freed.
			debrisPrefab = Pooled<RecycleableObject>("Debris", 0, Vector3.zero, 12, (go, r) => {
				Show(go, Box(0.6f, 0.4f, 0.6f));
				Body(go, false, true);
			});
			rubblePrefab = Pooled<RecycleableObject>("Rubble", 0, Vector3.zero, 3, (go, r) => Show(go, Box(4f, 0.5f, 4f)));
			dustPrefab = Pooled<RecycleableObject>("Dust", 0, Vector3.zero, 4, (go, r) => Burst(go));
			tickerPrefab = Pooled<ObstaclePointTicker>("ObstaclePointTicker", 0, Vector3.zero, 4, (go, t) => {
				t.pointDisplay = go.AddComponent<tk2dTextMesh>();
				t.moveSpeed = 3f;
				t.fadeDistance = 1.5f;
				t.moveDistance = 3f;
			});
			signPrefab = Pooled<DistanceSign>("DistanceSign", 0, Vector3.zero, 0, (go, s) => {
				Show(go, Box(4f, 3f, 0.3f));
				s.distanceLabel = go.AddComponent<tk2dTextMesh>();
			});
			lessonSigns = new RecycleableObject[3];
			GRLang.langID[] lessons = { GRLang.langID.TUTORIAL_COINS, GRLang.langID.TUTORIAL_HUMANS, GRLang.langID.TUTORIAL_OBSTACLES };
			for (int i = 0; i < 3; i++) {
				lessonSigns[i] = Pooled<RecycleableObject>("TutorialSign" + i, 0, Vector3.zero, 2, (go, r) => {
					Show(go, Box(6f, 3f, 0.3f));
					TutorialText t = go.AddComponent<TutorialText>();
					t.tutorialText = go.AddComponent<tk2dTextMesh>();
					t.langText = lessons[i];
				});
			}
			obstaclePool.AddRange(lessonSigns);
			environmentPrefab = Environment();

			// The fence is a trigger 3 wide that flock members jump across (its right axis across their way).
			fencePrefab = MakeObstacle("Fence", new Vector3(0.4f, 1.2f, 6f), 8, 1, 1f, (go, o) => {
				BoxCollider box = go.GetComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(3f, 1.2f, 6f);
				go.AddComponent<JumpableObject>();
				o.destructionEffect_Prefab = null;
			});
			shedPrefab = MakeObstacle("Shed", new Vector3(4f, 3f, 4f), 4, 2, 3f, (go, o) => {
				o.destroyedPieces_Prefab = Pieces(new Vector3(-1f, 1f, 0f), new Vector3(1f, 2f, 0f));
			});
			siloPrefab = MakeObstacle("Silo", new Vector3(3f, 8f, 3f), 3, 3, 5f, (go, o) => {
				o.destroyedPieces_Prefab = Pieces(new Vector3(0f, 2f, 0f), new Vector3(0f, 5f, 0f));
			});
			barrelPrefab = MakeObstacle("Barrel", new Vector3(1f, 1.2f, 1f), 4, 1, 1f);
			housePrefab = MakeObstacle("House", new Vector3(8f, 6f, 6f), 3, 4, 8f, (go, o) => {
				o.destroyedObject_Prefab = rubblePrefab;
				o.destroyedPieces_Prefab = Pieces(new Vector3(-2f, 3f, 0f), new Vector3(2f, 3f, 0f), new Vector3(0f, 5f, 0f));
				o.accessories = new MeshRenderer[] { Show(Obj("Chimney", go.transform, 2f, 6f, 0), Box(0.8f, 1.5f, 0.8f)) };
				Material later = new Material(blank) { name = "Painted" };
				o.materialTiers = new Obstacle.MaterialTier[] { new Obstacle.MaterialTier { material = blank, distance = 0f }, new Obstacle.MaterialTier { material = later, distance = 1000f } };
			});
			barnPrefab = MakeObstacle("Barn", new Vector3(10f, 7f, 8f), 2, 5, 10f, (go, o) => {
				o.destroyOnGround = true;
				o.destroyedObject_Prefab = rubblePrefab;
			});
			windmillPrefab = MakeObstacle("Windmill", new Vector3(2f, 10f, 2f), 2, 3, 5f, (go, o) => {
				AIWindmill w = go.AddComponent<AIWindmill>();
				o.aiController = w;
				GameObject rudder = Obj("Rudder", go.transform, 0, 9f, 0);
				w.windmillRudder = rudder.transform;
				GameObject blades = Obj("Blades", rudder.transform, 0, 0, 1.2f);
				Show(blades, Box(8f, 8f, 0.2f));
				w.windmillBlades = blades.transform;
			});
			truckPrefab = MakeVehicle("Truck", 2f, 4f);
			sedanPrefab = MakeVehicle("Sedan", 5f, 3f);
			policeCarPrefab = MakeVehicle("PoliceCar", 8f, 3f);
			jeepPrefab = MakeVehicle("Jeep", 6f, 4f);
			// The tank: on layer 20, a trigger, its shadow kept when lifted.
			tankPrefab = MakeObstacle("Tank", new Vector3(3f, 2f, 5f), 2, 5, 10f, (go, o) => {
				go.layer = 20;
				go.GetComponent<BoxCollider>().isTrigger = true;
				o.disableShadowOnPickup = false;
				o.destroyedPieces_Prefab = Pieces(new Vector3(0f, 2f, 0f));
				AITank t = go.AddComponent<AITank>();
				o.aiController = t;
				t.topSpeed = 6f;
				t.acceleration = 2f;
				t.rotationSpeed = 40f;
				t.maxRotation = 30f;
				t.fallAcceleration = 60f;
				t.introSound = Sound(go, "TankIntro", 2f);
				t.chassis = Obj("Chassis", go.transform, 0, 1f, 0).transform;
				t.cogs = new Transform[] { Obj("CogLeft", go.transform, -1.5f, 0.5f, 0).transform, Obj("CogRight", go.transform, 1.5f, 0.5f, 0).transform };
			});
			obstaclePool.AddRange(new RecycleableObject[] { fencePrefab, shedPrefab, siloPrefab, barrelPrefab, housePrefab, barnPrefab, windmillPrefab,
				truckPrefab, sedanPrefab, policeCarPrefab, jeepPrefab, tankPrefab, tickerPrefab, rubblePrefab, dustPrefab });

			// Creatures, in the Bestiary's keys; each collection's tiers follow its creatures' unlock distances.
			Pickup oldMan = Person(Bestiary.KEY_OLDMAN, 6, 2f);
			peoplePrimary = oldMan;
			Collection("People", oldMan, oldMan, Person(Bestiary.KEY_FARMER, 3, 2.5f), Person(Bestiary.KEY_FARMGIRL, 3, 3f),
				Person(Bestiary.KEY_FIREMAN, 2, 3.5f), Photographer(Bestiary.KEY_REPORTER, 2));
			cowPrimary = Person(Bestiary.KEY_COWWHITE, 3, 1.5f);
			Collection("Cows", cowPrimary, cowPrimary, Person(Bestiary.KEY_COWBROWN, 2, 1.5f), Person(Bestiary.KEY_COWPURPLE, 2, 1.5f));
			Pickup dogBrown = Dog(Bestiary.KEY_SHEEPDOGBROWN);
			Pickup[] dogs = { dogBrown, Dog(Bestiary.KEY_SHEEPDOGLIGHT), Dog(Bestiary.KEY_SHEEPDOGWHITE) };
			Collection("Dogs", dogBrown, dogs);
			Collection("Sheep", MakeFlock("SheepFlock", dogs), Beast(Bestiary.KEY_SHEEPWHITE, 15), Beast(Bestiary.KEY_SHEEPBLACK, 5), Beast(Bestiary.KEY_SHEEPGOLD, 5));
			Pickup pigPink = Beast(Bestiary.KEY_PIGPINK, 15);
			Collection("Pigs", MakeFlock("PigFlock", new Pickup[0]), pigPink, Beast(Bestiary.KEY_PIGGREY, 5), Beast(Bestiary.KEY_PIGGREEN, 5));
			Collection("Military", MakeFlock("MilitaryFlock", new Pickup[0]), Beast(Bestiary.KEY_SOLDIER, 5));

			mudholePrefab = Pooled<PiggyMudhole>("PiggyMudhole", 0, Vector3.zero, 2, (go, m) => {
				Show(go, Box(12f, 0.1f, 12f));
				BoxCollider area = go.AddComponent<BoxCollider>();
				area.isTrigger = true;
				area.size = new Vector3(12f, 0.2f, 12f);
				Body(go, true, false);
				m.radius = 6f;
				m.pigSpawnRadius = 1.5f;
				m.pigcount = 4;
				m.pickupTiers = new Pickup.PickupTier[] { new Pickup.PickupTier { pickup = pigPink, spawnDistance = 0f } };
			});
			coinPrefab = Pooled<CoinPickup>("Coin", 14, Vector3.zero, 30, (go, c) => {
				Show(go, Box(1f, 1f, 0.2f));
				SphereCollider s = go.AddComponent<SphereCollider>();
				s.isTrigger = true;
				s.center = new Vector3(0f, 0.5f, 0f);
				s.radius = 0.6f;
				Body(go, true, false);
				c.coinValue = 1;
				c.scoreValue = 5;
			});
			rampagePrefab = MakePowerup("PowerupRampage", Powerup.PowerupType.RAMPAGE);
			magnetPrefab = MakePowerup("PowerupMagnet", Powerup.PowerupType.MAGNET);
			multiplyPrefab = MakePowerup("PowerupMultiply", Powerup.PowerupType.MULTIPLY);
			pickupPool.AddRange(new RecycleableObject[] { mudholePrefab, coinPrefab, rampagePrefab, magnetPrefab, multiplyPrefab });
		}
	}
}
