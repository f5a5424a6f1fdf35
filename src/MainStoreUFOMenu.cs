/*
 * Lets the player pick or buy one of the UFOs in storeItems, where each item's array index is its
 * UFO number. The selected UFO is saved under the "Ufo" PlayerPrefs key, and SetButtons redraws
 * every item as selected or not, locked or not, with its cost. Tapping a locked UFO tries to
 * unlock it with coins and logs an analytics event; tapping an unlocked one selects it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainStoreUFOMenu : MonoBehaviour
{
    public MainMenuStore store;
    public StoreItemLockable[] storeItems;

    private int currentUFO;

    public MenuStoreNotEnoughCoins notEnoughCoinsPopup;

    private readonly Dictionary<string,string> ufoFlurryInfo = new Dictionary<string, string>(3){{"ufosOwned",string.Empty},
                                                                                                 {"coins",string.Empty},
                                                                                                 {"totalCoins",string.Empty}};

    //  ************************************************************************************************************
    private static bool firstEnable = true;
    //  ************************************************************************************************************
    private void Awake()
    {
        firstEnable = true;
    }

    //  ************************************************************************************************************
    private void OnEnable()
    {
        // Reread on each enable; GetInt returns 0 if no UFO was ever saved, so UFO 0 is selected
        // by default.
        currentUFO = PlayerPrefs.GetInt("Ufo");
        StartCoroutine(WaitToSetButtons());
        firstEnable = false;
    }

    //  ************************************************************************************************************
    private IEnumerator WaitToSetButtons()
    {
        // Yielding 0 waits one frame, so the buttons are drawn after this enable call has
        // returned.
        yield return 0;
        SetButtons();
    }

    //  ************************************************************************************************************
    public void SetUFO0()
    {
        // One parameterless handler per UFO for button hookup; only numbers 0 to 4 have handlers.
        SetUFO(0);
    }

    //  ************************************************************************************************************
    public void SetUFO1()
    {
        SetUFO(1);
    }

    //  ************************************************************************************************************
    public void SetUFO2()
    {
        SetUFO(2);
    }

    //  ************************************************************************************************************
    public void SetUFO3()
    {
        SetUFO(3);
    }

    //  ************************************************************************************************************
    public void SetUFO4()
    {
        SetUFO(4);
    }

    //  ************************************************************************************************************
    private void SetUFO(int ufo)
    {
        if (InventoryKeeper.ufoUnlocked(ufo))
        {
            currentUFO = ufo;
            PlayerPrefs.SetInt("Ufo", currentUFO);

            SetButtons();
        }
        else if (InventoryKeeper.unlockUFO(ufo))
        {
            // Unlocking does not select the UFO: currentUFO stays as it was, so a second tap
            // reaches the first branch and selects it.
            store.UpdateCoins();
            SetButtons();

            // The event name ends with the UFO number, for example _3 for UFO 3.
            string flurryEvent = "purcahseUfo_" + ufo;
            ufoFlurryInfo["ufosOwned"] = InventoryKeeper.totalPurchasedUfos().ToString();
            ufoFlurryInfo["coins"] = StatKeeper.availableCoins.Value.ToString();
            ufoFlurryInfo["totalCoins"] = StatKeeper.coins.allTime.ToString();

            UFOFlurry.logEventWithParameters(flurryEvent, ufoFlurryInfo);

        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

    //  ************************************************************************************************************
    private void SetButtons()
    {
        // Loops over storeItems.Length, so the number of items on screen sets how many UFO numbers
        // are checked.
        for (int i = 0; i < storeItems.Length; ++i)
        {
            // Example: with currentUFO 1 and UFO 2 still locked, item 2 receives false for
            // selected, true for locked and InventoryKeeper.ufoCost(2).
            storeItems[i].SetSelected((currentUFO == i) ? true : false, (!InventoryKeeper.ufoUnlocked(i)), InventoryKeeper.ufoCost(i));
        }
    }
}
