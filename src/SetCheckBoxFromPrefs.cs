using UnityEngine;

/// <summary>
/// Sets a checkbox's starting state from an integer pref. On first run it writes the default as 1
/// or 0. This happens in Awake, which runs before any Start.
/// </summary>
public class SetCheckBoxFromPrefs : MonoBehaviour
{
	void Awake()
	{
        int prefInt = 0;
		
        if(!PlayerPrefs.HasKey(playerPrefString))
			PlayerPrefs.SetInt(playerPrefString, prefInt = defaultValue ? 1 : 0);
		
		else prefInt = PlayerPrefs.GetInt(playerPrefString);
		
        // With falseIsOn, a stored 0 shows as checked. Otherwise any nonzero value shows as
        // checked, for example 2.
        if (falseIsOn)
            checkbox.startsChecked = (prefInt == 0);
        else
			checkbox.startsChecked = (prefInt == 0) ? false : true;
	}

    public UICheckbox checkbox;
    public bool falseIsOn = false;
	public string playerPrefString = "";
	public bool defaultValue = true;
}
