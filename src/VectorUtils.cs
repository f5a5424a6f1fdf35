/*
 * Provides static vector helpers for clamping, squared distance, projection onto lines and planes,
 * and interpolation. The results come from per-component arithmetic or dot products, with no
 * square roots.
 */
using UnityEngine;

public class VectorUtils
{
	public static Vector3 Clamp(Vector3 vec, Vector3 min, Vector3 max) {
		
		// Min is applied before Max, so min wins where it exceeds max. Example: vec (5,-3,0) with
		// bounds 0 and 2 gives (2,-3,0), then (2,0,0).
		return Vector3.Max (min, Vector3.Min (vec, max));
	}
	
   	public static float sqrDistance( Vector3 start, Vector3 end )
    {
		return ( start.x - end.x ) * ( start.x - end.x ) + 
				( start.y - end.y ) * ( start.y - end.y ) +
				( start.z - end.z ) * ( start.z - end.z );
    }
	
	public static Vector3 PointOnLine(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		Vector3 ret;
		// t is the projection factor and is not clamped, so results can lie beyond either end.
		// Example: from (0,0,0) to (2,0,0), point (3,1,0) gives t = 6/4 = 1.5 and returns (3,0,0).
		// When start equals end, the divisor is zero.
		float t = ( ( point.x - lineStart.x ) * ( lineEnd.x - lineStart.x ) +
					( point.y - lineStart.y ) * ( lineEnd.y - lineStart.y ) +
					( point.z - lineStart.z ) * ( lineEnd.z - lineStart.z ) ) / Vector3.SqrMagnitude( lineEnd - lineStart );
		
		ret.x = lineStart.x + t * ( lineEnd.x - lineStart.x );
		ret.y = lineStart.y + t * ( lineEnd.y - lineStart.y );
		ret.z = lineStart.z + t * ( lineEnd.z - lineStart.z );
		
		return ret;
	}
  
  // Uses percent 0 to 1 (inclusive)
	public static Vector3 PercentBetween( Vector3 start, Vector3 end, float percent )
	{
		// percent is not clamped; values outside 0 to 1 extrapolate past the ends.
		Vector3 ret;
		
		ret.x = (end.x - start.x ) * percent + start.x;
		ret.y = (end.y - start.y ) * percent + start.y;
		ret.z = (end.z - start.z ) * percent + start.z;
		
		return ret;
	}
	
	public static float PlaneSqrDistance( Vector3 planeNormal, Vector3 planePoint, Vector3 point )
	{
		return Vector3.SqrMagnitude( point - NearestPointOnPlane( planeNormal, planePoint, point ) );
	}
	
	public static Vector3 NearestPointOnPlane( Vector3 planeNormal, Vector3 planePoint, Vector3 point )
	{
		float planeD;
  		float t;
   
   		planeD = -Vector3.Dot( planeNormal, (point - planePoint) );
 
		t = Vector3.Dot( planeNormal, planeNormal );
   
   		// Dividing by n·n means the normal need not be unit length. Example: n (0,2,0), planePoint
   		// at the origin and point (1,3,0) give planeD -6 and t -1.5, which returns (1,0,0).
   		t = planeD / t;

   		return (point + t * planeNormal);
	}
	
	public static float xyzMax( Vector3 v )
	{
		return Mathf.Max( v.x, Mathf.Max( v.y, v.z ) );
	}
}
