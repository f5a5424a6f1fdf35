/*
 * Coin pickup that registers with the animation manager on spawn, so it spins while on screen, and
 * unregisters when freed. The list node it hands over is created once in OnAdd, so OnAdd must run
 * before the first spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinPickup : Pickup {

    public int coinValue;
    [HideInInspector]
    public LinkedListNode<Transform> animationNode;

    public override void OnAdd()
    {
        base.OnAdd();
        animationNode = new LinkedListNode<Transform>(transform);
    }

    public override void OnFree()
    {
        base.OnFree();
        Managers.animationManager.RemoveCoin(this);
    }

    public override void OnSpawn(SerializableTile g)
    {
        base.OnSpawn(g);
        Managers.animationManager.AddCoin(this);
    }

    public override Pickup GetSpawnInstance()
    {
        // With no tiers set, the coin spawns itself.
        if (pickupTiers == null || pickupTiers.Length == 0) return this;
        int rand = UnityEngine.Random.Range(0, pickupTiers.Length);
        return pickupTiers[rand].pickup;
    }

}
