using UnityEngine;

public class InGameFBPostSetup : MonoBehaviour {
	
	static RenderTexture FBPostTarget;
	static Texture2D FBPostImage;
	static InGameFBPostSetup instance;
	
	public tk2dTextMesh pointsLabel;
	public tk2dTextMesh distanceLabel;
	
	void Awake() {
		instance = this;
		
		FBPostTarget = new RenderTexture(400, 400, 0, RenderTextureFormat.ARGB32);
		FBPostImage = new Texture2D(FBPostTarget.width, FBPostTarget.height, TextureFormat.ARGB32, false);
		
		//Render the camera into the RenderTexture
		camera.targetTexture = FBPostTarget;
		camera.enabled = false;
	}
	
	//Take a "screenshot" of a camera's Render Texture.
	public static Texture2D TakeFBImage() {
		
		instance.pointsLabel.text = StatKeeper.score.high + " pts";
		instance.distanceLabel.text = StatKeeper.distance.high + " m";
		
		instance.pointsLabel.Commit();
		instance.distanceLabel.Commit();
		
		instance.camera.enabled = true;
        instance.camera.Render();
		
        
        // Activate this camera's render texture as the current render texture
        RenderTexture.active = FBPostTarget;
		
        //Copy the render texture into the stored texture
        FBPostImage.ReadPixels(new Rect(0, 0, FBPostImage.width,  FBPostImage.height), 0, 0);
		
        //Restore the RenderTexture
        RenderTexture.active = null; 
		
		instance.camera.enabled = false;
		
		return FBPostImage;
	}
}
