/*
 * A collectable pickup that can turn into a different pickup type as the game's distance grows. It
 * can link to creature data by name, and moves to the person layer on creation. When collected, it
 * restores its scale in high quality and reports the collection to that creature data.
 */
using UnityEngine;
using System;

public class Pickup : CollectableObject {

    [Serializable]
    public class PickupTier {
        public Pickup pickup;
        public float spawnDistance;
    }

    public int scoreValue;
    public PickupTier[] pickupTiers;

    [HideInInspector]
    public string assetReference;

    private Bestiary.BeastData _beastData = null;
    public Bestiary.BeastData beastData { get { return _beastData; } set { _beastData = value; } }

    public override void OnAdd() {
        base.OnAdd();

        // The creature data is looked up once, when the object is registered with the recycler.
        if(assetReference != string.Empty) {
            _beastData = Bestiary.GetBeastByName(assetReference);
        }
    }

    public override void OnCreate() {
        base.OnCreate();
        if(gameObject.layer == 12)
            gameObject.layer = (int)PhysicsLayers.Person;
    }

    /// <summary>
    /// Tiers come from the original prefab when this is a pooled copy. The loop stops at the first
    /// tier out of reach, so tiers are meant to be sorted by spawnDistance. A tier lower than the
    /// one before it is counted only once a later in-range tier is not lower. For example,
    /// distances [0, 100, 50, 200] at distance 150 give validTiers 2, so the roll picks only index
    /// 0 or 1.
    /// </summary>
    public virtual Pickup GetSpawnInstance() {
        PickupTier[] tiers;
        if(original == null || original == this) {
            tiers = pickupTiers;
        }
        else {
            tiers = ((Pickup)original).pickupTiers;
        }
        if(tiers == null || tiers.Length == 0)
            return this;
        int distance = StatKeeper.distance.game;
        int validTiers = 0;
        int includedInCurrent = 0;
        for(int i = 0; i < tiers.Length; i++) {
            if(tiers[i].spawnDistance > distance) {
                break;
            }
            //If this tier is exactly equal to the last one, it's a chance to spawn the same type of pickup again
            if(i == 0 || tiers[i].spawnDistance >= tiers[i - 1].spawnDistance) {
                validTiers++;
                validTiers += includedInCurrent;
                includedInCurrent = 0;
            }
            else {
                includedInCurrent++;
            }
        }

        int roll = UnityEngine.Random.Range(0, validTiers);

        return tiers[roll].pickup;
    }

    public override void OnCollected(bool ufo) {
        base.OnCollected(ufo);
        if(Quality.HighQuality)
            transform.localScale = initialScale;
        // Creature data is set only when assetReference named an entry.
        if(beastData != null)
            beastData.Collect(ufo);
    }
}
