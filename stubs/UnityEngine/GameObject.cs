// Stand-in for the engine's GameObject, with the 3.x activation: `active` is the object's own flag,
// SetActiveRecursively (and SetActive) set a whole subtree, the children before the object itself (so an
// OnEnable that hides some children has the last word); inactive objects get no messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed partial class GameObject : Object {

		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		internal bool everActive;
		Transform _transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register) {
			this.name = name;
			isAsset = World.makingAsset;
			_transform = new Transform();
			_transform.AttachTo(this);
			components.Add(_transform);
			if (register) { World.Register(this); }
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }

		public bool active {
			get { return selfActive; }
			set { SetSelfActive(value); }
		}
		public bool activeSelf { get { return selfActive; } }

		/// <summary>
		/// Unity's SetActive sets only this object's own flag and leaves each child's as it was.
		/// Here it does the same as SetActiveRecursively.
		/// </summary>
		public void SetActive(bool value) { SetActiveRecursively(value); }

		public void SetActiveRecursively(bool state) {
			foreach (Transform child in transform.ChildrenCopy()) { child.gameObject.SetActiveRecursively(state); }
			SetSelfActive(state);
		}

		void SetSelfActive(bool value) {
			if (destroyed || selfActive == value) { selfActive = value; return; }
			selfActive = value;
			if (isAsset) { return; }
			if (value) { World.Activated(this); } else { World.Deactivated(this); }
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			World.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal void AttachComponent(Component c) {
			c.AttachTo(this);
			components.Add(c);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) { return c; }
			}
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component[] GetComponents(Type type) { return transform.GetComponents(type); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Messages.Send(this, methodName, value, options, value != null || false);
		}
		/// <summary>
		/// The options are passed down the tree but never used, and every object is sent
		/// DontRequireReceiver. In Unity, RequireReceiver reports an error when nothing in the
		/// hierarchy takes the message.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			if (!selfActive) { return; }
			Messages.Send(this, methodName, parameter, SendMessageOptions.DontRequireReceiver, parameter != null);
			foreach (Transform child in transform.ChildrenCopy()) { child.gameObject.BroadcastMessage(methodName, parameter, options); }
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in World.LiveObjects()) {
				if (go.selfActive && go.MatchesPath(name)) { return go; }
			}
			return null;
		}

		internal bool MatchesPath(string path) {
			string[] parts = path.Trim('/').Split('/');
			Transform t = transform;
			for (int i = parts.Length - 1; i >= 0; i--) {
				if (t == null || t.gameObject.name != parts[i]) { return false; }
				t = t.parent;
			}
			return !path.StartsWith("/") || t == null;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
