// Stand-in for the engine's Transform: a parent/child hierarchy with local position, rotation and scale,
// and the world maths the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable {

		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			if (_parent != null) { _parent.children.Remove(this); }
			_parent = p;
			if (p != null) { p.children.Add(this); }
			if (worldPositionStays) {
				position = pos; rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		/// <summary>
		/// The result is the plain per-axis product of the local scales up the chain, with no
		/// account taken of rotation; Unity derives lossyScale from the world matrix, so the two
		/// differ under a rotated parent with uneven scale.
		/// </summary>
		public Vector3 lossyScale {
			get {
				if (_parent == null) { return _localScale; }
				return Vector3.Scale(_parent.lossyScale, _localScale);
			}
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent == null ? local : _parent.TransformPoint(local);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) {
			if (relativeTo == Space.World) { position += translation; } else { position += TransformDirection(translation); }
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) { _localRotation = _localRotation * q; } else { rotation = q * rotation; }
		}
		// The 3.x forms: the angle in radians, about a world axis (RotateAround) or a local one (RotateAroundLocal).
		public void RotateAround(Vector3 axis, float angle) { Rotate(axis, angle * Mathf.Rad2Deg, Space.World); }
		public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle * Mathf.Rad2Deg, Space.Self); }

		public Transform root { get { Transform t = this; while (t._parent != null) { t = t._parent; } return t; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws its own out-of-bounds exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) { if (c.gameObject.name == part) { next = c; break; } }
				if (next == null) { return null; }
				t = next;
			}
			return t;
		}

		/// <summary>
		/// A foreach walks a copy taken when the loop starts, so children that are moved or
		/// destroyed during the loop are still all visited.
		/// </summary>
		public IEnumerator GetEnumerator() { return ChildrenCopy().GetEnumerator(); }
		internal List<Transform> ChildrenCopy() { return new List<Transform>(children); }

		internal Component[] GetComponentsOn(Type type) {
			List<Component> found = gameObject.components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed);
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) { arr.SetValue(found[i], i); }
			return (Component[])arr;
		}

		// Depth first, this object first; inactive objects' components are skipped unless asked for.
		internal List<Component> CollectInChildren(Type type, bool includeInactive) {
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found);
			return found;
		}
		void Collect(Type type, bool includeInactive, List<Component> found) {
			if (includeInactive || gameObject.selfActive) {
				foreach (Component c in gameObject.components) {
					if (type.IsInstanceOfType(c) && !c.destroyed) { found.Add(c); }
				}
			}
			foreach (Transform child in children) { child.Collect(type, includeInactive, found); }
		}
	}
}
