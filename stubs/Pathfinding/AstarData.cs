// Stand-in for the A* plug-in's AstarData (the graphs in use) and AstarSerializer (here only the token that
// DeserializeGraph is handed). DeserializeGraph reads one grid graph from bytes in the stand-in's own format
// (see GridGraph.cs); it does not add it: AddGraph / RemoveGraph keep the list of placed graphs, which a Seeker
// searches when a request carries no start node.
using System.Collections.Generic;

namespace Pathfinding {
	public class AstarSerializer {
		internal AstarPath owner;

		public AstarSerializer(AstarPath owner) {
			this.owner = owner;
		}
	}

	public class AstarData {
		internal List<NavGraph> graphs = new List<NavGraph>();

		// A new scene starts with no graphs placed.
		public void Awake() {
			graphs.Clear();
		}

		public NavGraph DeserializeGraph(AstarSerializer serializer, byte[] bytes) {
			return GridGraph.FromBytes(bytes);
		}

		public void AddGraph(NavGraph graph) {
			if (graph != null && !graphs.Contains(graph)) graphs.Add(graph);
		}

		// Accepts null and graphs that were never added.
		public void RemoveGraph(NavGraph graph) {
			graphs.Remove(graph);
		}
	}
}
