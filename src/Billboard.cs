/*
 * Turns the object to face the same way as the main camera, once in Awake and again in every
 * LateUpdate, after movement has run.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	private Transform thisTransform;
	private Transform cameraTransform;
	
	private void Awake()
	{
		thisTransform = transform;
		cameraTransform = Camera.mainCamera.transform;
		
		thisTransform.forward = cameraTransform.forward;
	}
	
	void LateUpdate()
	{
		thisTransform.forward = cameraTransform.forward;
	}
}
