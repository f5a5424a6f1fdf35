/*
 * Handles purchases of store characters. Each Buy method asks its Bestiary entry to purchase
 * itself. On success it refreshes the store's coin label and badges, updates that item's button
 * and logs an analytics event with the player's totals. When Purchase returns false, the
 * not-enough-coins popup is shown instead. All Buy methods share one dictionary of event
 * parameters, which SetupFlurryBeast overwrites just before each log call.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainStoreHumans : MonoBehaviour {

    public MainMenuStore store;

    public StoreItemHuman oldMan;
    public StoreItemHuman farmer;
    public StoreItemHuman girl;

    public StoreItemHuman whiteSheep;
    public StoreItemHuman blackSheep;
    public StoreItemHuman goldSheep;

    public StoreItemHuman whiteCow;
    public StoreItemHuman brownCow;
    public StoreItemHuman purpleCow;
	
	public StoreItemHuman reporter;
	public StoreItemHuman fireman;
	
	public StoreItemHuman dog;
	public StoreItemHuman dogLight;
	public StoreItemHuman dogWhite;
	
	public StoreItemHuman pig;
	public StoreItemHuman pigGrey;
	public StoreItemHuman pigGreen;
	
	public StoreItemHuman soldier;

	public MenuStoreNotEnoughCoins notEnoughCoinsPopup;

    /// <summary>
    /// Created once with its three keys and reused for every event; the values start empty and are
    /// replaced on each successful purchase, so a logged event carries only the latest numbers.
    /// </summary>
    private Dictionary<string,string> flurryInfo_Beast = new Dictionary<string, string>(3){ {"beastsPurchased",string.Empty},
																							{"coins",string.Empty},
																							{"totalCoins",string.Empty}};

    public void BuyFarmer()
    {
        // Purchase returns true only when the buy went through; the refresh steps come after it so
        // they read the balance as it stands after the purchase.
        if (Bestiary.farmer.Purchase())
        {
            store.UpdateCoins();
            farmer.UpdateButton();
            // Filled after Purchase returns, so the parameters hold the totals as they are after
            // this buy.
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseFarmer", flurryInfo_Beast);
        }
        else
        {
			// Any false result from Purchase shows this popup, whatever made it fail.
			notEnoughCoinsPopup.ShowPopup();
        }
    }

    public void BuyGirl()
    {
        if (Bestiary.farmGirl.Purchase())
        {
            store.UpdateCoins();
            girl.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseFarmgirl", flurryInfo_Beast);
        }
        else
        {
			notEnoughCoinsPopup.ShowPopup();
        }
    }

    public void BuyBlackSheep()
    {
        if (Bestiary.sheepBlack.Purchase())
        {
            store.UpdateCoins();
            blackSheep.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseSheepBlack", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();           
        }
    }

    public void BuyGoldSheep()
    {
        if (Bestiary.sheepGold.Purchase())
        {
            store.UpdateCoins();
            goldSheep.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseSheepGold", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

    public void BuyBrownCow()
    {
        if (Bestiary.cowBrown.Purchase())
        {
            store.UpdateCoins();
            brownCow.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseCowBrown", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

    public void BuyPurpleCow()
    {
        if (Bestiary.cowPurple.Purchase())
        {
            store.UpdateCoins();
            purpleCow.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseCowPurple", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
	public void BuyReporter()
    {
        if (Bestiary.reporter.Purchase())
        {
            store.UpdateCoins();
            reporter.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseReporter", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
	public void BuyFireman()
    {
        if (Bestiary.fireman.Purchase())
        {
            store.UpdateCoins();
            fireman.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseFireman", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
	/// <summary>
	/// The dog item pairs with the sheepDogBrown entry; each Buy method hard-codes its own item,
	/// Bestiary entry and event name, so a new character needs a new method of this shape.
	/// </summary>
	public void BuyBrownDog()
    {
        if (Bestiary.sheepDogBrown.Purchase())
        {
            store.UpdateCoins();
            dog.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseSheepDogBrown", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
	public void BuyLightDog()
    {
        if (Bestiary.sheepDogLight.Purchase())
        {
            store.UpdateCoins();
            dogLight.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseSheepDogLight", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
	public void BuyWhiteDog()
    {
        if (Bestiary.sheepDogWhite.Purchase())
        {
            store.UpdateCoins();
            dogWhite.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseSheepDogWhite", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
	public void BuyPig()
    {
        if (Bestiary.pigPink.Purchase())
        {
            store.UpdateCoins();
            pig.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchasePigPink", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
	public void BuyPigGrey()
    {
        if (Bestiary.pigGrey.Purchase())
        {
            store.UpdateCoins();
            pigGrey.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchasePigGrey", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
	public void BuyPigGreen()
    {
        if (Bestiary.pigGreen.Purchase())
        {
            store.UpdateCoins();
            pigGreen.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchasePigGreen", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

	/// <summary>
	/// Same sequence as the other characters: purchase, refresh coins and the button, fill the
	/// parameters, log.
	/// </summary>
	public void BuySoldier()
    {
        if (Bestiary.soldier.Purchase())
        {
            store.UpdateCoins();
            soldier.UpdateButton();
            SetupFlurryBeast();
            UFOFlurry.logEventWithParameters("purchaseSoldier", flurryInfo_Beast);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
	
    /// <summary>
    /// Converts the purchased-character count, the current balance and the all-time coin total to
    /// strings, because the event parameters are string pairs.
    /// </summary>
    private void SetupFlurryBeast()
    {
        flurryInfo_Beast["beastsPurchased"] = Bestiary.PurchasedBeasts.ToString();
        flurryInfo_Beast["coins"] = StatKeeper.availableCoins.Value.ToString();
        flurryInfo_Beast["totalCoins"] = StatKeeper.coins.allTime.ToString();
    }

}
