/*
 * What a tile's spawn point places: a pickup, a flock or an obstacle.
 */
public enum SpawnType { PICKUP, FLOCK, OBSTACLE }
