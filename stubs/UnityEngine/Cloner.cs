// Part of the engine stand-in: Instantiate's copy, done like the engine's serializer. Each component's
// serialized fields are copied (for stand-in types, all their fields); arrays, lists and [Serializable]
// plain objects are copied too; every reference to an object inside the copied hierarchy points at its copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	internal static class Cloner {

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Clone(Object original) {
			if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) { return CloneAsset(original); }
			GameObject source = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject copy = CopyTree(source, null, map, made);
			copy.name = source.name + "(Clone)";
			foreach (var kv in map) {
				Component from = kv.Key as Component;
				if (from != null && !(from is Transform)) { CopyFields(from, (Component)kv.Value, map); }
			}
			foreach (GameObject g in made) { World.Register(g); }
			if (!World.deferAwake && !copy.isAsset) {
				foreach (GameObject g in made) {
					if (!g.selfActive || g.destroyed) { continue; }
					World.Activated(g);
				}
			}
			return go != null ? (Object)copy : map[comp];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made) {
			GameObject copy = new GameObject(source.name, false);
			made.Add(copy);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.selfActive = source.selfActive;
			copy.hideFlags = source.hideFlags;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			if (parent != null) { t.SetParent(parent, false); }
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) { continue; }
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.children) { CopyTree(child.gameObject, t, map, made); }
			return copy;
		}

		static Object CloneAsset(Object original) {
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static bool IsStandIn(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static List<FieldInfo> Fields(Type type) {
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list)) { return list; }
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
				bool standIn = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(Flags)) {
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral) { continue; }
					if (t == typeof(Component) || t == typeof(MonoBehaviour)) { continue; }
					if (t == typeof(Behaviour)) { list.Add(f); continue; }
					if (!standIn && !Serialized(f)) { continue; }
					list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		static bool Serialized(FieldInfo f) {
			if (f.IsNotSerialized) { return false; }
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) { return false; }
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) { return true; }
			if (typeof(Object).IsAssignableFrom(t)) { return true; }
			if (t.IsArray) { return SerializableType(t.GetElementType()); }
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { return SerializableType(t.GetGenericArguments()[0]); }
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t) && t.IsClass;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Fields(from.GetType())) {
				f.SetValue(to, CopyValue(f.GetValue(from), map, IsStandIn(f.DeclaringType), 0));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool standIn, int depth) {
			if (value == null) { return null; }
			Object uo = value as Object;
			if (uo != null || value is Object) {
				Object mapped;
				return uo != null && map.TryGetValue(uo, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType || depth > 7) { return value; }
			if (t.IsArray) {
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) { dst.SetValue(CopyValue(src.GetValue(i), map, standIn, depth + 1), i); }
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object o in src) { dst.Add(CopyValue(o, map, standIn, depth + 1)); }
				return dst;
			}
			if (t.IsSerializable && t.IsClass && !(value is Delegate) && !(value is IDictionary) && t.GetConstructor(Type.EmptyTypes) != null) {
				object copy = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in PlainFields(t)) { f.SetValue(copy, CopyValue(f.GetValue(value), map, standIn, depth + 1)); }
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Unity's serializer copies only the public or [SerializeField] fields of a nested
		/// serializable class. Here every instance field that is not readonly or [NonSerialized] is
		/// copied, private ones included. A dictionary or delegate among them is not copied as
		/// Unity would leave it: the clone gets the same instance as the original, so both share
		/// it.
		/// </summary>
		static IEnumerable<FieldInfo> PlainFields(Type type) {
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Flags)) {
					if (!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized) { yield return f; }
				}
			}
		}
	}
}
