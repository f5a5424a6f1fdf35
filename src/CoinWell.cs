/*
 * Pickup that yields a coin at a fixed interval: each call to giveCoin adds the frame time to a
 * counter and, once the counter reaches coinGiveInterval, resets it and returns a new pickup from
 * the PickupSpawner on the same object.
 */
using UnityEngine;

public class CoinWell : Pickup {

    public float coinGiveInterval;
    private float coinGiveCounter;
    private PickupSpawner coinSpawner;

    private PickupCollider activeCollider; //will become filled when the well is visible to the ufo and the beam is magnetized

    void Awake()
    {
        coinSpawner = GetComponent<PickupSpawner>();
    }

    void OnBecameVisible()
    {
        if (!UFOParts.beamController.magnetized) return;
        activeCollider = UFOParts.pickupCollider;
    }

    void OnBecameInvisible()
    {
        if (!activeCollider) return;
        activeCollider = null;
    }

    public Pickup giveCoin()
    {
        // The counter moves only when giveCoin is called; with an interval of 0.5 called every
        // 1/60 s, about every 31st call returns a coin and the rest return null.
        if(coinGiveCounter < coinGiveInterval)
        {
            coinGiveCounter += Time.deltaTime;
            return null;
        }
        else
        {
            coinGiveCounter = 0;
            return coinSpawner.spawnObject(null) as Pickup;
        }
    }

}
