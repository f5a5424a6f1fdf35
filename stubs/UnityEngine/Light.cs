// Stand-in for the engine's Light: range, intensity and colour kept; nothing is lit.
namespace UnityEngine {
	public class Light : Behaviour {
		public float range = 10f;
		public float intensity = 1f;
		public Color color = Color.white;
	}
}
