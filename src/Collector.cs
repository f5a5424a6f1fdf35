/*
 * Base collector that tells the object it was collected, saying whether the UFO did it, and then
 * calls Free on it.
 */
using UnityEngine;

public class Collector : MonoBehaviour {
    public virtual void collectObject(CollectableObject c, bool ufo = false)
    {
        c.OnCollected(ufo);
        c.Free();
    }
}
