/*
 * Trigger volume that sends every collectable entering it to StatManager.CheckMissedObject and
 * then collects it without the UFO flag, so no collection sound plays.
 */
using UnityEngine;

public class CollectionManager : Collector {
    //mostly used for pickups
    void OnTriggerEnter(Collider other)
    {
        CollectableObject c = other.GetComponent<CollectableObject>();
        StatManager.CheckMissedObject(c);
        collectObject(c);
    }
}
