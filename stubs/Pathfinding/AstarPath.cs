// Stand-in for the A* path-finding plug-in's AstarPath: the scene's path-finding object. Awake makes it the
// static `active` one with an empty AstarData. Once a frame it answers the Seekers' waiting requests (each on a
// frame after the one it was asked in), as the plug-in's path processor does; logPathResults other than None
// prints a line per answered path.
using UnityEngine;
using Pathfinding;

public enum PathLog { None, Normal }

public class AstarPath : MonoBehaviour, IEngineTick {
	public static AstarPath active;
	public AstarData astarData;
	public PathLog logPathResults = PathLog.Normal;

	void Awake() {
		active = this;
		astarData = new AstarData();
	}

	void IEngineTick.EngineTick() {
		Seeker.AnswerRequests(logPathResults != PathLog.None);
	}
}
