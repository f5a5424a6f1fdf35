/*
 * Fills one achievement row. SetItem attaches the row to a draggable panel and shows the name
 * padded with dots out to a fixed width. It also sets the description and picks the on or off
 * badge and description colour by whether the achievement is unlocked. SetDisplay reapplies that
 * badge state from the stored flag.
 */
using System.Text;
using UnityEngine;

public class MenuAchievementItem : MonoBehaviour
{
    public UIDragPanelContents dragContents;

    public GameObject badgeOn;
    public GameObject badgeOff;
    public UILabel descriptionLabel;
    public UILabel nameLabel;

    public Color badgeOnColor = new Color(1.0f, 0.5215686f, 0.0f);
    public Color badgeOffColor = new Color(0.623529f, 0.423529f, 1f);

    private bool objectiveUnlocked;

    private const string spacer10x = "..........";
    private const string spacer = ".";
    private const float targetWidth = 400f;
    /// <summary>
    /// Shared buffer created lazily by SetItem; SetDescription relies on it, so SetItem must run
    /// first.
    /// </summary>
    private static StringBuilder tempString;

    //  ************************************************************************************************************
    public void SetItem(UIDraggablePanel panel, string name, string desc, bool unlocked)
    {
        if (tempString == null)
        {
            tempString = new StringBuilder();
        }

        dragContents.draggablePanel = panel;

        SetDescription(nameLabel, name);
        descriptionLabel.text = desc;

        objectiveUnlocked = unlocked;
        if (objectiveUnlocked)
        {
            badgeOn.active = true;
            badgeOff.active = false;
            descriptionLabel.color = badgeOnColor;
        }
        else
        {
            badgeOn.active = false;
            badgeOff.active = true;
            descriptionLabel.color = badgeOffColor;
        }
    }

    //  ************************************************************************************************************
    public void SetDisplay()
    {
        // Reapplies the badge and colour from the flag last set by SetItem without changing any
        // text.
        if (objectiveUnlocked)
        {
            badgeOn.active = true;
            badgeOff.active = false;
            descriptionLabel.color = badgeOnColor;
        }
        else
        {
            badgeOn.active = false;
            badgeOff.active = true;
            descriptionLabel.color = badgeOffColor;
        }
    }

    /// <summary>
    /// Width of one dot, shared by every row; -1 means not yet measured, and the single measurement
    /// holds only while every row's name label has the same font and scale.
    /// </summary>
    private static float spacerWidth = -1;

    //  ************************************************************************************************************
    private void SetDescription(UILabel label, string desc)
    {
        // This block breaks on the first pass through, so it only gets executed once.  All calculations are based on this
        // size since it's fixed
        if (spacerWidth < 0)
        {
            label.text = spacer10x;
            // Ten dots are measured and divided by ten to get one dot's width in scaled units.
            spacerWidth = label.relativeSize.x * label.transform.localScale.x / 10;
        }

        label.text = desc;

        float goalWidth = label.relativeSize.x * label.transform.localScale.x;
        float amount = targetWidth - goalWidth;
        // Example: a name 250 wide with dots 8 wide leaves 150, giving 18 dots. A name wider than
        // 400 gives a negative count, so no dots are added.
        int count = Mathf.FloorToInt(amount / spacerWidth);
        
        // Clears what the previous row left in the shared buffer.
        tempString.Remove(0, tempString.Length);
        tempString.Append(desc);
        for (int i = 0; i < count; i++)
        {
            tempString.Append(spacer);
        }

        label.text = tempString.ToString();
    }
}
