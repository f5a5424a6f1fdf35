using UnityEngine;

/// <summary>
/// Lays out a power-up label and its meter side by side, centred on this object, and parks the
/// group just off the right screen edge. Init must run before ReSizeComponents because it caches
/// the transform and the camera's centre x. Run ReSizeComponents again whenever the label's text
/// changes its width.
/// </summary>
public class UIPowerUpTimer : MonoBehaviour
{
    const float componentBuffer = 40f;
    public Camera hudCamera;
    public UIMeter meter;
    public tk2dSprite meterFrame;
    public tk2dTextMesh powerUpLabel;
    private Transform thisTransform;

    private Vector3 offscreenPosition;

    public float cameraCenter;

    public void Init()
    {
        thisTransform = transform;
        Vector3 screenCenter = hudCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, hudCamera.nearClipPlane));
        cameraCenter = screenCenter.x;
    }

    public void ReSizeComponents()
    {
        float totalWidth = powerUpLabel.renderer.bounds.size.x + meterFrame.renderer.bounds.size.x;
        // For example, a label 100 wide and a frame 60 wide give a total of 160. The label then
        // starts at -80 and the meter at -80 + 100 + 40 = 60.
        powerUpLabel.transform.localPosition = new Vector3((-totalWidth / 2f), 0, 0);
        meter.transform.localPosition = new Vector3(-totalWidth / 2f + powerUpLabel.renderer.bounds.size.x + componentBuffer, 0, 0);

        // Starts at the bottom-right corner and moves right by the group's width, so the group is
        // fully off screen. It is raised slightly more than one label height.
        offscreenPosition = hudCamera.ScreenToWorldPoint(new Vector3(hudCamera.pixelWidth, 0, 1));
        offscreenPosition.x += totalWidth;
        offscreenPosition.y += (powerUpLabel.renderer.bounds.size.y * 1.05f);
        thisTransform.position = offscreenPosition;

    }
}
