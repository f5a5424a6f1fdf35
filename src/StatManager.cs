/*
 * Turns gameplay events into per-game and lifetime statistics in StatKeeper, applying the current
 * score multiplier and powerups. Every member except the prefab fields and Awake is static; the
 * scene component supplies instance, whose prefabs identify an obstacle by comparing its original
 * reference. Initialize starts a game: it resets StatKeeper's per-game data, snapshots the highs,
 * distance and start time, and opens a timed "game" event through UFOFlurry. BeginDeathRecord and
 * then EndDeathRecord close the game, filling gameData and ending that event.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatManager : MonoBehaviour
{
    //Set to the Prefab
    public RecycleableObject fence;
    public RecycleableObject shed;
    public RecycleableObject silo;
    public RecycleableObject barrel;
    public RecycleableObject house;
    public RecycleableObject barn;
    public RecycleableObject truck;
    /// <summary>
    /// Each prefab is matched by reference against Obstacle.original; the _static variants count as
    /// the same vehicle or tank.
    /// </summary>
    public RecycleableObject truck_static;
    public RecycleableObject sedan;
    public RecycleableObject sedan_static;
    public RecycleableObject policeCar;
    public RecycleableObject policeCar_static;
    public RecycleableObject jeep;
    public RecycleableObject jeep_static;
    public RecycleableObject tank;
    public RecycleableObject tank_static;

    /// <summary>
    /// Set by Awake; AddObstacle, BeginDeathRecord and the type checks read prefabs through it, so
    /// the component must exist before they run.
    /// </summary>
    static StatManager instance;

    /// <summary>
    /// Distance already credited this game; AddDistance adds only the part beyond it.
    /// </summary>
    static int lastDistance;
    /// <summary>
    /// Distance at the moment of death, so EndDeathRecord can work out how much distance was gained
    /// afterwards.
    /// </summary>
    static int deathDistance;

    //recorded for end-game information
    static int previousHighScore;
    /// <summary>
    /// Highs captured in Initialize, so newHighScore and newHighDistance compare against the record
    /// from before this game.
    /// </summary>
    static int previousHighDistance;

    /// <summary>
    /// Time.time at Initialize; EndDeathRecord logs the seconds elapsed since.
    /// </summary>
    static float startTime;

    static int startingHealthPacks;
    static int startingMeterUps;
    static int startingHeadStarts;

    /// <summary>
    /// String values sent with the "game" event: finalTile is set in BeginDeathRecord and the rest
    /// in EndDeathRecord.
    /// </summary>
    static Dictionary<string, string> gameData = new Dictionary<string, string>(11)
    {
        {"finalTile", string.Empty},
        {"distance", string.Empty},
        {"score", string.Empty},
        {"coins", string.Empty},
        {"time", string.Empty},
        {"ufoTier", string.Empty},
        {"gamesPlayed", string.Empty},
        {"totalCoins", string.Empty},
    };

    public static bool newHighScore
    {
        get { return StatKeeper.score.game > previousHighScore; }
    }

    public static bool newHighDistance
    {
        get { return StatKeeper.distance.game > previousHighDistance; }
    }

    public void Awake()
    {
        instance = this;
    }

    //-----------------------------------------------------------------------------------------------
    public static void Initialize()
    {
        // StatKeeper is created and reset before its highs are read below.
        StatKeeper.Create();
        StatKeeper.ResetGameData();

        previousHighScore = StatKeeper.score.high;
        previousHighDistance = StatKeeper.distance.high;

        lastDistance = 0;

        startTime = Time.time;

        startingHealthPacks = InventoryKeeper.healthPacks;
        startingMeterUps = InventoryKeeper.meterUps;
        startingHeadStarts = InventoryKeeper.headStarts;

        // Opens the timed event that EndDeathRecord ends.
        UFOFlurry.logEventWithParameters("game", gameData, true);
    }

    //-----------------------------------------------------------------------------------------------
    public static void AddCoin(CoinPickup c)
    {
        // Example: scoreValue 10, multiplyValue 2 and coinValue 1 with MULTIPLY active and
        // multiplier 2 give 40 score and 2 coins; with MAGNET instead, 1 is added to the magnet
        // tally and score is 20 times the magnet multiplier.
        int scoreValue = c.scoreValue * UFOParts.ufoController.multiplyValue;

        int coinValue = c.coinValue;

        if (UFOParts.ufoController.activePowerup == Powerup.PowerupType.MAGNET)
        {
            // The magnet tally takes the coin value before any multiplier.
            StatKeeper.coinsCollectedMagnet.game = StatKeeper.coinsCollectedMagnet.game + coinValue;
        }

        if (UFOParts.ufoController.activePowerup == Powerup.PowerupType.MAGNET)
        {
            scoreValue *= InventoryKeeper.powerupMagnet.multiplier;
        }

        if (UFOParts.ufoController.activePowerup == Powerup.PowerupType.MULTIPLY)
        {
            coinValue *= InventoryKeeper.powerupMultiply.multiplier;

            scoreValue *= InventoryKeeper.powerupMultiply.multiplier;
        }

        StatKeeper.coins.game += coinValue;
        StatKeeper.score.game += scoreValue;
    }

    //-----------------------------------------------------------------------------------------------
    public static void AddPowerup()
    {
        StatKeeper.powerupsCollected.game++;
    }

    //-----------------------------------------------------------------------------------------------
    public static void AddPickup(Pickup p)
    {
        // Scored like a coin, but only MULTIPLY boosts it.
        int scoreValue = p.scoreValue * UFOParts.ufoController.multiplyValue;

        if (UFOParts.ufoController.activePowerup == Powerup.PowerupType.MULTIPLY)
        {
            scoreValue *= InventoryKeeper.powerupMultiply.multiplier;
        }

        StatKeeper.score.game += scoreValue;
    }

    //-----------------------------------------------------------------------------------------------
    public static void AddObstacle(Obstacle o)
    {
        // Vehicles and tanks are counted separately and return early, so only other obstacles
        // reach the general and per-type tallies; tanks get no RAMPAGE count.
        if (isVehicle(o.original))
        {
            StatKeeper.vehiclesDestroyed.game++;

            if (UFOParts.ufoController.activePowerup == Powerup.PowerupType.RAMPAGE)
            {
                StatKeeper.vehiclesDestroyedRampage.game++;
            }
            return;
        }

        if (isTank(o.original))
        {
            StatKeeper.tanksDestroyed.game++;
            return;
        }

        StatKeeper.obstaclesDestroyed.game++;

        if (UFOParts.ufoController.activePowerup == Powerup.PowerupType.RAMPAGE)
        {
            StatKeeper.obstaclesDestroyedRampage.game++;
        }

        // Obstacles matching none of these six prefabs still count toward obstaclesDestroyed.
        if (o.original == instance.fence)
        {
            StatKeeper.fencesDestroyed.game++;
        }
        else if (o.original == instance.shed)
        {
            StatKeeper.shedsDestroyed.game++;
        }
        else if (o.original == instance.silo)
        {
            StatKeeper.silosDestroyed.game++;
        }
        else if (o.original == instance.barrel)
        {
            StatKeeper.barrelsDestroyed.game++;
        }
        else if (o.original == instance.house)
        {
            StatKeeper.housesDestroyed.game++;
        }
        else if (o.original == instance.barn)
        {
            StatKeeper.barnsDestroyed.game++;
        }
    }

    //-----------------------------------------------------------------------------------------------
    public static void AddDistance(int currentDistance)
    {
        //you don't want to give freebies on the tutorial
        if (Managers.groundManager.groundState == GroundManager.GroundState.TUTORIAL)
        {
            return;
        }

        // Ignores repeated or smaller readings, so the same distance is never credited twice.
        if (currentDistance <= lastDistance)
        {
            return;
        }

        int multiplyValue = UFOParts.ufoController.multiplyValue;

        if (UFOParts.ufoController.activePowerup == Powerup.PowerupType.MULTIPLY)
        {
            multiplyValue *= InventoryKeeper.powerupMultiply.multiplier;
        }

        // Example: lastDistance 480 and currentDistance 520 add 40 to distance and 40 times the
        // multiplier to score, and the 500 check below fires.
        StatKeeper.distance.game += currentDistance - lastDistance;

        StatKeeper.score.game += (currentDistance - lastDistance) * multiplyValue;

        // Each threshold fires only on the call that crosses it, because lastDistance is updated
        // at the end.
        if (lastDistance <= 500 && currentDistance > 500)
        {
            StatKeeper.CheckAchievement(10);
            StatKeeper.CheckAchievement(21);
            StatKeeper.CheckAchievement(14);
        }

        if (lastDistance <= 1000 && currentDistance > 1000)
        {
            StatKeeper.CheckAchievement(15);
            StatKeeper.CheckAchievement(16);
        }

        lastDistance = currentDistance;
    }

    //-----------------------------------------------------------------------------------------------
    public static void BeginDeathRecord(Obstacle o)
    {
        // Captured first so EndDeathRecord can measure the distance gained after this point.
        deathDistance = StatKeeper.distance.game;

        gameData["finalTile"] = Managers.groundManager.GetCurrentGroundTile(UFOParts.ufoController.transform.position).name;
        
        // The six named prefabs return after counting; vehicles, tanks and anything else go on to
        // the achievement check below.
        if (o.original == instance.fence)
        {
            StatKeeper.deathsByFence.Value++;
            return;
        }
        else if (o.original == instance.shed)
        {
            StatKeeper.deathsByShed.Value++;
            return;
        }
        else if (o.original == instance.silo)
        {
            StatKeeper.deathsBySilo.Value++;
            return;
        }
        else if (o.original == instance.barrel)
        {
            StatKeeper.deathsByBarrel.Value++;
            return;
        }
        else if (o.original == instance.house)
        {
            StatKeeper.deathsByHouse.Value++;
            return;
        }
        else if (o.original == instance.barn)
        {
            StatKeeper.deathsByBarn.Value++;
            return;
        }
        else if(isVehicle(o.original))
        {
            StatKeeper.deathsByVehicle.Value++;
        }

        // Completes achievement 2 only when the fatal obstacle is not one of the six named prefabs
        // and the ground is in VEHICLE state at vehicle difficulty 0.
        if (Managers.groundManager.groundState == GroundManager.GroundState.VEHICLE &&
            Managers.groundManager.CurrentVehicleDifficulty == 0)
        {
            StatKeeper.CompleteAchievement(2);
        }
    }

    //-----------------------------------------------------------------------------------------------
    public static void EndDeathRecord(int bounces)
    {
        // deathDistance belongs to this game only if BeginDeathRecord ran earlier in it.
        StatKeeper.deathFlight.game = StatKeeper.distance.game - deathDistance;
        StatKeeper.deathBounces.game = bounces;
        // Incremented before gameData is filled, so the logged gamesPlayed includes this game.
        StatKeeper.gamesPlayed.Value++;

        gameData["score"] = StatKeeper.score.game.ToString();
        gameData["distance"] = StatKeeper.distance.game.ToString();
        gameData["coins"] = StatKeeper.coins.game.ToString();
        gameData["time"] = (Time.time - startTime).ToString();
        gameData["ufoTier"] = InventoryKeeper.ufoUpgrades.tier.ToString();
        gameData["gamesPlayed"] = StatKeeper.gamesPlayed.Value.ToString();
        gameData["totalCoins"] = StatKeeper.coins.allTime.ToString();

        UFOFlurry.endTimedEvent("game", gameData);
    }

    //-----------------------------------------------------------------------------------------------
    public static void CheckMissedObject(CollectableObject c)
    {
        // Layer 14 adds to coinsMissed and layer 15 to powerupsMissed; other layers change
        // nothing.
        int c_layer = c.gameObject.layer;

        if (c_layer == 14)
        {
            StatKeeper.coinsMissed.Value++;
        }
        if (c_layer == 15)
        {
            StatKeeper.powerupsMissed.Value++;
        }
    }

    static bool isVehicle(RecycleableObject r)
    {
        // True for any of the four vehicle prefabs or their static variants; tanks are checked
        // separately in isTank.
        return (r == instance.truck || r == instance.truck_static ||
            r == instance.sedan || r == instance.sedan_static ||
            r == instance.policeCar || r == instance.policeCar_static ||
            r == instance.jeep || r == instance.jeep_static);
    }

    static bool isTank(RecycleableObject r)
    {
        return (r == instance.tank || r == instance.tank_static);
    }
}
