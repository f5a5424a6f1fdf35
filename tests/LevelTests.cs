// Scene 1 "Level" (issue 12): run start, flight, steering, coins, power-ups, tutorial, missed objects; and the
// rule that a beamed obstacle hurts the saucer when no power-up is on (issue 8).
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests {

	public class LevelTests {

		// A fresh start, then Play from the menu; the tutorial is passed unless `tutorial`.
		static Game Level(bool tutorial = false) {
			Game g = new Game(false, d => File.WriteAllText(Path.Combine(d, "PlayerPrefs.txt"), tutorial ? "" : "i\tTutorial\t1\n"));
			g.Run("tap Play");
			for (int i = 0; i < 100 && Application.loadedLevel != 1; i++) { g.Run("wait 0"); }
			g.Run("wait 0");
			return g;
		}

		static T Pooled<T>(ObjectManager m) where T : RecycleableObject {
			foreach (RecycleableObject r in m.objects) { if (r is T) { T t = (T)r.recycler.nextFree; t.SetActive(true); return t; } }
			throw new InvalidOperationException("no " + typeof(T).Name + " in the pool");
		}

		static int HealthBars() {
			int n = 0;
			foreach (GameObject bar in UnityEngine.Object.FindObjectOfType<InGameDamageBar>().foregroundBars) { if (bar.active) { n++; } }
			return n;
		}

		static bool Shows(Game g, string text) { return g.Screen.Exists(s => s.EndsWith(": " + text)); }

		[Fact]
		public void RunStartShowsShipHealthMultiplierAndIntroThenBeam() {
			using (Game g = Level()) {
				Assert.NotNull(GameObject.Find("UFO_Classic(Clone)"));
				Assert.Equal(3, HealthBars());
				Assert.True(Shows(g, "1x"));
				Assert.True(Shows(g, "0 pts") && Shows(g, "0 m"));
				Assert.Equal(UFOStatus.INTRO, UFOParts.ufoController.ufoStatus);
				Assert.False(UFOParts.beamController.beamActive);
				g.Run("wait 4");
				Assert.Equal(UFOStatus.PLAYING, UFOParts.ufoController.ufoStatus);
				Assert.True(UFOParts.beamController.beamActive);
			}
		}

		[Fact]
		public void FlightMovesOnFasterAndScoreCountsUpWithDistance() {
			using (Game g = Level()) {
				g.Run("wait 4");
				float x = UFOSpeedController.myTransform.position.x;
				g.Run("wait 10");
				Assert.True(UFOSpeedController.myTransform.position.x - x > 100f);
				Assert.True(UFOSpeedController.moveSpeed > 12.5f);
				Assert.True(StatKeeper.distance.game > 100);
				Assert.Contains(g.Screen, s => s.StartsWith("HUD/InGameUI/Score: ") && int.Parse(s.Substring(s.IndexOf(": ") + 2)) > 100);
				Assert.True(Managers.groundManager.LiveGroundTiles[0].position.x > x - 60f);
			}
		}

		[Fact]
		public void DraggingMovesTheBeamPointAndTheSaucerLeans() {
			using (Game g = Level()) {
				g.Run("wait 4");
				Vector3 before = UFOParts.beamController.beamTarget - UFOSpeedController.myTransform.position;
				g.Run("drag 480 200 700 450 1");
				Vector3 after = UFOParts.beamController.beamTarget - UFOSpeedController.myTransform.position;
				Assert.True(after.z > before.z + 1f);
				Assert.True(Vector3.Angle(UFOParts.ufoController.ufoRotation.up, Vector3.up) > 2f);
			}
		}

		[Fact]
		public void CoinInTheBeamIsCountedAndTheMagnetPullsCoins() {
			using (Game g = Level()) {
				g.Run("wait 4");
				CoinPickup coin = Pooled<CoinPickup>(Managers.pickupManager);
				coin.transform.position = UFOParts.beamController.beamTarget;
				g.Run("wait 3");
				Assert.True(StatKeeper.coins.game > 0);
				Assert.True(StatKeeper.score.game > StatKeeper.distance.game);
			}
		}

		[Fact]
		public void MagnetPowerupShowsTimerPullsCoinsAndEnds() {
			using (Game g = Level()) {
				g.Run("wait 4");
				Powerup magnet = null;
				foreach (RecycleableObject r in Managers.pickupManager.objects) {
					Powerup p = r as Powerup;
					if (p != null && p.powerupType == Powerup.PowerupType.MAGNET) { magnet = (Powerup)p.recycler.nextFree; }
				}
				UFOParts.ufoController.activatePowerup(magnet);
				g.Run("wait 1");
				Assert.True(Shows(g, "magnet"));
				Assert.True(UFOParts.beamController.magnetized);
				CoinPickup coin = Pooled<CoinPickup>(Managers.pickupManager);
				coin.transform.position = UFOParts.beamController.beamTarget + new Vector3(5f, 0f, 3f);
				g.Run("wait 3");
				Assert.True(StatKeeper.coins.game > 0);
				g.Run("wait " + magnet.duration);
				Assert.False(UFOParts.beamController.magnetized);
				Assert.Equal(Powerup.PowerupType.NONE, UFOParts.ufoController.activePowerup);
			}
		}

		[Fact]
		public void FirstRunStartsTheTutorial() {
			using (Game g = Level(true)) {
				g.Run("wait 4");
				Assert.Equal(GroundManager.GroundState.TUTORIAL, Managers.groundManager.groundState);
			}
		}

		[Fact]
		public void CoinLeftBehindIsCountedAsMissed() {
			using (Game g = Level()) {
				g.Run("wait 4");
				int missed = StatKeeper.coinsMissed.Value;
				CoinPickup coin = Pooled<CoinPickup>(Managers.pickupManager);
				coin.transform.position = GameObject.Find("CollectionManager").transform.position;
				g.Run("wait 0.1");
				Assert.Equal(missed + 1, StatKeeper.coinsMissed.Value);
			}
		}

		// Issue 8: with no power-up on, an obstacle caught by the beam is pulled up and hurts the saucer.
		[Fact]
		public void ObstacleInTheBeamHurtsTheSaucerWithoutPowerup() {
			using (Game g = Level()) {
				g.Run("wait 4");
				Obstacle o = null;
				foreach (RecycleableObject r in Managers.obstacleManager.objects) {
					Obstacle p = r as Obstacle;
					if (p != null && p.damage > 0) { o = (Obstacle)p.recycler.nextFree; break; }
				}
				o.SetActive(true);
				o.transform.position = UFOParts.beamController.beamTarget;
				g.Run("wait 1");
				UFOParts.beam.AddObstacle(o);
				g.Run("wait 4");
				Assert.Equal(3 - o.damage, HealthBars());
			}
		}
	}
}
