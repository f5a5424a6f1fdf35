// Issue 13: the jobs of the world the saucer flies over, in the host's level: people and the photographer,
// lifting creatures for points, flocks, obstacle hits and smashes, cars on the road, tanks, windmills.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using Xunit;

namespace Tests {

	public class WorldTests {

		// Game.Level with the save lines given, then the intro flown (4 s).
		static Game Level(params string[] save) {
			Game g = Game.Level(save);
			g.Run("wait 4");
			return g;
		}

		// A pooled object of the first prefab that `pick` accepts, spawned on the live tile under `at`, as a tile spawns it.
		static T Spawn<T>(ObjectManager m, Func<T, bool> pick, Vector3 at) where T : RecycleableObject {
			foreach (RecycleableObject r in m.objects) {
				if (!(r is T) || !pick((T)r)) { continue; }
				T t = (T)r.GetNext();
				t.transform.position = at;
				t.OnSpawn(Managers.groundManager.GetCurrentGroundTile(at));
				return t;
			}
			throw new InvalidOperationException("no such " + typeof(T).Name + " in the pool");
		}

		static Vector3 Beam { get { return UFOParts.beamController.beamTarget; } }
		static Vector3 Flat(Vector3 v) { v.y = 0f; return v; }

		[Fact]
		public void PeopleRunFromTheBeamAndThePhotographerShootsThenWalksToIt() {
			using (Game g = Level()) {
				Pickup man = Spawn<Pickup>(Managers.pickupManager, p => p.aiController is AIPeople, Beam + new Vector3(20f, 0f, 6f));
				((AIPeople)man.aiController).StartPath();
				Vector3 start = man.transform.position;
				g.Run("wait 3");
				Assert.True(Vector3.Distance(man.transform.position, start) > 2f);
				Pickup reporter = Spawn<Pickup>(Managers.pickupManager, p => p.aiController is AIPhotographer, Beam + new Vector3(30f, 0f, 10f));
				AudioSource click = ((AIPhotographer)reporter.aiController).cameraSound;
				bool clicked = false, facedUFO = false;
				float z = reporter.transform.position.z;
				for (int i = 0; i < 90; i++) {
					g.Run("wait 0");
					clicked |= click.isPlaying;
					facedUFO |= Vector3.Angle(Flat(reporter.transform.forward), Flat(UFOParts.ufoController.transform.position - reporter.transform.position)) < 10f;
				}
				Assert.True(clicked && facedUFO);
				Assert.True(reporter.transform.position.z < z - 1f);
			}
		}

