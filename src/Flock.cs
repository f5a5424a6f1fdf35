/*
 * Runs one flock. On spawn it registers with the AI manager, may add a herding dog, and adds one
 * member every 0.2 s until flockSize is reached. Each UpdateFlock checks visibility, waits until
 * all members have been seen, applies queued removals, updates the dog, then caches positions and
 * averages center and velocity while each member steers. Paths come from the Seeker: StartPath or
 * getPathOnNextTile requests one, processPath receives it, and pathProcessRoutine spreads the
 * post-processing over frames, keeping waypoints off walls and narrowing toward tight spots. The
 * flock returns itself to its recycler once both its members and its dog are gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class Flock : Pickup
{
    /// <summary>
    /// The chased speed limits are copied into the calculated limits on spawn. chaseTime also sets
    /// the FlockLeader's cooldown length.
    /// </summary>
    public float minBoidVelocityChased;
    public float maxBoidVelocityChased;
    public float chaseTime;

    public BoidType boidType;

    /// <summary>
    /// Number of waypoints pathProcessRoutine handles before it waits a frame. A value of 1 or less
    /// waits after every waypoint.
    /// </summary>
    public int waypointsPerFrame;
    
    //This is limus squared (lm^2)
    // - limus/Const Vel = seconds to far
    //Thus: Sqrt(limus^2) / Const Vel = seconds to far
    public float sqrMinScatterDistance;

    /// <summary>
    /// SpawnSheepDog requires at least three entries and reads the first three by position.
    /// </summary>
    public Pickup[] sheepDogPrefabs;

    public float minBoidVelocity = 10;
    public float maxBoidVelocity = 15;
    public float randomFactor = 10;
    public float leaderStrength = 5;
    public float distanceBetweenBoids = 10;
    
	public float boidMass = 1;
	public bool useGravity = true;
    public bool lookAtLeader = true;
    public float boidRotationDamping = 10.0F;
    
    //Needed when we clone the prefab, to find the correct configuration
    [SerializeField, HideInInspector]
    private string id;
    
    
    public int flockSize = 50;
    public float minBoidScale = 0.5f;
    public float maxBoidScale = 1.5f;
    public float boidVisibilityRadius = 0.5f;
    
    public float spawnRadius = 5;
    
    /// <summary>
    /// Holds the furthest waypoint index members have reported. nextWaypointCurrent records whether
    /// a report matching the current path has arrived, and it is cleared when a new path finishes
    /// processing.
    /// </summary>
    [HideInInspector]
    public int nextWaypointIndex;
    [HideInInspector]
    public bool nextWaypointCurrent;

	public int moveDirection = 1;

    

    //We need a reference to all the boids to pass it into each boid.
    internal float lostLeaderDistance;
    /// <summary>
    /// Both averages are recomputed at the end of every UpdateFlock.
    /// </summary>
    internal Vector3 flockCenter;
    internal Vector3 flockVelocity;
    internal float calculatedMinVelocity;
    internal float calculatedMaxVelocity;
    private float chaseCounter;
    
    private Seeker seeker;
    internal SerializableTile activeTile;
    /// <summary>
    /// Holds the last path handed to pathProcessRoutine. Members check it for null before following
    /// any path.
    /// </summary>
    internal Path  currentPath;
    private NNInfo startInfo;
    /// <summary>
    /// Set when a path is requested and cleared when processing finishes or the answer is
    /// ignored. While it is set, getPathOnNextTile makes no new request.
    /// </summary>
    private bool calculatingPath;
    
    //Leader to be followed by the flock
    private SheepDog sheepDog;
    /// <summary>
    /// This list is handed to every member. The three dictionaries are keyed by member and must
    /// stay in step with it, which AddBoid and RemoveBoid ensure by changing all four together.
    /// </summary>
    private List<Boid> boids = new List<Boid>( 6 );
    public Dictionary<Boid, Vector3> boidPositions = new Dictionary<Boid, Vector3>( 6 );
    public Dictionary<Boid, Transform> boidTransforms = new Dictionary<Boid, Transform>( 6 );
    public Dictionary<Boid, Rigidbody> boidRigidbodies = new Dictionary<Boid, Rigidbody>( 6 );
    /// <summary>
    /// Members queued by a deferred Disable, removed in UpdateFlock after the visibility loop.
    /// </summary>
    private BetterList<Boid> removedBoids = new BetterList<Boid>( 6 );
    
    /// <summary>
    /// Reset to zero on spawn and never lowered when members are removed.
    /// </summary>
    private int visibleBoids;
    internal Vector3 scatterPoint;
    
    //Keep track of path progress
    internal BetterList<Vector3> waypoints = new BetterList<Vector3>( 30 );
    /// <summary>
    /// Filled by pathProcessRoutine with one entry per path point. distances holds the free width
    /// at each point, directions the unit vector from the next point back to this one, limits the
    /// free space on each side, and waypointDistances the segment lengths.
    /// </summary>
    internal BetterList<float> distances = new BetterList<float>( 30 );
    internal BetterList<Vector3> directions = new BetterList<Vector3>( 30 );
    internal BetterList<Vector2> limits = new BetterList<Vector2>( 30 );
    private BetterList<float> waypointDistances = new BetterList<float>( 30 );
    private BetterList<int> cornerIndeces = new BetterList<int>( 30 );

    private Transform myTransform;
    /// <summary>
    /// UpdateFlock measures its own elapsed time from this value, so the delta covers the whole gap
    /// between calls.
    /// </summary>
    private float lastUpdateTime;
    
    public System.Collections.Generic.LinkedListNode<Flock> managerNode
    {
        get { return _managerNode; }
    }
    
    public List<Boid> Boids
    {
        get { return boids; }
    }
    
    
    /// <summary>
    /// Copies tuning values only. The chase speeds, chaseTime, scatter distance, spawnRadius,
    /// useGravity and waypointsPerFrame keep their own values.
    /// </summary>
    public void CopyConfigurationFrom( Flock other )
    {
        minBoidVelocity = other.minBoidVelocity;
        maxBoidVelocity = other.maxBoidVelocity;
        randomFactor = other.randomFactor;
        leaderStrength = other.leaderStrength;
        distanceBetweenBoids = other.distanceBetweenBoids;
        lookAtLeader = other.lookAtLeader;
        boidRotationDamping = other.boidRotationDamping;
        flockSize = other.flockSize;
        minBoidScale = other.minBoidScale;
        maxBoidScale = other.maxBoidScale;
        lostLeaderDistance = other.lostLeaderDistance;
        boidVisibilityRadius = other.boidVisibilityRadius;
        boidMass = other.boidMass;
        boidType = other.boidType;
    }
    
    public void SetId( string id )
    {
        this.id = id;
    }
    
    public string GetId()
    {
        return id;
    }
    
    public List<Boid> GetBoids()
    {
        return boids;
    }
    
    public Vector3 GetFlockCenter()
    {
        return flockCenter;
    }

    public Vector3 GetFlockVelocity()
    {
        return flockVelocity;
    }
    
    public void SetBoidVisible()
    {
        visibleBoids++;
    }
    
    
    private void Awake()
    {
        seeker = GetComponent<Seeker>();
        myTransform = transform;
        _managerNode = new LinkedListNode<Flock>(this);
    }
    
    /// <summary>
    /// This flock is its own spawn instance, and the method returns null when no tier exists or the
    /// first tier's beast is still locked.
    /// </summary>
    public override Pickup GetSpawnInstance()
    {
        // Disable spawning of sheep at start of game.
        if ( pickupTiers.Length < 1) return null;
        if ( !pickupTiers[0].pickup.beastData.unlocked ) return null;
        
        return this;
    }
    
    /// <summary>
    /// Flocks are returned to a recycler and spawned again, so all per-spawn state is reset here.
    /// The flock starts empty and the coroutine fills it.
    /// </summary>
    public override void OnSpawn (SerializableTile g)
    {
        base.OnSpawn (g);
        
        // add to ai manager
        Managers.aiManager.AddFlock(this);
        
        // initialize
        boids.Clear();
        visibleBoids = 0;
        activeTile = g;
        currentPath = null;
        calculatingPath = false;
        
        removedBoids.Clear();
        
        waypoints.Clear();
        SpawnSheepDog();
        lastUpdateTime = Time.time;
        scatterPoint = UFOParts.beamController.beamEnd;
        
        // A new flock starts in the chased speed range.
        calculatedMinVelocity = minBoidVelocityChased;
        calculatedMaxVelocity = maxBoidVelocityChased;
        
        StartCoroutine(PopulateSheep());
    }
    
    /// <summary>
    /// Three slots, one of which is chosen at random. Each slot holds the prefab index it would
    /// spawn, or -1 for none.
    /// </summary>
    int[] potentialSheepdogs = new int[3];
    
    /// <summary>
    /// Higher unlocks overwrite later slots. With only prefab 0, every slot gives 0. Adding prefab
    /// 1, with the game distance strictly beyond its threshold, gives 0,1,1, so prefab 1 comes up
    /// two times in three. With all three the slots are 0,1,2. If prefab 0 is locked, its slot
    /// stays -1 and a roll there spawns nothing.
    /// </summary>
    private void SpawnSheepDog()
    {
        if ( sheepDogPrefabs == null || sheepDogPrefabs.Length < 3 ) return;

        int distance = StatKeeper.distance.game;

        // 0 is the pigeon
        potentialSheepdogs[0] = -1;
        potentialSheepdogs[1] = -1;
        potentialSheepdogs[2] = -1;
        
        // check unlocked status of each
        if ( sheepDogPrefabs[0].beastData.unlocked )
        {
            potentialSheepdogs[0] = 0;
            potentialSheepdogs[1] = 0;
            potentialSheepdogs[2] = 0;
        }
        // 1 is 11 sheep dog
        if ( sheepDogPrefabs[1].beastData.unlocked && sheepDogPrefabs[1].beastData.distance < distance ) 
        {
            potentialSheepdogs[1] = 1;
            potentialSheepdogs[2] = 1;
        }
        // 2 is 55 sheep dog
        if ( sheepDogPrefabs[2].beastData.unlocked && sheepDogPrefabs[2].beastData.distance < distance ) potentialSheepdogs[2] = 2;
        
        // if no sheepdogs are spawnable
        // nothing will happen
        int index = UnityEngine.Random.Range(0,3);
        int potentialIndex = potentialSheepdogs[index];
        
        if( potentialIndex == -1 )
        {
            return;
        }
        
        // else, spawn
        Pickup p = sheepDogPrefabs[potentialIndex].GetNext() as Pickup;
        // Spawned with no tile. The dog is tied to this flock through Initialize instead.
        p.OnSpawn(null);
        
        sheepDog = p.aiController as SheepDog;
        if ( sheepDog )
        {
            sheepDog.Initialize( this );
        }
    }
    
    /// <summary>
    /// Waits 0.2 s before each addition, so 50 members take about 10 s. The count is checked again
    /// before every addition.
    /// </summary>
    private IEnumerator PopulateSheep()
    {
        while ( boids.Count < flockSize )
        {
            yield return new WaitForSeconds(0.2f);
            AddBoid();
        }
    }
    
    /// <summary>
    /// flock and boids are assigned before Initialize, which disables the member if either is
    /// missing.
    /// </summary>
    private void AddBoid()
    {
        Boid boid = InstantiateRecycledBoid();
        boid.flock = this;
        boid.boids = boids;
        boid.PlaceInFlock();
        
        // Dictionary.Add throws on a key that is already present, so a member must not be added
        // while it is still registered.
        boids.Add( boid );
        boidPositions.Add( boid, boid.transform.position );
        boidTransforms.Add( boid, boid.transform );
        boidRigidbodies.Add( boid, boid.rigidbody );
        
        boid.Initialize();
    }
    
    public void FlagBoidForRemoval( Boid b )
    {
        removedBoids.Add( b );
    }
    
    /// <summary>
    /// Removing a member that is not in the flock leaves the collections unchanged. When the last
    /// member goes and no dog remains, the flock leaves the manager and returns itself to its
    /// recycler.
    /// </summary>
    public void RemoveBoid( Boid b )
    {
        boids.Remove( b );
        boidPositions.Remove( b );
        boidTransforms.Remove( b );
        boidRigidbodies.Remove( b );
        
        if ( boids.Count == 0 && sheepDog == null )
        {
            Managers.aiManager.RemoveFlock( this );
            recycler.freeObject( this );
        }
    }
    
    /// <summary>
    /// The same release rule as RemoveBoid, checked from the dog's side.
    /// </summary>
    public void RemoveSheepDog()
    {
        sheepDog = null;
        if ( boids.Count == 0 )
        {
            Managers.aiManager.RemoveFlock( this );
            recycler.freeObject( this );
        }
    }
    
    /// <summary>
    /// The member comes from the base Pickup spawn instance, not from this class's override, so the
    /// unlock checks above do not apply to it. Making the rigidbody non-kinematic lets physics move
    /// the member again.
    /// </summary>
    private Boid InstantiateRecycledBoid()
    {
        Pickup p = base.GetSpawnInstance();
        p = p.GetNext() as Pickup;

        GameObject go = p.gameObject;
        // reset boid rigidbody
        go.rigidbody.isKinematic = false;

        Boid b = go.GetComponent<Boid>();
        b.enabled = true;
        
        p.OnSpawn(null);

        return b;
    }
    
    public void UpdateFlock()
    {
        // Uses game time since the last call instead of the frame delta.
        float deltaTime = Time.time - lastUpdateTime;
        lastUpdateTime = Time.time;
        
        // Visibility is checked first because this loop is where deferred removals are queued.
        // Nothing further runs until every member has counted as visible.
        for( int i = 0; i < boids.Count; i++ )
        {
            boids[i].CheckBoidVisible();
        }
        
        // can't do anything until they're all on-screen
        if ( visibleBoids < boids.Count ) return;
        
        // remove boids flagged for removal
        if ( removedBoids.size > 0 )
        {
            // Queued removals are applied here, outside the member loops, so the list never
            // changes while it is being walked.
            for ( int i = 0; i < removedBoids.size; i++ )
            {
                RemoveBoid( removedBoids[i] );
            }
            
            removedBoids.Clear();
        }
        
        // update the leader
        if ( sheepDog )
        {
            sheepDog.UpdateDog( deltaTime );
        }
        
        // makes sense to wait for all the boids to be made before you process them
        if ( boids.Count == 0 ) return;
	    	    
	    // The removals above can also empty the flock, which the earlier check catches before this
	    // point.
	    Vector3 center = Vector3.zero;
        Vector3 vel = Vector3.zero;
        for ( int i = 0; i < boids.Count; i++ )
        {
            // Later members in the loop see positions already refreshed in this pass and earlier
            // positions for the members still to come.
            boidPositions[boids[i]] = boidTransforms[boids[i]].position;
		    center += boidPositions[boids[i]];


            vel += boidRigidbodies[boids[i]].velocity;

            // Steering reads flockCenter and flockVelocity from the previous call, because both
            // are recomputed only after this loop.
            boids[i].UpdateBoid( deltaTime );
            boids[i].ProcessMovement( deltaTime );
        }
        
        // Example: members at x = 0, 4 and 8 give a center x of 4.
        flockCenter = (boids.Count == 0) ? Vector3.zero : center / (float) boids.Count;
        flockVelocity = (boids.Count == 0) ? Vector3.zero : vel / (float) boids.Count;
    }
    
    /// <summary>
    /// Needs an active tile. The start is snapped to the nearest walkable node of that tile's
    /// graph, and the result arrives in processPath.
    /// </summary>
    public void StartPath()
    {
        if ( activeTile == null ) return;
        
        Vector3 randomEndPoint = getRandomEndPoint();
        
        NNConstraint gcon = new NNConstraint();
        gcon.constrainWalkability = true;
        startInfo = activeTile.navGraph.GetNearestForce( myTransform.position, gcon );
        // When a walkable node was found under the constraint, it replaces the plain nearest node.
        if ( startInfo.constrainedNode != null ) startInfo.node = startInfo.constrainedNode;
        
        //Start path creation from the current getPosition of the flock center
        seeker.StartPath(myTransform.position, randomEndPoint, processPath, -1, startInfo); 
		calculatingPath = true;
    }
    
    /// <summary>
    /// Keeps the furthest index that members report. The first report matching the current path
    /// sets the index and marks it current, and later matching reports can only raise it. Stale
    /// reports can raise it only before that. For example, stale 3, then matching 2, then matching
    /// 5 leaves 3, then 2, then 5.
    /// </summary>
    public void SetNextWaypointIndex( Vector3 waypoint, int index )
    {
        bool useThisWaypoint = waypoints[index] == waypoint;
        
        if ( useThisWaypoint )
        {
            if ( !nextWaypointCurrent )
            {
                nextWaypointIndex = index;
                nextWaypointCurrent = true;
            }
            else if ( nextWaypointIndex < index )
            {
                nextWaypointIndex = index;
            }
        }
        else if ( !nextWaypointCurrent && nextWaypointIndex < index )
        {
            nextWaypointIndex = index;
        }
    }

    /// <summary>
    /// Seeker callback. It ignores null paths, paths of two points or fewer, calls made before the
    /// ground manager exists, and results for an inactive flock, and then a new path may be asked for.
    /// </summary>
    private void processPath(Path p)
    {
        calculatingPath = false;
        if(p == null || p.vectorPath == null) return;
        
        // if it hasn't loaded navgraph yet, we don't need to do anything yet either
        if ( !Managers.groundManager ) return;
        if ( p.vectorPath.Length <= 2 )
        {
            return;
        }

        if (!gameObject.active)
        {
            return;
        }

        calculatingPath = true;
        StartCoroutine(pathProcessRoutine(p));
    }
    
    /// <summary>
    /// Works in three passes. Forward, it copies points, measures segments and casts sideways for
    /// free width. Backward, it narrows limits before tight spots and centres each point between
    /// its limits. Last, it places corner points midway between their neighbours.
    /// </summary>
    private IEnumerator pathProcessRoutine( Path p )
    {
        currentPath = p;
        
        waypoints.Clear();
        distances.Clear();
        directions.Clear();
        limits.Clear();
        waypointDistances.Clear();
        cornerIndeces.Clear();
        
        waypoints.Add(currentPath.vectorPath[0]);
        // The first point is flattened to ground height.
        waypoints.buffer[0].y = Managers.groundManager.groundY;
        
        int pathLength = currentPath.vectorPath.Length;
        // Linecasts detect only layers 0 and 9.
        int layerMask = (1 << 0) + (1 << (int)PhysicsLayers.Obstacle);
        bool collided = false;
        // Default free width on each side in world units, which is also the linecast length.
        int distance = 10;
        
        // spread process out over several frames
        int waypointCounter = 0;
        
        for ( int i = 0; i < pathLength; i++ )
        {
            // The last point has no following point, so it reuses the previous entry's direction,
            // limits and lengths.
            if (i == pathLength - 1)
            {
                directions.Add(directions[i-1]);
                limits.Add(limits[i-1]);
                distances.Add(distances[i-1]);
                
                Vector3 max = waypoints[i] + Vector3.right * distances[i] * 0.5f;
                Vector3 min = waypoints[i] - Vector3.right * distances[i] * 0.5f;
            
                // and shift waypoints perpendicular to direction
                waypoints[i] = VectorUtils.PercentBetween(max, min, 0.5f);
                
                waypointDistances.Add(waypointDistances[i-1]);
            }
            else
            {
                // The next point is appended first, so waypoints always holds one more entry than
                // the lists built from it.
                waypoints.Add(currentPath.vectorPath[i+1]);
                waypointDistances.Add(Vector3.Distance(waypoints[i], waypoints[i+1]));
                distances.Add(distance);
                directions.Add((waypoints[i] - waypoints[i+1]) / waypointDistances[i]);
                
                if(i >= 2)
                {
                    // start off with smaller limits when direction changes
                    // each frame processed, this small amount shrinks
                    // simulate braking before narrow passage?
                    if(directions[i] != directions[i-1])
                    {
                        // Only the first of consecutive direction changes counts as a corner. It
                        // reuses the previous limits, is recorded, and skips the wall casts and
                        // the frame counter.
                        if (cornerIndeces.size == 0 || cornerIndeces[cornerIndeces.size - 1] != i - 1)
                        {
                            limits.Add( limits.buffer[i-1] );
                            cornerIndeces.Add( i );
                            continue;
                        }
                    }
                }
                
                
                
                
                // now find prependicular distance
                
                Vector3 perp = new Vector3(-directions[i].z, 0f, directions[i].x);
                // perp is the direction turned 90 degrees in the ground plane, (x,z) to (-z,x).
                // The start is raised half a unit so the casts run above the ground.
                Vector3 startPoint = waypoints[i];
                startPoint.y += 0.5f;
                
                // third number is horizontal limit to where the waypoints can be shifted
                // horizontal returns a measurement on each side, left then right
                
                limits.Add(new Vector2(distance, distance));
                Vector3 endPoint = startPoint + perp*distance;
                RaycastHit hit;
                
                // limits.x is the free space along +perp and limits.y along -perp. A hit shortens
                // that side to the hit distance, so a wall 4 units away gives 4 instead of 10.
                collided = Physics.Linecast(startPoint, endPoint, out hit, layerMask);
                if (collided)
                {
                    limits.buffer[i].x = hit.distance;
                }
                
                collided = false;
                endPoint = startPoint - perp*distance;
                collided = Physics.Linecast(startPoint, endPoint, out hit, layerMask);
                if (collided)
                {
                    limits.buffer[i].y = hit.distance;
                }
                
                waypointCounter++;
                if( waypointCounter >= waypointsPerFrame )
                {
                    yield return 1;
                    waypointCounter = 0;
                }
            }
        }
        
        Vector2 brakeDistances = Vector2.zero;
        Vector2 brakeCounters = Vector2.zero;
        // start at the end, and work backwards
        Vector2 narrowPoints = new Vector2(distance, distance);
        
        // Walks from the end so each point already knows the nearest narrow spot ahead of it.
        for ( int i = pathLength - 1; i >= 0; i-- )
        {
            if ( i >= 2 )
            {
                // Points whose direction differs from both of the two before them are left to the
                // final corner pass.
                if ( directions[i] != directions[i-1] && directions[i] != directions[i-2] )
                {
                    // narrow collision comes later, after waypoint is brought to center
                    continue;
                }
            }
           
            float distanceToNextWaypoint = 0;
            distanceToNextWaypoint = waypointDistances[i];
            
            // For example, a narrow spot of 4 with a default width of 10 gives a braking distance
            // of (10 - 4) * 3 = 18. Nine units before it, the limit becomes 4 + 6 * 9/18 = 7.
            // Limits are only ever lowered here.
            if( limits[i].x <= narrowPoints.x )
            {
                narrowPoints.x = limits[i].x;
                brakeDistances.x = (distance - narrowPoints.x)* 3f;
                brakeCounters.x = 0f;
            }
            else
            {
                // brake before the narrow point
                // brakePoint is where the limit starts shrinking
                // narrow point is where the shrinking is over
                // brakeDistance is the distance between the two
                // brakeCounter is the distance to the next waypoint
                // and is incremented until at the narrow point
                
                brakeCounters.x += distanceToNextWaypoint;
                if ( brakeCounters.x < brakeDistances.x )
                {
                    // apply braking to the limit
                    float newLimit = narrowPoints.x + (distance - narrowPoints.x) * (brakeCounters.x / brakeDistances.x);
                    if ( newLimit < limits[i].x )
                    {
                        limits.buffer[i].x = newLimit;
                    }
                }
            }
            
            if( limits[i].y < narrowPoints.y )
            {
                narrowPoints.y = limits[i].y;
                brakeDistances.y = (distance - narrowPoints.y)* 3f;
                brakeCounters.y = 0f;
            }
            else if ( (brakeCounters.y += distanceToNextWaypoint) < brakeDistances.y )
            {
                float newLimit = narrowPoints.y + (distance - narrowPoints.y) * (brakeCounters.y / brakeDistances.y);
                if ( newLimit < limits[i].y )
                {
                    limits.buffer[i].y = newLimit;
                }
            }
            
            // The point moves to the midpoint of its limits. With 2 free on +perp and 6 on -perp,
            // it shifts 2 units toward -perp, and its stored width becomes 8.
            Vector3 perp = new Vector3(-directions[i].z, 0f, directions[i].x);
            Vector3 max = waypoints[i] + perp*limits[i].x;
            Vector3 min = waypoints[i] - perp*limits[i].y;
            distances[i] = limits[i].x + limits[i].y;
            
            // same process as in spawncontroller.addPlaneSegment
            waypoints[i] = VectorUtils.PercentBetween(max, min, 0.5f);
            
            waypointCounter++;
            if( waypointCounter >= waypointsPerFrame )
            {
                yield return 1;
                waypointCounter = 0;
            }
        }
        
        // finally bring all corner waypoints towards the center again before exiting
        for ( int i = 0; i < cornerIndeces.size; i++ )
        {
            // The last point has no following neighbour, so it stays where it is.
            int index = cornerIndeces[i];
            if ( index == waypoints.size - 1 ) continue;
            
            waypoints[index] = VectorUtils.PercentBetween(waypoints[index-1], waypoints[index+1], 0.5f);
        }
        
        // Clearing the flag lets member reports start fresh against the new path.
        calculatingPath = false;
        nextWaypointCurrent = false;
    }

    /// <summary>
    /// Moves the flock onward to the next tile in moveDirection. It picks a start node near where
    /// the current path ended, scans every 24th node with wrap-around for a walkable one, switches
    /// activeTile and requests a new path. It returns early when there is no next tile, a path is
    /// still being built, the next tile is a vehicle tile, or the tile has no graph.
    /// </summary>
    public void getPathOnNextTile()
    {
        // get start and end points
        SerializableTile nextTile = (moveDirection == 1) ? activeTile.nextTile : activeTile.previousTile;  
        
        if (nextTile == null || calculatingPath) return;

        // if vehicle tile, don't try to make path
        if ( nextTile.vehicleTile ) return;
        
        // if exit point is approaching the beginning of the next tile,
        // we need to make a point to get there, and then start on the path beginning.
        NavGraph g = nextTile.navGraph;

        if (g == null) return;

        int startIndex;
        if (moveDirection == 1)
        {
            // 24 is the pointInterval

            //Nodes are created every pointInterval on width and height
            //on the navgraph, so if we get the 24th node after the current
            //node, even if it is in a weird spot, we can move there.
            startIndex = currentPath.endNode.indexInGraph - 22;
            //We need to the index of the node on the navgraph that is
            //above its "horizontal" neighbour 24 nodes previously,
            //so we move the index back (24 nodes from start of tile)
            startIndex -= startIndex % 24;
        }
        else
        {
            startIndex = currentPath.endNode.indexInGraph + 22;
            // Past the last row, the start stays in the last row.
            if (startIndex >= g.nodes.Length) startIndex -= 24;
        }

        NNInfo newInfo = new NNInfo(g.nodes[startIndex]);
        
        {
            // Once the index passes the end, startIndex becomes -i, so the next read is node 0 and
            // the scan continues from there in steps of 24.
            for (int i = 0; i < g.nodes.Length; i += 24 )
            {
                if (startIndex + i >= g.nodes.Length) startIndex = -i;
                Node n = g.nodes[startIndex + i];
                if (n.walkable)
                {
                    newInfo = new NNInfo(n);
                    newInfo.constrainedNode = n;
                    newInfo.constClampedPosition = (Vector3) n.position;
                    break;
                }
            }
        }
        
        // activeTile changes first so the end point is picked on the new tile.
        activeTile = nextTile;
        
        Vector3 randomEndPoint = getRandomEndPoint();
        
        calculatingPath = true;
        seeker.StartPath(myTransform.position, randomEndPoint, processPath, -1, newInfo);
    }
    
    /// <summary>
    /// x is 3 units inside the tile's far edge and y is ground height. From a random start with
    /// wrap-around, z comes from the first open connection that is also open on the next tile's
    /// facing edge, or any open connection when there is no usable next tile. When none qualifies,
    /// z stays 0.
    /// </summary>
    private Vector3 getRandomEndPoint()
    {
        Vector3 randomEndPoint;
        randomEndPoint = new Vector3();
        randomEndPoint.x = (moveDirection == 1) ? activeTile.RightEdgeWorld - 3f : activeTile.LeftEdgeWorld + 3f;
        randomEndPoint.y = Managers.groundManager.groundY;
        
        SerializableTile nextTile = (moveDirection == 1) ? activeTile.nextTile : activeTile.previousTile;     
        if( nextTile != null ){
            if (nextTile.vehicleTile) nextTile = null;
        }

        bool[] existingEntries = (moveDirection == 1) ? activeTile.rightConnectionPoints : activeTile.leftConnectionPoints;
        
        bool[] oppositeEntries = null;
        if ( nextTile != null )
        {
            oppositeEntries = (moveDirection == 1) ? nextTile.leftConnectionPoints : nextTile.rightConnectionPoints;
        }
        
        // find a random connection point
        int startIndex = UnityEngine.Random.Range( 0, existingEntries.Length );
        
        float endZ = 0f;
		for ( int i = 0; i < existingEntries.Length; i++ )
		{
            // Uses the same wrap as the node scan, restarting at index 0 after the end.
            if ( startIndex + i >= existingEntries.Length ) startIndex = -i;
                
            if ( existingEntries[startIndex + i] )
			{
                if ( nextTile == null )
				{				
					endZ = activeTile.GetConnectionPointPosition(startIndex + i, false).z;
					break;
				}
				else if ( oppositeEntries[startIndex + i] )
				{					
					endZ = activeTile.GetConnectionPointPosition(startIndex + i, false).z;
					break;
				}
			}
		}

        randomEndPoint.z = endZ;
        return randomEndPoint;
    }
    
    /// <summary>
    /// Before the base cleanup runs, every remaining member is disabled and returned to its own
    /// recycler.
    /// </summary>
    public override void OnFree()
    {
		if ( boids.Count > 0 )
		{
			// Iterates a copy because Disable removes each member from boids, which would break a
			// loop over the live list.
			Boid[] boidArray = boids.ToArray();
			
			foreach ( Boid b in boidArray )
			{
				b.Disable();
                
				Pickup p = b.GetComponent<Pickup>();
                p.recycler.freeObject(p);
			}
		}
        
		base.OnFree ();
    }
    
    // Reference a spot in the linked list inside the manager for quick removal
    private LinkedListNode<Flock> _managerNode;
}
