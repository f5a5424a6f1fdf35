// Stand-in for NGUI's UIInput: a text field holding the text typed into it (the host's `type`
// sets text); the host's screen lists that text.
using UnityEngine;

public class UIInput : MonoBehaviour, IScreenText {
	public string text = "";

	public string ScreenText { get { return text; } }
}
