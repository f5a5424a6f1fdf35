// Scene 1 "Level" (issue 12): run start, flight, steering, coins, power-ups, tutorial, missed objects; and the
// rule that a beamed obstacle hurts the saucer when no power-up is on (issue 8).
using System;
using UnityEngine;
using Xunit;

namespace Tests {

	public class LevelTests {

		[Fact]
		public void RunStartShowsShipHealthMultiplierAndIntroThenBeam() {
			using (Game g = Game.Level()) {
				Assert.NotNull(GameObject.Find("UFO_Classic(Clone)"));
				Assert.Equal(3, g.HealthBars);
				Assert.True(g.Shows("1x"));
				Assert.True(g.Shows("0 pts") && g.Shows("0 m"));
				Assert.Equal(UFOStatus.INTRO, UFOParts.ufoController.ufoStatus);
				Assert.False(UFOParts.beamController.beamActive);
				g.Until(() => UFOParts.beamController.beamActive, 5f, 0.03f);
				g.Run("wait 0.2");
				Assert.True(UFOParts.beamController.beamEnd.y < UFOParts.beamController.transform.position.y);
				g.Run("wait 1");
				Assert.Equal(UFOStatus.PLAYING, UFOParts.ufoController.ufoStatus);
				Assert.True(UFOParts.beamController.beamActive);
			}
		}

