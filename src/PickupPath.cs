/*
 * Editor helper that lays out a path through its child transforms and spaces itemCount pickup
 * positions evenly along it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PickupPath : MonoBehaviour {

    public Pickup pickupType;
    public int itemCount;
    [HideInInspector]
    public Vector3[] points = new Vector3[0];

    void OnDrawGizmos() {
        // The array is rebuilt only when the child count changes, and it is refilled with the
        // children's world positions on each draw.
        if(transform.GetChildCount() != points.Length)
            points = new Vector3[transform.GetChildCount()];
        int i = 0;
        foreach(Transform child in transform) {
            points[i] = child.position;
            i++;
        }
        if(points.Length > 1) {
            iTween.DrawPath(points);
            Vector3[] pickupSpots = getPickupSpots();
            foreach(Vector3 spot in pickupSpots) {
                Gizmos.DrawCube(spot, Vector3.one);
            }
        }
    }

    public Vector3[] getPickupSpots() {
        float pathLength = iTween.PathLength(points);
        // This is 1/(itemCount-1), the path fraction between spots. With 5 items it is 0.25,
        // giving spots at 0, 0.25, 0.5, 0.75 and 1. With 1 item the single spot is at the start.
        float percentage = (itemCount > 1) ? pathLength/(itemCount - 1)/pathLength : 0;
        Vector3[] pickupSpots = new Vector3[itemCount];
        for(int i = 0; i < pickupSpots.Length; i++) {
            pickupSpots[i] = iTween.PointOnPath(points, i*percentage);
        }
        return pickupSpots;
    }

}
