// Stand-in for the Android Etcetera plug-in's native alert (EtceteraAndroid.showAlert): no dialog is shown; the
// alert is printed.
using UnityEngine;

public static class EtceteraAndroid {
	public static void showAlert(string title, string message, string positiveButton) {
		Player.Log("Alert: " + title + ": " + message + " [" + positiveButton + "]");
	}
}
