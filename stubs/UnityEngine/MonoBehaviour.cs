// Stand-in for the engine's MonoBehaviour: messages by name, coroutines and Invoke, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {

		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Invocation> invocations = new List<Invocation>();
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			object r = Messages.Call(this, methodName, value, value != null, true);
			return r as Coroutine;
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine co in coroutines.ToArray()) { if (co.methodName == methodName) { co.Stop(); } }
		}
		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine co in coroutines.ToArray()) { if (co.Holds(routine)) { co.Stop(); } }
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.Stop(); } }
		public void StopAllCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) { co.Stop(); }
		}

		public void Invoke(string methodName, float time) { invocations.Add(new Invocation(methodName, Time.time + time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			invocations.Add(new Invocation(methodName, Time.time + time, repeatRate));
		}
		public void CancelInvoke() { invocations.Clear(); }
		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.methodName == methodName); }
		public bool IsInvoking(string methodName) { return invocations.Exists(i => i.methodName == methodName); }
		public bool IsInvoking() { return invocations.Count > 0; }

		public static void print(object message) { Debug.Log(message); }

		internal Coroutine StartCoroutineFromMessage(IEnumerator routine, string methodName) {
			Coroutine co = new Coroutine(this, routine);
			co.methodName = methodName;
			coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	internal class Invocation {
		public string methodName;
		public float due, repeat;
		public Invocation(string name, float due, float repeat) { methodName = name; this.due = due; this.repeat = repeat; }
	}

	public class ScriptableObject : Object {

		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(string className) { return CreateInstance(World.FindType(className)); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// A running coroutine: a stack of enumerators (a nested IEnumerator runs to its end first) and what it waits on.
	public sealed class Coroutine : YieldInstruction {

		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal bool done;
		float waitUntil = -1f;
		int waitFrame = -1;
		Coroutine waitFor;
		object waitObject;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Holds(IEnumerator routine) { return stack.Contains(routine); }

		internal void Stop() { done = true; owner.coroutines.Remove(this); }

		internal bool Waiting() {
			if (waitFrame >= 0 && Time.frameCount <= waitFrame) { return true; }
			if (waitUntil >= 0f && Time.time < waitUntil) { return true; }
			if (waitFor != null && !waitFor.done) { return true; }
			if (waitObject != null) {
				var prop = waitObject.GetType().GetProperty("isDone");
				if (prop != null && !(bool)prop.GetValue(waitObject)) { return true; }
			}
			return false;
		}

		// Runs until the next yield (or the end).
		internal void Step() {
			waitUntil = -1f; waitFrame = -1; waitFor = null; waitObject = null;
			while (!done && stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				World.current = owner;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; stack.Clear(); }
				if (done) { return; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) { waitUntil = Time.time + ((WaitForSeconds)y).seconds; }
				else if (y is Coroutine) { waitFor = (Coroutine)y; }
				else if (y != null && y.GetType().GetProperty("isDone") != null) { waitObject = y; }
				else { waitFrame = Time.frameCount; }
				return;
			}
			Stop();
		}
	}
}
