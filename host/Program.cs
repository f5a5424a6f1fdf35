// The start: plays the engine's part. Registers scene 0 "Menu" and scene 1 "Level" and the resources, loads
// scene 0, then reads one command a line (standard input or a script file) and prints what happens.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host {

	public static class Program {

		public static int Main(string[] args) {
			bool debug = Array.IndexOf(args, "--debug") >= 0;
			string script = null;
			foreach (string a in args) { if (!a.StartsWith("--")) { script = a; } }
			TextReader input = script != null ? new StreamReader(script) : Console.In;
			Start(debug);
			string line;
			while (!UnityEngine.Player.quitRequested && (line = input.ReadLine()) != null) {
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) { continue; }
				UnityEngine.Player.Log("> " + line.Trim());
				try { Run(line); }
				catch (ArgumentException e) { UnityEngine.Player.Log(e.Message); }
			}
			UnityEngine.Player.Quit();
			return 0;
		}

		// Registers the scenes and the resources, then loads scene 0.
		public static void Start(bool debug) {
			Scenes.debug = debug;
			Scenes.Register();
			UnityEngine.Player.LoadLevel(0);
		}

		public static void Run(string line) {
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			switch (w[0]) {
				case "wait": UnityEngine.Player.Wait(Number(w, 1)); break;
				case "screen": Screen(); break;
				case "tap": UnityEngine.Player.Tap(Active(Rest(w, 1))); break;
				case "touch": UnityEngine.Player.Touch(Number(w, 1), Number(w, 2), Number(w, 3)); break;
				case "drag": UnityEngine.Player.Drag(Number(w, 1), Number(w, 2), Number(w, 3), Number(w, 4), Number(w, 5)); break;
				case "key":
					if (w.Length < 2 || w[1] != "escape") { throw new ArgumentException("key takes: escape"); }
					UnityEngine.Player.Key(KeyCode.Escape);
					break;
				case "select": Select(Active(Word(w, 1)), Rest(w, 2)); break;
				case "slide": Slide(Active(Word(w, 1)), Number(w, 2)); break;
				case "type": Type(Active(Word(w, 1)), Rest(w, 2)); break;
				case "pause": UnityEngine.Player.Pause(true); break;
				case "resume": UnityEngine.Player.Pause(false); break;
				case "quit": UnityEngine.Player.quitRequested = true; break;
				default: throw new ArgumentException("unknown command: " + w[0]);
			}
		}

		static void Screen() {
			foreach (string s in UnityEngine.Player.ScreenTexts()) { UnityEngine.Player.Log("  " + s); }
			UnityEngine.Player.Log("  buttons: " + string.Join(", ", UnityEngine.Player.Buttons()));
		}

		static GameObject Active(string name) {
			GameObject go = UnityEngine.Player.Find(name);
			if (go == null) { throw new ArgumentException("no active object named " + name); }
			return go;
		}

		static string Word(string[] w, int i) {
			if (w.Length <= i) { throw new ArgumentException("missing argument " + i); }
			return w[i];
		}
		static string Rest(string[] w, int i) { Word(w, i); return string.Join(" ", w, i, w.Length - i); }
		static float Number(string[] w, int i) {
			float f;
			if (!float.TryParse(Word(w, i), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) { throw new ArgumentException("not a number: " + w[i]); }
			return f;
		}

		// A choice made in the popup list on the object (one of its items, when it has any); then one frame.
		static void Select(GameObject go, string text) {
			UIPopupList popup = go.GetComponent<UIPopupList>();
			if (popup == null) { throw new ArgumentException(go.name + " is not a popup list"); }
			if (popup.items.Count > 0 && !popup.items.Contains(text)) { throw new ArgumentException(go.name + " offers: " + string.Join(", ", popup.items)); }
			popup.selection = text;
			UnityEngine.Player.Frame();
		}

		// The slider on the object moved to the value (0..1); then one frame.
		static void Slide(GameObject go, float value) {
			UISlider slider = go.GetComponent<UISlider>();
			if (slider == null) { throw new ArgumentException(go.name + " is not a slider"); }
			slider.sliderValue = value;
			UnityEngine.Player.Frame();
		}

		// The text typed into the text input on the object; then one frame.
		static void Type(GameObject go, string text) {
			UIInput input = go.GetComponent<UIInput>();
			if (input == null) { throw new ArgumentException(go.name + " is not a text input"); }
			input.text = text;
			UnityEngine.Player.Frame();
		}
	}
}
