// Stand-in for the engine's Graphics: Blit draws nothing; as in the engine, it gives the material the
// source as "_MainTex" and leaves the destination as the active render texture.
namespace UnityEngine {
	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }

		public static void Blit(Texture source, RenderTexture dest, Material mat) {
			if (mat != null) mat.SetTexture("_MainTex", source);
			RenderTexture.active = dest;
		}
	}
}
