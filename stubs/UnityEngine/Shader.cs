// Stand-in for the engine's Shader: Find gives one named shader per name; global properties are kept.
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();

		Shader() { }

		public static Shader Find(string name) {
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static void SetGlobalVector(string propertyName, Vector4 vec) { globalVectors[propertyName] = vec; }

		// Nothing is compiled or drawn, so there is nothing to warm up.
		public static void WarmupAllShaders() { }
	}
}
