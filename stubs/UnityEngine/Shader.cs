// Stand-in for the engine's Shader: Find gives one named shader per name; global properties are kept.
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();
		static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();
		static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

		Shader() { }

		public static Shader Find(string name) {
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static void SetGlobalVector(string propertyName, Vector4 vec) { globalVectors[propertyName] = vec; }
		public static Vector4 GetGlobalVector(string propertyName) { Vector4 v; globalVectors.TryGetValue(propertyName, out v); return v; }
		public static void SetGlobalColor(string propertyName, Color color) { globalColors[propertyName] = color; }
		public static Color GetGlobalColor(string propertyName) { Color c; globalColors.TryGetValue(propertyName, out c); return c; }
		public static void SetGlobalFloat(string propertyName, float value) { globalFloats[propertyName] = value; }
		public static float GetGlobalFloat(string propertyName) { float f; globalFloats.TryGetValue(propertyName, out f); return f; }

		// Nothing is compiled or drawn, so there is nothing to warm up.
		public static void WarmupAllShaders() { }
	}
}
