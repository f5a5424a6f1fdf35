// Stand-in for the engine's SystemLanguage: English and the languages the scripts test.
namespace UnityEngine {
	public enum SystemLanguage { English, French, German, Italian, Spanish }
}