		// In high quality (the beam shrinks what nears the saucer) a lifted man rises, shrinks and is collected: "+N"
		// on the ticker, the bestiary and the score count him. Ten more (the beam kept off obstacles, which would drop
		// them; one a frame, so a man collected is soon lifted again) fill the multiplier meter: "2x", a speed bump of 1 and the alien's happy face.
		[Fact]
		public void LiftedCreaturesRiseAndAreCountedForPoints() {
			using (Game g = Level("PlayerPrefs.txt: i\tqualitysetting\t0")) {
				UFOParts.beam.beamInvincible = true;
				Bestiary.BeastData oldMan = Bestiary.GetBeastByName(Bestiary.KEY_OLDMAN);
				int caught = oldMan.stats.game, score = StatKeeper.score.game;
				Pickup first = Spawn<Pickup>(Managers.pickupManager, p => p.name == Bestiary.KEY_OLDMAN, Beam);
				float y = first.transform.position.y, top = y, small = 1f;
				for (int i = 0; i < 300 && oldMan.stats.game == caught; i++) {
					g.Run("wait 0");
					top = Mathf.Max(top, first.transform.position.y);
					small = Mathf.Min(small, first.transform.localScale.x);
				}
				Assert.True(top > y + 2f && small < 0.8f);
				Assert.Equal(caught + 1, oldMan.stats.game);
				Assert.True(StatKeeper.score.game >= score + first.scoreValue);
				Assert.Contains("HUD/InGameUI/PointTicker/PointTick(Clone): +" + first.scoreValue, g.Screen);
				UIMeter meter = UnityEngine.Object.FindObjectOfType<InGameUI>().multiplierMeterPanel;
				TextureAnimator face = UnityEngine.Object.FindObjectOfType<TextureAnimator>();
				TextureAnimator.Frame[] happy = Array.Find(face.animations, a => a.name == "Happy").frames;
				int fullest = 0;
				bool smiled = false;
				Assert.Equal(0f, UFOSpeedController.totalMoveSpeed - UFOSpeedController.moveSpeed);
				for (int i = 0; i < 200 && !g.Screen.Contains("HUD/InGameUI/Multiplier: 2x"); i++) {
					if (i < 10) { Spawn<Pickup>(Managers.pickupManager, p => p.aiController is AIPeople, Beam); }
					g.Run(i < 10 ? "wait 0" : "wait 0.2");
					fullest = Math.Max(fullest, Array.FindIndex(meter.meterFrames, f => f.gameObject.active));
					smiled |= Array.Exists(happy, f => f.texture == face.animationMaterial.mainTexture);
				}
				Assert.Contains("HUD/InGameUI/Multiplier: 2x", g.Screen);
				Assert.True(fullest >= 3 && smiled);
				Assert.Equal(1f, UFOSpeedController.totalMoveSpeed - UFOSpeedController.moveSpeed, 3);
			}
		}

		// With the brown sheep dog unlocked (bought in the bestiary) a sheep flock runs with it; a member jumps a fence
		// put across its way; members and dog lifted, the flock goes back to its pool.
		[Fact]
		public void FlockMovesAsAGroupAndGoesBackToItsPoolWhenEmptied() {
			using (Game g = Level("Bestiary.dat: " + Bestiary.KEY_SHEEPDOGBROWN + "_unlocked=1")) {
				Flock flock = Spawn<Flock>(Managers.pickupManager, f => f.name == "SheepFlock", Beam + new Vector3(40f, 0f, 6f));
				flock.StartPath();
				for (int i = 0; i < 90 && flock.GetBoids().Count < 3; i++) { g.Run("wait 0"); }
				List<Boid> members = new List<Boid>(flock.GetBoids());
				Assert.True(members.Count >= 3);
				Vector3 centre = flock.GetFlockCenter();
				for (int i = 0; i < 300 && Vector3.Distance(centre, flock.GetFlockCenter()) < 3f; i++) { g.Run("wait 0"); }
				Assert.True(Vector3.Distance(centre, flock.GetFlockCenter()) >= 3f);
				Assert.True(members.TrueForAll(b => Vector3.Distance(b.transform.position, flock.GetFlockCenter()) < 12f));
				SheepDog dog = Array.Find(UnityEngine.Object.FindObjectsOfType<SheepDog>(), d => Vector3.Distance(d.transform.position, flock.GetFlockCenter()) < 12f);
				Assert.NotNull(dog);
				Boid jumper = members.Find(b => b.transform.position.x == members.ConvertAll(m => m.transform.position.x).Max());
				Spawn<Obstacle>(Managers.obstacleManager, o => o.name == "Fence", jumper.transform.position + new Vector3(1.7f, 0f, 0f));
				float y = jumper.transform.position.y, top = y;
				for (int i = 0; i < 20; i++) { g.Run("wait 0"); top = Mathf.Max(top, jumper.transform.position.y); }
				Assert.True(top > y + 0.4f);
				Assert.True(flock.gameObject.active);
				foreach (Boid b in new List<Boid>(flock.GetBoids())) { UFOParts.beam.AddPickup((Pickup)b.host); }
				g.Run("wait 0");
				Assert.True(flock.gameObject.active);
				UFOParts.beam.AddPickup((Pickup)dog.host);
				g.Run("wait 0");
				Assert.False(flock.gameObject.active);
				Managers.aiManager.RemoveFlock(flock); // no longer registered: nothing to remove
			}
		}

