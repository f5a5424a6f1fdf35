/*
 * Shows frame timing averaged over roughly one-second windows, and the name of the ground tile
 * under the UFO.
 */
using UnityEngine;

public class DebugUI : MonoBehaviour {
	
	public tk2dTextMesh fpsDisplay;
	public tk2dTextMesh tileDisplay;
	
	private float updateInterval = 1.0f;
	private float lastInterval; // Last interval end time
	private int frames = 0; // Frames over current interval
	
	private SerializableTile currentGroundTile;
		
	void Start(){
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	// Update is called once per frame
	void Update (){
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval){
			// For example, 45 frames over 1.5 s gives 30 fps and 33.3 ms; the Max floor keeps the
			// ms division finite.
			float fps = frames / (timeNow - lastInterval);
			float ms = 1000.0f/Mathf.Max(fps,0.00001f);
			fpsDisplay.text = ms.ToString("f1") + "ms " + fps.ToString("f2")+"fps";
			fpsDisplay.Commit();
			
			frames = 0;
			lastInterval = timeNow;
		}
		
		SerializableTile curTile = Managers.groundManager.GetCurrentGroundTile(UFOParts.ufoController.transform.position);
		// This is a reference check, so the tile label is rebuilt only when the tile changes.
		if(currentGroundTile == curTile)
			return;
		
		currentGroundTile = curTile;
		tileDisplay.text = curTile.name;
		tileDisplay.Commit();
	}
}
