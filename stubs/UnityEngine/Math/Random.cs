// Stand-in for the engine's Random: static random numbers over a reseedable System.Random.
using System;

namespace UnityEngine {
	public static class Random {
		static int s_Seed = Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed {
			get { return s_Seed; }
			set {
				s_Seed = value;
				s_Rng = new System.Random(value);
			}
		}

		// In 0..1, both ends included.
		public static float value { get { return s_Rng.Next(0, 0x1000001) / (float)0x1000000; } }

		// Top excluded; min when the range is empty.
		public static int Range(int min, int max) {
			if (min < max) return s_Rng.Next(min, max);
			if (min > max) return s_Rng.Next(max + 1, min + 1);
			return min;
		}

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}

		public static Vector3 onUnitSphere {
			get {
				while (true) {
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					float sqr = p.sqrMagnitude;
					if (sqr <= 1f && sqr > 1e-4f) return p / Mathf.Sqrt(sqr);
				}
			}
		}

		public static Vector2 insideUnitCircle {
			get {
				while (true) {
					Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
