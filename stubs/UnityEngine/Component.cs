// Stand-in for the engine's Component and Behaviour: a part of a GameObject; a Behaviour can be enabled.
using System;

namespace UnityEngine {

	public partial class Component : Object {

		internal GameObject go;

		internal void AttachTo(GameObject g) { go = g; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) { go.name = value; } else { base.name = value; } } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return transform.GetComponentsOn(type); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type) {
			foreach (Component c in transform.CollectInChildren(type, false)) { return c; }
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			return transform.CollectInChildren(typeof(T), includeInactive).ConvertAll(c => (T)c).ToArray();
		}
	}

	public class Behaviour : Component {

		internal bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) { return; }
				_enabled = value;
				World.EnabledChanged(this);
			}
		}
	}
}
