/*
 * Draws a stat row as name, a run of dots, then value, sized so the text fills a fixed width.
 * Titles are shown as plain text. Both entry points link the row to the draggable panel, so
 * dragging the row scrolls the list.
 */
using UnityEngine;
using System.Text;

public class MenuStatLabelItem : MonoBehaviour
{

	#region Interface
	
	public UIDragPanelContents dragContents;
	public UILabel statLabel;
	/// <summary>
	/// SetStatLabel divides the width of this text by 10 to get the width of one dot.
	/// </summary>
	const string spacer10x = ".........." + "";
	const string spacer = ".";
	private const float targetWidth = 400.0f;
	/// <summary>
	/// Shared by every row and cleared before each use. Rows are filled one at a time.
	/// </summary>
	private static StringBuilder tempString;

	#endregion Interface
	
	#region Public methods
	
	public void SetStatLabel(UIDraggablePanel panel, string stat, string statValue)
	{
		dragContents.draggablePanel = panel;
		SetStatLabel(statLabel, stat, statValue);
	}
	
	public void SetStatTitle(UIDraggablePanel panel, string title)
	{
		dragContents.draggablePanel = panel;
		statLabel.text = title;
	}
	
	#endregion Public methods
	
	#region Private methods
	
	/// <summary>
	/// The label is used as a measuring tool: first ten dots, then name plus value, then the final
	/// text. For example, a 250-wide stat leaves 150, and with 6-wide dots that gives 25 dots. If
	/// the stat is wider than 400, the count is negative and no dots are added.
	/// </summary>
	private void SetStatLabel(UILabel label, string stat, string statValue)
	{
		if(tempString == null)
		{
			tempString = new StringBuilder();
		}
		label.text = spacer10x;
		
		float spacerWidth = label.relativeSize.x * label.cachedTransform.localScale.x / 10.0f;	// Hope we always keep string exactly 10 dots long
		label.text = stat + statValue;
		
		float statWidth = label.relativeSize.x * label.cachedTransform.localScale.x;
		
		float remainingWidth = targetWidth - statWidth;
		
		int extraSpacers = Mathf.FloorToInt(remainingWidth / spacerWidth);
		
		tempString.Remove(0, tempString.Length);
		tempString.Append(stat);
		for(int i = 0; i < extraSpacers; i++)
			tempString.Append(spacer);
		tempString.Append(statValue);
		
		label.text = tempString.ToString();
	}
	
	#endregion
}
