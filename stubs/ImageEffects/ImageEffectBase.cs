// Stand-in for the standard assets' ImageEffectBase: a camera image effect behaviour whose derived classes draw
// through `material`, made from the public `shader` on first use. Nothing is drawn.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	Material effectMaterial;

	protected Material material {
		get {
			if (effectMaterial == null)
				effectMaterial = new Material(shader);
			return effectMaterial;
		}
	}
}
