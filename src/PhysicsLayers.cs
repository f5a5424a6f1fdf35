/*
 * Layer numbers that scripts test by name: people and animals stand on Person (the layer the beam
 * lifts), obstacles on Obstacle.
 */
public enum PhysicsLayers { Person = 8, Obstacle = 9 }
