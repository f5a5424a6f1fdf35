/*
 * Shows an upgrade card with a row of level pips, a price, a name and a description, all set from
 * outside. Calling MaxedOut hides the buy button for good.
 */
using UnityEngine;

public class StoreItemLevelup : MonoBehaviour
{
    public UILabel buttonLabel;
    public UILabel itemDescrption;
    public UILabel itemName;
    public GameObject button;
    public GameObject[] levelMeterFull;
    public GameObject[] levelMeterEmpty;
    private int level = 0;
	
	private void UpdateLevel()
	{
		if(levelMeterFull!=null)
		{
			// Walks the full pips, and expects levelMeterEmpty to have at least as many entries.
			// Pip i is filled when i is below the level. For example, level 2 with five pips fills
			// pips 0 and 1 and leaves pips 2 to 4 empty.
			for(int i=0; i<levelMeterFull.Length; i++)	
			{
				if(i<level)
				{
					levelMeterFull[i].active = true;
					levelMeterEmpty[i].active = false;
				}
				else
				{
					levelMeterFull[i].active = false;
					levelMeterEmpty[i].active = true;
				}
			}	
		}
	}
	
	public void SetLevel(int newLevel)
	{
		level = newLevel;
		UpdateLevel();
	}
	
	
	public void SetCoinValue(int coinCost)
	{
		buttonLabel.text = coinCost.ToString();
	}
	
	public void SetDescription(string desc)
	{
		itemDescrption.text = desc;
	}
	
	public void SetName(string name)
	{
		itemName.text = name;
	}
	
	public void MaxedOut()
	{
		button.SetActiveRecursively(false);
	}
}
