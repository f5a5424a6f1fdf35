// Stand-in for the engine's Social API: the local user is never signed in, so nothing is ever reported.
namespace UnityEngine {
	public static class Social {
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
	}

	class LocalUser : ILocalUser {
		public bool authenticated { get { return false; } }
	}
}
