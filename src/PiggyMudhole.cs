/*
 * A pickup that, when spawned, releases up to pigcount pigs around itself, one every 0.2 seconds.
 * CalculateSpawns lays out candidate points on a ring inside radius, plus the centre for wide
 * holes. SelectSpawnPoints picks which points to use on each spawn, and SpawnPiggies places one
 * pig near each chosen point.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PiggyMudhole : Pickup
{
    public float radius;
    public int pigcount;
    public float pigSpawnRadius;

    Vector3[] spawnPoints;
    Vector3[] selectedSpawns;

    /// <summary>
    /// Needs nonzero radius and pigSpawnRadius, since spawnPoints is only built then. When pigcount
    /// reaches the number of points, every point is used and selectedSpawns is the same array as
    /// spawnPoints.
    /// </summary>
    void Awake()
    {
        CalculateSpawns();

        if (pigcount < spawnPoints.Length)
        {
            selectedSpawns = new Vector3[pigcount];
        }
        else
        {
            selectedSpawns = spawnPoints;
        }
    }

    public override Pickup GetSpawnInstance()
    {
        // Declines to spawn when there is no first tier or when its beast is not unlocked.
        if (pickupTiers.Length == 0 || pickupTiers[0].pickup.beastData.unlocked == false)
        {
            return null;
        }

        return this;
    }

    public override void OnSpawn(SerializableTile g)
    {
        base.OnSpawn(g);

        SelectSpawnPoints();

        StartCoroutine(SpawnPiggies());
    }

    /// <summary>
    /// Takes each point with probability pigcount/N, but once N − pigcount points have been
    /// skipped, every remaining point is taken, so exactly pigcount points are chosen, in ring
    /// order. For example, 10 points and 4 pigs give 0.4 per point, and after 6 misses the rest are
    /// forced.
    /// </summary>
    void SelectSpawnPoints()
    {
        if(pigcount >= spawnPoints.Length)
        {
            return;
        }

        float probability = (float)pigcount / (float)spawnPoints.Length;

        int missedCount = 0;
        int selectedCount = 0;
        for(int i = 0; i < spawnPoints.Length; ++i)
        {
            if(selectedCount >= selectedSpawns.Length)
            {
                break;
            }
            
            float odds = UnityEngine.Random.Range(0f, 1f);

            if(missedCount == (spawnPoints.Length - pigcount) || odds <= probability)
            {
                selectedSpawns[selectedCount] = spawnPoints[i];
                ++selectedCount;
            }
            else
            {
                ++missedCount;
            }
        }
    }

    IEnumerator SpawnPiggies()
    {
        for(int i = 0; i < selectedSpawns.Length; ++i)
        {
            yield return new WaitForSeconds(0.2f);

            Pickup piggy = base.GetSpawnInstance();
            piggy = piggy.GetNext() as Pickup;

            // The offset from the chosen point has a random direction and a random length up to
            // pigSpawnRadius, flattened onto the ground plane.
            Vector3 pos = UnityEngine.Random.insideUnitSphere; // random dir
            pos *= UnityEngine.Random.Range(0f, pigSpawnRadius); // random dist
            pos.y = 0f; // flat
            pos += selectedSpawns[i];

            Vector3 dir = UnityEngine.Random.insideUnitSphere; // random dir
            dir.y = 0f; // flat

            piggy.transform.position = transform.position + pos;
            piggy.transform.forward = dir;
            piggy.OnSpawn(null);
        }
    }

    /// <summary>
    /// For example, radius 4 and pigSpawnRadius 1 give a ring of radius 3 with a circumference of
    /// about 18.85. That fits 9 points spaced 40° apart, plus the centre because 4/1 ≥ 3, for 10
    /// points.
    /// </summary>
    void CalculateSpawns()
    {
        if(radius == 0f || pigSpawnRadius == 0f)
        {
            return;
        }

        float spawnRadius = radius - pigSpawnRadius;
        float circum = spawnRadius * 2*Mathf.PI;
        int count = Mathf.FloorToInt(circum / (pigSpawnRadius*2));
        int extra = radius / pigSpawnRadius >= 3 ? 1 : 0; // every 3 or more have the option of one extra
        float theta = Mathf.PI*2 / count;

        spawnPoints = new Vector3[count + extra];
        for(int j = 0; j < count; ++j)
        {
            float t = theta*j;
            Vector3 point;
            point.x = Mathf.Sin(t);
            point.z = Mathf.Cos(t);
            point.y = 0;
            spawnPoints[j] = point*spawnRadius;
        }

        if(extra != 0)
        {
            spawnPoints[spawnPoints.Length-1] = Vector3.zero;
        }
    }

    void OnDrawGizmos()
    {
        CalculateSpawns();

        if(spawnPoints == null || spawnPoints.Length == 0)
        {
            return;
        }

        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, radius);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius - pigSpawnRadius);

        Gizmos.color = Color.magenta;
        for(int i = 0; i < spawnPoints.Length; ++i)
        {
            Gizmos.DrawWireSphere(transform.position + spawnPoints[i], pigSpawnRadius);
        }
    }
}
