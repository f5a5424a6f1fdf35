// The level's data shared by both scenes: the resources "ManagerData/AssetData" and "ManagerData/GroundTileData",
// the Managers prefab and every pooled prefab, made in code with blank art.
using UnityEngine;

namespace Host {

	public static partial class Scenes {

		// The scene object that holds the AssetManager (both scenes have one).
		static void AddAssetManager() { }
	}
}
