/*
 * Shows a one-time coin reward for opening the game's social page. Once the reward has been used,
 * the entry removes itself each time it is enabled. While it exists, it refreshes the store's coin
 * display whenever the app resumes.
 */
using UnityEngine;

public class StoreItemFacebookLike : MonoBehaviour
{
    public GameObject button;
    public UILabel buttonDescription;
    private int freeAmount = 800;
       
    void Start()
    {
        // The reward amount is put into the localized text in place of the "%0" placeholder.
        buttonDescription.text = GRLanguage.GetString(GRLang.langID.LIKE_FACEBOOK_FOR_COINS, "%0", freeAmount.ToString());
    }
    
    void OnEnable()
    {
        CheckIfNeeded();
    }
    
    public void CheckIfNeeded()
    {
        if (InventoryKeeper.usedFacebookLike > 0)
        {
            // Destroys the entire entry, not just the button, so a claimed reward never appears
            // again.
            Destroy(gameObject);
        }
    }
    
    void OnApplicationPause(bool pause)
    {
       // Runs on resume after the browser is closed, so the store's coin total matches the granted
       // coins.
       if(!pause && MainMenuStore.instance)
       {
            MainMenuStore.instance.UpdateCoins();
       }
    }
	
	void OnButtonClick()
    {
        button.SetActiveRecursively(false);
        // The coins are added and saved before the page opens, so leaving the app cannot lose
        // them.
        StatKeeper.availableCoins.Value += freeAmount;
        StatKeeper.availableCoins.Save();
        InventoryKeeper.usedFacebookLike = 1;
        
        Application.OpenURL("http://www.facebook.com/TelriNex");
    }
}
