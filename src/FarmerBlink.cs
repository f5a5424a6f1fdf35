/*
 * Start launches an endless coroutine that swaps textures on a shared material to blink. It sets
 * eyes open, then frames 1, 2 and 3, then 2 and 1 again.
 */
using UnityEngine;
using System.Collections;

public class FarmerBlink : MonoBehaviour {
	public Material farmerBlinkMaterial;
	float blinkRate = 0.03f;
	float blinkWait = 0.3f;
	
	public Texture2D eyesOpen;
	public Texture2D blink1;
	public Texture2D blink2;
	public Texture2D blink3;
	
	void Start () {
		StartCoroutine(DoFarmerBlink());
	}
	
	IEnumerator DoFarmerBlink() {
		while(true) {
			farmerBlinkMaterial.mainTexture = eyesOpen;
			
			// Eyes stay open for a random 2 to 6 seconds between blinks.
			yield return new WaitForSeconds(Random.Range(2f, 6f));
			farmerBlinkMaterial.mainTexture = blink1;
			
			yield return new WaitForSeconds(blinkRate);
			farmerBlinkMaterial.mainTexture = blink2;
			
			yield return new WaitForSeconds(blinkRate);
			farmerBlinkMaterial.mainTexture = blink3;
			
			// Frame 3, the most closed, is held for 0.3 s instead of the 0.03 s used for the other
			// steps.
			yield return new WaitForSeconds(blinkWait);
			farmerBlinkMaterial.mainTexture = blink2;
			
			yield return new WaitForSeconds(blinkRate);
			farmerBlinkMaterial.mainTexture = blink1;
			
			yield return new WaitForSeconds(blinkRate);
		}
	}
}
