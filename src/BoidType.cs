/*
 * Kind of the members of a flock: one value for each Boid subclass.
 */
public enum BoidType { GROUND, AIR, WATER }
