/*
 * Switches the store screen between four tabs (UFOs, powerups, humans and coin purchases) by
 * hiding every tab's grid, scroll bar and tab button and then showing the chosen one. The chosen
 * tab is kept in a static field and saved to PlayerPrefs, so Awake restores it and OnEnable
 * reopens it each time the store is shown. Every tab change goes through SetCurrentTab and
 * DeactivateAll before the tab's own objects are turned on. UpdateCoins refreshes the coin label
 * and the three tab badges, and the other store pages call it after each successful purchase.
 */
using UnityEngine;

#region Class Declaration
/// <summary>
/// Main menu store.
/// </summary>
#endregion

public class MainMenuStore : MonoBehaviour
{
    #region SerialiedFields

    public UIDraggablePanel ufoGrid;
    public UIDraggablePanel powerupGrid;
    public UIDraggablePanel humansGrid;
    public UIDraggablePanel GetCoinsGrid;

    public UIGrid coinGrid;

    public GameObject scrollBarUFO;
    public GameObject scrollBarPowerup;
    public UIScrollBar scrollBarHumans;
    public UIScrollBar scrollBarCoins;

    public TabButton ufoTabButton;
    public TabButton powerupTabButton;
    public TabButton humansTabButton;

    public UILabel coinLabel;

    public GameObject coinButton;
    public GameObject coinButtonParticles;
    public GameObject buyCoinsWaitingScreen;

    public StoreTabBadge ufoBadge;
    public StoreTabBadge powerupBadge;
    public StoreTabBadge humanBadge;

    #endregion

    /// <summary>
    /// Tabs are saved as their integer position, so reordering or inserting members changes what an
    /// already saved preference means; TAB_UFO is 0.
    /// </summary>
    enum TABS
    {
        TAB_UFO,
        TAB_POWERUP,
        TAB_HUMANS,
        TAB_COINS,
    }

    /// <summary>
    /// Static, so the selection is shared by every instance; Awake overwrites it from PlayerPrefs
    /// each time a store wakes.
    /// </summary>
    private static TABS currentTab;

    private const string prefName = "storetab";

    public static MainMenuStore instance;

    /// <summary>
    /// Awake this instance.
    /// </summary>	
    private void Awake()
    {

        // GetInt returns 0 when the key has never been saved, so a first launch opens the UFO tab.
        currentTab = (TABS)PlayerPrefs.GetInt(prefName);

        // Unity's object null test treats a destroyed store as null, so a new store replaces a
        // destroyed one, while a second live store leaves the first as the instance.
        if (!instance)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    //  ************************************************************************************************************
    private void OnEnable()
    {
        UpdateCoins();

        // Clicked is false here so reopening the store logs no view event. A saved number outside
        // the four tabs matches no case, and then no tab is switched on.
        switch (currentTab)
        {
            case TABS.TAB_UFO:
                TabUFO(false);
                break;
            case TABS.TAB_POWERUP:
                TabPowerUp(false);
                break;
            case TABS.TAB_HUMANS:
                TabHumans(false);
                break;
            case TABS.TAB_COINS:
                TabGetCoins(false);
                break;
        }
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="pause">If set to <c>true</c> pause.</param>
    //  ************************************************************************************************************
    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // Only the coins tab is refreshed on resume; rerunning TabGetCoins rereads the balance
            // and, through DeactivateAll, also hides the buy-coins waiting screen.
            if (currentTab == TABS.TAB_COINS)
            {
                UpdateCoins();
                TabGetCoins(false);
            }
        }
    }

    //  ************************************************************************************************************
    public void UpdateCoins()
    {
        // With no coin record yet, the label and badges are left unchanged; the badges are
        // refreshed together with the label, so each balance update passing through here also
        // updates them.
        if (StatKeeper.availableCoins != null)
        {
            coinLabel.text = StatKeeper.availableCoins.Value.ToString();

            ufoBadge.SetStoreBadge();
            powerupBadge.SetStoreBadge();
            humanBadge.SetStoreBadge();
        }
    }

    //  ************************************************************************************************************
    public void ShowWaitScreen(bool show)
    {
        // The coin label is refreshed whether the screen is being shown or hidden.
        buyCoinsWaitingScreen.SetActiveRecursively(show);
        UpdateCoins();

    }

    //  ************************************************************************************************************
    public void TabUFO()
    {
        TabUFO(true);
    }


