using UnityEngine;

/// <summary>
/// Sets the 2D camera's first resolution override to the current screen size. Screens of 153600
/// pixels or fewer get a scale of 0.5, and larger ones get a scale of 1.
/// </summary>
public class Tk2dSetResolutionOverride : MonoBehaviour
{
    public tk2dCamera tdCamera;
    void Awake()
    {
        tk2dCameraResolutionOverride resolutionOverride = new tk2dCameraResolutionOverride();
        resolutionOverride.width = Screen.width;
        resolutionOverride.height = Screen.height;
        
        float pixelcount = Screen.width * Screen.height;
        // For example, 400x300 gives 120000 pixels and a scale of 0.5, and 1024x768 gives 786432
        // pixels and a scale of 1.
        if(pixelcount <= 153600f)
        {
            resolutionOverride.scale = 0.5f;
        }
        else
        {
            resolutionOverride.scale = 1f;
        }
        tdCamera.resolutionOverride[0] = resolutionOverride;
    }
}
