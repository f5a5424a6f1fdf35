/*
 * Caches the main camera at Awake and finds the CameraSmoothFollow on the object named
 * CameraParent, putting it in a static field for other scripts to use.
 */
using UnityEngine;

public class CameraInfo : MonoBehaviour {

    //------------------------------------------------//
    //include this script in a game object if you want access to this functions//

    //frustum culling

    public static CameraSmoothFollow cameraFollow;
    static Plane[] cameraPlanes;
    static Vector3 lastCameraPosition;
    static Camera main;

    void Awake()
    {
        main = Camera.main;
        cameraPlanes = GeometryUtility.CalculateFrustumPlanes(main);
        lastCameraPosition = main.transform.position;
        // Needs a GameObject named CameraParent with a CameraSmoothFollow component in the scene
        // at Awake.
        cameraFollow = GameObject.Find("CameraParent").GetComponent<CameraSmoothFollow>();
    }

    void Update()
    {
        cameraPlanes = GeometryUtility.CalculateFrustumPlanes(main);
    }
}
