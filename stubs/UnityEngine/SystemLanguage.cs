// Stand-in for the engine's SystemLanguage: the languages the scripts test, English and Unknown.
namespace UnityEngine {
	public enum SystemLanguage { English, French, German, Italian, Spanish, Unknown }
}
