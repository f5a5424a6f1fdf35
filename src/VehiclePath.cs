/*
 * Turns child transforms into a vehicle path. In the editor, it reads the children's positions and
 * draws a center line with two edges, and tools can move the first and last child. From the
 * points, it builds a flat road strip mesh and evenly spaced lane waypoints offset sideways unless
 * one-way, with iTween supplying the curve.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePath : MonoBehaviour {

	public bool oneWay = false;
	[HideInInspector]
	public Vector3[] points = new Vector3[0];
	private Vector3[] localPoints = new Vector3[0];
	private Vector3[] bottomPoints = new Vector3[0];
	private Vector3[] topPoints = new Vector3[0];
	private float waypointDistance = 3f;

	public Vector3 StartPoint{
		get{
			return points[0];
		}
	}

	public Vector3 EndPoint{
		get{
			return points[points.Length - 1];
		}
	}
	
	void OnDrawGizmos(){
		
		// At runtime the serialized points are drawn, without rereading the children.
		if(!Application.isPlaying)
			CalculatePoints();
		
		CalculateLocalPoints();
		
		if(points.Length<1)
			return;
		
		iTween.DrawPath(localPoints);
		iTween.DrawPath(bottomPoints);
		iTween.DrawPath(topPoints);
	}
	
	void CalculatePoints(){
		points = new Vector3[transform.GetChildCount()];
		
		int count = 0;
		foreach(Transform tr in transform){
			points[count] = tr.position;
			count++;
		}
	}
	
	void CalculateLocalPoints(){
		localPoints = new Vector3[points.Length];
		bottomPoints = new Vector3[points.Length];
		topPoints = new Vector3[points.Length];
		
		float laneWidth = (oneWay) ? GroundManager.laneWidth * 0.5f : GroundManager.laneWidth;
		Vector3 normal = Vector3.right;
		
		for(int i = 0; i < points.Length; i++){
			localPoints[i] = points[i];
			// Each edge offset is the segment direction rotated 90 degrees in XZ; the last point
			// reuses the previous segment's offset.
			if(i != points.Length - 1){
				normal = Vector3.Normalize(points[i + 1] - points[i]);
				normal = new Vector3(-normal.z, 0, normal.x);
			}
				
			topPoints[i] = localPoints[i] + normal * laneWidth;
			bottomPoints[i] = localPoints[i] - normal * laneWidth;
		}
	}
	
	public void PlaceStartPoint(Vector3 position){
		Transform trans = transform.GetChild(0);
		
		// Moves the stored point and the child together so they stay in sync.
		points[0] = position;
		trans.position = position;
	}
	
	public void PlaceEndPoint(Vector3 position){
		Transform trans = transform.GetChild(transform.GetChildCount() - 1);
		
		points[points.Length - 1] = position;
		trans.position = position;
	}
	
	public Vector3[] getForwardLanePoints(bool snapStart, bool snapEnd){
		return getLaneWaypoints(true, snapStart, snapEnd);
	}
	
	public Vector3[] getBackLanePoints(bool snapStart, bool snapEnd){
		return getLaneWaypoints(false, snapStart, snapEnd);
	}
	
	public Mesh GenerateRoadMesh(bool snapStart, bool snapEnd){
		
		//Limit the amount of faces on the path
		int count = 21;
		Mesh mesh = new Mesh();
		
		// Samples 21 points on the iTween curve and emits a left and a right vertex for each,
		// giving 20 quads.
		Vector3[] centerVertices = new Vector3[count];
		Vector3[] vertices = new Vector3[count * 2];
		Vector2[] uvs = new Vector2[count * 2];
		
		Vector3 normal = Vector3.right;
		float interval = 1f / (count - 1);
		float halfWidth = (oneWay) ? GroundManager.laneWidth * 0.5f : GroundManager.laneWidth;
		float textureScale = 1f;
		float pathLength = iTween.PathLength(points);
		
		//Share the same path generation function as iTween
		for(int i = 0; i < count; i++)
			centerVertices[i] = iTween.PointOnPath(points, i * interval);
		
		for(int i = 0; i < count; i++){
			
			// U counts road widths travelled: a 40-unit path of full width 4 ends at u 10.
			float uvx = pathLength * (i * interval) / (2 * halfWidth) * textureScale;
			
			// Snapped ends use -x, so their cross-section lies along z, and a snapped end rounds u
			// up past the previous u. An unsnapped last point keeps the previous direction.
			if( (i == 0) && snapStart )
				normal = -Vector3.right;
			else if(i == count - 1){
				if(snapEnd){
					normal = -Vector3.right;
					uvx = Mathf.Round(uvx);
					if(uvs[i*2 - 1].x >= uvx)
						uvx++;
				}
			}
			else
				normal = Vector3.Normalize(centerVertices[i] - centerVertices[i + 1]);
			
			Vector3 upVector = new Vector3(-normal.z, 0, normal.x);
			
			vertices[i * 2] = centerVertices[i] + upVector * halfWidth;
			vertices[i * 2].y = 0.01f;
			
			vertices[i * 2 + 1] = centerVertices[i] + upVector * -halfWidth;
			vertices[i * 2 + 1].y = 0.01f;
			
			uvs[i * 2] = new Vector2(uvx, 0);
			uvs[i * 2 + 1] = new Vector2(uvx, textureScale);
		}
		
		// The pattern covers two quads over three vertex pairs, and 42 vertices in steps of four
		// give ten iterations and 20 quads.
		int[] triangleOffsets = new int[]{1,2,0,3,2,1,4,2,3,3,5,4};
		
		List<int> triangles = new List<int>();
		
		int vertexStride = 4;
		for(int i = 0; i < vertices.Length - 2; i+= vertexStride)
			for(int j = 0; j < triangleOffsets.Length; j++)
				triangles.Add(i + triangleOffsets[j]);
		
		mesh.name = "Generated Road";
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles.ToArray();
		
		mesh.RecalculateNormals();
		
		return mesh;
	}
	
	private Vector3[] getLaneWaypoints(bool forward, bool snapStart, bool snapEnd){
		
		Vector3[] newPoints = new Vector3[points.Length];
		for(int i = 0; i < newPoints.Length; i++)
			newPoints[i] = points[i];
			
		
		//Lateral translation
		if(!oneWay){
			float laneWidth = GroundManager.laneWidth;
			// Half a lane width, negative for forward, so the two lanes sit on opposite sides of
			// the center.
			laneWidth *= (forward) ? -0.5f : 0.5f; //this function only returns a single side of the lane;
			
			Vector3 normal = Vector3.right;
			Vector3 upVector = Vector3.forward;
			
			for(int i = 0; i < newPoints.Length; i++){
				
				//Snapped end points are only shifted along z
				if(snapStart && i == 0){
					newPoints[i].z += laneWidth;
					continue;
				}
				else if(i == newPoints.Length - 1){
					if(snapEnd){
						newPoints[i].z += laneWidth;
						continue;
					}
				}
				else{
					normal = Vector3.Normalize(points[i] - points[i + 1]);
					upVector = new Vector3(-normal.z, 0, normal.x);
				}
				
				newPoints[i] -= upVector * laneWidth;
			}
		}
		
		//Interpolating points to set distance apart from each-other
		int numPoints = Mathf.Max(1, Mathf.RoundToInt(iTween.PathLength(newPoints) / waypointDistance));
		
		// Dense sampling, 60 points per interval, estimates the curve's arc length.
		Vector3[] pathPoints = new Vector3[numPoints * 60];
		float pointInterval = 1f / (numPoints * 60 - 1);
		for(int i = 0; i < pathPoints.Length; i++){
			pathPoints[i] = iTween.PointOnPath(newPoints, pointInterval * i); //60 points per waypoint distributed on the path
			pathPoints[i].y = 0;
		}
		//iTween.PointOnPath returns 0,0,0 for last point
		pathPoints[pathPoints.Length - 1] = newPoints[newPoints.Length - 1];
		pathPoints[pathPoints.Length - 1].y = 0;
		
		
		//Get optimal distance between waypoints
		float totalLength = 0f;
		for(int i = 0; i < pathPoints.Length - 1; i++)
			totalLength += Vector3.Distance(pathPoints[i], pathPoints[i + 1]);
		float waypointInterval = totalLength / numPoints;
		
		//Finally we can create our site points
		List<Vector3> sitePoints = new List<Vector3>(numPoints);
		sitePoints.Add(pathPoints[0]);
		float curInterval = 0;
		// A sample is kept each time the accumulated distance reaches the interval, spacing sites
		// evenly along the curve.
		for(int i = 1; i < pathPoints.Length; i++){
			curInterval += Vector3.Distance(pathPoints[i - 1], pathPoints[i]);
			if(curInterval >= waypointInterval){
				sitePoints.Add(pathPoints[i]);
				curInterval = 0;
			}
		}
		
		// The final sample always ends the list: it replaces a last site closer than 0.6
		// intervals, avoiding a tiny final step, or else it is appended.
		if(sitePoints[sitePoints.Count - 1] != pathPoints[pathPoints.Length - 1]){
			float dist = Mathf.Abs(Vector3.Distance(sitePoints[sitePoints.Count - 1], pathPoints[pathPoints.Length - 1]));
			if(dist < waypointInterval * 0.6f)
				sitePoints[sitePoints.Count - 1] = pathPoints[pathPoints.Length - 1];
			else
				sitePoints.Add(pathPoints[pathPoints.Length - 1]);
		}
		return sitePoints.ToArray();
	}
}
