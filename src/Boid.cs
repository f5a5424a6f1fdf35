/*
 * Each flock member steers by adding several steering pulls into an intended velocity and then
 * writing it to its rigidbody. The owning Flock supplies the shared state: the flock center and
 * average velocity, cached member positions, the scatter point, the speed limits and the planned
 * path. Each update the Flock calls CheckBoidVisible, UpdateBoid and ProcessMovement on every
 * member. A member does no steering until it first comes near the screen, and it leaves the flock
 * once it drifts past the left edge. Initialize must run after flock and boids are assigned, or
 * the script disables itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Boid : AIBase
{
	//This is a reference to the "parent" Flock
    internal Flock flock;
	//We keep a reference to all the Boids to make life easier
    internal List<Boid> boids;
	
    /// <summary>
    /// Transform and rigidbody are cached once in Awake because the update methods read them every
    /// time they run.
    /// </summary>
    protected Transform myTransform;
    protected Rigidbody myRigidbody;
	/// <summary>
	/// Steering accumulates here, and it reaches the rigidbody only through LimitVelocity, which
	/// clamps it first.
	/// </summary>
	protected Vector3 intendedVelocity;

    /// <summary>
    /// Seconds until the next steering step. It is reset to a random 0.1 to 0.5 s so that members
    /// of one flock do not all steer on the same update.
    /// </summary>
    internal float processMoveTimer;
    /// <summary>
    /// Square of flock.distanceBetweenBoids, so the separation test compares squared lengths. For
    /// example, a spacing of 10 is stored as 100.
    /// </summary>
    internal float sqrDistanceBetweenBoids;
    internal int currentWaypoint;
    private Vector3 currentDirection;

    /// <summary>
    /// These are this member's own copies of the flock's path, refreshed only when it reaches the
    /// end of its copy, so a path the flock rebuilds does not move the points being followed.
    /// </summary>
    protected BetterList<Vector3> waypoints = new BetterList<Vector3>( 30 );
    protected BetterList<Vector3> directions = new BetterList<Vector3>( 30 );
    /// <summary>
    /// Stays false until the member first enters the widened view band, and the movement steps
    /// return early until then.
    /// </summary>
    protected bool visible = false;
    protected Bounds visibleBounds;
	
	
	protected virtual void Awake() 
	{
        myTransform = transform;
        myRigidbody = rigidbody;

        visibleBounds = collider.bounds;
	}
	
	/// <summary>
	/// The member cannot find its flock or list by itself. When either reference is missing, it
	/// only logs the problem and disables.
	/// </summary>
	public void Initialize()
	{
		enabled = true;
		
		if (flock == null)
		{
			Debug.LogError("Boid doesn't belong to any Flock (apparently there is an error during Flock initialization) - disabling Boid script!");
			enabled = false;
		}
		//The reference to boids may not yet have been established 
		//because the Flock, if spawned at the same time as the Boid, 
		//may not be finished setting up its array of Boids.
		if (boids == null)
		{
			Debug.LogError("Boid doesn't see other Boids in the Flock (apparently there is an error during Flock initialization) - disabling Boid script!");
			enabled = false;
		}
		
		
		// The state below is reset only when both references were found, so a failed setup leaves
		// stale values in place.
		if ( enabled )
		{
            waypoints.Clear();
            directions.Clear();
            
            visible = false;
            currentWaypoint = 0;
            // Seeding from the rigidbody means the first steering step adds to the motion the
            // member already has instead of starting from zero.
            intendedVelocity = myRigidbody.velocity;
			
			// jitter the process timer
			processMoveTimer = UnityEngine.Random.Range( 0.1f, 0.5f );
			
			sqrDistanceBetweenBoids = flock.distanceBetweenBoids * flock.distanceBetweenBoids;
		}
	}
	
	public override void OnHostPickedUp()
	{
		base.OnHostPickedUp();
		
		// Picking up the host removes this member from the flock's lists at once instead of
		// queuing the removal.
		Disable( true );
	}
	
	/// <summary>
	/// Returns early when already disabled, so a member is never removed twice. The deferred form
	/// only queues the member, and the flock removes it later outside its own loops over the list.
	/// </summary>
	public void Disable( bool immediate = true )
	{
        if ( !enabled ) return;
        
		if ( immediate )
		{
			flock.RemoveBoid( this );
		}
		else
		{
			flock.FlagBoidForRemoval( this );
		}
        
        myTransform.parent = null;
		enabled = false;
        flock = null;
	}
	
	public virtual void PlaceInFlock()
	{
	}
	
	/// <summary>
	/// Adds the summed steering, scaled by the elapsed time, only when the timer runs out. For
	/// example, with time 0.02 and the timer at 0.015, the timer falls to -0.005, Move() times 0.02
	/// is added, and a new random wait starts.
	/// </summary>
	public virtual void ProcessMovement( float time )
	{
        if ( !visible ) return;

        processMoveTimer -= time;
        
        if ( processMoveTimer <= 0.0F )
        {
            intendedVelocity += Move() * time;
            processMoveTimer = UnityEngine.Random.Range( 0.1f, 0.5f );
        }
	}
    
	/// <summary>
	/// Keeps the direction but clamps the length into the flock's range. With a maximum of 15, a
	/// velocity of length 20 becomes length 15. A zero vector stays zero because its normalized
	/// form is zero.
	/// </summary>
	protected void LimitVelocity()
	{
        if ( !visible ) return;
		
        float maxVel = flock.calculatedMaxVelocity;
        float minVel = flock.calculatedMinVelocity;
		
        // limit the velocity
        float sqrVel = intendedVelocity.sqrMagnitude;
        if ( sqrVel > maxVel * maxVel )
        {
            intendedVelocity = intendedVelocity.normalized * maxVel;
        }
        else if ( sqrVel < minVel * minVel )
        {
            intendedVelocity = intendedVelocity.normalized * minVel;
        }

        // set rigidbody velocity
        myRigidbody.velocity = intendedVelocity;
	}
    
    protected Vector3 Move()
    {  
		// All six pulls are added with equal weight. Their relative strength comes from the
		// flock's factors and from the constants inside each term.
		Vector3 v =	MoveToFlockCenter() + MoveToMatchFlockVelocity() + MoveToKeepDistanceFromOthers() + MoveRandomly() + MoveOnFlockPath() + MoveFromScatterPoint();
		
		return v;
	}
	
	private Vector3 MoveToFlockCenter()
	{
		// The pull grows linearly with the distance from the flock's average position.
		Vector3 v = flock.flockCenter - myTransform.position;
		 
		return v;		
	}

	//Vector that causes boid to move with the group
	private Vector3 MoveToMatchFlockVelocity()
	{
		Vector3 v = flock.flockVelocity - intendedVelocity;
		
		return v;
	}
	
	//Vector that causes boids to keep distance from each other
	private Vector3 MoveToKeepDistanceFromOthers()
	{		
		Vector3 v = Vector3.zero;

		// A spacing of zero or less turns separation off.
		if ( flock.distanceBetweenBoids > 0.0F )
		{
			for( int i = 0; i < boids.Count; i++)
			{
				if ( boids[i] != this ) 
				{
					// Reads the positions the flock cached during this update instead of each
					// neighbour's transform.
					Vector3 difference = flock.boidPositions[boids[i]] - myTransform.position;
					if ( difference.sqrMagnitude < sqrDistanceBetweenBoids )
					{
						// Each neighbour closer than the spacing adds 10.25 times its offset,
						// away from it. For example, a single neighbour at offset (1,0,0) gives
						// (-10.25,0,0).
						v -= 10.25f * difference;
					}
				}
			}
		}
		
		return v;	
	}
	
	//Causes boids to move randomly
	private Vector3 MoveRandomly()
	{
		Vector3 v = Vector3.zero;
		
		// A factor of zero turns jitter off. Otherwise each axis, the vertical one included, gets
		// a value in [-1,1] times the factor.
		if ( flock.randomFactor > 0.0F )
		{
			v = new Vector3(
				UnityEngine.Random.Range( -1.0f, 1.0f ),
				UnityEngine.Random.Range( -1.0f, 1.0f ),
				UnityEngine.Random.Range( -1.0f, 1.0f ) );
			
			v *= flock.randomFactor;
		}
		
		return v;
	}
	
	/// <summary>
	/// Pushes straight away from the scatter point, and harder the closer the member is. With
	/// sqrMinScatterDistance 100 and the member 6 units away, the push is the away-vector of length
	/// 6 times (100 - 36) * 50 = 3200.
	/// </summary>
	private Vector3 MoveFromScatterPoint()
	{
		Vector3 dif = flock.scatterPoint - myTransform.position;
		
		float sqrDist = Vector3.SqrMagnitude( dif );
		
		if ( sqrDist < flock.sqrMinScatterDistance )
		{
			Vector3 v = -dif;
			v *= (flock.sqrMinScatterDistance - sqrDist) * 50f;
			
			return v;
		}
		else
		{
			return Vector3.zero;
		}
	}
	
	/// <summary>
	/// Pulls toward the current waypoint in proportion to its distance times leaderStrength. When
	/// no path has been copied yet, this pull is zero.
	/// </summary>
	private Vector3 MoveOnFlockPath()
	{
        if ( waypoints.size == 0 )
        {
            return Vector3.zero;
        }
        
        Vector3 v = waypoints[currentWaypoint] - myTransform.position;
        v *= flock.leaderStrength;
        
        return v;
	}
    
    public void CheckBoidVisible()
    {
        // Viewport x runs from 0 at the left edge to 1 at the right, so the entry test accepts
        // positions up to a quarter screen width beyond either side.
        Vector3 viewportPoint = Camera.mainCamera.WorldToViewportPoint( myTransform.position );
        
        // cull the boid from existence when appropriate
        if ( !visible )
        {
            // is it on screen yet?
            if ( viewportPoint.x > -0.25f && viewportPoint.x < 1.25f )
            {
                // The flock holds back all steering until every member has reported itself visible
                // here once.
                flock.SetBoidVisible();
                visible = true;
            }
        }
        // if boid has flown off screen, destroy it to save processing too!
		else if( viewportPoint.x < 0f )
        {
            // Only leaving past the left edge removes a member that has been seen. The removal is
            // deferred because this call runs inside the flock's loop over its members.
            Disable( false );
            visible = false;
        }
    }
	
	/// <summary>
	/// When lookAtLeader is set, no rotation is applied. Otherwise the Slerp fraction is deltaTime
	/// times the damping, so a damping of 10 at 60 frames per second closes about a sixth of the
	/// remaining angle each frame.
	/// </summary>
	public virtual void UpdateBoid( float time )
	{	
        // turn toward the direction of movement
        if ( flock.lookAtLeader )
        {
        }
        else if ( intendedVelocity != Vector3.zero )
        {
            Quaternion rot = Quaternion.LookRotation( intendedVelocity );
            myTransform.rotation = Quaternion.Slerp( 
                myTransform.rotation, 
                rot, 
                Time.deltaTime * flock.boidRotationDamping );
        }
	}
    
    /// <summary>
    /// At the last copied waypoint, the member either takes a fresh copy when the flock's second
    /// point differs from its own, or asks the flock to plan into the next tile. Otherwise it
    /// advances once it is within 2 units, which is a squared distance below 4.
    /// </summary>
    protected void UpdatePaths()
    {
        if ( flock.currentPath == null ) return;
        if ( flock.currentPath.vectorPath == null ) return;
        
        // check if at the last waypoint
        // then check if there will be a change in the path
        if ( currentWaypoint + 1 >= waypoints.size )
        {
            if ( waypoints.size == 0 || waypoints[1] != flock.waypoints[1] )
            {
                waypoints.Clear();
                directions.Clear();
                for ( int i = 0; i < flock.waypoints.size; i++ )
                {
                    waypoints.Add( flock.waypoints[i] );
                    directions.Add( flock.directions[i] );
                }
                
                SetWaypoint( 0 );
            }
            else
            {
                flock.getPathOnNextTile();
            }
            return;
        }
		
        float dist = VectorUtils.PlaneSqrDistance( currentDirection, waypoints[currentWaypoint], myTransform.position );
		if( dist < 4f )
        {
            SetWaypoint( currentWaypoint + 1 );
        }
    }
    
    /// <summary>
    /// Leaves the index unchanged for a NaN point. When the target lies behind the member (negative
    /// local z), it moves one point further on unless the target is already the last point. Indices
    /// above 0 are reported to the flock.
    /// </summary>
    protected void SetWaypoint( int waypoint )
    {
        if ( float.IsNaN(waypoints[waypoint].x) || float.IsNaN(waypoints[waypoint].y) || float.IsNaN(waypoints[waypoint].z) )
        {
            return;
        }
        
        // by moving forward in the curve, we can keep the character in motion
        // even if the speed is low
        // But this wont work when an obstacle prevents current waypt from being further than character pos
        if ( myTransform.InverseTransformPoint( waypoints[waypoint] ).z < 0 )
        {
            if ( waypoint < waypoints.size - 1 ) waypoint++;
        }
        
		currentWaypoint = waypoint;
        // Index 0 uses +x as its segment direction.
        if ( currentWaypoint == 0 )
        {
            currentDirection = Vector3.right;
        }
        else
        {
            flock.SetNextWaypointIndex(waypoints[currentWaypoint], currentWaypoint);
            currentDirection = directions[currentWaypoint];
        }
    }
}
