// Stand-in for the engine's SystemInfo: the device model is a fixed stand-in name.
namespace UnityEngine {
	public static class SystemInfo {
		public static string deviceModel { get { return "Stand-in device"; } }
	}
}
