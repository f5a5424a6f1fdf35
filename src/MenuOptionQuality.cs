/*
 * Links the graphics-quality popup to the "qualitysetting" pref and to Quality.DisplayQuality. The
 * popup works with localized labels, so values are mapped between those labels and the stored
 * integers.
 */
using UnityEngine;

public class MenuOptionQuality : MonoBehaviour
{
	public UIPopupList popup;
	public const int HIGH = 0, MED = 1, LOW = 2;
	
	/// <summary>
	/// A stored value outside 0–2 shows the High label. Only the first-run branch sets
	/// Quality.DisplayQuality and writes the pref.
	/// </summary>
	private void Awake()
	{
		if(PlayerPrefs.HasKey("qualitysetting"))
		{
			string str;
			int setting = PlayerPrefs.GetInt("qualitysetting");
			switch(setting)
			{
				case HIGH:
					str = GRLanguage.GetString(GRLang.langID.QUALITY_HIGH);
					break;
				case MED:
					str = GRLanguage.GetString(GRLang.langID.QUALITY_MEDIUM);
					break;
				case LOW:
					str = GRLanguage.GetString(GRLang.langID.QUALITY_LOW);
					break;
				default:
					str = GRLanguage.GetString(GRLang.langID.QUALITY_HIGH);
					break;
			}	
			
			popup.selection = str;
		}
		else
		{
			QualityType defaultQuality = GetDefaultQuality();
			
			PlayerPrefs.SetInt("qualitysetting", (int)defaultQuality);
			popup.selection = GRLanguage.GetString(GetQualityString(defaultQuality));
			Quality.DisplayQuality = defaultQuality;
		}
	}
	
	/// <summary>
	/// Kindle devices default to High and all others to Medium, by a substring match on the device
	/// model.
	/// </summary>
	public static QualityType GetDefaultQuality()
	{
		if(SystemInfo.deviceModel.Contains("Kindle"))
			return QualityType.HIGH;
		else
			return QualityType.MEDIUM;
	}
	
	/// <summary>
	/// Any value not listed maps to the Medium text key.
	/// </summary>
	private GRLang.langID GetQualityString(QualityType type)
	{
		switch(type)
		{
			case QualityType.HIGH: return GRLang.langID.QUALITY_HIGH;
			case QualityType.MEDIUM: return GRLang.langID.QUALITY_MEDIUM;
			case QualityType.LOW: return GRLang.langID.QUALITY_LOW;
		}
		return GRLang.langID.QUALITY_MEDIUM;
	}
	
	/// <summary>
	/// Matches the selected label against each localized quality label. A label that matches none
	/// stores 0, the High index, and leaves Quality.DisplayQuality unchanged.
	/// </summary>
	public void OnSelectionChange(string localizedString)
	{
		int index = 0;
		if(localizedString == GRLanguage.GetString(GRLang.langID.QUALITY_HIGH))
		{
			index = HIGH;
			Quality.DisplayQuality = QualityType.HIGH;
		}
		else if(localizedString == GRLanguage.GetString(GRLang.langID.QUALITY_MEDIUM))
		{
			index = MED;
			Quality.DisplayQuality = QualityType.MEDIUM;
		}
		else if(localizedString == GRLanguage.GetString(GRLang.langID.QUALITY_LOW))
		{
			index = LOW;
			Quality.DisplayQuality = QualityType.LOW;
		}
		PlayerPrefs.SetInt("qualitysetting", index);
	}
}
