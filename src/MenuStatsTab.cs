/*
 * Builds the stats list once, at Start. It shows the coin balance, a "best single game" section,
 * and a "lifetime" section of totals and counts, all read from StatKeeper. Each row is spawned
 * from a prefab, parented to the grid, and named with a letter from "a" to "m" in call order. The
 * grid is then repositioned and the scrollbars refreshed.
 */
using UnityEngine;

public class MenuStatsTab : MonoBehaviour
{
	#region Interface
	
	public UILabel coinLabel;
	public GameObject statLabelPrefab;
	public GameObject statTitlePrefab;
	public UIGrid statGrid;
	public UIDraggablePanel statPanel;
	
	#endregion Interface
	
	#region Private methods
	
	private void Start()
	{
        coinLabel.text = StatKeeper.availableCoins.Value.ToString();

		// The letters follow the order of the rows, so sorting by name keeps them in this order. A
		// new row needs a letter that fits its place.
		AddTitleItem("a", GRLanguage.GetString(GRLang.langID.BEST_SINGLE_GAME));
		AddLabelItem("b", GRLanguage.GetString(GRLang.langID.STAT_SCORE), StatKeeper.score.high.ToString());
		AddLabelItem("c", GRLanguage.GetString(GRLang.langID.STAT_DISTANCE), StatKeeper.distance.high.ToString());
		AddLabelItem("d", GRLanguage.GetString(GRLang.langID.STAT_COINS), StatKeeper.coins.high.ToString());
		
		AddTitleItem("e", GRLanguage.GetString(GRLang.langID.LIFETIME));
		AddLabelItem("f", GRLanguage.GetString(GRLang.langID.STAT_NUMBER_GAMES), StatKeeper.gamesPlayed.Value.ToString());
		AddLabelItem("g", GRLanguage.GetString(GRLang.langID.STAT_TOTAL_SCORE), StatKeeper.score.allTime.ToString());
		AddLabelItem("h", GRLanguage.GetString(GRLang.langID.STAT_TOTAL_DISTANCE), StatKeeper.distance.allTime.ToString());
		AddLabelItem("i", GRLanguage.GetString(GRLang.langID.STAT_TOTAL_COINS), StatKeeper.coins.allTime.ToString());
		
		AddLabelItem("j", GRLanguage.GetString(GRLang.langID.STAT_HUMANS_COLLECTED), StatKeeper.peopleCollected_allTime.ToString());
		AddLabelItem("k", GRLanguage.GetString(GRLang.langID.STAT_ANIMALS_COLLECTED), StatKeeper.animalsCollected_allTime.ToString());
		AddLabelItem("l", GRLanguage.GetString(GRLang.langID.STAT_DEATH_BY_FENCE), StatKeeper.deathsByFence.Value.ToString());
		AddLabelItem("m", GRLanguage.GetString(GRLang.langID.STAT_DEATH_BY_BARREL), StatKeeper.deathsByBarrel.Value.ToString());
				
		// Called after every row is parented, so the layout and scrollbar size reflect the full
		// list.
		statGrid.Reposition();
		statPanel.UpdateScrollbars(true);
	}
	
	/// <summary>
	/// Uses the dotted-row prefab. Scale and rotation are reset after parenting so the row sits
	/// correctly in the grid.
	/// </summary>
	private void AddLabelItem(string sortLetter, string name, string val)
	{
		GameObject statItem = Instantiate(statLabelPrefab) as GameObject;
		statItem.name = sortLetter;
		MenuStatLabelItem item = statItem.GetComponent<MenuStatLabelItem>();
		item.SetStatLabel(statPanel, name, val);
		item.transform.parent = statGrid.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Same steps as AddLabelItem, but it uses the title prefab and plain text instead of a dotted
	/// row.
	/// </summary>
	private void AddTitleItem(string sortLetter, string name)
	{
		GameObject statItem = Instantiate(statTitlePrefab) as GameObject;
		statItem.name = sortLetter;
		MenuStatLabelItem item = statItem.GetComponent<MenuStatLabelItem>();
		item.SetStatTitle(statPanel, name);
		item.transform.parent = statGrid.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localRotation = Quaternion.identity;
	}
	
	#endregion Private methods
}
