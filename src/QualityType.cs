/*
 * Display quality. The values are the indices of the quality popup and of the "qualitysetting"
 * pref.
 */
public enum QualityType { HIGH = 0, MEDIUM = 1, LOW = 2 }
