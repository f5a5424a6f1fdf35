/*
 * Shows a count badge on a store tab with the number of items of that tab's kind the player can
 * afford right now. The count comes from InventoryKeeper for the chosen tab. The badge starts
 * hidden in Awake. It is refreshed each time the tab is enabled and once more a frame after Start,
 * so stats loaded during the first frame are picked up. The badge is shown only when the count is
 * above zero.
 */
using UnityEngine;
using System.Collections;

public class StoreTabBadge : MonoBehaviour
{
    public UILabel badgeCount;
	public GameObject countMatchPosition;
    public GameObject badgeObject;
	
	public enum STORETAB 
	{
		TAB_UFO,
		TAB_POWERUP,
		TAB_HUMANS
	}
	
	public STORETAB tab;
	
	void Awake()
	{
		badgeObject.SetActiveRecursively(false);
	}	
	
    // Use this for initialization
    IEnumerator Start()
    {
        // Waits one frame before the first refresh.
        yield return 0;
        SetStoreBadge();
    }    
	
	void OnEnable()
	{
		SetStoreBadge();
	}
    public void SetStoreBadge()
    {
        // When the coin stat does not exist yet, the count cannot be worked out, so the badge
        // stays hidden.
        if (StatKeeper.availableCoins != null)
        {
            int count = 0;
            
            if (tab == StoreTabBadge.STORETAB.TAB_UFO)
            {
                count = InventoryKeeper.affordableUFOs();
            }
            else if (tab == StoreTabBadge.STORETAB.TAB_POWERUP)
            {
                count = InventoryKeeper.affordablePowerups();
            }
            else if (tab == StoreTabBadge.STORETAB.TAB_HUMANS)
            {
                count = InventoryKeeper.affordableHumans();
            }
            
			
            badgeCount.text = count.ToString();
            if (count > 0)
            {
				badgeObject.SetActiveRecursively(true);
                badgeCount.gameObject.active = true;
				// The count label is moved onto the badge's anchor each time it is shown, keeping
				// the number lined up with the badge graphic.
				badgeCount.transform.position = countMatchPosition.transform.position;
            }
            else
            {
                badgeObject.SetActiveRecursively(false);
                badgeCount.gameObject.active = false;
            }
        }
        else
        {
            badgeObject.SetActiveRecursively(false);
            badgeCount.gameObject.active = false;
        }
    }
}
