/*
 * Ground-walking flock member that keeps an animal on the ground plane, turns it toward its
 * horizontal velocity, and follows flock paths and its ToggleMover while visible. JumpObject
 * starts a two-leg jump: the boid flies at jumpSpeed toward a raised midpoint, and once the time
 * to reach it has passed UpdateBoid aims the velocity at a landing point, then snaps it back to
 * groundY on touchdown. Once picked up, the boid stops updating until PlaceInFlock resets it. The
 * ground shadow follows the boid and is placed with the shadow transform cached by OnHostSpawned.
 */
using UnityEngine;

public class GroundBoid : Boid {
    
    /// <summary>
    /// Drives ground movement while not jumping, and is switched to beam mode when the host is
    /// picked up.
    /// </summary>
    public ToggleMover mover;

    private bool jumping;
    private Vector3 jumpEnd;
    private float halfJumpDuration;
    /// <summary>
    /// Both legs of a jump use this speed, so the time of the rising leg is its length divided by
    /// 13.
    /// </summary>
    private float jumpSpeed = 13;
    private float jumpCounter;
    private Transform shadowTransform;
    /// <summary>
    /// While true, UpdateBoid and JumpObject do nothing; only PlaceInFlock clears it.
    /// </summary>
    private bool pickedUp;

    private float placeTimer;
    internal RaycastHit hit = new RaycastHit();

    /// <summary>
    /// The shadow transform is cached on the first spawn only, and placeShadow depends on it, so
    /// this must run before PlaceInFlock or any jump.
    /// </summary>
    public override void OnHostSpawned(SerializableTile gt)
    {
        base.OnHostSpawned(gt);
        if(shadowTransform == null)
        {
            shadowTransform = host.shadow.transform;
        }
    }

    public override void OnHostPickedUp()
    {
        base.OnHostPickedUp();
        mover.SwitchToBeam();
        pickedUp = true;
    }

    public override void PlaceInFlock()
    {
        // Picks a random point within spawnRadius of the flock in its local space, then flattens
        // it onto the ground and clears any jump or pickup state left from the last use.
        Vector3 position = flock.transform.TransformPoint(Random.insideUnitSphere * flock.spawnRadius);
        position.y = Managers.groundManager.groundY;
        myTransform.position = position;
        myTransform.rotation = Quaternion.identity;
        visibleBounds.center = myTransform.position;
        jumping = false;
        pickedUp = false;
        mover.ResetMover();
        placeShadow();
    }

    public override void UpdateBoid(float time)
    {

        //check if were out of view to stop doing extra work
        if (!visible || pickedUp) return;

        //check if were jumping
        if (jumping)
        {
            // Rising leg: the velocity set in JumpObject is kept until halfJumpDuration seconds
            // have passed.
            if (jumpCounter < halfJumpDuration)
            {
                //continue to jump up to half of the jump time
                jumpCounter += time;
                // Runs only on the frame the counter crosses the halfway time, so the velocity
                // toward jumpEnd is set just once.
                if (jumpCounter >= halfJumpDuration)
                {
                    //after we have reached the halfway mark, we actually start changing our velocity
                    Vector3 jumpDirection = Vector3.Normalize(jumpEnd - myTransform.position);
                    myRigidbody.velocity = jumpDirection * jumpSpeed;
                }
            }
            else
            {
                // The height is clamped to groundY so a boid that dipped below the ground on the
                // falling leg lands exactly on it.
                if (myTransform.position.y <= Managers.groundManager.groundY)
                {//check if were back on the ground
                    jumping = false;
                    Vector3 position = myTransform.position;
                    position.y = Managers.groundManager.groundY;
                    myTransform.position = position;
                }
            }
            placeShadow();
            UpdatePaths();
        }
        else
        {
            // The vertical part is dropped so the boid turns only about the up axis; the forward
            // vector eases toward the velocity by time * boidRotationDamping each update.
            Vector3 velocity = myRigidbody.velocity;
            velocity.y = 0;
            if (velocity != Vector3.zero)
            {
                if (velocity != myTransform.forward)
                {
                    myTransform.forward = Vector3.Lerp(myTransform.forward, velocity, time * flock.boidRotationDamping);
                }
            }
            UpdatePaths();
            mover.UpdateMover();
            LimitVelocity();

        }
    }

    //puts the object in the air
    public void JumpObject(float height, float distance, Transform _jumpableObjectTranform)
    {
        if (jumping) return; //no chaning if we are jumping
        if (!visible || pickedUp) return;//if not visible then we dont need to do this
        if (waypoints.size == 0) return; //prevent a crash. All objects should have waypoints when jumping though they might not
        // Clamped to the last waypoint, so with 2 waypoints and currentWaypoint 1 the index
        // becomes 1 rather than 3.
        int waypointIndex = currentWaypoint + 2;//target 2 waypoints ahead since then we have more knowledge on where the object might be
        if (waypointIndex > waypoints.size - 1) waypointIndex = waypoints.size - 1;

        //test for direction, we don't want to jump if object is behind us
        Vector3 worldPositionInJumpbaleObjectSpace = _jumpableObjectTranform.InverseTransformPoint(myTransform.position);//split into 2 statemnts for profiling reasons

        Vector3 worldWaypointInJumpableObjectSpace = _jumpableObjectTranform.InverseTransformPoint(waypoints[waypointIndex]);
        float sideTest = worldWaypointInJumpableObjectSpace.x; //test if we are on different sides
        // Both positions are in the jumpable object's local space, so same-signed x values
        // (product above zero) mean the boid and its path stay on one side and there is nothing to
        // cross; a zero on either side still jumps.
        if (sideTest * worldPositionInJumpbaleObjectSpace.x > 0) return;

        jumpEnd = myTransform.position + myTransform.forward * distance;
        // Example: distance 4 and height 1.5 put the midpoint 2 ahead and 1.5 up, giving
        // jumpDistance sqrt(4 + 2.25) = 2.5 and halfJumpDuration 2.5 / 13 ≈ 0.19 s.
        float halfDistance = distance * 0.5f;
        Vector3 jumpMidpoint = myTransform.position + myTransform.forward * halfDistance;
        jumpMidpoint.y += height;
        float jumpDistance = Vector3.Distance(jumpMidpoint, myTransform.position);
        Vector3 jumpDirection = Vector3.Normalize(jumpMidpoint - myTransform.position);
        halfJumpDuration = jumpDistance / jumpSpeed;
        myRigidbody.velocity = jumpDirection * jumpSpeed;
        jumpCounter = 0;
        jumping = true;
    }

    private void placeShadow()
    {
        Vector3 position = myTransform.position;
        // Keeps the shadow under the boid at 0.01 above the ground surface, whatever the boid's
        // height.
        position.y = Managers.groundManager.groundY + 0.01f;
        shadowTransform.position = position;
    }
}
