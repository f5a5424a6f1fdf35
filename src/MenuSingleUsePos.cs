/*
 * Links the single-use power-up position popup to the "singleUsePos" pref, translating between
 * localized position labels and enum integers. MenuLogOptions uses the same enum to name the
 * position in its analytics.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSingleUsePos : MonoBehaviour
{
    /// <summary>
    /// Numbered from 1, so the 0 that PlayerPrefs returns for a missing key matches no position.
    /// </summary>
    public enum SINGLE_USE_POS
    {
        BOTTOM_LEFT = 1,
        BOTTOM_RIGHT,
        TOP_LEFT,
        TOP_RIGHT,
    }

	public UIPopupList popup;
	Dictionary<string, string> eventLog = new Dictionary<string,string>(2) { {"device", "iPhone"}, {"setting", "bottomLeft"}};
	
	#region Private methods
	/// <summary>
	/// Unknown stored values show the Bottom Left label. On first run, Bottom Left is written to
	/// prefs and selected.
	/// </summary>
	private void Awake()
	{
		if(PlayerPrefs.HasKey("singleUsePos"))
		{
			string str;
			int setting = PlayerPrefs.GetInt("singleUsePos");
			switch(setting)
			{
				case (int)SINGLE_USE_POS.TOP_LEFT:		str = GRLanguage.GetString(GRLang.langID.POSITION_TOP_LEFT);		break;
				case (int)SINGLE_USE_POS.TOP_RIGHT:		str = GRLanguage.GetString(GRLang.langID.POSITION_TOP_RIGHT);		break;
				case (int)SINGLE_USE_POS.BOTTOM_RIGHT:	str = GRLanguage.GetString(GRLang.langID.POSITION_BOTTOM_RIGHT);	break;
				case (int)SINGLE_USE_POS.BOTTOM_LEFT:
				default:								str = GRLanguage.GetString(GRLang.langID.POSITION_BOTTOM_LEFT);		break;
			}	
			
			popup.selection = str;
		}
		else
		{
			PlayerPrefs.SetInt("singleUsePos", (int)SINGLE_USE_POS.BOTTOM_LEFT);
			popup.selection = GRLanguage.GetString(GRLang.langID.POSITION_BOTTOM_LEFT);
		}
	}
	
	/// <summary>
	/// A label matching none of the four positions stores TOP_LEFT, which is 3.
	/// </summary>
	public void OnSelectionChange(string localizedString)
	{
		int index = (int)SINGLE_USE_POS.TOP_LEFT;
		if(localizedString == GRLanguage.GetString(GRLang.langID.POSITION_TOP_LEFT))
		{
			index = (int)SINGLE_USE_POS.TOP_LEFT;
		}
		else if(localizedString == GRLanguage.GetString(GRLang.langID.POSITION_TOP_RIGHT))
		{
			index = (int)SINGLE_USE_POS.TOP_RIGHT;
		}
		else if(localizedString == GRLanguage.GetString(GRLang.langID.POSITION_BOTTOM_LEFT))
		{
			index = (int)SINGLE_USE_POS.BOTTOM_LEFT;
		}
		else if(localizedString == GRLanguage.GetString(GRLang.langID.POSITION_BOTTOM_RIGHT))
		{
			index = (int)SINGLE_USE_POS.BOTTOM_RIGHT;
		}
		PlayerPrefs.SetInt("singleUsePos", index);
	}
	#endregion Private methods
}
