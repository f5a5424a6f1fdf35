/*
 * Moves objects up the beam and resolves them each frame. AddObstacle, AddPickup and
 * AddCoinOrPowerup put an object's own collectionNode into one of three linked lists, reparent the
 * object, and record its starting offset with setupDistance. Update then moves each list, using
 * the beam end's height in CollectedObjectParent space, and collects, drops or destroys objects as
 * they cross thresholds, removing their nodes. Pickups climb in a vacuum stack, while coins and
 * obstacles slide straight toward the beam origin. beamWeight and obstacleWeight follow every add
 * and removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Beam : Collector
{
    /// <summary>
    /// Upward speed per second for coins and obstacles, and the scale of the extra rise given to
    /// pickups as they climb.
    /// </summary>
    public float pullStrength;

    /// <summary>
    /// Horizontal speed per second at which a pickup slides toward the beam axis before it starts
    /// to climb.
    /// </summary>
    public float grabStrength;

    /// <summary>
    /// Vertical gap between stacked pickups; the earliest added pickup still held sits highest,
    /// objectSpacing times its distance from the end of the list.
    /// </summary>
    public float objectSpacing;

    public GameObject beamObject;

    /// <summary>
    /// While true, AddObstacle ignores obstacles entirely; temporaryInvincible sets and clears it.
    /// </summary>
    public bool beamInvincible;

    [HideInInspector]
    public MeshRenderer beamMesh;

    [HideInInspector]
    public float beamWeight;

    [HideInInspector]
    public float obstacleWeight;

    Transform beamTransform;

    /// <summary>
    /// Parent for coins and powerups when the beam is not magnetized; Update spins it about its own
    /// up axis, and the beam end's height is measured in its local space.
    /// </summary>
    Transform collectedObjectTransform;

    /// <summary>
    /// Collider of the oldest held obstacle, which pickups are tested against for dropping; null
    /// when no obstacle is held.
    /// </summary>
    Collider obstacleCollider;

    /// <summary>
    /// Half-unit cube that follows the beam origin; an obstacle whose bounds touch it is destroyed.
    /// </summary>
    Bounds collectionBounds;

    /// <summary>
    /// Beam end height from the previous frame, written after all updates, so
    /// moveObjectInBeamVacuum stacks pickups relative to last frame's length.
    /// </summary>
    float lastBeamY;

    /// <summary>
    /// Seconds left of the beam's widen pulse; AddObject restarts it at 0.5 and updateBeamScale
    /// counts it down.
    /// </summary>
    float beamScaleCounter;

    KeyValuePair<Transform, Vector4> lastPickup;

    /// <summary>
    /// Each list holds the objects' own collectionNode, so a node's List shows whether that object
    /// is already held.
    /// </summary>
    LinkedList<CollectableObject> attractedCoins = new LinkedList<CollectableObject>();

    LinkedList<CollectableObject> attractedPickups = new LinkedList<CollectableObject>();

    LinkedList<CollectableObject> attractedObstacles = new LinkedList<CollectableObject>();

    float originalRadius;

    Transform myTransform;

    void Awake()
    {
        beamMesh = beamObject.GetComponent<MeshRenderer>();
        beamTransform = beamObject.transform;

        // Requires a scene object with exactly this name.
        collectedObjectTransform = GameObject.Find("CollectedObjectParent").transform;

        collectionBounds = new Bounds(transform.position, Vector3.one * 0.5f);

        // Cached so ResetBeamRadius can undo SetBeamRadius; the collider must be a
        // CapsuleCollider.
        originalRadius = (collider as CapsuleCollider).radius;

        myTransform = transform;
    }

    void Update()
    {
        // Objects move between this height and zero, so it is expected to be negative.
        float beamYLength = collectedObjectTransform.InverseTransformPoint(UFOParts.beamController.beamEnd).y;

        collectedObjectTransform.RotateAround(collectedObjectTransform.up, 20 * Time.deltaTime);

        collectionBounds.center = myTransform.position;

        // Pickups run before obstacles, so their drop test uses the obstacle collider as it stood
        // before any obstacle is destroyed this frame.
        UpdatePickups(beamYLength);
        UpdateObstacles(beamYLength);
        UpdateCoins(beamYLength);

        // Saved after the updates so the next frame's vacuum stacking reads this frame's length.
        lastBeamY = beamYLength;

        updateBeamScale();
    }

    public void AddObstacle(Obstacle o)
    {
        //don't process anything if you're invincible
        if (beamInvincible)
        {
            return;
        }

        LinkedListNode<CollectableObject> n = o.collectionNode;

        //make sure it's not in the list to begin with
        if (n.List != null)
        {
            return;
        }
        
        // Under RAMPAGE the obstacle is destroyed on contact; its node is in no list, so
        // DestroyObstacle only calls OnCollected and skips the weight change and TakeDamage.
        if (UFOParts.ufoController.activePowerup == Powerup.PowerupType.RAMPAGE)
        {
            DestroyObstacle(o);
            return;
        }

        attractedObstacles.AddLast(n);

        obstacleWeight += o.weight;

        // Only the first held obstacle becomes the drop reference; DestroyObstacle passes it on to
        // the next one.
        if (obstacleCollider == null)
        {
            obstacleCollider = o.cachedCollider;
        }

        o.OnPickedUp();

        AddObject(o);
    }

    public void AddCoinOrPowerup(Pickup p)
    {
        LinkedListNode<CollectableObject> n = p.collectionNode;

        //coins and powerups can't be destroyed so if it's grabbed it
        //doesn't need to check for being in the list
        if (n.List != null)
        {
            return;
        }

        attractedCoins.AddLast(n);

        // Magnetized coins follow the beam controller instead of the spinning
        // CollectedObjectParent.
        if (UFOParts.beamController.magnetized)
        {
            p.cachedTransform.parent = UFOParts.beamController.transform;
        }
        else
        {
            p.cachedTransform.parent = collectedObjectTransform;
        }
        
        // Taken after reparenting so the offset is in the new parent's local space; the coin's
        // rigidbody is left as it was.
        p.initialBeamPosition = setupDistance(p.cachedTransform);

        p.OnPickedUp();
    }

    public void AddPickup(Pickup p)
    {
        LinkedListNode<CollectableObject> n = p.collectionNode;

        if (n.List != null)
        {
            return;
        }

        attractedPickups.AddLast(n);

        p.OnPickedUp();

        beamWeight += p.weight;

        AddObject(p);
    }

    void AddObject(CollectableObject c)
    {
        // Kinematic so physics no longer moves the object while the beam sets its local position
        // each frame.
        c.cachedRigidbody.isKinematic = true;

        Transform t = c.cachedTransform;

        t.parent = UFOParts.beamController.transform;

        // Restarts the widen pulse: the beam's x scale jumps to 1.5 and eases back to 1 over half
        // a second.
        beamScaleCounter = 0.5f;

        // Taken after reparenting to the beam controller, so the offset is relative to it.
        c.initialBeamPosition = setupDistance(t);
    }

    public void ToggleBeam(bool onOff)
    {
        collider.enabled = onOff;
        beamObject.SetActive(onOff);
    }

    public void DropSingleObject(CollectableObject c)
    {
        // The node must belong to attractedPickups, since LinkedList.Remove(node) throws
        // otherwise.
        attractedPickups.Remove(c.collectionNode);

        c.cachedTransform.parent = null;

        c.gameObject.layer = 12;

        beamWeight -= c.weight;

        Rigidbody body = c.cachedRigidbody;
        body.isKinematic = false;
        body.useGravity = true;

        // Pushes the released pickup away from the beam end with force 4000 within radius 10,
        // after physics and gravity are restored above.
        body.AddExplosionForce(4000f, UFOParts.beamController.beamEnd, 10f);
    }

    public void SetBeamTemporaryInvincibility(float time)
    {
        // If called again while one is running, each coroutine clears beamInvincible when its own
        // time ends, so the earliest end wins.
        StartCoroutine(temporaryInvincible(time));
    }

    public void SetBeamRadius(int radius)
    {
        (collider as CapsuleCollider).radius = radius;
    }

    public void ResetBeamRadius()
    {
        (collider as CapsuleCollider).radius = originalRadius;
    }

    IEnumerator temporaryInvincible(float time)
    {
        beamInvincible = true;
        yield return new WaitForSeconds(time);
        beamInvincible = false;
    }

    void CollectObject(CollectableObject c)
    {
        attractedPickups.Remove(c.collectionNode);
        beamWeight -= c.weight;

        // c always came in through AddPickup, so the cast to Pickup holds.
        UFOParts.ufoController.collectObject(c as Pickup);

        collectObject(c, true);
    }

    void CollectCoin(CollectableObject c)
    {
        attractedCoins.Remove(c.collectionNode);

        CoinPickup coin = c as CoinPickup;
        // Uses Unity's object truth test; anything that is not a CoinPickup is treated as a
        // Powerup and activated.
        if (coin)
        {
            StatManager.AddCoin(coin);
        }
        else
        {
            UFOParts.ufoController.activatePowerup(c as Powerup);
        }

        collectObject(c, true);
    }

    void DestroyObstacle(CollectableObject c)
    {
        // Runs before the list check, so obstacles destroyed directly from AddObstacle under
        // RAMPAGE are still collected.
        c.OnCollected(true);

        if (c.collectionNode.List == null)
        {
            return;
        }

        attractedObstacles.Remove(c.collectionNode);
        
        obstacleWeight -= c.weight;

        // Hands the drop reference to the next oldest obstacle, or clears it when none remain.
        if (attractedObstacles.First == null)
        {
            obstacleCollider = null;
        }
        else
        {
            obstacleCollider = attractedObstacles.First.Value.cachedCollider;
        }

        // Reached only for obstacles that were held, so RAMPAGE contacts deal no damage.
        UFOParts.ufoController.TakeDamage(c as Obstacle);
    }

    //NOTE: the obstacles have a special OnTriggerExit that removes them before they're sucked into the beam
    void UpdateObstacles(float beamYLength)
    {
        if (attractedObstacles.First == null)
        {
            return;
        }

        var curNode = attractedObstacles.First;
        while (curNode != null)
        {
            CollectableObject obj = curNode.Value;
            moveObjectInBeamSpinny(obj, beamYLength);

            // Advanced before DestroyObstacle can remove the current node, so the walk carries on
            // past removals.
            curNode = curNode.Next;

            //If the object is close to the beam either by it's bounds or by being sucked into the beam,
            //then it is destroyed
            if (collectionBounds.Intersects(obj.cachedCollider.bounds) || obj.cachedTransform.localPosition.y > 0)
            {
                DestroyObstacle(obj);
                continue;
            }
        }
    }

    void UpdatePickups(float beamYLength)
    {
        if (attractedPickups.First == null)
        {
            return;
        }

        int count = 0;
        // Index of the newest pickup, fixed before the loop so removals during it do not shift the
        // slot each object aims for.
        int end = attractedPickups.Count - 1;
        var curNode = attractedPickups.First;
        while (curNode != null)
        {
            CollectableObject obj = curNode.Value;
            moveObjectInBeamVacuum(obj, beamYLength, end, count);

            if (Quality.HighQuality)
            {
                ScaleObject(obj, beamYLength);
            }

            // Advanced before CollectObject or DropSingleObject can remove the node.
            curNode = curNode.Next;

            ++count;

            //a collectable is considered grabbed when it gets near the beam opening
            if (obj.cachedTransform.localPosition.y > -0.1f)
            {
                CollectObject(obj);
                continue;
            }

            //a collectable is dropped when it touches an obstacle
            if (attractedObstacles.First == null)
            {
                continue;
            }

            Vector3 center = obj.cachedCollider.bounds.center;
            Vector3 pointOnBounds = obstacleCollider.ClosestPointOnBounds(center);

            //Check the distance from this object to the closest point on an attached obstacles bounds
            //We pick the celing of the attached obstacles so we use their highest point as a ube to how low
            //an object can go
            float distSqr = (center - pointOnBounds).sqrMagnitude;
            // Within 3 units (squared distance 9) of the oldest held obstacle's bounds the pickup
            // is released; collection is tested first, so an object at the opening is collected
            // even when near an obstacle.
            if (distSqr < 9)
            {
                DropSingleObject(obj);
                continue;
            }
            
        }
    }

    void UpdateCoins(float beamYLength)
    {
        if (attractedCoins.First == null)
        {
            return;
        }

        var curNode = attractedCoins.First;
        while (curNode != null)
        {
            CollectableObject obj = curNode.Value;
            moveObjectInBeamSpinny(obj, beamYLength);

            curNode = curNode.Next;

            if (obj.cachedTransform.localPosition.y > -0.1f)
            {
                CollectCoin(obj);
            }
        }
    }

    void collectObjects()
    {
    }

    /// <summary>
    /// Packs a start offset: w is the local height, y the horizontal distance from the vertical
    /// axis, and x and z that distance's per-axis shares. For local (3, -5, 4) it gives w -5, y 5,
    /// x 0.6, z 0.8; each share already lies in -1..1.
    /// </summary>
    Vector4 setupDistance(Transform t)
    {
        Vector4 result = new Vector4();

        result.w = t.localPosition.y;
        result.y = Vector3.Distance(t.localPosition, new Vector3(0, result.w, 0));
        result.x = t.localPosition.x / result.y;
        result.z = t.localPosition.z / result.y;
        result.x = Mathf.Min(result.x, 1);
        result.z = Mathf.Min(result.z, 1);
        return result;
    }

    void moveObjectInBeamSpinny(CollectableObject c, float beamYLength)
    {
        // Height rises by pullStrength per second, clamped between beamYLength and the origin at
        // 0.
        float incrementLength = Time.deltaTime * pullStrength;

        Vector4 attached = c.initialBeamPosition;

        Vector3 coinPosition = c.cachedTransform.localPosition;
        coinPosition.y = Mathf.Clamp(coinPosition.y + incrementLength, beamYLength, 0);

        // Horizontal distance shrinks in step with height, so the object follows the straight line
        // from its start to the origin: with the setupDistance example, height -2.5 gives distance
        // 2.5, x 1.5, z 2.
        float myCurrentDist = coinPosition.y / attached.w * attached.y;

        coinPosition.x = attached.x * myCurrentDist;
        coinPosition.z = attached.z * myCurrentDist;

        c.cachedTransform.localPosition = coinPosition;
    }

    /// <summary>
    /// Moves one pickup in two phases. While off the axis it sits at the beam end and slides in by
    /// grabStrength per second, and only the newest pickup slides while the others snap to the
    /// axis. On the axis it climbs toward its stack slot, objectSpacing times (objectCount - index)
    /// above last frame's beam end, at a rate timed to the newest pickup's remaining slide.
    /// </summary>
    void moveObjectInBeamVacuum(CollectableObject c, float currentBeamLength, int objectCount, int index)
    {
        Vector4 attached = c.initialBeamPosition;
        Vector3 attachedPos = c.cachedTransform.localPosition;

        float speed = Time.deltaTime * grabStrength;
        float height = c.cachedCollider.bounds.extents.y;

        if (Mathf.Abs(attachedPos.x) > 0.1f || Mathf.Abs(attachedPos.z) > 0.1f)
        {
            attachedPos.x -= attached.x * speed;
            attachedPos.z -= attached.z * speed;
            // Adding half the collider's height keeps the object's base at the beam end.
            attachedPos.y = currentBeamLength + height;

            // A sign flip against the start direction means the object passed the axis this frame.
            bool negativeCheckX = (attachedPos.x * attached.x) < 0;
            if (!negativeCheckX)
            {
                negativeCheckX = (attachedPos.z * attached.z) < 0;
            }

            if (negativeCheckX ||
                Mathf.Abs(attachedPos.x) < 0.1f ||
                Mathf.Abs(attachedPos.z) < 0.1f ||
                index != objectCount) //If the objects aren't the same, just push them into each other, don't make them overlap
            {
                attachedPos.x = 0;
                attachedPos.z = 0;
            }

            c.cachedTransform.localPosition = attachedPos;

            return;
        }

        CollectableObject last = attractedPickups.Last.Value;
        Transform lastT = last.cachedTransform;
        // The newest pickup's remaining slide, measured along its start direction; zero once it
        // reaches the axis.
        float distanceRatio = Mathf.Abs(lastT.localPosition.x / last.initialBeamPosition.x);

        // Keeps the object at least one unit above last frame's beam end, so change is always
        // positive.
        if (attachedPos.y <= lastBeamY)
        {
            attachedPos.y = lastBeamY + 1;
        }

        float change = attachedPos.y - lastBeamY;
        // Slot height for this index: with objectSpacing 1.5 and three pickups, indices 0, 1 and 2
        // aim for 3, 1.5 and 0.
        float compare = objectSpacing * (objectCount - index);

        float diff = (compare - change);
        if (diff > 0)
        {
            // num is how many steps of this frame's slide the newest pickup still needs; the gap
            // is split over that many steps, so the stack opens as the newcomer arrives, or closes
            // in one step once it has arrived.
            float num = distanceRatio / speed;
            if (num == 0)
            {
                speed = diff;
            }
            else
            {
                speed = (compare - change) / num;
            }
        }
        else
        {
            // Objects at or above their slot get no lift here and rely only on the pull below; the
            // newest pickup, with slot 0, always lands here.
            speed = 0;
        }

        //Objects are 1 unit above, 
        float ratio = -change / currentBeamLength;

        change += speed;

        change += Time.deltaTime * pullStrength * ratio;

        // Placed relative to the current beam end, while the stacking above used last frame's.
        attachedPos.y = currentBeamLength + change;

        c.cachedTransform.localPosition = attachedPos;

        c.cachedTransform.RotateAround(Vector3.right, 10*Time.deltaTime*ratio);
    }

    void ScaleObject(CollectableObject c, float beamYLength)
    {
        Transform t = c.cachedTransform;
        Bounds b = c.cachedCollider.bounds;

        Vector3 position = c.cachedTransform.localPosition;

        //If the object is too low or is below the beam, don't scale it
        if (position.y < -4)
        {
            return;
        }

        //Normalize -4 to 0 to be 1 to 0
        float ratio = 1 - (position.y / -4f);

        float objectSize = VectorUtils.xyzMax(b.size);

        // compare is the local scale that would bring the largest measured dimension to 1 unit.
        float compare = 1 / (objectSize / t.localScale.x);

        // Blends from full scale at height -4 (ratio 0) to compare at height 0 (ratio 1), capped
        // at 1 so objects only shrink: a 4-unit object at scale 1 has compare 0.25, and at height
        // -2 (ratio 0.5) it gets 0.625.
        float scale = 1 - ((1 - compare) * ratio);
        if (scale > 1)
        {
            scale = 1;
        }

        t.localScale = new Vector3(scale, scale, scale);
    }

    void updateBeamScale()
    {
        // An exact zero test works because the countdown below clamps to 0.
        if (beamScaleCounter == 0)
        {
            return;
        }

        beamScaleCounter -= Time.deltaTime;
        if (beamScaleCounter < 0)
        {
            beamScaleCounter = 0;
        }

        Vector3 localScale = beamTransform.localScale;

        localScale.x = 1 + beamScaleCounter;

        beamTransform.localScale = localScale;
    }

    void OnDestroy()
    {
        // Detaches every held object from the parent the beam gave it; the null test uses Unity's
        // check for transforms that are already destroyed.
        var cur = attractedCoins.First;
        while (cur != null)
        {
            if (cur.Value.cachedTransform != null)
            {
                cur.Value.cachedTransform.parent = null;
            }
            cur = cur.Next;
        }
        // Clear detaches the nodes, so their List is null again and the Add methods would accept
        // these objects anew.
        attractedCoins.Clear();

        cur = attractedObstacles.First;
        while (cur != null)
        {
            if (cur.Value.cachedTransform != null)
            {
                cur.Value.cachedTransform.parent = null;
            }
            cur = cur.Next;
        }
        attractedObstacles.Clear();

        cur = attractedPickups.First;
        while (cur != null)
        {
            if (cur.Value.cachedTransform != null)
            {
                cur.Value.cachedTransform.parent = null;
            }
            cur = cur.Next;
        }
        attractedPickups.Clear();
    }
}
