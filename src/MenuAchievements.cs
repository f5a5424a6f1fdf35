/*
 * Builds the achievements list from StatKeeper and shows how many are complete as a percentage.
 * Awake creates the item list first, so Start can add an item for each achievement. Start then
 * lays out the grid and refreshes the scrollbars. UpdateItems lets other menus redraw the existing
 * items without building them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuAchievements : MonoBehaviour
{

	#region Interface
	
	public UIGrid achievementGrid;
	public UIDraggablePanel achievementPanel;
	public GameObject achievementGridItemPrefab;
	
	#endregion Interface
	
	#region Members private
	
	/// <summary>
	/// Holds each spawned item so UpdateItems can reach them later. It is filled only by
	/// AddAchievementItem.
	/// </summary>
	private List<MenuAchievementItem> items;
	
	#endregion Members
	
	#region Members public

    public UILabel achievementsProgress;

	#endregion Members
	
	#region Public methods

	private void Awake()
	{
		items = new List<MenuAchievementItem>();
	}
	
	/// <summary>
	/// Items are numbered from 1 in array order. The percentage is truncated, not rounded: 3
	/// complete out of 8 gives 0.375 * 100 = 37.5, which becomes 37.
	/// </summary>
	public void Start()
	{
		StatKeeper.Achievement[] achievements = StatKeeper.GetAchievements();
		int total = achievements.Length;
		int currentComplete = 0;
		
		int i = 0;
		foreach(StatKeeper.Achievement achievement in achievements)
		{
			AddAchievementItem(i+1, achievement.name, achievement.description, achievement.completed);
			if(achievement.completed)
			{
				currentComplete++;
			}
			i++;
		}
		
		// Runs once, after all items are parented, so the grid lays them out in one pass and the
		// scrollbars match the final content size.
		achievementGrid.Reposition();
		achievementPanel.UpdateScrollbars(true);

        int pcComplete = (int)(((float)currentComplete / (float)total) * 100);
        achievementsProgress.text = GRLanguage.GetString(GRLang.langID.PERCENT_COMPLETE, "%0", pcComplete.ToString());
	}
	
	/// <summary>
	/// Asks each item to redraw itself, for example after achievements change. It does nothing
	/// while the list is still null.
	/// </summary>
	public void UpdateItems()
	{
		if(items != null)
		{
			foreach(MenuAchievementItem item in items)
			{
				item.SetDisplay();
			}
		}
	}
	
	#endregion Public methods
	
	#region Private methods
	
	/// <summary>
	/// The new object is named after its index. Scale and rotation are reset after parenting so the
	/// item takes the grid's space without keeping the prefab's own transform.
	/// </summary>
	private void AddAchievementItem(int index, string name, string desc, bool completed)
	{
		GameObject achievementItem = Instantiate(achievementGridItemPrefab) as GameObject;
		achievementItem.name = index.ToString();
		MenuAchievementItem item = achievementItem.GetComponent<MenuAchievementItem>();
		item.SetItem(achievementPanel, name, desc, completed);
		item.transform.parent = achievementGrid.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localRotation = Quaternion.identity;
		
		items.Add(item);
	}
	
	#endregion Private methods
}
