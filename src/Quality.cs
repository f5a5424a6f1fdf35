/*
 * The display quality chosen in the options, and the name of the device for analytics.
 * HighQuality and LowQuality are read from DisplayQuality, which starts at HIGH.
 */
using UnityEngine;

public static class Quality {

	public static QualityType DisplayQuality;

	public static bool HighQuality {
		get { return DisplayQuality == QualityType.HIGH; }
	}

	public static bool LowQuality {
		get { return DisplayQuality == QualityType.LOW; }
	}

	public static string Device {
		get { return SystemInfo.deviceModel; }
	}
}
