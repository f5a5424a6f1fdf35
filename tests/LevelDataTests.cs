// The level's data: both scenes start their AssetManager, and the level shows the ground tiles with the pools set up.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests {

	public class LevelDataTests {

		[Fact]
		public void LevelStartsOnTheIntroTilesWithEveryPoolFilled() {
			using (Game game = new Game()) {
				Assert.Contains("Wakey Wakey", game.Log);
				game.Run("tap Play", "wait 2");
				Assert.Contains("Initializing Ground", game.Log);
				Assert.DoesNotContain("Exception", game.Log);

				GroundManager ground = Managers.groundManager;
				Assert.Equal(new[] { "Intro0", "Intro1", "Intro2" }, ground.LiveGroundTiles.Take(3).Select(t => t.name));
				Assert.True(Object.FindObjectsOfType<UFOEnvironment>().Length >= 3);
				Assert.Equal(GroundManager.GroundState.TUTORIAL, ground.groundState);

				foreach (RecycleableObject prefab in Managers.pickupManager.objects.Concat(Managers.obstacleManager.objects)) {
					Assert.True(prefab.recycler.objectList.Count >= prefab.objectCount, prefab.name);
				}
				Assert.Equal(4, Managers.obstacleManager.vehicles.Length);
				Assert.All(Managers.obstacleManager.vehicles, v => Assert.True(v.aiController is AIVehicle));
				Assert.NotNull(GameObject.Find("ObstacleManager"));
			}
		}

		// The editor's tile bake (GroundTile): a tile that fits one of the next difficulty scores it by that difficulty's
		// references (10 for one); a difficulty with no fitting tile, or a road tile that no tile fits, gives no next tile.
		[Fact]
		public void TileBakeScoresOtherDifficultiesAndGivesNoTileWhereNoneFits() {
			using (new Game()) {
				GroundTile[] t = new GroundTile[3];
				for (int i = 0; i < t.Length; i++) {
					t[i] = new GameObject("Tile" + i).AddComponent<GroundTile>();
					t[i].SetAllConnectionPoints(true);
					t[i].difficulty = i == 1 ? 1 : 0;
					t[i].tileType = i == 2 ? TileType.VEHICLE : TileType.NORMAL;
				}
				foreach (GroundTile a in t) { for (int i = 0; i < t.Length; i++) { a.logTileCompatibility(t[i], i, 1); } }
				foreach (GroundTile a in t) { a.logTileScores(1); }
				Assert.Equal(10f, t[0].tileScores[1][0]);
				Assert.Same(t[1], t[0].getNextCompatibleTile(1, false));
				Assert.Null(t[0].getNextCompatibleTile(0, false));
				Assert.Null(t[2].getNextCompatibleTile(0, false));
			}
		}

		// A pooled coin given two tiers (itself and a magnet) spawns either, as a tile's spawner asks it.
		[Fact]
		public void ACoinWithTiersSpawnsEachTier() {
			using (Game g = Game.Level()) {
				CoinPickup coin = Game.Pooled<CoinPickup>(Managers.pickupManager);
				Powerup magnet = Game.Pooled<Powerup>(Managers.pickupManager, p => p.powerupType == Powerup.PowerupType.MAGNET);
				coin.pickupTiers = new[] { new Pickup.PickupTier { pickup = coin }, new Pickup.PickupTier { pickup = magnet } };
				Pickup[] spawned = Enumerable.Range(0, 20).Select(i => coin.GetSpawnInstance()).ToArray();
				Assert.Contains(coin, spawned);
				Assert.Contains(magnet, spawned);
			}
		}

		// Roads come after 1 s of normal ground. A road that ends and a next that begins while the cars' spawner still
		// runs keep one spawner; the saucer downed on the road and played again, the new run starts with lanes and their
		// directions empty and no spawner of the old run.
		[Fact]
		public void OneCarSpawnerRunsAndPlayAgainOnTheRoadStartsClean() {
			using (Game g = Game.Level()) {
				GroundManager ground = Managers.groundManager;
				System.Func<int> spawners = () => ((System.Collections.IList)typeof(MonoBehaviour).GetField("coroutines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Managers.obstacleManager)).Count;
				ground.groundStateDuration = 1f;
				g.Until(() => ground.groundState == GroundManager.GroundState.VEHICLE);
				ground.groundState = GroundManager.GroundState.NORMAL;
				ground.groundState = GroundManager.GroundState.VEHICLE;
				g.Run("wait 4");
				Assert.Equal(1, spawners());
				RunTests.Die(g);
				Assert.True(ground.forwardVehiclePath.Length > 0 && spawners() == 1);
				ground.groundStateDuration = 30f;
				g.Run("tap PlayAgainButton", "wait 0.5");
				Assert.Equal(0, ground.forwardVehicleDirections.Length + ground.backVehicleDirections.Length);
				Assert.Equal(0, spawners());
			}
		}
	}
}
