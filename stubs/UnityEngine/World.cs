// Part of the engine stand-in: the live objects, their messages (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy), coroutines, Destroy at the end of the frame and level loading.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	internal interface IEngineTick { void EngineTick(); }

	internal static class World {

		internal static bool makingAsset;
		internal static bool deferAwake;
		internal static MonoBehaviour current;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static int pendingLevel = -1;
		internal static readonly Dictionary<int, KeyValuePair<string, Action>> levels = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";

		internal static void Register(GameObject go) { if (!go.isAsset) { objects.Add(go); } }

		internal static void MakeAsset(GameObject go) {
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform c in go.transform.children) { MakeAsset(c.gameObject); }
		}

		internal static List<GameObject> LiveObjects() { return objects.FindAll(o => !o.destroyed); }

		// ---- life cycle ----

		internal static void ComponentAdded(Component c) {
			GameObject go = c.gameObject;
			if (go.isAsset || deferAwake || !go.selfActive) { return; }
			Awaken(c as MonoBehaviour);
		}

		static void Awaken(MonoBehaviour mb) {
			if (mb == null || mb.awoken || mb.destroyed) { return; }
			mb.awoken = true;
			mb.gameObject.everActive = true;
			Messages.Engine(mb, "Awake");
			if (mb._enabled && mb.gameObject.selfActive && !mb.destroyed) { Messages.Engine(mb, "OnEnable"); }
		}

		internal static void Activated(GameObject go) {
			if (deferAwake) { return; }
			go.everActive = true;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || !go.selfActive) { continue; }
				if (!mb.awoken) { Awaken(mb); } else if (mb._enabled) { Messages.Engine(mb, "OnEnable"); }
			}
		}

		internal static void Deactivated(GameObject go) {
			Physics.Forget(go);
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) { continue; }
				mb.StopAllCoroutines();
				if (mb.awoken && mb._enabled) { Messages.Engine(mb, "OnDisable"); }
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.gameObject == null || !b.gameObject.selfActive || b.gameObject.isAsset) { return; }
			if (!mb.awoken) { return; }
			Messages.Engine(mb, b._enabled ? "OnEnable" : "OnDisable");
		}

		// Awake for everything that a scene build or a deferred block made.
		internal static void AwakePending() {
			deferAwake = false;
			foreach (GameObject go in LiveObjects()) {
				if (!go.selfActive || go.destroyed) { continue; }
				go.everActive = true;
				foreach (Component c in go.components.ToArray()) { Awaken(c as MonoBehaviour); }
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours(bool activeOnly) {
			foreach (GameObject go in LiveObjects()) {
				if (activeOnly && !go.selfActive) { continue; }
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed) { yield return mb; }
				}
			}
		}

		// ---- one frame ----

		internal static void Frame() {
			foreach (MonoBehaviour mb in Behaviours(true)) {
				if (mb.awoken && !mb.started && mb._enabled && mb.gameObject.selfActive && !mb.destroyed) {
					mb.started = true;
					Messages.Engine(mb, "Start");
				}
			}
			Physics.Simulate();
			foreach (MonoBehaviour mb in Behaviours(true)) {
				if (mb.started && mb._enabled && mb.gameObject.selfActive && !mb.destroyed) { Messages.Engine(mb, "Update"); }
			}
			foreach (MonoBehaviour mb in Behaviours(false)) {
				foreach (Coroutine co in mb.coroutines.ToArray()) {
					if (!co.done && !mb.destroyed && !co.Waiting()) { co.Step(); }
				}
			}
			foreach (GameObject go in LiveObjects()) {
				if (!go.selfActive) { continue; }
				foreach (Component c in go.components.ToArray()) {
					IEngineTick t = c as IEngineTick;
					Behaviour b = c as Behaviour;
					if (t == null || c.destroyed || (b != null && !b._enabled) || !go.selfActive) { continue; }
					t.EngineTick();
				}
			}
			foreach (MonoBehaviour mb in Behaviours(true)) {
				if (mb.started && mb._enabled && mb.gameObject.selfActive && !mb.destroyed) { Messages.Engine(mb, "LateUpdate"); }
			}
			EndOfFrame();
		}

		internal static void EndOfFrame() {
			foreach (var entry in destroyQueue.ToArray()) {
				if (entry.Value <= Time.time) { destroyQueue.Remove(entry); DestroyNow(entry.Key); }
			}
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevelNow(level);
			}
		}

		// ---- destroying ----

		internal static void ScheduleDestroy(Object obj, float t) {
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) { return; }
			GameObject go = obj as GameObject;
			if (go != null) { DestroyGameObject(go, true); return; }
			Component c = obj as Component;
			// Destroying a Transform destroys its whole object here, while Unity refuses to
			// destroy a Transform and logs an error.
			if (c is Transform) { DestroyGameObject(c.gameObject, true); return; }
			if (c != null) { DestroyComponent(c); return; }
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) {
				if (mb._enabled && c.gameObject.selfActive) { Messages.Engine(mb, "OnDisable"); }
				mb.StopAllCoroutines();
				Messages.Engine(mb, "OnDestroy");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void DestroyGameObject(GameObject go, bool detach) {
			if (go.destroyed) { return; }
			// A child that an earlier OnDestroy took out of this object (Beam's, for what the beam holds) is not destroyed.
			foreach (Transform child in go.transform.ChildrenCopy()) { if (child.parent == go.transform) { DestroyGameObject(child.gameObject, false); } }
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed) {
					if (mb._enabled && go.selfActive) { Messages.Engine(mb, "OnDisable"); }
					mb.StopAllCoroutines();
					Messages.Engine(mb, "OnDestroy");
				}
			}
			foreach (Component c in go.components) { c.destroyed = true; }
			go.destroyed = true;
			objects.Remove(go);
			if (detach && go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); }
		}

		// ---- levels ----

		internal static void LoadLevelNow(int index) {
			KeyValuePair<string, Action> level;
			if (!levels.TryGetValue(index, out level)) { Debug.LogError("Level " + index + " is not registered"); return; }
			foreach (GameObject go in LiveObjects()) {
				if (go.transform.parent == null && !go.keepOnLoad) { DestroyGameObject(go, true); }
			}
			foreach (var entry in destroyQueue.ToArray()) { if (entry.Key == null) { destroyQueue.Remove(entry); } }
			loadedLevel = index;
			loadedLevelName = level.Key;
			deferAwake = true;
			try { level.Value(); }
			finally { AwakePending(); }
			foreach (MonoBehaviour mb in Behaviours(true)) { Messages.Engine(mb, "OnLevelWasLoaded", index); }
		}

		internal static void SendToAll(string message, object arg, bool hasArg) {
			foreach (MonoBehaviour mb in Behaviours(true)) {
				if (!mb.awoken) { continue; }
				if (hasArg) { Messages.Engine(mb, message, arg); } else { Messages.Engine(mb, message); }
			}
		}

		// Everything goes: for a new start of the program in the same process (tests).
		internal static void Clear() {
			foreach (GameObject go in LiveObjects()) { if (go.transform.parent == null) { DestroyGameObject(go, true); } }
			objects.Clear();
			destroyQueue.Clear();
			pendingLevel = -1;
			loadedLevel = -1;
			loadedLevelName = "";
		}
	}
}
