// Test helper: a fresh start of the program (the host's own scenes) in a data folder of its own.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Tests {

	public class Game : IDisposable {

		public readonly string dataDir;
		public readonly StringWriter output = new StringWriter();

		public Game(bool debug = false, Action<string> prepare = null) {
			dataDir = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			Environment.SetEnvironmentVariable("PROGRAM_DATA", dataDir);
			if (prepare != null) { prepare(dataDir); }
			UnityEngine.Player.Reset();
			UnityEngine.Player.Out = output;
			Host.Program.Start(debug);
		}

		public void Run(params string[] commands) { foreach (string c in commands) { Host.Program.Run(c); } }

		public string Log { get { return output.ToString(); } }
		public List<string> Screen { get { return UnityEngine.Player.ScreenTexts(); } }
		public List<string> Buttons { get { return UnityEngine.Player.Buttons(); } }

		public void Dispose() {
			UnityEngine.Player.Reset();
			UnityEngine.Player.Out = Console.Out;
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
		}
	}
}
