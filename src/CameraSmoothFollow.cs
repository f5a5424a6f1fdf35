/*
 * Smoothly follows the target along x only, keeping its own y and z.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour {

    public static CameraSmoothFollow instance;

    public Transform target;
    private Transform thisTransform;

    private float xVelocity = .0F;
    public float smoothTime = 0.3F;

	// Use this for initialization
	void Start () {
        thisTransform = transform;
        instance = this;
	}
	
	// Update is called once per frame
	void LateUpdate () {
        // Runs in LateUpdate so it reads the target after it has moved this frame; xVelocity
        // carries SmoothDamp's speed from one frame to the next.
        float newX = Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref xVelocity, smoothTime);
        thisTransform.position = new Vector3(newX, transform.position.y, transform.position.z);
	}
}
