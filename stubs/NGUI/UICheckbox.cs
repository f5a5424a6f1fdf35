// Stand-in for NGUI's UICheckbox: at Start it takes startsChecked; a tap (OnClick) toggles it.
// At Start and on every change it sends functionName(isChecked) to eventReceiver (its own object
// when none). The screen shows its tick as [x] or [ ].
using UnityEngine;

public class UICheckbox : MonoBehaviour, IScreenText {
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked;

	public string ScreenText { get { return mChecked ? "[x]" : "[ ]"; } }

	public bool isChecked {
		get { return mChecked; }
		set { if (value != mChecked) Set(value); }
	}

	void Start() {
		Set(startsChecked);
	}

	void OnClick() {
		isChecked = !mChecked;
	}

	void Set(bool state) {
		mChecked = state;
		GameObject target = eventReceiver != null ? eventReceiver : gameObject;
		target.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}
