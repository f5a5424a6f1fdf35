using UnityEngine;

/// <summary>
/// This serves to hold the scripting for the power up timer for the UI overlay
/// </summary>
public class UIPowerUpLabel : MonoBehaviour
{
	
	public Camera hudCamera;
	public tk2dTextMesh powerUpDescription;
	private Transform thisTransform;
	
	private Vector3 offscreenPosition;
	
    public void Awake()
    {        
        // Cached here, so ReSizeComponents can only run after Awake.
        thisTransform = transform;
    }
    
	/// <summary>
	/// Resize all components to make sure they fit correctly on different screens and around any changes made to the meshes themselves
	/// </summary>
    public void ReSizeComponents()
    {
       	// Takes the screen's bottom-left corner at a depth of 1. It then moves left by the label's
       	// full width, so the label sits just past the left edge, and up by twice its height.
       	offscreenPosition = hudCamera.ScreenToWorldPoint(new Vector3(0, 0, 1));
        offscreenPosition.x -= powerUpDescription.renderer.bounds.size.x;		
        offscreenPosition.y += (powerUpDescription.renderer.bounds.size.y * 2.0f);
        thisTransform.position = offscreenPosition;
    }
}
