// The level's data: both scenes start their AssetManager, and the level shows the ground tiles with the pools set up.
using System.Linq;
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
	}
}
