// Stand-in for NGUI's UISlider: holds a value in 0..1; setting a new value sends
// functionName(value) to eventReceiver (its own object when none). The host's `slide` sets sliderValue;
// the screen shows the thumb's place as the value.
using UnityEngine;

public class UISlider : MonoBehaviour, IScreenText {
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	float mValue = 1f;

	public string ScreenText { get { return mValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); } }

	public float sliderValue {
		get { return mValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			GameObject target = eventReceiver != null ? eventReceiver : gameObject;
			target.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}
