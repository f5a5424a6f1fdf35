/*
 * Creates three hidden GUIText labels on enable, stacked 20 pixels apart near the top-left of the
 * screen. The three public setters update their counts, and the labels are destroyed on disable.
 */
using UnityEngine;

public class PickupStatsDisplay : MonoBehaviour {
	GUIText pickupsGui;
	GUIText obstaclesGui;
	GUIText maxCollectGui;
	
	void OnEnable(){
		GameObject pickupDisplay = new GameObject("Pickups Display");
		pickupDisplay.AddComponent<GUIText>();
		// HideAndDontSave keeps the label out of the hierarchy and the scene file, which is why
		// OnDisable destroys it explicitly.
		pickupDisplay.hideFlags = HideFlags.HideAndDontSave;
		pickupDisplay.transform.position = Vector3.zero;
		pickupsGui = pickupDisplay.guiText;
		// The offset is in pixels from the bottom-left, so Screen.height - 5 puts this line near
		// the top, and the others sit at -25 and -45.
		pickupsGui.pixelOffset = new Vector2(5,Screen.height - 5);
		
		GameObject obstacleDisplay = new GameObject("Obstacles Display");
		obstacleDisplay.AddComponent<GUIText>();
		obstacleDisplay.hideFlags = HideFlags.HideAndDontSave;
		obstacleDisplay.transform.position = Vector3.zero;
		obstaclesGui = obstacleDisplay.guiText;
		obstaclesGui.pixelOffset = new Vector2(5, Screen.height - 25);
		
		GameObject maxCollectionDisplay = new GameObject("Max Collection Display");
		maxCollectionDisplay.AddComponent<GUIText>();
		maxCollectionDisplay.hideFlags = HideFlags.HideAndDontSave;
		maxCollectionDisplay.transform.position = Vector3.zero;
		maxCollectGui = maxCollectionDisplay.guiText;
		maxCollectGui.pixelOffset = new Vector2(5, Screen.height - 45);
	}
	
	void OnDisable(){
		if(pickupsGui)
			DestroyImmediate(pickupsGui.gameObject);
		if(obstaclesGui)
			DestroyImmediate(obstaclesGui.gameObject);
		if(maxCollectGui)
			DestroyImmediate(maxCollectGui.gameObject);
	}
	
	/// <summary>
	/// Each setter does nothing while its label does not exist, such as after OnDisable.
	/// </summary>
	public void updateItemsCollected(int newCount){
		if(pickupsGui)
			pickupsGui.text = "Items Collected: " + newCount.ToString();
	}
	
	public void updateObstaclesHit(int newCount){
		if(obstaclesGui)
			obstaclesGui.text = "Obstacles Hit: " + newCount.ToString();
	}
	
	public void updateMaxCollect(int newCount){
		if(maxCollectGui)
			maxCollectGui.text = "Max Collection: " + newCount.ToString();
	}
}
