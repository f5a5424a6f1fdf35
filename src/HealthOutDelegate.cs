/*
 * Called when the saucer has no health left.
 */
public delegate void HealthOutDelegate();