		// Separation: a member put midway between two others, each closer than the spacing (2), is pushed by both alike
		// and stays by the flock's centre.
		[Fact]
		public void FlockMemberBetweenTwoNeighboursStaysBetweenThem() {
			using (Game g = Level()) {
				Flock flock = Spawn<Flock>(Managers.pickupManager, f => f.name == "SheepFlock", Beam + new Vector3(40f, 0f, 6f));
				flock.StartPath();
				for (int i = 0; i < 90 && flock.GetBoids().Count < 5; i++) { g.Run("wait 0"); }
				g.Run("wait 1");
				List<Boid> m = flock.GetBoids();
				Vector3 c = flock.GetFlockCenter();
				float[] z = { -1.2f, 0f, 1.2f, -5f, 5f }; // the two others kept out of the spacing, on either side
				for (int k = 0; k < 5; k++) { m[k].transform.position = c + new Vector3(0f, 0f, z[k]); }
				float off = 0f; // how far it strays sideways from the flock's centre
				for (int i = 0; i < 20; i++) { g.Run("wait 0"); off = Mathf.Max(off, Mathf.Abs(m[1].transform.position.z - flock.GetFlockCenter().z)); }
				Assert.True(off < 0.6f);
			}
		}

		// A flock going toward -x whose path ended in the last row of its tile's grid plans its next path on the grid of the
		// tile before.
		[Fact]
		public void FlockGoingBackPlansTheTileBeforeFromTheLastRow() {
			using (Game g = Level()) {
				Flock flock = Spawn<Flock>(Managers.pickupManager, f => f.name == "SheepFlock", Beam + new Vector3(40f, 0f, 6f));
				SerializableTile tile = Managers.groundManager.GetCurrentGroundTile(flock.transform.position);
				flock.moveDirection = -1;
				flock.StartPath();
				FieldInfo current = typeof(Flock).GetField("currentPath", BindingFlags.NonPublic | BindingFlags.Instance);
				g.Run("wait 1");
				Path path = (Path)current.GetValue(flock);
				Node[] nodes = tile.navGraph.nodes;
				path.endNode = nodes[nodes.Length - 3];
				flock.getPathOnNextTile();
				g.Run("wait 1");
				Assert.NotSame(path, current.GetValue(flock));
				Assert.Contains(((Path)current.GetValue(flock)).endNode, tile.previousTile.navGraph.nodes);
			}
		}

		// A person who has seen the beam and then comes near a shelter (its AITarget) runs to it, off any path, and leaves
		// there uncounted.
		[Fact]
		public void PersonNearAShelterRunsToItAndLeaves() {
			using (Game g = Level()) {
				UFOParts.beamController.releaseBeam();
				int people = StatKeeper.peopleCollected_game;
				Pickup man = Spawn<Pickup>(Managers.pickupManager, p => p.aiController is AIPeople, Beam + new Vector3(0f, 0f, -4f));
				g.Run("wait 0");
				Transform shelter = UnityEngine.Object.FindObjectsOfType<AITarget>().Select(t => t.transform).Where(t => t.position.x > Beam.x).OrderBy(t => t.position.x).First();
				man.transform.position = shelter.position + new Vector3(-4f, 0f, -4f);
				Vector3 last = man.transform.position;
				for (int i = 0; i < 150 && man.gameObject.active; i++) { last = man.transform.position; g.Run("wait 0"); }
				Assert.True(!man.gameObject.active && Vector3.Distance(Flat(last), Flat(shelter.position)) < 3f);
				Assert.Equal(people, StatKeeper.peopleCollected_game);
			}
		}

