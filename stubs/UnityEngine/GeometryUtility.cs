// Stand-in for the engine's GeometryUtility: the six planes of a camera's view (left, right, bottom,
// top, near, far), normals pointing inside.
namespace UnityEngine {
	public static class GeometryUtility {
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			float n = camera.nearClipPlane, f = camera.farClipPlane;
			Vector3 n00 = camera.ViewportToWorldPoint(new Vector3(0f, 0f, n)), n10 = camera.ViewportToWorldPoint(new Vector3(1f, 0f, n));
			Vector3 n01 = camera.ViewportToWorldPoint(new Vector3(0f, 1f, n)), n11 = camera.ViewportToWorldPoint(new Vector3(1f, 1f, n));
			Vector3 f00 = camera.ViewportToWorldPoint(new Vector3(0f, 0f, f)), f10 = camera.ViewportToWorldPoint(new Vector3(1f, 0f, f));
			Vector3 f01 = camera.ViewportToWorldPoint(new Vector3(0f, 1f, f)), f11 = camera.ViewportToWorldPoint(new Vector3(1f, 1f, f));
			Vector3 inside = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, (n + f) * 0.5f));
			return new Plane[] {
				Through(n00, n01, f00, inside), Through(n10, n11, f10, inside),
				Through(n00, n10, f00, inside), Through(n01, n11, f01, inside),
				Through(n00, n10, n01, inside), Through(f00, f10, f01, inside)
			};
		}

		static Plane Through(Vector3 a, Vector3 b, Vector3 c, Vector3 inside) {
			Vector3 normal = Vector3.Cross(b - a, c - a).normalized;
			if (Vector3.Dot(normal, inside - a) < 0f) normal = -normal;
			return new Plane(normal, a);
		}
	}
}
