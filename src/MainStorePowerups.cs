/*
 * Drives the powerup store page: four upgradeable powerups with levels and three consumables with
 * counts. OnEnable copies each item's cost, level or count, name and description from
 * InventoryKeeper into its store widget. Each Buy method tries the purchase, refreshes only the
 * affected widget and the store's coin display, then logs an analytics event. Upgrades and
 * consumables each have their own reused parameter dictionary, filled by SetupFlurryPowerup or
 * SetupFlurryConsumable just before logging. A failed purchase shows the not-enough-coins popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainStorePowerups : MonoBehaviour
{
    public MainMenuStore store;

    public StoreItemLevelup ufo;
    public StoreItemLevelup rampage;
    public StoreItemLevelup magnet;
    public StoreItemLevelup multiply;

    public StoreItemConsumable headStart;
    public StoreItemConsumable healthPack;
    public StoreItemConsumable meterUp;

    public MenuStoreNotEnoughCoins notEnoughCoinsPopup;

    /// <summary>
    /// Readonly fixes only the dictionary reference; its four values are overwritten before every
    /// upgrade event.
    /// </summary>
    private readonly Dictionary<string, string> flurryInfo_Powerup = new Dictionary<string, string>(4){{"level"     ,string.Empty},
                                                                                                        {"totalLevels", string.Empty},
                                                                                                        {"coins"     ,string.Empty},
                                                                                                        {"totalCoins",string.Empty}};
    /// <summary>
    /// Reused the same way for consumables, with a count in place of the level fields.
    /// </summary>
    private readonly Dictionary<string, string> flurryInfo_Consumable = new Dictionary<string, string>(3){{"count"     ,string.Empty},
                                                                                                           {"coins"     ,string.Empty},
                                                                                                           {"totalCoins",string.Empty}};

    private void OnEnable()
    {
        // Every widget is refreshed on each enable so the page shows the current inventory
        // whenever it appears.
        UpdateUFO();
        UpdateRampage();
        UpdateMagnet();
        UpdateMultiply();

        UpdateHeadStart();
        UpdateHealthPack();
        UpdateMeterUp();
    }

    //  ************************************************************************************************************
    #region UI Handling

    private void UpdateUFO()
    {
        // If the upgrade data has not been created yet, the widget keeps whatever it showed
        // before.
        if (InventoryKeeper.ufoUpgrades != null)
        {
            ufo.SetCoinValue(InventoryKeeper.ufoUpgrades.cost);
            ufo.SetLevel(InventoryKeeper.ufoUpgrades.tier);
            ufo.SetDescription(InventoryKeeper.ufoUpgrades.description);
            ufo.SetName(InventoryKeeper.ufoUpgrades.name);

            // MaxedOut is applied only when the flag is set; nothing here reverses it when the
            // flag is false.
            if (InventoryKeeper.ufoUpgrades.maxedOut)
            {
                ufo.MaxedOut();
            }
        }
    }

    private void UpdateRampage()
    {
        if (InventoryKeeper.powerupRampage != null)
        {
            rampage.SetCoinValue(InventoryKeeper.powerupRampage.cost);
            rampage.SetLevel(InventoryKeeper.powerupRampage.tier);
            rampage.SetDescription(InventoryKeeper.powerupRampage.description);
            rampage.SetName(InventoryKeeper.powerupRampage.name);

            if (InventoryKeeper.powerupRampage.maxedOut)
            {
                rampage.MaxedOut();
            }
        }
    }

    private void UpdateMagnet()
    {
        if (InventoryKeeper.powerupMagnet != null)
        {
            magnet.SetCoinValue(InventoryKeeper.powerupMagnet.cost);
            magnet.SetLevel(InventoryKeeper.powerupMagnet.tier);
            magnet.SetDescription(InventoryKeeper.powerupMagnet.description);
            magnet.SetName(InventoryKeeper.powerupMagnet.name);

            if (InventoryKeeper.powerupMagnet.maxedOut)
            {
                magnet.MaxedOut();
            }
        }
    }

    private void UpdateMultiply()
    {
        if (InventoryKeeper.powerupMultiply != null)
        {
            multiply.SetCoinValue(InventoryKeeper.powerupMultiply.cost);
            multiply.SetLevel(InventoryKeeper.powerupMultiply.tier);
            multiply.SetDescription(InventoryKeeper.powerupMultiply.description);
            multiply.SetName(InventoryKeeper.powerupMultiply.name);

            if (InventoryKeeper.powerupMultiply.maxedOut)
            {
                multiply.MaxedOut();
            }
        }
    }

    private void UpdateHeadStart()
    {
        // Consumables have no null guard and take their text from GRLanguage instead of the
        // inventory, so the name and description follow the language IDs.
        headStart.SetCoinValue(InventoryKeeper.headStartCost);
        headStart.SetItemCount(InventoryKeeper.headStarts);
        headStart.SetDescription(GRLanguage.GetString(GRLang.langID.CONSUMABLE_HEADSTART_DESC));
        headStart.SetName(GRLanguage.GetString(GRLang.langID.CONSUMABLE_HEADSTART));
    }

    private void UpdateHealthPack()
    {
        healthPack.SetCoinValue(InventoryKeeper.healthPackCost);
        healthPack.SetItemCount(InventoryKeeper.healthPacks);
        healthPack.SetDescription(GRLanguage.GetString(GRLang.langID.CONSUMABLE_HEALTH_DESC));
        healthPack.SetName(GRLanguage.GetString(GRLang.langID.CONSUMABLE_HEALTH));
    }

    private void UpdateMeterUp()
    {
        meterUp.SetCoinValue(InventoryKeeper.meterUpCost);
        meterUp.SetItemCount(InventoryKeeper.meterUps);
        meterUp.SetDescription(GRLanguage.GetString(GRLang.langID.CONSUMABLE_METERUP_DESC));
        meterUp.SetName(GRLanguage.GetString(GRLang.langID.CONSUMABLE_METERUP));
    }

    #endregion
    //  ************************************************************************************************************

    //  ************************************************************************************************************
    #region Purchase Methods

    //  ************************************************************************************************************
    public void BuyHealth()
    {
        // PurchaseHealthPack returns false when the buy fails; on success the count shown and
        // logged is read after the purchase returns.
        if (InventoryKeeper.PurchaseHealthPack())
        {
            UpdateHealthPack();
            store.UpdateCoins();
            SetupFlurryConsumable(InventoryKeeper.healthPacks);
            UFOFlurry.logEventWithParameters("purchaseHealthPack", flurryInfo_Consumable);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

    //  ************************************************************************************************************
    public void BuyHeadStart()
    {
        if (InventoryKeeper.PurchaseHeadStart())
        {
            UpdateHeadStart();
            store.UpdateCoins();
            SetupFlurryConsumable(InventoryKeeper.headStarts);
            UFOFlurry.logEventWithParameters("purchaseHeadStart", flurryInfo_Consumable);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

    //  ************************************************************************************************************
    public void BuyMeterUp()
    {
        if (InventoryKeeper.PurchaseMeterUp())
        {
            UpdateMeterUp();
            store.UpdateCoins();
            SetupFlurryConsumable(InventoryKeeper.meterUps);
            UFOFlurry.logEventWithParameters("purchaseMeterUp", flurryInfo_Consumable);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }


    //  ************************************************************************************************************
    public void BuyUFOUpgrade()
    {
        // On success the widget is refreshed first so its new cost and tier appear, then the coin
        // display, and the tier after upgrading is logged as level.
        if (InventoryKeeper.ufoUpgrades.Upgrade())
        {
            UpdateUFO();
            store.UpdateCoins();
            SetupFlurryPowerup(InventoryKeeper.ufoUpgrades.tier);
            UFOFlurry.logEventWithParameters("purchaseUfoUpgrade", flurryInfo_Powerup);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

    //  ************************************************************************************************************
    public void BuyRampage()
    {
        if (InventoryKeeper.powerupRampage.Upgrade())
        {
            UpdateRampage();
            store.UpdateCoins();
            SetupFlurryPowerup(InventoryKeeper.powerupRampage.tier);
            UFOFlurry.logEventWithParameters("purchaseRampage", flurryInfo_Powerup);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

    //  ************************************************************************************************************
    public void BuyMagnet()
    {
        if (InventoryKeeper.powerupMagnet.Upgrade())
        {
            UpdateMagnet();
            store.UpdateCoins();
            SetupFlurryPowerup(InventoryKeeper.powerupMagnet.tier);
            UFOFlurry.logEventWithParameters("purchaseMagnet", flurryInfo_Powerup);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }

    //  ************************************************************************************************************
    public void BuyMulitply()
    {
        // Same sequence as the other upgrades, driven by powerupMultiply.
        if (InventoryKeeper.powerupMultiply.Upgrade())
        {
            UpdateMultiply();
            store.UpdateCoins();
            SetupFlurryPowerup(InventoryKeeper.powerupMultiply.tier);
            UFOFlurry.logEventWithParameters("purchaseMultiply", flurryInfo_Powerup);
        }
        else
        {
            notEnoughCoinsPopup.ShowPopup();
        }
    }
    #endregion

    //  ************************************************************************************************************
    #region Flurry

    private void SetupFlurryPowerup(int level)
    {
        // totalLevels comes from InventoryKeeper.totalPurchasedLevels and is logged beside this
        // powerup's own tier.
        flurryInfo_Powerup["level"] = level.ToString();
        flurryInfo_Powerup["totalLevels"] = InventoryKeeper.totalPurchasedLevels().ToString();
        flurryInfo_Powerup["coins"] = StatKeeper.availableCoins.Value.ToString();
        flurryInfo_Powerup["totalCoins"] = StatKeeper.coins.allTime.ToString();
    }

    private void SetupFlurryConsumable(int count)
    {
        // The count passed in is the item's stock read after the purchase.
        flurryInfo_Consumable["count"] = count.ToString();
        flurryInfo_Consumable["coins"] = StatKeeper.availableCoins.Value.ToString();
        flurryInfo_Consumable["totalCoins"] = StatKeeper.coins.allTime.ToString();
    }
    #endregion
    //  ************************************************************************************************************
}
