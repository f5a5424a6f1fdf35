// Stand-in for the A* plug-in's Seeker (a component asking for paths), OnPathDelegate and Path.
// StartPath only files the request; AstarPath.active answers it on a later frame (never inside StartPath),
// also when the Seeker's object is inactive, and not when it is destroyed. A newer request of a Seeker replaces
// its older one. The path is found by A* on the grid of the start node: the hint's node (its constrainedNode
// when the node is blocked), else the walkable node nearest start among the placed graphs that graphMask
// selects; it ends at the node nearest end. vectorPath holds the node positions, padded to at least 3 distinct
// points (a step toward end, then midpoints) for callers that read 3. With no start node at all the Path has
// error set and an empty vectorPath. Without an AstarPath.active nothing is answered. A request counts as asked
// in the frame of Time.frameCount when StartPath ran (one from before a Time reset is due at once).
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public delegate void OnPathDelegate(Path p);

public class Seeker : MonoBehaviour {
	class Request {
		public Seeker seeker;
		public Vector3 start, end;
		public OnPathDelegate callback;
		public int graphMask, frame;
		public NNInfo hint;
		public bool replaced;
	}

	// Kept out of the component's fields, so that Instantiate copies no request.
	static List<Request> requests = new List<Request>();
	static Dictionary<Seeker, Request> latest = new Dictionary<Seeker, Request>(ReferenceEqualityComparer.Instance);

	public void StartPath(Vector3 start, Vector3 end, OnPathDelegate callback, int graphMask, NNInfo startHint) {
		if (latest.TryGetValue(this, out Request old)) old.replaced = true;
		Request r = new Request { seeker = this, start = start, end = end, callback = callback, graphMask = graphMask, hint = startHint, frame = Time.frameCount };
		latest[this] = r;
		requests.Add(r);
	}

	internal static void AnswerRequests(bool log) {
		List<Request> due = requests.FindAll(r => r.frame != Time.frameCount);
		requests.RemoveAll(r => r.frame != Time.frameCount);
		foreach (Request r in due) {
			if (r.replaced) continue;
			latest.Remove(r.seeker);
			if (!r.seeker) continue;
			Path p = Find(r);
			if (log) Player.Log(p.error ? "Path failed: " + r.seeker.name : "Path found: " + r.seeker.name + ", " + p.vectorPath.Length + " points");
			if (r.callback != null) r.callback(p);
		}
	}

	static Path Find(Request r) {
		Path p = new Path();
		Node start = r.hint.node;
		if (start != null && !start.walkable && r.hint.constrainedNode != null) start = r.hint.constrainedNode;
		if (start == null) start = NearestPlaced(r.start, r.graphMask);
		if (start == null || start.graph == null) {
			p.error = true;
			p.vectorPath = new Vector3[0];
			return p;
		}
		List<Node> nodes = start.graph.FindPath(start, r.end);
		p.endNode = nodes[nodes.Count - 1];
		List<Vector3> points = new List<Vector3>();
		foreach (Node n in nodes) points.Add(n.position);
		if (points.Count == 1) {
			Vector3 d = r.end - points[0];
			d.y = 0;
			d = d.sqrMagnitude > 1e-6f ? d.normalized : Vector3.right;
			points.Add(points[0] + d * start.graph.nodeSize);
		}
		if (points.Count == 2) points.Insert(1, (points[0] + points[1]) * 0.5f);
		p.vectorPath = points.ToArray();
		return p;
	}

	static Node NearestPlaced(Vector3 position, int graphMask) {
		if (!AstarPath.active) return null;
		List<NavGraph> graphs = AstarPath.active.astarData.graphs;
		Node best = null;
		for (int i = 0; i < graphs.Count; i++) {
			if (i < 32 && (graphMask & (1 << i)) == 0) continue;
			Node n = graphs[i].Nearest(position, true);
			if (n != null && (best == null || (n.position - position).sqrMagnitude < (best.position - position).sqrMagnitude)) best = n;
		}
		return best;
	}
}

namespace Pathfinding {
	public class Path {
		public Vector3[] vectorPath;
		public Node endNode;
		public bool error;
	}
}
