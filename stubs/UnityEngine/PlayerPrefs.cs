// Stand-in for the engine's PlayerPrefs: ints, floats and strings kept in a file under
// Application.persistentDataPath, written at each Save and when the program quits.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class PlayerPrefs {

		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values {
			get {
				// The file is read on first access, and again after Reload.
				if (values == null) { Load(); }
				return values;
			}
		}

		// Lines of "type<TAB>key<TAB>value", the string escaped.
		static void Load() {
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) { return; }
			foreach (string line in File.ReadAllLines(FilePath)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) { continue; }
				string key = Unescape(parts[1]);
				switch (parts[0]) {
					case "i": values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture); break;
					case "f": values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture); break;
					case "s": values[key] = Unescape(parts[2]); break;
				}
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					// Any other escaped character stands for itself, so a doubled backslash gives
					// one backslash; a lone trailing backslash is kept.
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else { sb.Append(s[i]); }
			}
			return sb.ToString();
		}

		public static void Save() {
			// Nothing is written unless a value was read or set since the last Reload, so an
			// untouched file stays as it is.
			if (values == null) { return; }
			Directory.CreateDirectory(Application.persistentDataPath);
			StringBuilder sb = new StringBuilder();
			foreach (var kv in values) {
				if (kv.Value is int) { sb.Append("i\t").Append(Escape(kv.Key)).Append('\t').Append(((int)kv.Value).ToString(CultureInfo.InvariantCulture)); }
				else if (kv.Value is float) { sb.Append("f\t").Append(Escape(kv.Key)).Append('\t').Append(((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)); }
				else { sb.Append("s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape((string)kv.Value)); }
				sb.Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		// Forgets what is in memory: the next read loads the file again (a new start of the program).
		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
	}
}
