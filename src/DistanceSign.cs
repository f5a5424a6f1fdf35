/*
 * Pooled sign that shows a distance in meters; for 250 it shows "250m".
 */
using UnityEngine;

public class DistanceSign : RecycleableObject {
    public tk2dTextMesh distanceLabel;

    public void setDistance(int distance)
    {
        distanceLabel.text = distance.ToString() + "m";
        // Commit applies the new text to the 2D Toolkit mesh.
        distanceLabel.Commit();
    }
}
