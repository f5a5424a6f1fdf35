/*
 * Static pass-through that shows a native Android alert dialog.
 */
using UnityEngine;

public class EtceteraWrapper : MonoBehaviour {
	
	public static void ShowAlert(string title, string message, string buttonTitle){
		EtceteraAndroid.showAlert(title, message, buttonTitle);
	}
}
