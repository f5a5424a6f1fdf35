/*
 * A pickup whose duration and unlock state come from the inventory entry for its type. RANDOM and
 * NONE report zero duration and count as unlocked.
 */
using UnityEngine;

public class Powerup : Pickup {

    public enum PowerupType {RAMPAGE, MAGNET, MULTIPLY, RANDOM, NONE};

    public PowerupType powerupType = PowerupType.NONE;

    public float duration {
        get { switch(powerupType) {
                case PowerupType.RAMPAGE:
                    return InventoryKeeper.powerupRampage.duration;
                case PowerupType.MAGNET:
                    return InventoryKeeper.powerupMagnet.duration;
                case PowerupType.MULTIPLY:
                    return InventoryKeeper.powerupMultiply.duration;
                default:
                    return 0;
            }
        }
    }

    public bool unlocked {
        get { switch(powerupType) {
                case PowerupType.RAMPAGE:
                    return InventoryKeeper.powerupRampage.unlocked;
                case PowerupType.MAGNET:
                    return InventoryKeeper.powerupMagnet.unlocked;
                case PowerupType.MULTIPLY:
                    return InventoryKeeper.powerupMultiply.unlocked;
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// A locked powerup returns null, which the pickup spawner takes as no spawn. RANDOM picks a
    /// tier uniformly and recurses into that pickup's choice, so a locked pick also yields null.
    /// </summary>
    public override Pickup GetSpawnInstance() {
        if(!unlocked)
            return null;
        if(pickupTiers.Length == 0)
            return this;
        if(powerupType == PowerupType.RANDOM) {
            return pickupTiers[Random.Range(0, pickupTiers.Length)].pickup.GetSpawnInstance();
        }
        return this;
    }
}
