/*
 * Prepares the main menu scene. Awake applies the saved display quality, resets the time scale,
 * creates the game's data keepers, and finds or creates the purchase, social and ad manager
 * objects. Start then opens the store panel when the previous scene asked for it. The remaining
 * public methods are button handlers that log analytics events, open external pages or quit.
 */
using UnityEngine;

#region Class Declaration
/// <summary>
/// Main menu user interface.
/// </summary>
#endregion

public class MainMenuUI : MonoBehaviour
{
    #region SerializedFields

    public MenuActivateNewPanel storePanelActivate;
    public StoreItemFacebookLike facebookLikeButton;

    private GameObject storeManager;
    public GameObject twitterManager;
    public GameObject facebookManager;
    public GameObject chartboostManager;

    #endregion

    private GameObject _storeInstance;
    private GameObject _twitterInstance;
    private GameObject _facebookInstance;
    private GameObject _chartboostInstance;


    /// <summary>
    /// Awake this instance.
    /// </summary>
    //  ************************************************************************************************************
    private void Awake()
    {
        // Quality is first set to HIGH and then overwritten below with the saved or default
        // choice.
        Quality.DisplayQuality = QualityType.HIGH;
        int quality = (int)MenuOptionQuality.GetDefaultQuality();
        // A saved setting takes the place of the default from MenuOptionQuality.
        if (PlayerPrefs.HasKey("qualitysetting"))
        {
            quality = PlayerPrefs.GetInt("qualitysetting");
        }

        // Maps the menu option values to QualityType; a value matching none of the three cases is
        // cast to QualityType unchanged.
        switch (quality)
        {
            case MenuOptionQuality.LOW:
                quality = (int)QualityType.LOW;
                break;

            case MenuOptionQuality.MED:
                quality = (int)QualityType.MEDIUM;
                break;

            case MenuOptionQuality.HIGH:
                quality = (int)QualityType.HIGH;
                break;
        }

        Quality.DisplayQuality = (QualityType)quality;

        // Time.timeScale is global and survives scene loads, so the menu restores normal speed.
        Time.timeScale = 1.0f;

        Bestiary.Create();
        StatKeeper.Create();
        InventoryKeeper.Create();

        /*find or init our manager objects*/

        string prefabName = "IABAndroidManager";
        // Each manager is looked up by name first, so returning to the menu reuses an existing
        // object; the store manager is loaded from Resources and initialized only when it is newly
        // created.
        _storeInstance = GameObject.Find(prefabName);
        if (_storeInstance == null)
        {
            _storeInstance = Instantiate(Resources.Load(prefabName)) as GameObject;
            _storeInstance.GetComponent<UFOCoinPurchase>().Initialize();
        }

        _twitterInstance = GameObject.Find("TwitterManager");
        if (_twitterInstance == null)
        {
            _twitterInstance = Instantiate(twitterManager) as GameObject;
        }

        _facebookInstance = GameObject.Find("FacebookManager");
        if (_facebookInstance == null)
        {
            _facebookInstance = Instantiate(facebookManager) as GameObject;
        }

        _chartboostInstance = GameObject.Find("ChartBoostManager");
        if (_chartboostInstance == null)
        {
            _chartboostInstance = Instantiate(chartboostManager) as GameObject;
            // Renamed so GameObject.Find matches it on later menu loads, and kept across scenes,
            // so Init and the StartUp interstitial run on first creation while later menu visits
            // take the else branch and show the MainMenu interstitial.
            _chartboostInstance.gameObject.name = "ChartBoostManager";
            DontDestroyOnLoad(_chartboostInstance.gameObject);

            /*initialize chartboost*/
            _chartboostInstance.GetComponent<ChartboostWrapper>().Init();
            ChartboostWrapper.ShowInterstitial("StartUp");
        }
        else
        {
            ChartboostWrapper.ShowInterstitial("MainMenu");
        }

        UFOSocial.init();
    }

    //  ************************************************************************************************************
    private void Start()
    {
        facebookLikeButton.CheckIfNeeded();
        if (SceneData.GoToMenuPage == SceneData.MenuPage.MENU_STORE)
        {
            // The request is cleared after use so the next return to the menu opens the main page.
            storePanelActivate.ActivateNow();
            SceneData.GoToMenuPage = SceneData.MenuPage.MENU_MAIN;
        }
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="paused">If set to <c>true</c> paused.</param>
    //  ************************************************************************************************************
    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            // On resume Unity's cached render state is invalidated so drawing does not rely on
            // state from before the pause.
            GL.InvalidateState();
        }
    }

    //  ************************************************************************************************************
    private void OnActivateTutorial(bool on)
    {
        string name = "Tutorial";
        int val;
        // The stored value is inverted: turning the tutorial on writes 0 and turning it off writes
        // 1.
        if (!on)
        {
            val = 1;
        }
        else
        {
            val = 0;
        }
        PlayerPrefs.SetInt(name, val);
    }


    //  ************************************************************************************************************
    public void GoToMoreGames()
    {
        // The view is logged before the external page opens.
        UFOFlurry.logEvent("viewMoreGames");
        Application.OpenURL("http://market.android.com/developer?pub=ExampleStudio");
    }


    //  ************************************************************************************************************
    public void MainMenuFacebookPress()
    {
        Application.OpenURL("http://www.facebook.com/ExampleStudio");
    }

    //  ************************************************************************************************************
    public void MainMenuTwitter()
    {
        Application.OpenURL("http://twitter.com/#!/examplestudio");
    }

    //  ************************************************************************************************************
    public void ExitApp()
    {
        // The analytics session is ended before the application quits.
        UFOFlurry.endSession();
        Application.Quit();
    }




}
