// Stand-in for the engine's GL: no graphics state is kept, so there is nothing to invalidate.
namespace UnityEngine {
	public static class GL {
		public static void InvalidateState() { }
	}
}
