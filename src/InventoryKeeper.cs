/*
 * Holds the player's shop state in static members: UFO unlock flags, counts of three consumables,
 * one flag value and four tiered upgrades, each kept as a GRHiddenInt in a single GRDataFile.
 * Create must run first, because it builds the file and every value; until then the count getters
 * return 0. Purchase methods check StatKeeper.availableCoins, take the coins off and save them,
 * then change and save the item. Use methods spend one consumable and return the size of its
 * effect. The affordable-count methods compare the current coins with each item's price to count
 * what can be bought now.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class InventoryKeeper
{
    /// <summary>
    /// Tiers run from 0 (not bought) to MAXTIER. Every cost getter returns 0 at MAXTIER, and
    /// Upgrade refuses to go past it.
    /// </summary>
    private const int MAXTIER = 3;

    private const int UFOHEALTH_START = 3;
    private const int UFOHEALTH_TIER1 = 4;
    private const int UFOHEALTH_TIER2 = 5;

    private const int RAMPAGEDURATION_START = 5;
    private const int RAMPAGEDURATION_TIER1 = 10;
    private const int RAMPAGEDURATION_TIER2 = 15;
    private const int RAMPAGERADIUS_START = 2;

    private const int MAGNETDURATION_START = 15;
    private const int MAGNETDURATION_TIER1 = 20;
    private const int MAGNETDURATION_TIER2 = 25;
    private const int MAGNETMULTIPLIER_START = 1;

    private const int MULTIPLYDURATION_START = 10;
    private const int MULTIPLYDURATION_TIER1 = 15;
    private const int MULTIPLYDURATION_TIER2 = 20;
    private const int MULTIPLYVALUE_START = 2;

    /// <summary>
    /// Price of the next tier, shared by all three powerups: a powerup at tier 0 pays TIER1, at
    /// tier 1 pays TIER2 and at tier 2 pays TIER3.
    /// </summary>
    private const int POWERUPCOST_TIER1 = 200;
    private const int POWERUPCOST_TIER2 = 2000;
    private const int POWERUPCOST_TIER3 = 6000;

    /// <summary>
    /// Unlock prices for UFO indices 1 to 4, in that order. Index 0 costs nothing.
    /// </summary>
    private const int NICKCOST = 10000;
    private const int ANDRESCOST = 15000;
    private const int MARCCOST = 20000;
    private const int TANIACOST = 25000;

    /// <summary>
    /// Prices of the next UFO upgrade tier, chosen by tier in the same way as the powerup prices.
    /// </summary>
    private const int UFOCOST_TIER1 = 1000;
    private const int UFOCOST_TIER2 = 5000;
    private const int UFOCOST_TIER3 = 7500;

    public const int HEALTHPACKCOST = 5000;
    public const int HEADSTARTCOST = 2000;
    public const int METERUPCOST = 1000;

    /// <summary>
    /// Amounts returned when a consumable is spent, by UseHealthPack, UseHeadStart and UseMeterUp
    /// in that order.
    /// </summary>
    private const int HEALTHPACKINCREASE = 5;
    private const int HEADSTARTDISTANCE = 750;
    private const int METERUPLEVEL = 1;

    public const int HealthPackCooldown = 20;

    public static UFOData ufoUpgrades;

    public static RampagePowerupData powerupRampage;
    public static MagnetPowerupData powerupMagnet;
    public static MultiplyPowerupData powerupMultiply;

    private static GRDataFile dataFile;
    /// <summary>
    /// Unlock flags for UFO indices 1 to 4. A stored 1 means unlocked, and totalPurchasedUfos adds
    /// these values together.
    /// </summary>
    private static GRHiddenInt[] _ufoUnlocks;
    private static GRHiddenInt _healthPacks;
    private static GRHiddenInt _headStarts;
    private static GRHiddenInt _meterUps;
    private static GRHiddenInt _usedFacebookLike;
    
    /// <summary>
    /// Written by evaluateAffordableItems and read only through affordableItems, which recomputes
    /// it on every access.
    /// </summary>
    private static int _affordableItems;

    /// <summary>
    /// Makes repeated Create calls keep the file and values that already exist.
    /// </summary>
    private static bool _created = false;

    /// <summary>
    /// Returns 0 rather than failing when Create has not run yet.
    /// </summary>
    public static int healthPacks
    {
        get 
        {
            return _healthPacks == null ? 0 : _healthPacks.Value;
        }
    }

    public static int headStarts
    {
        get 
        {
            return _headStarts == null ? 0 : _headStarts.Value; 
        }
    }

    public static int meterUps
    {
        get 
        {
            return _meterUps == null ? 0 : _meterUps.Value; 
        }
    }

    public static int healthPackCost
    {
        get
        {
            return HEALTHPACKCOST;
        }
    }

    public static int headStartCost
    {
        get
        {
            return HEADSTARTCOST;
        }
    }

    public static int meterUpCost
    {
        get
        {
            return METERUPCOST;
        }
    }

    /// <summary>
    /// Recomputed from the current coins on every read, so it never lags behind a purchase.
    /// </summary>
    public static int affordableItems
    {
        get
        {
            evaluateAffordableItems();
            return _affordableItems;
        }
    }

    /// <summary>
    /// The getter returns 0 before Create. The setter writes and saves the value directly, so it
    /// needs Create to have run.
    /// </summary>
    public static int usedFacebookLike
    {
        get
        {
            return _usedFacebookLike == null ? 0 : _usedFacebookLike.Value;
        }
        set
        {
            _usedFacebookLike.Value = value;
            _usedFacebookLike.Save();
        }
    }

    /// <summary>
    /// Must run before any purchase, use, unlock or upgrade method, since each of them dereferences
    /// the values built here. Each value is bound to dataFile under its own key string, so changing
    /// a key changes which stored value is read.
    /// </summary>
    public static void Create()
    {
        if (_created == true)
        {
            return;    
        }

        _created = true;

        dataFile = new GRDataFile("PlayerInventory");
        // Each upgrade object gets its localized title as its display name and stores its tier
        // under its own key prefix.
        ufoUpgrades = new UFOData(dataFile, GRLanguage.GetString(GRLang.langID.UPGRADE_UFO_TITLE));
        powerupRampage = new RampagePowerupData(dataFile, GRLanguage.GetString(GRLang.langID.UPGRADE_RAMPAGE_TITLE));
        powerupMagnet = new MagnetPowerupData(dataFile, GRLanguage.GetString(GRLang.langID.UPGRADE_MAGNET_TITLE));
        powerupMultiply = new MultiplyPowerupData(dataFile, GRLanguage.GetString(GRLang.langID.UPGRADE_MULTIPLY_TITLE));

        _ufoUnlocks = new GRHiddenInt[] 
        {
            new GRHiddenInt(dataFile, "UFO_Nick_Unlock"),
            new GRHiddenInt(dataFile, "UFO_Andres_Unlock"),
            new GRHiddenInt(dataFile, "UFO_Marc_Unlock"),
            new GRHiddenInt(dataFile, "UFO_Tania_Unlock")
        };
        
        _healthPacks = new GRHiddenInt(dataFile, "Health_Packs");
        _headStarts = new GRHiddenInt(dataFile, "Head_Starts");
        _meterUps = new GRHiddenInt(dataFile, "Meter_Ups");
        _usedFacebookLike = new GRHiddenInt(dataFile, "fbLike");
    }

    public static void SaveFile()
    {
        dataFile.Save();
    }
    
    /// <summary>
    /// Checks the price, then takes off the coins and saves them before adding the item and saving
    /// it. For example, 6000 coins become 1000 coins plus one more health pack; with 4999 coins the
    /// method returns false and nothing changes. PurchaseHeadStart and PurchaseMeterUp follow the
    /// same steps.
    /// </summary>
    public static bool PurchaseHealthPack()
    {
        if (StatKeeper.availableCoins.Value < HEALTHPACKCOST)
        {
            return false;
        }  
        
        StatKeeper.availableCoins.Value -= HEALTHPACKCOST;
        StatKeeper.availableCoins.Save();
        
        _healthPacks.Value++;
        _healthPacks.Save();

        return true;
    }
    
    public static bool PurchaseHeadStart()
    {
        if (StatKeeper.availableCoins.Value < HEADSTARTCOST)
        {
            return false;
        }  
        
        StatKeeper.availableCoins.Value -= HEADSTARTCOST;
        StatKeeper.availableCoins.Save();
        
        _headStarts.Value++;
        _headStarts.Save();

        return true;
    }

    public static bool PurchaseMeterUp()
    {
        if (StatKeeper.availableCoins.Value < METERUPCOST)
        {
            return false;
        }  
        
        StatKeeper.availableCoins.Value -= METERUPCOST;
        StatKeeper.availableCoins.Save();
        
        _meterUps.Value++;
        _meterUps.Save();

        return true;
    }

    /// <summary>
    /// Returns 0 when none are held. Otherwise it completes the use-powerup achievement, lowers the
    /// count and saves it, then returns the amount the caller should apply. UseHeadStart and
    /// UseMeterUp work the same way.
    /// </summary>
    public static int UseHealthPack()
    {
        if (_healthPacks.Value == 0)
        {
            return 0;
        }

       StatKeeper.CompleteAchievement(StatKeeper.ACHID.ACH_USE_POWERUP);
        
        _healthPacks.Value--;
        _healthPacks.Save();

        return HEALTHPACKINCREASE;
    }
    
    public static int UseHeadStart()
    {
        if (_headStarts.Value == 0)
        {
            return 0;
        }
        
        StatKeeper.CompleteAchievement(StatKeeper.ACHID.ACH_USE_POWERUP);
        
        _headStarts.Value--;
        _headStarts.Save();

        return HEADSTARTDISTANCE;
    }

    public static int UseMeterUp()
    {
        if (_meterUps.Value == 0)
        {
            return 0;
        }
        
        StatKeeper.CompleteAchievement(StatKeeper.ACHID.ACH_USE_POWERUP);
        
        _meterUps.Value--;
        _meterUps.Save();

        return METERUPLEVEL;
    }
    
    /// <summary>
    /// Index 0 is the default UFO and is always unlocked. After the decrement, indices 1 to 4 map
    /// to _ufoUnlocks[0..3], so the valid range is 0 to 4.
    /// </summary>
    public static bool ufoUnlocked (int index)
    {
        if (index == 0)
        {
            return true;
        }
        
        index--;
        
        return _ufoUnlocks[index].Value == 1 ? true : false;
    }
    
    /// <summary>
    /// Refuses when the player can't pay or already owns the UFO. For index 0 the ownership check
    /// is always true, so the free UFO is never bought. Coins are taken off and saved before the
    /// flag is set to 1 and saved. For example, index 2 with 16000 coins leaves 1000 coins.
    /// </summary>
    public static bool unlockUFO(int index)
    {
        if (ufoCost(index) > StatKeeper.availableCoins.Value)
        {
            return false;
        }
        
        if (ufoUnlocked(index) == true)
        {
            return false;
        }

        StatKeeper.availableCoins.Value -= ufoCost(index);
        StatKeeper.availableCoins.Save();
        
        index--;
        
        _ufoUnlocks[index].Value = 1;
        _ufoUnlocks[index].Save();

        return true;
    }
    
    /// <summary>
    /// The decrement makes indices 1 to 4 select the four unlock prices. Index 0, and any index
    /// outside that range, gives 0.
    /// </summary>
    public static int ufoCost (int index)
    {
        if (index == 0)
        {
            return 0;
        }
        
        index--;
        
        switch (index)
        {
        case 0:
            return NICKCOST;
        case 1:
            return ANDRESCOST;
        case 2:
            return MARCCOST;
        case 3:
            return TANIACOST;
        }

        return 0;
    }

    /// <summary>
    /// Adds the tiers of all four upgrades, so the result runs from 0 to 4 × MAXTIER, which is 12.
    /// </summary>
    public static int totalPurchasedLevels()
    {
        int total = 0;
        
        total += powerupMultiply.tier;
        total += powerupMagnet.tier;
        total += powerupRampage.tier;
        total += ufoUpgrades.tier;

        return total;
    }
    
    public static int totalPurchasedUfos()
    {
        int total = 0;

        for (int i = 0; i < _ufoUnlocks.Length; ++i)
        {
            total += _ufoUnlocks[i].Value;
        }

        return total;
    }

    /// <summary>
    /// Sets every unlock, consumable count and upgrade tier to 0 and saves each one, then calls
    /// DeleteAll on the data file.
    /// </summary>
    public static void ClearAll()
    {
        for (int i = 0; i < _ufoUnlocks.Length; ++i)
        {
            _ufoUnlocks[i].Value = 0;
            _ufoUnlocks[i].Save();
        }

        _headStarts.Value = 0;
        _headStarts.Save();

        _healthPacks.Value = 0;
        _healthPacks.Save();

        _meterUps.Value = 0;
        _meterUps.Save();

        ufoUpgrades.Clear();
        powerupRampage.Clear();
        powerupMagnet.Clear();
        powerupMultiply.Clear();

        dataFile.DeleteAll();
    }

    /// <summary>
    /// Grants every UFO, 100 of each consumable and the top tier of every upgrade, saving each
    /// value, without touching coins.
    /// </summary>
    public static void UnlockAll()
    {
        for (int i = 0; i < _ufoUnlocks.Length; ++i)
        {
            _ufoUnlocks[i].Value = 1;
            _ufoUnlocks[i].Save();
        }

        _headStarts.Value = 100;
        _headStarts.Save();

        _healthPacks.Value = 100;
        _healthPacks.Save();

        _meterUps.Value = 100;
        _meterUps.Save();

        ufoUpgrades.UpgradeAll();
        powerupRampage.UpgradeAll();
        powerupMagnet.UpgradeAll();
        powerupMultiply.UpgradeAll();
    }

    /// <summary>
    /// Counts each item whose price is within the current coins and that can still be bought. Those
    /// are upgrades below MAXTIER, UFOs still locked, and the three consumables, which have no
    /// limit. Bestiary.affordableItems is added at the end, so the result equals affordableUFOs
    /// plus affordablePowerups plus affordableHumans. For example, with 5000 coins and everything
    /// at tier 0, seven items count plus the bestiary count: the UFO upgrade (1000), the three
    /// powerups (200 each), the health pack (5000), the head start (2000) and the meter up (1000).
    /// </summary>
    static void evaluateAffordableItems()
    {
        _affordableItems = 0;

        int coins = StatKeeper.availableCoins.Value;

        if (ufoUpgrades.cost <= coins && ufoUpgrades.maxedOut == false)
        {
            _affordableItems++;
        }
        if (NICKCOST <= coins && ufoUnlocked(eUnlockableUFOs.Nick) == false)
        {
            _affordableItems++;
        }
        if (ANDRESCOST <= coins && ufoUnlocked(eUnlockableUFOs.Andres) == false)
        {
            _affordableItems++;
        }
        if (MARCCOST <= coins && ufoUnlocked(eUnlockableUFOs.Marc) == false)
        {
            _affordableItems++;
        }
        if (TANIACOST <= coins && ufoUnlocked(eUnlockableUFOs.Tania) == false)
        {
            _affordableItems++;
        }
        if (powerupRampage.cost <= coins && powerupRampage.maxedOut == false)
        {
            _affordableItems++;
        }
        if (powerupMagnet.cost <= coins && powerupMagnet.maxedOut == false)
        {
            _affordableItems++;
        }
        if (powerupMultiply.cost <= coins && powerupMultiply.maxedOut == false)
        {
            _affordableItems++;
        }
        if (HEALTHPACKCOST <= coins)
        {
            _affordableItems++;
        }
        if (HEADSTARTCOST <= coins)
        {
            _affordableItems++;
        }
        if (METERUPCOST <= coins)
        {
            _affordableItems++;
        }

        _affordableItems += Bestiary.affordableItems;
    }

    /// <summary>
    /// Counts the UFOs that are still locked and whose unlock price is within the current coins.
    /// </summary>
    public static int affordableUFOs()
    {
        int affordable = 0;

        int coins = StatKeeper.availableCoins.Value;
        
        if (NICKCOST <= coins && ufoUnlocked(eUnlockableUFOs.Nick) == false)
        {
            affordable++;
        }
        if (ANDRESCOST <= coins && ufoUnlocked(eUnlockableUFOs.Andres) == false)
        {
            affordable++;
        }
        if (MARCCOST <= coins && ufoUnlocked(eUnlockableUFOs.Marc) == false)
        {
            affordable++;
        }
        if (TANIACOST <= coins && ufoUnlocked(eUnlockableUFOs.Tania) == false)
        {
            affordable++;
        }

        return affordable;
    }

    /// <summary>
    /// Uses the same rules as evaluateAffordableItems for the four upgrades and three consumables,
    /// leaving out UFO unlocks and bestiary items.
    /// </summary>
    public static int affordablePowerups()
    {
        int affordable = 0;

        int coins = StatKeeper.availableCoins.Value;
        
        if (ufoUpgrades.cost <= coins && ufoUpgrades.maxedOut == false)
        {
            affordable++;
        }
        if (powerupRampage.cost <= coins && powerupRampage.maxedOut == false)
        {
            affordable++;
        }
        if (powerupMagnet.cost <= coins && powerupMagnet.maxedOut == false)
        {
            affordable++;
        }
        if (powerupMultiply.cost <= coins && powerupMultiply.maxedOut == false)
        {
            affordable++;
        }
        if (HEALTHPACKCOST <= coins)
        {
            affordable++;
        }
        if (HEADSTARTCOST <= coins)
        {
            affordable++;
        }
        if (METERUPCOST <= coins)
        {
            affordable++;
        }

        return affordable;
    }

    public static int affordableHumans()
    {
        return Bestiary.affordableItems;
    }

    /// <summary>
    /// Implemented by the three powerup classes, so a caller can read a duration without knowing
    /// which powerup it has.
    /// </summary>
    public interface IPowerupData
    {
        int duration { get; }
    }

    /// <summary>
    /// Base for the four tiered upgrades. It holds the display name and the tier, stored under
    /// dataRef plus "_tier" (for example "UFO_U_tier"), and it does the buying and advancing.
    /// Subclasses supply the cost and description for each tier.
    /// </summary>
    public abstract class UpgradeableData
    {
        protected string _name;
        protected GRHiddenInt _tier;
        protected int[] prices;
        
        public abstract int cost
        {
            get;
        }

        public abstract string description
        {
            get;
        }

        public UpgradeableData(GRDataFile dataFile, string name, string dataRef)
        {
            _name = name;
            _tier = new GRHiddenInt(dataFile, dataRef + "_tier");
        }

        public string name
        {
            get { return _name; }
        }

        public bool maxedOut
        {
            get { return _tier.Value == MAXTIER; }
        }

        public bool unlocked
        {
            get { return _tier.Value != 0; }
        }

        public int tier
        {
            get { return _tier.Value; }
        }

        /// <summary>
        /// Refuses at MAXTIER before charging anything. Otherwise it charges the cost of the
        /// current tier and, only if that succeeds, raises the tier by one and saves it. For
        /// example, a powerup at tier 1 with 2500 coins costs 2000, leaving 500 coins and tier 2.
        /// </summary>
        public bool Upgrade()
        {
            if (_tier.Value == MAXTIER)
            {
                return false;
            }

            if (Purchase() == false)
            {
                return false;
            }

            _tier.Value++;
            _tier.Save();
            return true;
        }

        /// <summary>
        /// Clear and UpgradeAll set the tier directly and don't touch coins.
        /// </summary>
        public void Clear()
        {
            _tier.Value = 0;
            _tier.Save();
        }

        public void UpgradeAll()
        {
            _tier.Value = MAXTIER;
            _tier.Save();
        }

        /// <summary>
        /// Reads cost for the current tier, so it must run before the tier is raised.
        /// </summary>
        bool Purchase()
        {
            if (StatKeeper.availableCoins.Value < cost)
            {
                return false;
            }  
            
            StatKeeper.availableCoins.Value -= cost;
            StatKeeper.availableCoins.Save();

            return true;
        }
    }

    public class UFOData : UpgradeableData
    {
        public UFOData(GRDataFile dataFile, string name) : base(dataFile, name, "UFO_U")
        {
        }

        /// <summary>
        /// Tier 0 gives 3, tiers 1 and 2 give 4, and tier 3 gives 5.
        /// </summary>
        public int maxHealth
        {
            get 
            { 
                if (_tier.Value >= 3) 
                {
                    return UFOHEALTH_TIER2;
                }
                else if (_tier.Value >= 1) 
                {
                    return UFOHEALTH_TIER1;
                }

                return UFOHEALTH_START;
            }
        }

        public bool keepsPowerups
        {
            get
            {
                return false;
            }
        }
    
        /// <summary>
        /// True from tier 2 on.
        /// </summary>
        public bool upgradedMultiplier
        {
            get
            {
                return _tier.Value >= 2;
            }
        }

        /// <summary>
        /// Price of reaching the next tier: 1000, then 5000, then 7500, and 0 once at MAXTIER.
        /// </summary>
        public override int cost
        {
            get
            {
                switch (_tier.Value)
                {
                case 0:
                    return UFOCOST_TIER1;
                case 1:
                    return UFOCOST_TIER2;
                case 2:
                    return UFOCOST_TIER3;
                }
                
                return 0;
            }
        }

        /// <summary>
        /// Text for the next tier to be bought. The max text is returned at MAXTIER or any other
        /// tier value.
        /// </summary>
        public override string description
        {
            get
            {
                switch (_tier.Value)
                {
                case 0:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_UFO_LEVEL2);
                case 1:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_UFO_LEVEL4);
                case 2:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_UFO_LEVEL5);
                }
                    
                return GRLanguage.GetString(GRLang.langID.UPGRADE_UFO_MAX);
            }
        }
    }

    public class RampagePowerupData : UpgradeableData, IPowerupData
    {
        public RampagePowerupData(GRDataFile dataFile, string name) : base(dataFile, name, "PU_Ra")
        {

        }

        /// <summary>
        /// Only tiers 2 and 3 lengthen the rampage: 5 at tiers 0 and 1, 10 at tier 2 and 15 at tier
        /// 3.
        /// </summary>
        public int duration
        {
            get 
            { 
                if (_tier.Value >= 3) 
                {
                    return RAMPAGEDURATION_TIER2;
                }
                else if (_tier.Value >= 2) 
                {
                    return RAMPAGEDURATION_TIER1;
                }

                return RAMPAGEDURATION_START;
            }
        }

        /// <summary>
        /// The same at every tier.
        /// </summary>
        public int radius
        {
            get
            {
                return RAMPAGERADIUS_START;
            }
        }

        /// <summary>
        /// Returns 0 at MAXTIER, a price Upgrade never charges because it refuses first.
        /// </summary>
        public override int cost
        {
            get
            {
                switch (_tier.Value)
                {
                case 0:
                    return POWERUPCOST_TIER1;
                case 1:
                    return POWERUPCOST_TIER2;
                case 2:
                    return POWERUPCOST_TIER3;
                }
                
                return 0;
            }
        }

        public override string description
        {
            get
            {
                switch (_tier.Value)
                {
                case 0:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_RAMPAGE_LEVEL1);
                case 1:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_RAMPAGE_LEVEL2);
                case 2:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_RAMPAGE_LEVEL4);
                }
                    
                return GRLanguage.GetString(GRLang.langID.UPGRADE_RAMPAGE_MAX);
            }
        }
    }

    public class MagnetPowerupData : UpgradeableData, IPowerupData
    {
        public MagnetPowerupData(GRDataFile dataFile, string name) : base(dataFile, name, "PU_Ma")
        {

        }
        
        /// <summary>
        /// 15 at tiers 0 and 1, 20 at tier 2, and 25 at tier 3.
        /// </summary>
        public int duration
        {
            get 
            { 
                if (_tier.Value >= 3) 
                {
                    return MAGNETDURATION_TIER2;
                }
                else if (_tier.Value >= 2) 
                {
                    return MAGNETDURATION_TIER1;
                }

                return MAGNETDURATION_START;
            }
        }

        public int multiplier
        {
            get
            {
                return MAGNETMULTIPLIER_START;
            }
        }

        public override int cost
        {
            get
            {
                switch (_tier.Value)
                {
                case 0:
                    return POWERUPCOST_TIER1;
                case 1:
                    return POWERUPCOST_TIER2;
                case 2:
                    return POWERUPCOST_TIER3;
                }
                
                return 0;
            }
        }

        public override string description
        {
            get
            {
                switch (_tier.Value)
                {
                case 0:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_MAGNET_LEVEL1);
                case 1:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_MAGNET_LEVEL2);
                case 2:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_MAGNET_LEVEL4);
                }
                    
                return GRLanguage.GetString(GRLang.langID.UPGRADE_MAGNET_MAX);
            }
        }
    }

    public class MultiplyPowerupData : UpgradeableData, IPowerupData
    {
        public MultiplyPowerupData(GRDataFile dataFile, string name) : base(dataFile, name, "PU_Mu")
        {

        }

        /// <summary>
        /// 10 at tiers 0 and 1, 15 at tier 2, and 20 at tier 3.
        /// </summary>
        public int duration
        {
            get 
            { 
                if (_tier.Value >= 3) 
                {
                    return MULTIPLYDURATION_TIER2;
                }
                else if (_tier.Value >= 2) 
                {
                    return MULTIPLYDURATION_TIER1;
                }
                
                return MULTIPLYDURATION_START;
            }
        }

        /// <summary>
        /// Always 2, at every tier.
        /// </summary>
        public int multiplier
        {
            get
            {
                return MULTIPLYVALUE_START;
            }
        }

        public override int cost
        {
            get
            {
                switch (_tier.Value)
                {
                case 0:
                    return POWERUPCOST_TIER1;
                case 1:
                    return POWERUPCOST_TIER2;
                case 2:
                    return POWERUPCOST_TIER3;
                }
                
                return 0;
            }
        }

        public override string description
        {
            get
            {
                switch (_tier.Value)
                {
                case 0:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_MULTIPLY_LEVEL1);
                case 1:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_MULTIPLY_LEVEL2);
                case 2:
                    return GRLanguage.GetString(GRLang.langID.UPGRADE_MULTIPLY_LEVEL4);
                }
                    
                return GRLanguage.GetString(GRLang.langID.UPGRADE_MULTIPLY_MAX);
            }
        }
    }
}
