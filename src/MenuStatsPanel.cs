/*
 * Switches the stats screen between the stats and bestiary tabs by toggling each tab's panel,
 * scrollbar and tab button. Every time the screen is enabled it resets to the stats tab.
 */
using UnityEngine;

public class MenuStatsPanel : MonoBehaviour
{

    public GameObject panelStats;
    public GameObject panelBestiary;

    public GameObject scrollBarStats;
    public GameObject scrollBarBestiary;

    public TabButton bestiaryButton;
    public TabButton statButton;

    public MenuStatsTab menuStats;
    public MenuBestiaryTab menuBestiary;

    void OnEnable()
    {
        ShowStats();
    }

    /// <summary>
    /// Does nothing if the bestiary is already showing, so the analytics event is sent only on a
    /// real switch.
    /// </summary>
    public void ShowBestiary()
    {
        if (panelBestiary.active == true)
            return;

        panelStats.SetActiveRecursively(false);
        scrollBarStats.SetActiveRecursively(false);
        panelBestiary.SetActiveRecursively(true);
        scrollBarBestiary.SetActiveRecursively(true);

        bestiaryButton.SetButton(true);
        statButton.SetButton(false);

        UFOFlurry.logEvent("viewBestiary", false);
    }

    /// <summary>
    /// Has no early return, so calling it again just reapplies the same state. It sends no
    /// analytics event.
    /// </summary>
    public void ShowStats()
    {
        panelStats.SetActiveRecursively(true);
        scrollBarStats.SetActiveRecursively(true);
        panelBestiary.SetActiveRecursively(false);
        scrollBarBestiary.SetActiveRecursively(false);

        bestiaryButton.SetButton(false);
        statButton.SetButton(true);
    }
}
