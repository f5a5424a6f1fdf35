/*
 * Switches an unlockable store entry between three looks, chosen by two flags. If selected, the
 * button is hidden and the "selected" label, frame and icon are shown. If not selected and locked,
 * a buy button with a coin icon and the price appears. If not selected and unlocked, a localized
 * select button appears.
 */
using UnityEngine;

public class StoreItemLockable : MonoBehaviour
{

    public GameObject button;
    public UILabel buyButtonLabel;
    public UILabel selectButtonLabel;
    public UILabel selectedLabel;
    public GameObject coinImage;
    public GameObject lockedLabel;
    public GameObject nameLabel;
    public GameObject frame;
    public GameObject selectedFrame;
    public GameObject selectedIcon;
    public GameObject unselectedIcon;
	
	public void SetSelected(bool selected, bool locked, int coinPrice)
	{
		// Selected wins over locked: a selected entry never shows a price, and coinPrice is only
		// used in the locked branch.
		if(selected)
		{
			button.SetActiveRecursively(false);
			selectedLabel.gameObject.active = true;
			lockedLabel.active = false;
			nameLabel.active = true;
			// The frame is optional. selectedFrame is only switched when a frame is assigned, so
			// entries without frames can leave both empty.
			if(frame != null)
			{
				frame.gameObject.active = false;
				selectedFrame.gameObject.active = true;
			}
            selectedIcon.active = true;
            unselectedIcon.active = false;
		}
		else
		{
			selectedLabel.gameObject.active = false;
			// The button is turned on with all its children first. The branch below then hides
			// whichever of the buy or select parts does not apply.
			button.SetActiveRecursively(true);
            selectedIcon.active = false;
            unselectedIcon.active = true;
            if(frame != null)
			{
				frame.gameObject.active = true;
				selectedFrame.gameObject.active = false;
			}
			
			
			if(locked)
			{
				lockedLabel.active = true;
				nameLabel.active = false;
				coinImage.active = true;
				buyButtonLabel.gameObject.active = true;
				selectButtonLabel.gameObject.active = false;
				buyButtonLabel.text = coinPrice.ToString();
				
			}
			else
			{
				lockedLabel.active = false;
				nameLabel.active = true;
				coinImage.active = false;
				buyButtonLabel.gameObject.active = false;
				selectButtonLabel.gameObject.active = true;
                selectButtonLabel.text = GRLanguage.GetString(GRLang.langID.STORE_ITEM_SELECT);
            }
		}
	}
}
