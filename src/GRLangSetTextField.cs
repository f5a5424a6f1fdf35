/*
 * Fills the assigned label with the stringID text once, on Awake.
 */
using UnityEngine;

public class GRLangSetTextField : MonoBehaviour {
	
	public UILabel label;
	public GRLang.langID stringID;
	
	void Awake() {
		label.text = GRLanguage.GetString(stringID);
	}
}
