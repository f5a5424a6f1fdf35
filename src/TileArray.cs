/*
 * Serializable wrapper that holds an array of GroundTile, so that Unity, which does not serialize
 * nested arrays directly, can store a set of tile arrays.
 */
using UnityEngine;

//structure to hold an array of tiles
[System.Serializable]
public class TileArray
{
    public GroundTile[] tiles;

    public TileArray(GroundTile[] groundTiles)
    {
        tiles = groundTiles;
    }

    /// <summary>
    /// A parameterless constructor that leaves tiles unset.
    /// </summary>
    public TileArray()
    {

    }
}
