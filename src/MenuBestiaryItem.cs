/*
 * Shows one bestiary entry from the Bestiary data under bestiaryID. Locked entries are shown with
 * placeholder text.
 */
using UnityEngine;

public class MenuBestiaryItem : MonoBehaviour
{
	public UILabel descriptionLabel;
	public UILabel nameLabel;
	public UILabel number;
	public UISprite icon;

    public string bestiaryID;


    
    /// <summary>
    /// Refreshes each time the entry becomes active and skips the refresh while the bestiary data
    /// is null. The description is a key passed through GRLanguage.
    /// </summary>
    void OnEnable()
    {
        if (Bestiary._beasts != null)
        {
            Bestiary.BeastData beast = Bestiary._beasts[bestiaryID];
            SetItem(beast.name, GRLanguage.GetString(beast.description), beast.stats.allTime, beast.unlocked);
        }
    }


	/// <summary>
	/// When locked, the name becomes "?", the count becomes "-", the description asks the player to
	/// unlock in the store, and the icon is tinted black.
	/// </summary>
	public void SetItem(string name, string desc, int count, bool unlocked)
	{
		if(unlocked)
		{
			nameLabel.text = name;
			descriptionLabel.text = desc;
			number.text = count.ToString();
			icon.color = Color.white;
		}
		else
		{
			nameLabel.text = "?" + "";
			descriptionLabel.text = GRLanguage.GetString(GRLang.langID.STATS_UNLOCK_IN_STORE);
			number.text = "-";
			icon.color = Color.black;
		}
	}
}
