// Stand-in for NGUI's UIPopupList: a list of choices and the one selected; setting a different
// selection sends functionName(selection) to eventReceiver (its own object when none).
// The host's `select` sets selection; the screen shows the selection, as the popup's label does.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour, IScreenText {
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	string mSelection;

	public string ScreenText { get { return mSelection; } }

	public string selection {
		get { return mSelection; }
		set {
			if (value == mSelection) return;
			mSelection = value;
			GameObject target = eventReceiver != null ? eventReceiver : gameObject;
			target.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
		}
	}
}
