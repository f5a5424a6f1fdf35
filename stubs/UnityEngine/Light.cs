// Stand-in for the engine's Light: the range is kept; nothing is lit.
namespace UnityEngine {
	public class Light : Behaviour {
		public float range = 10f;
	}
}
