/*
 * Destroys its own GameObject whenever it is enabled; Logout does nothing.
 */
using UnityEngine;

public class FacebookLogoutButton : MonoBehaviour {
	
	void OnEnable() {
		Destroy(gameObject);
	}
	
	public void Logout() {
	}
}
