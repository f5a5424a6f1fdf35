// Part of the engine stand-in: the legacy shortcuts to a GameObject's usual components.
namespace UnityEngine {

	public partial class Component {
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
	}

	public sealed partial class GameObject {
		/// <summary>
		/// Unlike Unity's, this GameObject lacks the collider, renderer and audio shortcuts.
		/// </summary>
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}
}
