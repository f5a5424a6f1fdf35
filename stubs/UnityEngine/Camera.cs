// Stand-in for the engine's Camera: real perspective and orthographic projection from the transform
// (the camera looks along its transform's +z; scale is ignored), over the whole screen or its target
// texture. Nothing is drawn: Render() does nothing.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Object o in FindObjectsOfType(typeof(Camera))) {
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.active && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// The old name of Camera.main.
		public static Camera mainCamera { get { return main; } }

		public float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		public void Render() { }

		// Half the view's height at distance z along the view.
		float HalfHeight(float z) {
			return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		Vector3 ToLocal(Vector3 world) {
			Transform t = transform;
			Vector3 d = world - t.position;
			return new Vector3(Vector3.Dot(d, t.right), Vector3.Dot(d, t.up), Vector3.Dot(d, t.forward));
		}

		Vector3 ToWorld(Vector3 local) {
			Transform t = transform;
			return t.position + t.right * local.x + t.up * local.y + t.forward * local.z;
		}

		// x and y in 0..1 over the view, z the distance along the view.
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 l = ToLocal(position);
			float h = HalfHeight(l.z);
			return new Vector3(0.5f + 0.5f * l.x / (h * aspect), 0.5f + 0.5f * l.y / h, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float h = HalfHeight(position.z);
			return ToWorld(new Vector3((position.x * 2f - 1f) * h * aspect, (position.y * 2f - 1f) * h, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		// z of the screen point is the distance from the camera along the view.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		// A ray from the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray(origin, direction);
		}
	}
}