    //  ************************************************************************************************************
    public void TabUFO(bool clicked)
    {
        // The parameterless overloads are the button handlers and pass true; only they log an
        // analytics view, so restoring a tab on enable or resume does not.
        if (clicked)
        {
            UFOFlurry.logEvent("viewUFOs");
        }

        // Order matters: the tab is saved, everything is hidden, and only then are this tab's
        // grid, button and scroll bar shown, so DeactivateAll cannot undo them.
        SetCurrentTab(TABS.TAB_UFO);

        DeactivateAll();
        ufoGrid.gameObject.SetActiveRecursively(true);
        ufoTabButton.SetButton(true);
        scrollBarUFO.SetActiveRecursively(true);
    }

    //  ************************************************************************************************************
    public void TabPowerUp()
    {
        TabPowerUp(true);
    }


    //  ************************************************************************************************************
    public void TabPowerUp(bool clicked)
    {
        if (clicked)
        {
            UFOFlurry.logEvent("viewUpgrades");
        }

        SetCurrentTab(TABS.TAB_POWERUP);

        DeactivateAll();
        powerupGrid.gameObject.SetActiveRecursively(true);
        powerupTabButton.SetButton(true);
        scrollBarPowerup.SetActiveRecursively(true);
    }

    //  ************************************************************************************************************
    public void TabHumans()
    {
        TabHumans(true);
    }


    //  ************************************************************************************************************
    public void TabHumans(bool clicked)
    {
        if (clicked)
        {
            UFOFlurry.logEvent("viewStoreBestiary");
        }

        SetCurrentTab(TABS.TAB_HUMANS);

        DeactivateAll();
        humansGrid.gameObject.SetActiveRecursively(true);
        humansTabButton.SetButton(true);
        scrollBarHumans.gameObject.SetActiveRecursively(true);
        // Forces the scroll bar to recompute now that it and the humans grid have just been
        // activated.
        scrollBarHumans.ForceUpdate();
    }

    //  ************************************************************************************************************
    public void TabGetCoins()
    {
        TabGetCoins(true);
    }

    //  ************************************************************************************************************
    public void TabGetCoins(bool clicked)
    {
        if (clicked)
        {
            UFOFlurry.logEvent("viewGetCoins");
        }

        SetCurrentTab(TABS.TAB_COINS);

        // The coins tab has no TabButton; instead it hides the coin button and its particles,
        // which DeactivateAll has just turned back on.
        DeactivateAll();
        GetCoinsGrid.gameObject.SetActiveRecursively(true);
        scrollBarCoins.gameObject.SetActiveRecursively(true);
        coinButton.SetActiveRecursively(false);
        coinButtonParticles.SetActiveRecursively(false);

        // The grid is laid out after its panel is active, and the scroll bars are updated after
        // that so they match the repositioned contents.
        coinGrid.Reposition();
        GetCoinsGrid.UpdateScrollbars(true);

    }

    //  ************************************************************************************************************
    private void DeactivateAll()
    {
        // Resets to a blank state with all grids and scroll bars off, all tab buttons unselected,
        // the waiting screen hidden, and the coin button and particles shown; each tab method then
        // turns on only its own parts.
        powerupGrid.gameObject.SetActiveRecursively(false);
        ufoGrid.gameObject.SetActiveRecursively(false);
        humansGrid.gameObject.SetActiveRecursively(false);
        GetCoinsGrid.gameObject.SetActiveRecursively(false);

        scrollBarUFO.SetActiveRecursively(false);
        scrollBarPowerup.SetActiveRecursively(false);
        scrollBarHumans.gameObject.SetActiveRecursively(false);
        scrollBarCoins.gameObject.SetActiveRecursively(false);

        ufoTabButton.SetButton(false);
        powerupTabButton.SetButton(false);
        humansTabButton.SetButton(false);
        buyCoinsWaitingScreen.SetActiveRecursively(false);

        coinButton.SetActiveRecursively(true);
        coinButtonParticles.SetActiveRecursively(true);
    }

    /// <summary>
    /// Sets the current tab.
    /// </summary>
    /// <param name="newTab">New tab.</param>
    //  ************************************************************************************************************
    private void SetCurrentTab(TABS newTab)
    {
        currentTab = newTab;
        // Saved at once so the next Awake reopens this tab.
        PlayerPrefs.SetInt(prefName, (int)currentTab);
    }
}
