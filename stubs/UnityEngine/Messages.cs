// Part of the engine stand-in: calls a script's message method by name (private ones too), as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	internal static class Messages {

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		/// <summary>
		/// Keyed by script type and method name, so each lookup is done once and reused for every
		/// later call.
		/// </summary>
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name) {
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found)) { return found; }
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(Flags)) {
					if (m.Name != name || m.IsGenericMethodDefinition) { continue; }
					if (m.GetParameters().Length > 1) { continue; }
					if (list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) { continue; }
					list.Add(m);
				}
			}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(Type type, string name) { return Methods(type, name).Length > 0; }

		static MethodInfo Pick(MethodInfo[] methods, object arg, bool hasArg) {
			MethodInfo noParam = null;
			foreach (MethodInfo m in methods) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (noParam == null) { noParam = m; } continue; }
				// A null argument fits any one-parameter method whose parameter is not a value
				// type; otherwise the argument's runtime type must fit.
				if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { return m; }
			}
			if (noParam != null) { return noParam; }
			if (!hasArg) {
				foreach (MethodInfo m in methods) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].IsOptional) { return m; }
				}
			}
			return null;
		}

		// Calls the method; an IEnumerator result runs as a coroutine. Returns the result (or the Coroutine), or
		// `Missing` when the behaviour has no such method.
		internal static readonly object Missing = new object();

		internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg, bool asCoroutine) {
			MethodInfo m = Pick(Methods(mb.GetType(), name), arg, hasArg);
			if (m == null) { return Missing; }
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { hasArg ? arg : ps[0].DefaultValue };
			object result;
			MonoBehaviour previous = World.current;
			World.current = mb;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			finally { World.current = previous; }
			if (result is IEnumerator) { return mb.StartCoroutine((IEnumerator)result); }
			return result;
		}

		internal static void Send(GameObject go, string name, object arg, SendMessageOptions options, bool hasArg) {
			if (go == null) { return; }
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) { continue; }
				// A call that throws still counts as received, since Call then returns null rather
				// than Missing.
				if (Call(mb, name, arg, hasArg, true) != Missing) { received = true; }
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + name + " has no receiver on " + go.name + "!");
			}
		}

		// Engine messages (Awake, Update, ...): to one behaviour, without an error when it has none.
		internal static void Engine(MonoBehaviour mb, string name) {
			if (Methods(mb.GetType(), name).Length > 0) { Call(mb, name, null, false, true); }
		}
		internal static void Engine(MonoBehaviour mb, string name, object arg) {
			if (Methods(mb.GetType(), name).Length > 0) { Call(mb, name, arg, true, true); }
		}
	}

}
