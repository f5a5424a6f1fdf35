// Test helper: a fresh start of the program (the host's own scenes) in a data folder of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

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

		public void Run(params string[] commands) { foreach (string c in commands) { Host.Program.Run(c); } }

		public string Log { get { return output.ToString(); } }
		public List<string> Screen { get { return UnityEngine.Player.ScreenTexts(); } }
		public List<string> Buttons { get { return UnityEngine.Player.Buttons(); } }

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