		[Fact]
		public void FlightMovesOnFasterAndScoreCountsUpWithDistance() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				float x = UFOSpeedController.myTransform.position.x;
				g.Run("wait 10");
				Assert.True(UFOSpeedController.myTransform.position.x - x > 100f);
				Assert.True(UFOSpeedController.moveSpeed > 12.5f);
				Assert.True(StatKeeper.distance.game > 100);
				Assert.Contains(g.Screen, s => s.StartsWith("HUD/InGameUI/Score: ") && int.Parse(s.Substring(s.IndexOf(": ") + 2)) > 100);
				Assert.True(Managers.groundManager.LiveGroundTiles[0].position.x > x - 60f);
				// The 250m sign stands ahead; it comes into view as the saucer nears it.
				for (int i = 0; i < 60 && !g.Shows("250m"); i++) { g.Run("wait 0.5"); }
				Assert.True(g.Shows("250m") && StatKeeper.distance.game < 300);
			}
		}

		[Fact]
		public void DraggingMovesTheBeamPointAndTheSaucerLeans() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				Vector3 before = UFOParts.beamController.beamTarget - UFOSpeedController.myTransform.position;
				g.Run("drag 480 200 700 450 1");
				Vector3 after = UFOParts.beamController.beamTarget - UFOSpeedController.myTransform.position;
				Assert.True(after.z > before.z + 1f);
				Assert.True(Vector3.Angle(UFOParts.ufoController.ufoRotation.up, Vector3.up) > 2f);
			}
		}

		[Fact]
		public void CoinsOnScreenSpinAndACoinInTheBeamSpiralsUpAndIsCounted() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				CoinPickup spun = null;
				for (int i = 0; i < 40 && spun == null; i++) {
					g.Run("wait 0.25");
					spun = Array.Find(UnityEngine.Object.FindObjectsOfType<CoinPickup>(), c => c.gameObject.active && c.animationNode.List != null
						&& Camera.main.WorldToViewportPoint(c.transform.position).x is > 0.1f and < 0.9f);
				}
				Quaternion turn = spun.transform.rotation;
				CoinPickup coin = Game.Pooled<CoinPickup>(Managers.pickupManager);
				coin.transform.position = UFOParts.beamController.beamTarget;
				g.Run("wait 0.2");
				Assert.True(Quaternion.Angle(turn, spun.transform.rotation) > 1f);
				Assert.True(coin.transform.parent.name == "CollectedObjectParent" && coin.transform.position.y > UFOParts.beamController.beamTarget.y);
				g.Run("wait 3");
				Assert.True(StatKeeper.coins.game > 0);
				Assert.True(StatKeeper.score.game > StatKeeper.distance.game);
			}
		}

		[Fact]
		public void MagnetPowerupShowsTimerPullsCoinsAndEnds() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				Powerup magnet = null;
				foreach (RecycleableObject r in Managers.pickupManager.objects) {
					Powerup p = r as Powerup;
					if (p != null && p.powerupType == Powerup.PowerupType.MAGNET) { magnet = (Powerup)p.recycler.nextFree; }
				}
				UFOParts.ufoController.activatePowerup(magnet);
				g.Run("wait 1");
				Assert.True(g.Shows("magnet"));
				Assert.True(UFOParts.beamController.magnetized);
				CoinPickup coin = Game.Pooled<CoinPickup>(Managers.pickupManager);
				coin.transform.position = UFOParts.beamController.beamTarget + new Vector3(5f, 0f, 3f);
				g.Run("wait 3");
				Assert.True(StatKeeper.coins.game > 0);
				g.Run("wait " + magnet.duration);
				Assert.False(UFOParts.beamController.magnetized);
				Assert.Equal(Powerup.PowerupType.NONE, UFOParts.ufoController.activePowerup);
			}
		}

		// Rampage: named on the timer panel with its seconds, orange corners, a wider beam that smashes an obstacle for
		// points without damage, all undone at the end. Multiply: its name and colour, and a lifted person's points doubled.
		[Fact]
		public void RampageSmashesObstaclesAndMultiplyDoublesPoints() {
			using (Game g = Game.Level()) {
				g.Run("wait 4", "drag 480 270 480 100 0.5");
				InGameUI ui = UnityEngine.Object.FindObjectOfType<InGameUI>();
				CapsuleCollider beam = (CapsuleCollider)UFOParts.beam.collider;
				UFOParts.ufoController.activatePowerup(Game.Pooled<Powerup>(Managers.pickupManager, p => p.powerupType == Powerup.PowerupType.RAMPAGE));
				g.Run("wait 0.5");
				Assert.True(g.Shows("rampage") && g.Shows("5"));
				Assert.Equal(ui.rampageColor, ui.powerupCornerMaterial.GetColor("_Color"));
				Assert.True(beam.radius > 1f);
				Obstacle o = Game.Pooled<Obstacle>(Managers.obstacleManager, p => p.damage > 1);
				o.transform.position = UFOParts.beamController.beamTarget;
				int score = StatKeeper.score.game;
				g.Run("wait 0.2");
				ObstaclePointTicker tick = UnityEngine.Object.FindObjectOfType<ObstaclePointTicker>();
				Assert.Equal("+" + o.damage * 100, tick.pointDisplay.text);
				float y = tick.transform.position.y;
				g.Run("wait 0.3");
				Assert.True(tick.transform.position.y > y);
				Assert.True(Array.FindAll(UnityEngine.Object.FindObjectsOfType<Rigidbody>(), b => b.name == "Debris(Clone)"
					&& Vector3.Distance(b.position, o.transform.position) < 15f).Length >= o.destroyedPieces_Prefab.Length);
				g.Run("wait 0.5");
				Assert.True(StatKeeper.score.game >= score + o.damage * 100);
				Assert.Equal(3, g.HealthBars);
				g.Run("wait 4");
				Assert.Equal(Powerup.PowerupType.NONE, UFOParts.ufoController.activePowerup);
				Assert.Equal(1f, beam.radius);
				Assert.Equal(Color.black, ui.powerupCornerMaterial.GetColor("_Color"));
				UFOParts.ufoController.activatePowerup(Game.Pooled<Powerup>(Managers.pickupManager, p => p.powerupType == Powerup.PowerupType.MULTIPLY));
				g.Run("wait 0.5");
				Assert.True(g.Shows(GRLanguage.GetString(GRLang.langID.POWERUP_DOUBLE).ToLower()));
				Assert.Equal(ui.multiplyColor, ui.powerupCornerMaterial.GetColor("_Color"));
				Pickup person = Game.Pooled<Pickup>(Managers.pickupManager, p => p.GetComponent<AIPeople>() != null);
				person.transform.position = UFOParts.beamController.beamTarget;
				string doubled = "+" + 2 * person.scoreValue * UFOParts.ufoController.multiplyValue;
				for (int i = 0; i < 25 && !g.Shows(doubled); i++) { g.Run("wait 0.2"); }
				Assert.True(g.Shows(doubled));
			}
		}

		// A first run plays the three lessons, each with its sign: coins and people pass with the beam in the middle, the
		// obstacles lesson fails there (the beam lifts an obstacle) and comes again; with the beam moved clear it passes,
		// normal play follows and the tutorial is marked done.
		[Fact]
		public void FirstRunPlaysTheTutorialRepeatingAFailedLesson() {
			using (Game g = Game.Menu()) {
				g.Play();
				GroundManager ground = Managers.groundManager;
				Assert.Equal(GroundManager.GroundState.TUTORIAL, ground.groundState);
				g.Until(() => ground.GetCurrentGroundTile(UFOParts.ufoController.transform.position)?.name == "LessonPeople" && g.Shows(GRLanguage.GetString(GRLang.langID.TUTORIAL_HUMANS).ToLower()), 100f, 0.5f);
				g.Until(() => ground.LiveGroundTiles.Exists(t => t.name == "LessonObstacles2"), 100f, 0.5f);
				Assert.True(StatKeeper.coins.game > 0 && ground.groundState == GroundManager.GroundState.TUTORIAL);
				g.Run("drag 480 270 480 100 0.5");
				g.Until(() => ground.groundState == GroundManager.GroundState.NORMAL, 100f, 0.5f);
				Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
			}
		}

		// A person who reaches a shelter's door leaves the world, not counted as lifted.
		[Fact]
		public void PersonReachingTheShelterLeavesUncounted() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				int people = StatKeeper.peopleCollected_game;
				Pickup person = Game.Pooled<Pickup>(Managers.pickupManager, p => p.GetComponent<AIPeople>() != null);
				Vector3 door = GameObject.Find("SafeZone").transform.position;
				person.transform.position = door;
				g.Run("wait 0.1");
				Assert.True(!person.gameObject.active || Vector3.Distance(person.transform.position, door) > 2f);
				Assert.Equal(people, StatKeeper.peopleCollected_game);
			}
		}

		[Fact]
		public void CoinLeftBehindIsCountedAsMissed() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				int missed = StatKeeper.coinsMissed.Value;
				CoinPickup coin = Game.Pooled<CoinPickup>(Managers.pickupManager);
				coin.transform.position = GameObject.Find("CollectionManager").transform.position;
				g.Run("wait 0.1");
				Assert.Equal(missed + 1, StatKeeper.coinsMissed.Value);
			}
		}

		// A pooled obstacle that `which` accepts, put where the beam points and caught by it, then the time it is pulled up.
		static Obstacle LiftIntoTheBeam(Game g, Predicate<Obstacle> which) {
			Obstacle o = Game.Pooled<Obstacle>(Managers.obstacleManager, which);
			o.transform.position = UFOParts.beamController.beamTarget;
			g.Run("wait 1");
			UFOParts.beam.AddObstacle(o);
			g.Run("wait 4");
			return o;
		}

		// Looping, the reporter's camera animation comes back to its first frame; one of a single frame loops too.
		[Fact]
		public void LoopingMeshAnimationsComeBackToTheirFirstFrame() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				MeshAnimator[] anims = new MeshAnimator[2];
				for (int i = 0; i < 2; i++) {
					Pickup reporter = Game.Pooled<Pickup>(Managers.pickupManager, p => p.aiController is AIPhotographer);
					reporter.transform.position = UFOParts.beamController.beamTarget + new Vector3(20f, 0f, 8f * i);
					anims[i] = ((AIPhotographer)reporter.aiController).animator;
					anims[i].animations[0].loop = true;
				}
				anims[1].animations[0].frames = new[] { anims[1].animations[0].frames[0] };
				Mesh first = anims[0].animations[0].frames[0].mesh;
				bool left = false, back = false;
				for (int i = 0; i < 60; i++) {
					g.Run("wait 0");
					left |= anims[0].animationFilter.mesh != first;
					back |= left && anims[0].animationFilter.mesh == first;
				}
				Assert.True(back);
				Assert.True(anims[1].IsPlaying());
				Assert.DoesNotContain("Exception", g.Log);
			}
		}

		// Obstacles leave the beam at its opening: a person lifted beside the one still pulled up, not beside the one gone,
		// is dropped; one caught before a rampage leaves once, unharmed, when it arrives during the rampage.
		[Fact]
		public void ObstaclesLeaveTheBeamAtItsOpening() {
			using (Game g = Game.Level()) {
				Func<Obstacle> barrel = () => {
					Obstacle b = Game.Pooled<Obstacle>(Managers.obstacleManager, p => p.name.StartsWith("Barrel"));
					b.transform.position = UFOParts.beamController.beamTarget;
					UFOParts.beam.AddObstacle(b);
					return b;
				};
				g.Run("wait 4");
				barrel();
				g.Run("wait 1.2");
				Obstacle second = barrel();
				g.Until(() => UFOParts.beam.obstacleWeight == second.weight, 5f, 0.03f);
				Pickup person = Game.Pooled<Pickup>(Managers.pickupManager, p => p.GetComponent<AIPeople>() != null);
				person.transform.position = second.transform.position;
				UFOParts.beam.AddPickup(person);
				g.Run("wait 0.1");
				Assert.Equal(12, person.gameObject.layer);
				g.Run("wait 2.5");
				barrel();
				UFOParts.ufoController.activatePowerup(Game.Pooled<Powerup>(Managers.pickupManager, p => p.powerupType == Powerup.PowerupType.RAMPAGE));
				g.Run("wait 3");
				Assert.Equal(0f, UFOParts.beam.obstacleWeight);
				Assert.Equal(3, StatKeeper.obstaclesDestroyed.game);
				Assert.Equal(2, g.HealthBars);
			}
		}

		// Issue 8: with no power-up on, an obstacle caught by the beam is pulled up and hurts the saucer; the alien's hit face
		// plays, here a single frame shorter than a frame of the game. The camera's shakes end at its rest, also one begun
		// while another runs.
		[Fact]
		public void ObstacleInTheBeamHurtsTheSaucerWithoutPowerup() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				TextureAnimator.TextureAnimation hit = UnityEngine.Object.FindObjectOfType<TextureAnimator>().animations[2];
				hit.frames = new[] { new TextureAnimator.Frame { texture = hit.frames[0].texture, duration = 0.02f } };
				Vector3 rest = Camera.main.transform.localPosition;
				Obstacle o = LiftIntoTheBeam(g, p => p.damage > 0);
				Assert.Equal(3 - o.damage, g.HealthBars);
				Assert.DoesNotContain("Exception", g.Log);
				CameraShake.Shake();
				g.Run("wait 0.2");
				CameraShake.Shake();
				g.Run("wait 1");
				Assert.True(Camera.main.transform.localPosition == rest);
			}
		}

		// Issue 18: a house lifted into the saucer, which brings it down, is counted once, when the beam collects it, and
		// not again when it touches the falling saucer.
		[Fact]
		public void ObstacleLiftedIntoTheSaucerIsCountedOnce() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				LiftIntoTheBeam(g, p => p.name == "House");
				Assert.Equal(UFOStatus.DEAD, UFOParts.ufoController.ufoStatus);
				Assert.Equal(1, StatKeeper.obstaclesDestroyed.game);
				Assert.Equal(1, StatKeeper.housesDestroyed.game);
			}
		}
	}
}
