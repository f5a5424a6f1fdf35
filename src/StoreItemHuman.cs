/*
 * Fills a store card for one bestiary creature, using the record looked up by bestiaryID. The card
 * shows its point value and where it becomes available. Locked creatures appear as a black
 * silhouette named "?" with a price. Unlocked creatures show their real name with the buy button
 * hidden.
 */
using UnityEngine;

public class StoreItemHuman : MonoBehaviour
{
    public UILabel buttonLabel;
    public UILabel itemDescrptionPoints;
    public UILabel itemDescriptionDistance;
    public UILabel itemName;
    public UISprite icon;
    public string bestiaryID = string.Empty;
    public GameObject button;
    private int level = 0;
    private Bestiary.BeastData beastData;
    
    void OnEnable()
    {
        // When the bestiary is not loaded yet, every label is left as it is, and beastData stays
        // null, so UpdateButton does nothing.
        if (Bestiary._beasts != null)
        {
            beastData = Bestiary._beasts[bestiaryID];
            
            itemDescrptionPoints.text = GRLanguage.GetString(GRLang.langID.POINT_WORTH, "%0", beastData.pointValue.ToString());
            // A distance of 0 means the creature is available from the start of a run. Any other
            // value, such as 250, fills the "%0" in the meter text.
            string distanceString = (beastData.distance == 0) ? GRLanguage.GetString(GRLang.langID.AVAILABLE_AT_START) : GRLanguage.GetString(GRLang.langID.AVAILABLE_AT_METER, "%0", beastData.distance.ToString());
            itemDescriptionDistance.text = distanceString;
            UpdateButton();
        }
    }

    /// <summary>
    /// Public, so it can be called again after a purchase to switch the card to its unlocked look
    /// without enabling it again.
    /// </summary>
    public void UpdateButton()
    {	
        if (beastData != null)
        {
            if (beastData.unlocked)
            {
                button.SetActiveRecursively(false);
                icon.color = Color.white;
                itemName.text = beastData.name;
            }
            else
            {
                buttonLabel.text = beastData.cost.ToString();
                icon.color = Color.black;
                itemName.text = "?";
            }
        }
	}
	
}
