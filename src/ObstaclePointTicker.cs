/*
 * Shows a floating "+N" score text that rises at moveSpeed and fades out over the last part of its
 * path. It hands itself back to its recycler when done, and Initialize resets the text and full
 * opacity so a pooled instance can be reused.
 */
using UnityEngine;

public class ObstaclePointTicker : RecycleableObject
{
    public tk2dTextMesh pointDisplay;

    public float moveSpeed;
    public float moveDistance;
    public float fadeDistance;

    float distanceMoved;

    Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    void Update()
    {
        float movement = moveSpeed * Time.deltaTime;
        Vector3 position = myTransform.position;

        distanceMoved += movement;
        position.y += movement;
        myTransform.position = position;

        if (distanceMoved < fadeDistance)
        {
            return;
        }

        // Alpha falls in a straight line from 1 at fadeDistance to 0 at moveDistance. For example,
        // with fadeDistance 1 and moveDistance 3, having moved 2 gives 1 − 1/2 = 0.5.
        float alpha = 1f - (distanceMoved - fadeDistance) / (moveDistance - fadeDistance);

        Color col = pointDisplay.color;
        col.a = alpha;
        pointDisplay.color = col;
        pointDisplay.Commit();

        if(distanceMoved >= moveDistance)
        {
            recycler.freeObject(this);
        }
    }

    public void Initialize(int points)
    {
        distanceMoved = 0f;
        pointDisplay.text = "+" + points.ToString();
        Color col = pointDisplay.color;
        col.a = 1f;
        pointDisplay.color = col;
        pointDisplay.Commit();
    }
}