		[Fact]
		public void TanksCrushObstaclesAndWindmillsTurn() {
			using (Game g = Level()) {
				Obstacle mill = Spawn<Obstacle>(Managers.obstacleManager, o => o.name == "Windmill", Beam + new Vector3(25f, 0f, 12f));
				Quaternion blades = ((AIWindmill)mill.aiController).windmillBlades.localRotation;
				Managers.obstacleManager.tankSpawnDistance = 0f;
				g.Run("wait 1");
				Assert.True(Quaternion.Angle(blades, ((AIWindmill)mill.aiController).windmillBlades.localRotation) > 1f);
				AITank tank = UnityEngine.Object.FindObjectOfType<AITank>();
				Obstacle barrel = Spawn<Obstacle>(Managers.obstacleManager, o => o.name == "Barrel", tank.transform.position + tank.transform.forward * 6f);
				g.Run("wait 5");
				Assert.False(barrel.gameObject.active && !barrel.destroyed);
			}
		}

		// Job 4: with the magnet on and the multiplier at 2x (a meter-up item from the save), a wide fence under a tilted
		// beam is pulled up into the saucer: a health bar turns red with a punch, the heart beats, the camera shakes, the
		// corners turn red and the magnet is cancelled (the hit costs the power-up, not the 2x); a second hit with no
		// power-up drops the multiplier to 1x.
		[Fact]
		public void ObstacleHitPunchesShakesAndCostsThePowerupThenTheMultiplier() {
			using (Game g = Level("PlayerInventory.dat: Meter_Ups=1")) {
				InGameUI ui = UnityEngine.Object.FindObjectOfType<InGameUI>();
				InGameDamageBar bars = ui.healthProgressBar;
				Transform cam = Camera.main.transform;
				Vector3 rest = cam.localPosition;
				Action<string, int> hit = (name, bar) => {
					Spawn<Obstacle>(Managers.obstacleManager, o => o.name == name, Beam);
					for (int i = 0; i < 150 && bars.foregroundBars[bar].active; i++) { g.Run("wait 0"); }
				};
				g.Run("tap MeterUpButton");
				Spawn<Powerup>(Managers.pickupManager, p => p.powerupType == Powerup.PowerupType.MAGNET, Beam);
				for (int i = 0; i < 150 && UFOParts.ufoController.activePowerup == Powerup.PowerupType.NONE; i++) { g.Run("wait 0"); }
				Assert.Equal(Powerup.PowerupType.MAGNET, UFOParts.ufoController.activePowerup);
				g.Run("drag 480 270 900 270 0.5", "wait 2"); // past the beam's 2 s of immunity that the magnet gives
				Assert.True(Vector3.Angle(UFOParts.beamController.transform.up, Vector3.up) > 30f);
				hit("Fence", 2);
				GameObject red = bars.redForegroundBars[2];
				Assert.True(red.active && red.GetComponent<iTween>() != null);
				Assert.True(ui.heart.fullHeart.active && ui.heart.GetComponent<iTween>() != null);
				Assert.Equal(Color.red, ui.powerupCornerMaterial.GetColor("_Color"));
				Assert.Equal(Powerup.PowerupType.NONE, UFOParts.ufoController.activePowerup);
				Assert.Contains("HUD/InGameUI/Multiplier: 2x", g.Screen);
				bool shook = false;
				for (int i = 0; i < 10; i++) { shook |= cam.localPosition != rest; g.Run("wait 0"); }
				Assert.True(shook);
				g.Run("wait 2.5");
				Assert.True(!red.active && bars.backgroundBars[2].active && ui.heart.emptyHeart.active && cam.localPosition == rest);
				hit("Barrel", 1);
				Assert.False(bars.foregroundBars[1].active);
				Assert.Contains("HUD/InGameUI/Multiplier: 1x", g.Screen);
			}
		}

