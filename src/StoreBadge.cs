/*
 * Shows a badge beside the store button with the number of items the player can afford, and hides
 * it when that number is 0. The badge is hidden in Awake. It is refreshed on enable and again one
 * frame after Start.
 */
using UnityEngine;
using System.Collections;

public class StoreBadge : MonoBehaviour {

    public UILabel storeButton;
    public UILabel badgeCount;
    public GameObject countMatchPosition;
    public GameObject badgeObject;

    void Awake()
    {
        badgeObject.SetActiveRecursively(false);
    }

    IEnumerator Start()
    {
        yield return 0;
        SetStoreBadge();
    }

    void OnEnable()
    {
        SetStoreBadge();
    }

    /// <summary>
    /// If the coin store is null, the badge is hidden. Otherwise the badge is moved to the end of
    /// the store text: by the full text width for a Left pivot, or half of it for a Center pivot.
    /// Other pivots get no horizontal offset. The badge keeps its own y position.
    /// </summary>
    void SetStoreBadge()
    {
        if (StatKeeper.availableCoins == null)
        {
            badgeObject.SetActiveRecursively(false);
            badgeCount.gameObject.active = false;
        }
        else
        {
            int affordCount = InventoryKeeper.affordableItems;
            badgeCount.text = affordCount.ToString();
            if (affordCount > 0)
            {
                badgeObject.SetActiveRecursively(true);
                badgeCount.gameObject.active = true;

                float storeTextWidth = storeButton.relativeSize.x * storeButton.cachedTransform.localScale.x;
                Vector3 newBadgePos = storeButton.transform.localPosition;
                if (storeButton.pivot == UIWidget.Pivot.Left)
                    newBadgePos.x += storeTextWidth;
                else if (storeButton.pivot == UIWidget.Pivot.Center)
                    newBadgePos.x += storeTextWidth / 2;
                
                newBadgePos.y = badgeObject.transform.localPosition.y;
                badgeObject.transform.localPosition = newBadgePos;
                // Moves the count label to the marker's world position, after the badge has been
                // moved.
                badgeCount.transform.position = countMatchPosition.transform.position;
            }
            else
            {
                badgeObject.SetActiveRecursively(false);
                badgeCount.gameObject.active = false;
            }
        }
    }

}
