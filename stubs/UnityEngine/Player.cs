// Not an engine type: the handle by which the host plays the engine's part. It registers levels, makes
// prefabs and resources, runs frames, puts touches, keys and taps into them, and lists what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {

	public interface IScreenText { string ScreenText { get; } }

	public static class Player {

		public const float FrameTime = 1f / 30f;
		public static TextWriter Out = Console.Out;
		public static bool quitRequested;

		public static void Log(string line) { Out.WriteLine(line); }

		// ---- levels, prefabs, resources ----

		public static void RegisterLevel(int index, string name, Action build) {
			World.levels[index] = new KeyValuePair<string, Action>(name, build);
		}
		// The app's start in a level: the level, then OnApplicationPause(false) to every awake script, as the engine
		// sends when the app comes to the front.
		public static void LoadLevel(int index) {
			World.LoadLevelNow(index);
			World.SendToAll("OnApplicationPause", false, true);
		}

		// A prefab: an asset object that gets no messages and is not found by Find; everything made inside
		// `build` (children, components) belongs to it.
		public static GameObject Prefab(string name, Action<GameObject> build = null) {
			bool was = World.makingAsset;
			World.makingAsset = true;
			try {
				GameObject go = new GameObject(name);
				if (build != null) { build(go); }
				return go;
			}
			finally { World.makingAsset = was; }
		}
		public static void AssetScope(Action build) {
			bool was = World.makingAsset;
			World.makingAsset = true;
			try { build(); }
			finally { World.makingAsset = was; }
		}

		public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }

		// ---- frames and input ----

		public static void Frame(float seconds = FrameTime) {
			Time.Advance(seconds);
			Input.BeginFrame();
			World.Frame();
			Input.EndFrame();
		}
		public static void Wait(float seconds) {
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames && !quitRequested; i++) { Frame(); }
		}

		// A finger held at (x, y) pixels for the given seconds, then lifted.
		public static void Touch(float x, float y, float seconds) { Drag(x, y, x, y, seconds); }

		// A finger put down at (x1, y1), moved evenly to (x2, y2) over the given seconds, then lifted. As the UI's
		// event camera does, the object first under the finger gets OnDrag(delta in pixels) while it moves.
		public static void Drag(float x1, float y1, float x2, float y2, float seconds) {
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2), last = from;
			GameObject pressed = UnderFinger(from);
			for (int i = 0; i <= frames && !quitRequested; i++) {
				Vector2 p = Vector2.Lerp(from, to, (float)i / frames);
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : (p - last).sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
				Input.SetTouch(p, p - last, phase);
				if (pressed != null && pressed.selfActive && (p - last).sqrMagnitude > 0f) { pressed.SendMessage("OnDrag", p - last, SendMessageOptions.DontRequireReceiver); }
				last = p;
				Frame();
			}
			Input.ClearTouch();
		}

		// The nearest collider under a screen point, through the cameras from the front (highest depth) back.
		static GameObject UnderFinger(Vector2 point) {
			List<Camera> cameras = Cameras();
			cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
			foreach (Camera cam in cameras) {
				Ray ray = cam.ScreenPointToRay(point);
				RaycastHit best = new RaycastHit();
				bool found = false;
				foreach (GameObject go in World.LiveObjects()) {
					Collider col = go.GetComponent<Collider>();
					RaycastHit hit;
					if (!go.selfActive || col == null || !col.enabled || (cam.cullingMask & (1 << go.layer)) == 0) { continue; }
					if (col.Raycast(ray, out hit, cam.farClipPlane) && (!found || hit.distance < best.distance)) { best = hit; found = true; }
				}
				if (found) { return best.collider.gameObject; }
			}
			return null;
		}

		public static void Key(KeyCode key) {
			Input.PressKey(key);
			Frame();
		}

		// OnClick to the object, as a tap on its collider; then one frame.
		public static void Tap(GameObject go) {
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Frame();
		}

		public static void Pause(bool paused) {
			World.SendToAll("OnApplicationPause", paused, true);
			Frame();
		}

		public static void Quit() {
			World.SendToAll("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		// A new start of the program in the same process: the world, the time and the registrations go.
		public static void Reset() {
			World.Clear();
			Resources.registered.Clear();
			World.levels.Clear();
			Time.Reset();
			Input.ClearTouch();
			Physics.Clear();
			quitRequested = false;
			PlayerPrefs.Reload();
		}

		// ---- what the screen shows ----

		// The active object named NAME, or at the path A/B/C.
		public static GameObject Find(string nameOrPath) { return GameObject.Find(nameOrPath); }

		public static string PathOf(GameObject go) {
			StringBuilder sb = new StringBuilder(go.name);
			for (Transform t = go.transform.parent; t != null; t = t.parent) { sb.Insert(0, t.gameObject.name + "/"); }
			return sb.ToString();
		}

		// The texts on screen (path: text) of active UILabels, text meshes and GUITexts that a camera sees.
		public static List<string> ScreenTexts() {
			List<string> lines = new List<string>();
			List<Camera> cameras = Cameras();
			foreach (GameObject go in World.LiveObjects()) {
				if (!go.selfActive || EdgeOn(go) || !Seen(go, cameras)) { continue; }
				foreach (Component c in go.components) {
					IScreenText st = c as IScreenText;
					Behaviour b = c as Behaviour;
					if (st == null || (b != null && !b.enabled)) { continue; }
					string text = st.ScreenText;
					if (!string.IsNullOrEmpty(text)) { lines.Add(PathOf(go) + ": " + text.Replace("\n", " / ")); }
				}
			}
			return lines;
		}

		// A flat thing turned a quarter round about y (a panel flown out edge-on) cannot be seen or hit.
		static bool EdgeOn(GameObject go) { return Mathf.Abs(go.transform.forward.x) > 0.99f; }

		// Seen by an enabled camera (on screen, in its depth range and its layers), or the scene has no camera.
		static bool Seen(GameObject go, List<Camera> cameras) {
			if (cameras.Count == 0) { return true; }
			foreach (Camera cam in cameras) {
				if ((cam.cullingMask & (1 << go.layer)) == 0 || cam.targetTexture != null) { continue; }
				Vector3 v = cam.WorldToViewportPoint(go.transform.position);
				if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z >= cam.nearClipPlane && v.z <= cam.farClipPlane) { return true; }
			}
			return false;
		}

		static List<Camera> Cameras() {
			List<Camera> cameras = new List<Camera>();
			foreach (Camera cam in Object.FindObjectsOfType<Camera>()) { if (cam.enabled) { cameras.Add(cam); } }
			return cameras;
		}

		// The objects one can tap: active, with an enabled collider and a script that takes OnClick. A name that
		// repeats is given as its path.
		public static List<string> Buttons() {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in World.LiveObjects()) {
				if (!go.selfActive || EdgeOn(go)) { continue; }
				Collider col = go.GetComponent<Collider>();
				if (col == null || !col.enabled) { continue; }
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && Messages.Has(mb.GetType(), "OnClick")) { found.Add(go); break; }
				}
			}
			List<string> names = new List<string>();
			foreach (GameObject go in found) {
				bool repeats = found.FindAll(o => o.name == go.name).Count > 1;
				names.Add(repeats ? PathOf(go) : go.name);
			}
			return names;
		}
	}
}
