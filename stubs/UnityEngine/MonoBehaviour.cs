// Stand-in for the engine's MonoBehaviour: messages by name and coroutines, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {

		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// Starts even when the object is inactive; Unity logs an error for an inactive object and
		/// starts nothing.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) { co.Stop(); }
		}
	}

	public class ScriptableObject : Object {

		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: a stack of enumerators (a nested IEnumerator runs to its end first) and what it waits on.
	public sealed class Coroutine : YieldInstruction {

		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		float waitUntil = -1f;
		int waitFrame = -1;
		Coroutine waitFor;
		object waitObject;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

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
				catch (Exception e) { Debug.LogException(e); stack.Clear(); break; }
				if (done) { return; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				// Any object with an isDone property is waited on until it reads true; Unity does
				// so only for its own yield types such as AsyncOperation, and any other object
				// waits one frame.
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
