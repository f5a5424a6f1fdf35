/*
 * Each LateUpdate, after all Update calls, moves this object to 3.5 units above target.
 */
using UnityEngine;

public class PickupMarker : MonoBehaviour 
{
    public Transform target;

    Transform myTransform;

    void Start()
    {
        myTransform = transform;
    }

    void LateUpdate()
    {
        Vector3 targetPos = target.position;
        targetPos.y += 3.5f; // the tracked object height
        myTransform.position = targetPos;
    }
}
