// Issue 13: the jobs of the world the saucer flies over, in the host's level: people and the photographer,
// lifting creatures for points, flocks, tanks, windmills (rampage smashing is in LevelTests).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests {

	public class WorldTests {

		// A fresh start, Play from the menu with the tutorial passed, then the intro flown (4 s).
		static Game Level() {
			Game g = new Game(false, d => File.WriteAllText(Path.Combine(d, "PlayerPrefs.txt"), "i\tTutorial\t1\n"));
			g.Run("tap Play");
			for (int i = 0; i < 100 && Application.loadedLevel != 1; i++) { g.Run("wait 0"); }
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

		[Fact]
		public void LiftedCreaturesRiseAndAreCountedForPoints() {
			using (Game g = Level()) {
				Bestiary.BeastData oldMan = Bestiary.GetBeastByName(Bestiary.KEY_OLDMAN);
				int caught = oldMan.stats.game, score = StatKeeper.score.game;
				Pickup first = Spawn<Pickup>(Managers.pickupManager, p => p.name == Bestiary.KEY_OLDMAN, Beam);
				float y = first.transform.position.y, top = y;
				for (int i = 0; i < 300 && oldMan.stats.game == caught; i++) {
					g.Run("wait 0");
					top = Mathf.Max(top, first.transform.position.y);
				}
				Assert.True(top > y + 2f);
				Assert.Equal(caught + 1, oldMan.stats.game);
				Assert.True(StatKeeper.score.game >= score + first.scoreValue);
			}
		}

		[Fact]
		public void FlockMovesAsAGroupAndGoesBackToItsPoolWhenEmptied() {
			using (Game g = Level()) {
				Flock flock = UnityEngine.Object.FindObjectOfType<Flock>();
				for (int i = 0; i < 90 && flock.GetBoids().Count < 3; i++) { g.Run("wait 0"); }
				List<Boid> members = new List<Boid>(flock.GetBoids());
				Assert.True(members.Count >= 3);
				Vector3 centre = flock.GetFlockCenter();
				for (int i = 0; i < 300 && Vector3.Distance(centre, flock.GetFlockCenter()) < 3f; i++) { g.Run("wait 0"); }
				Assert.True(Vector3.Distance(centre, flock.GetFlockCenter()) >= 3f);
				Assert.True(members.TrueForAll(b => Vector3.Distance(b.transform.position, flock.GetFlockCenter()) < 12f));
				Assert.True(flock.gameObject.active);
				foreach (Boid b in new List<Boid>(flock.GetBoids())) { UFOParts.beam.AddPickup((Pickup)b.host); }
				g.Run("wait 0");
				Assert.False(flock.gameObject.active);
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
	}
}
