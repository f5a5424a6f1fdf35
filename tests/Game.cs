// Test helper: a fresh start of the program (the host's own scenes) in a data folder of its own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests {

	public class Game : IDisposable {

		public readonly string dataDir;
		public readonly StringWriter output = new StringWriter();

		// The static state src keeps across starts of the program in one process: created flags, the panel lock,
		// the store instance, the news flag, the analytics session.
		static readonly string[] statics = { "StatKeeper.created", "InventoryKeeper._created", "Bestiary._created", "UFOSocial.initialized",
			"MenuActivateNewPanel.clicked", "MainMenuStore.instance", "BreakingNewsBillboard.haveLink", "UFOFlurry.sessionStarted" };

		readonly bool ownDir;

		// `reuse`: the data folder of an earlier start (a new start over the same saved progress); it is not removed.
		public Game(bool debug = false, Action<string> prepare = null, string reuse = null) {
			foreach (string f in statics) {
				string[] p = f.Split('.');
				FieldInfo fi = typeof(MainMenuUI).Assembly.GetType(p[0]).GetField(p[1], BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
				fi.SetValue(null, fi.FieldType == typeof(bool) ? (object)false : null);
			}
			ownDir = reuse == null;
			dataDir = reuse ?? Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			Environment.SetEnvironmentVariable("PROGRAM_DATA", dataDir);
			if (prepare != null) { prepare(dataDir); }
			UnityEngine.Player.Reset();
			UnityEngine.Player.Out = output;
			UnityEngine.Random.seed = 1; // each test plays the same random run, whatever ran before it
			Host.Program.Start(debug);
		}

		// A fresh start with save lines, each added to its file: "PlayerPrefs.txt: i\tMusic\t0", "PlayerData.dat: availableCoins=5000".
		public static Game Menu(params string[] save) {
			return new Game(false, dir => {
				foreach (string s in save) {
					int c = s.IndexOf(": ");
					File.AppendAllText(Path.Combine(dir, s.Substring(0, c)), s.Substring(c + 2) + "\n");
				}
			});
		}

		// The same with the tutorial passed, then Play and the level's first frame.
		public static Game Level(params string[] save) {
			Game g = Menu(new[] { "PlayerPrefs.txt: i\tTutorial\t1" }.Concat(save).ToArray());
			g.Play();
			return g;
		}

		// Play from the menu until the level is loaded, then its first frame.
		public void Play() {
			Run("tap Play");
			for (int i = 0; i < 100 && Application.loadedLevel != 1; i++) { Run("wait 0"); }
			Assert.Equal(1, Application.loadedLevel);
			Run("wait 0");
		}

		public void Run(params string[] commands) { foreach (string c in commands) { Host.Program.Run(c); } }

		// Waits `step` seconds at a time, at most `seconds`, until `done`.
		public void Until(Func<bool> done, float seconds = 60f, float step = 0.1f) {
			for (float t = 0; t < seconds && !done(); t += step) { Run("wait " + step.ToString(CultureInfo.InvariantCulture)); }
			Assert.True(done());
		}

		public string Log { get { return output.ToString(); } }
		public List<string> Screen { get { return UnityEngine.Player.ScreenTexts(); } }
		public List<string> Buttons { get { return UnityEngine.Player.Buttons(); } }
		// Whether a text on the screen is `text` (after its object's path).
		public bool Shows(string text) { return Screen.Exists(s => s.EndsWith(": " + text)); }

		// In the level: the health bars that are full.
		public int HealthBars { get { return UnityEngine.Object.FindObjectOfType<InGameDamageBar>().foregroundBars.Count(b => b.active); } }

		// In the level: the next free object of the first pooled prefab of the manager that is a T (and that `which` accepts), switched on.
		public static T Pooled<T>(ObjectManager m, Predicate<T> which = null) where T : RecycleableObject {
			foreach (RecycleableObject r in m.objects) { if (r is T && (which == null || which((T)r))) { T t = (T)r.recycler.nextFree; t.SetActive(true); return t; } }
			throw new InvalidOperationException("no such " + typeof(T).Name + " in the pool");
		}

		// The texts seen, each once, while the finger drags a scrolling list `times` times with the drag command.
		public List<string> ScreenDragging(string drag, int times) {
			List<string> seen = new List<string>();
			for (int i = 0; i <= times; i++) {
				foreach (string s in Screen) { if (!seen.Contains(s)) { seen.Add(s); } }
				if (i < times) { Run(drag); }
			}
			return seen;
		}

		public void Dispose() {
			UnityEngine.Player.Reset();
			UnityEngine.Player.Out = Console.Out;
			if (ownDir) { try { Directory.Delete(dataDir, true); } catch (IOException) { } }
		}
	}
}