		// Job 5: on a road section cars drive the forward lane toward +x and the back lane toward -x, and are freed when
		// they leave: forward cars ahead of the camera, back cars behind it. The normal stretch before the road is
		// shortened through the ground manager's tuning (only before the first road); the beam is released so that it
		// lifts no car.
		[Fact]
		public void CarsDriveBothWaysAlongTheirLanesAndLeaveAtTheEnds() {
			using (Game g = Level()) {
				GroundManager ground = Managers.groundManager;
				float normal = ground.groundStateDuration;
				ground.groundStateDuration = 1f;
				UFOParts.beamController.releaseBeam();
				Dictionary<AIVehicle, float> from = new Dictionary<AIVehicle, float>();
				bool onLanes = true, forwardLeft = false, backLeft = false;
				for (int i = 0; i < 1500 && !(forwardLeft && backLeft); i++) {
					g.Run("wait 0.1");
					if (ground.groundState == GroundManager.GroundState.VEHICLE) { ground.groundStateDuration = normal; }
					float cam = Camera.main.transform.position.x;
					foreach (Obstacle kind in Managers.obstacleManager.vehicles) {
						foreach (RecycleableObject r in kind.recycler.objectList) {
							AIVehicle v = (AIVehicle)((Obstacle)r).aiController;
							float x = v.transform.position.x, start;
							if (v.gameObject.active) {
								if (!from.ContainsKey(v)) { from[v] = x; }
								ReferenceList<Vector3> lane = v.forwardMoving ? ground.forwardVehiclePath : ground.backVehiclePath;
								float near = v.CurrentWaypoint < 0 || v.CurrentWaypoint >= lane.Length ? 0f : float.MaxValue; // past a road end: leaving
								foreach (Vector3 p in lane) { near = Mathf.Min(near, Vector3.Distance(Flat(p), Flat(v.transform.position))); }
								onLanes &= near < 3.5f;
							} else if (from.TryGetValue(v, out start)) {
								from.Remove(v);
								forwardLeft |= v.forwardMoving && x > start + 20f && x > cam;
								backLeft |= !v.forwardMoving && x < start - 20f && x < cam - 20f;
							}
						}
					}
				}
				Assert.True(onLanes && forwardLeft && backLeft);
			}
		}

		// A car that drove the back lane, freed and spawned again at the start of the forward lane (no point before it),
		// steers along the forward lane, not along a curve through a point of its earlier life.
		[Fact]
		public void CarRespawnedAtTheRoadStartFollowsItsLane() {
			using (Game g = Level()) {
				GroundManager ground = Managers.groundManager;
				ground.groundStateDuration = 1f;
				UFOParts.beamController.releaseBeam();
				g.Until(() => ground.forwardVehiclePath.Length > 12, 150f, 0.5f);
				SerializableTile tile = ground.GetCurrentGroundTile(UFOParts.ufoController.transform.position);
				Func<bool, int, AIVehicle> drive = (forward, at) => {
					Obstacle car = (Obstacle)Managers.obstacleManager.vehicles[0].recycler.nextFree;
					AIVehicle v = (AIVehicle)car.aiController;
					ReferenceList<Vector3> lane = forward ? ground.forwardVehiclePath : ground.backVehiclePath;
					Vector3 dir = (lane[at] - lane[at + (forward ? -1 : 1)]).normalized;
					v.forwardMoving = forward;
					v.CurrentWaypoint = at;
					car.transform.position = lane[at] - dir * (v.waypointDistance + 2f);
					car.transform.forward = dir;
					ground.onVehiclePathChanged += v.UpdatePath;
					car.OnSpawn(tile);
					return v;
				};
				AIVehicle back = drive(false, ground.backVehiclePath.Length - 3);
				g.Run("wait 0.5");
				back.host.OnCollected();
				back.host.recycler.freeObject(back.host);
				AIVehicle car2 = drive(true, 1);
				Assert.Same(back, car2);
				float straight = 1f; // the least x of its heading (within 8 degrees of +x; a stale point far up the back lane turns it 12)
				for (int i = 0; i < 60; i++) { g.Run("wait 0"); straight = Mathf.Min(straight, car2.transform.forward.x); }
				Assert.True(straight > 0.99f);
			}
		}
	}
}
