using UnityEngine;

/// <summary>
/// Destroys its own GameObject, and everything under it, as soon as it wakes.
/// </summary>
public class iOSOnly : MonoBehaviour
{
	void Awake ()
    {
        Destroy(gameObject);
	}
}
