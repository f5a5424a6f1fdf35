/*
 * In Awake, sets Application.targetFrameRate to limitFrameRate (25 by default), but only when
 * Quality.HighQuality is false.
 */
using UnityEngine;

public class LimitFrameRate : MonoBehaviour
{
    public int limitFrameRate = 25;

    #region MonoBehaviour

    private void Awake()
    {
        if (Quality.HighQuality == false)
        {
            Application.targetFrameRate = limitFrameRate;
        }
    }

    #endregion
}
