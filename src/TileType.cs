/*
 * Kind of a ground tile. NORMAL, the plain ground, comes first, so it is the default of a tile.
 */
public enum TileType { NORMAL, START, END, INTRO, TUTORIAL, VEHICLE, SPEEDBOOST }
