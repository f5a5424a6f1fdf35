// Stand-in for the engine's Resources: what the host registered under a path, else a JSON file under the
// output's Resources/ folder loaded into a new ScriptableObject of the requested type (public fields by name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {

	public static class Resources {

		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type) {
			Object o;
			if (registered.TryGetValue(path, out o) && o != null) { return type.IsInstanceOfType(o) ? o : null; }
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file) || !typeof(ScriptableObject).IsAssignableFrom(type)) { return null; }
			ScriptableObject so = ScriptableObject.CreateInstance(type);
			so.name = Path.GetFileName(path);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) {
				foreach (JsonProperty prop in doc.RootElement.EnumerateObject()) {
					FieldInfo f = type.GetField(prop.Name, BindingFlags.Instance | BindingFlags.Public);
					if (f != null) { f.SetValue(so, prop.Value.Deserialize(f.FieldType, new JsonSerializerOptions { IncludeFields = true })); }
				}
			}
			registered[path] = so;
			return so;
		}
	}
}
