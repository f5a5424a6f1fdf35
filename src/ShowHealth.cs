/*
 * Single-label version of the same pattern: a hidden GUIText near the top-left that is created on
 * enable, destroyed on disable and set by updateHealth.
 */
using UnityEngine;

public class ShowHealth : MonoBehaviour {
	GUIText gui;
	
	void OnEnable(){
		GameObject guiObject = new GameObject("Health Display");
		guiObject.AddComponent<GUIText>();
		guiObject.hideFlags = HideFlags.HideAndDontSave;
		guiObject.transform.position = Vector3.zero;
		gui = guiObject.guiText;
		gui.pixelOffset = new Vector2(5,Screen.height - 5);
	}
	
	void OnDisable(){
		if(gui)
			DestroyImmediate(gui.gameObject);
	}
	
	public void updateHealth(int newHealth){
		gui.text = "Health: " + newHealth.ToString();
	}
}
