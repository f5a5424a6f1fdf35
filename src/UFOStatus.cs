/*
 * Phase of the saucer's run. INTRO comes first, so a default value reads as "not yet playing".
 */
public enum UFOStatus { INTRO, PLAYING, BOOSTING, DEAD }
