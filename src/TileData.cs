using UnityEngine;

public class TileData : ScriptableObject
{
    public int maxDifficulty;

    public int maxVehicleDifficulty;

    public SerializableTile[] tiles;

    //-----------------------------------------------------------------------
    //These are populated automatically at runtime
    //-----------------------------------------------------------------------
    public IntList[] normalTiles;

    public IntList[] vehicleTiles;

    public IntList[] vehicleStartTiles;

    public IntList vehicleEndTiles;

    public IntList speedBoostTiles;

    public IntList tutorialTiles;

    public IntList introTiles;

    //the indices of all road tiles
    public int[] roadIndices;
    //prefabs of all the above
    public RecycleableObject[] roadPrefabs;
}
