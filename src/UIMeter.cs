using UnityEngine;

/// <summary>
/// Shows a meter as a series of sprite frames, with exactly one visible at a time, chosen from a 0
/// to 1 value. It also offers iTween scale punches outward or inward that ignore time scale, so
/// they still play while the game is paused.
/// </summary>
public class UIMeter : MonoBehaviour
{
    public tk2dSprite[] meterFrames;
    private float duration = 1f;
    private Vector3 punchUpScale = new Vector3(0.2f, 0.2f, 0.2f);
    private Vector3 punchDownScale = new Vector3(-0.2f, -0.2f, -0.2f);
    
    void Awake()
    {
        HideAllFrames();
        // Starts on frame 0, which is the empty state, when any frames are assigned.
        if (meterFrames.Length > 0)
        {
            meterFrames[0].gameObject.active = true;
        }
    }
    
    /// <summary>
    /// Shows only the meter frame that matches percent
    /// </summary>
    public void SetMeterValue(float percent)
    {
        int numberOfFrames = meterFrames.Length;
        // For example, with 5 frames a value of 0.5 gives floor(2.5), which is frame 2. A value of
        // 1.0 gives 5, which is clamped to frame 4, and negative values are clamped to frame 0.
        int index = Mathf.FloorToInt(percent * numberOfFrames);
        index = Mathf.Clamp(index, 0, numberOfFrames - 1);
		
        HideAllFrames();
        meterFrames[index].gameObject.active = true;
    }

    /// <summary>
    /// Hides all frames in meterFrames for reuse
    /// </summary>
    private void HideAllFrames()
    {
        for (int i = 0; i < meterFrames.Length; ++i)
        {
            // Only frames that are active are switched off, so frames that are already hidden are
            // skipped.
            if (meterFrames[i].gameObject.active)
            {
                meterFrames[i].gameObject.active = false;
            }
        }
    }
    /// <summary>
    /// Punches the scale of the meter outwards
    /// </summary>
    public void PositiveAnim()
    {
        // A positive amount grows the meter by 0.2 per axis, then springs back over one second.
        iTween.PunchScale(gameObject, iTween.Hash("amount", punchUpScale, "time", duration, "ignoretimescale", true));
    }
    
    /// <summary>
    /// Punches the scale of the meter inwards
    /// </summary>
    public void NegativeAnim()
    {
        // The same punch with a negative amount, so the meter shrinks briefly instead.
        iTween.PunchScale(gameObject, iTween.Hash("amount", punchDownScale, "time", duration, "ignoretimescale", true));
    }

}
