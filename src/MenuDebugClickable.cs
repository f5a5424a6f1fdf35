/*
 * On Start, wipes the stats, bestiary and inventory stores, then calls StatKeeper.ImmaBoss once
 * they are cleared.
 */
using UnityEngine;

public class MenuDebugClickable : MonoBehaviour
{

    void Start()
    {
        StatKeeper.ClearAll();
        Bestiary.ClearAll();
        InventoryKeeper.ClearAll();
        StatKeeper.ImmaBoss();
    }

}
