/*
 * Switches between two menu panels by rotating their pivots around Y with iTween, and logs an
 * analytics event for the panel being opened. A click, or Escape when enabled, starts DelayClick.
 * DelayClick turns on the next panel, rotates both pivots, then optionally disables the current
 * one. A static flag shared by every instance ignores further clicks until that sequence ends.
 * ActivateNow jumps straight to the end state with no animation.
 */
using UnityEngine;
using System.Collections;

public class MenuActivateNewPanel : MonoBehaviour
{
	
	#region Interface
	
	public Transform currentPanelPivot;
	public Transform nextPanelPivot;
	
	/// <summary>
	/// The x component is the start angle and y the end angle, in degrees around Y. Only y is used
	/// for the current panel.
	/// </summary>
	public Vector2 currentFromTo;
	public Vector2 nextFromTo;
	public panelType nextPanelType;
	public iTween.EaseType easeType;
	public float duration = 0.5f;
	/// <summary>
	/// When true, DelayClick also waits for the rotation to finish, and clicking stays blocked
	/// until the panel is disabled.
	/// </summary>
	public bool disableCurrentOnFinish = true;
	public bool clickOnEscapeKey;
	
	#endregion Interface
	
	#region Members private

    /// <summary>
    /// Static, so one transition in progress blocks clicks on every instance of this component, not
    /// just this one.
    /// </summary>
    static bool clicked = false; 
	#endregion Members
	
	#region Private methods
	
	/// <summary>
	/// Logs one of five event names chosen by nextPanelType. Any other value logs nothing, but the
	/// transition still runs.
	/// </summary>
	public void OnClick()
	{

        if (clicked == false)
        {
            clicked = true;
            switch (nextPanelType)
            {
                case panelType.STATS: UFOFlurry.logEvent("viewStats", false); break;
                case panelType.STORE: UFOFlurry.logEvent("viewStore", false); break;
                case panelType.OBJECTIVES: UFOFlurry.logEvent("viewObjectives", false); break;
                case panelType.OPTIONS: UFOFlurry.logEvent("viewOptions", false); break;
                case panelType.MAINMENU: UFOFlurry.logEvent("viewMenu", false); break;
            }

            StartCoroutine(DelayClick());
        }
	}
	
	/// <summary>
	/// Does not touch the click flag. It places the next panel at its final angle and, if set,
	/// disables the current one straight away.
	/// </summary>
	public void ActivateNow()
	{
		nextPanelPivot.gameObject.SetActiveRecursively(true);
		nextPanelPivot.eulerAngles = new Vector3(0, nextFromTo.y, 0);
		currentPanelPivot.eulerAngles = new Vector3(0, currentFromTo.y, 0);
		if(disableCurrentOnFinish)
		{
			currentPanelPivot.gameObject.SetActiveRecursively(false);
		}
	}
	
	#endregion Private methods
	
	#region Delegates and events
	
	public enum panelType
	{
		STATS = 0,
		STORE,
		OBJECTIVES,
		MAINMENU,
		OPTIONS
	}
	
	#endregion
	
	/// <summary>
	/// With duration 0.5, nothing happens for 0.25 s. Both rotations then run for 0.5 s, and the
	/// current panel is disabled 0.6 s after they start, 0.85 s after the click.
	/// </summary>
	IEnumerator DelayClick()
	{
		yield return new WaitForSeconds(duration/2);
		nextPanelPivot.gameObject.SetActiveRecursively(true);
		iTween.RotateTo(currentPanelPivot.gameObject, iTween.Hash("rotation", new Vector3(0, currentFromTo.y, 0), "time", duration, "easetype", easeType.ToString()));
		// Snaps the next panel to its start angle before it starts tweening to its end angle.
		nextPanelPivot.eulerAngles = new Vector3(0, nextFromTo.x, 0);
		iTween.RotateTo(nextPanelPivot.gameObject, iTween.Hash("rotation", new Vector3(0, nextFromTo.y, 0), "time", duration, "easetype", easeType.ToString()));
		if(disableCurrentOnFinish)
		{
			yield return new WaitForSeconds(duration + .1f);
			currentPanelPivot.gameObject.SetActiveRecursively(false);
		}
        // Clears the shared flag only after the whole sequence, including the optional wait, has
        // run.
        clicked = false;
	}

    /// <summary>
    /// Escape goes through OnClick, so it gets the same logging and the same click blocking.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && clickOnEscapeKey)
        {
            OnClick();
        }
    }
}
