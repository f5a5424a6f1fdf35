/*
 * Places four objects at the screen corners in the HUD camera's world space, once, in Awake.
 */
using UnityEngine;

public class RampageCorners : MonoBehaviour
{
    public Camera HUD_Camera;
    public GameObject topLeftCorner;
    public GameObject topRightCorner;
    public GameObject bottomLeftCorner;
    public GameObject bottomRightCorner;

	void Awake()
	{
        // Only two screen corners are converted. The other two corners reuse their x and y values.
        // Every position is set to z 0.
        Vector3 bottomLeft = HUD_Camera.ScreenToWorldPoint(new Vector3(0,0,0));
        Vector3 topRight = HUD_Camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        Vector3 topLeftPos = new Vector3(bottomLeft.x, topRight.y, 0);
        Vector3 topRightPos = new Vector3(topRight.x, topRight.y, 0);
        Vector3 bottomLeftPos = new Vector3(bottomLeft.x, bottomLeft.y, 0);
        Vector3 bottomRightPos = new Vector3(topRight.x, bottomLeft.y, 0);

        topLeftCorner.transform.position = topLeftPos;
        topRightCorner.transform.position = topRightPos;
        bottomLeftCorner.transform.position = bottomLeftPos;
        bottomRightCorner.transform.position = bottomRightPos;

    }
}
