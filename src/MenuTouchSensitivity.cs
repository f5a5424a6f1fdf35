/*
 * Binds the slider to the "touchSense" pref, which MenuLogOptions also reads. It starts at 0.5
 * when nothing is stored.
 */
using UnityEngine;

public class MenuTouchSensitivity : MonoBehaviour
{
	public UISlider slider;

	#region Private methods
	
	private void Awake()
	{
		if(PlayerPrefs.HasKey("touchSense"))
		{
			slider.sliderValue = PlayerPrefs.GetFloat("touchSense");
		}
		else
		{
			slider.sliderValue = .5f;
		}
	}
	
	/// <summary>
	/// Writes on every change, so the pref always holds the slider's latest value.
	/// </summary>
	public void OnSliderChange(float newValue)
	{
		PlayerPrefs.SetFloat("touchSense", newValue);
	}
	
}
#endregion
