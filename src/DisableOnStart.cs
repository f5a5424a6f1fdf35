using UnityEngine;

public class DisableOnStart : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		gameObject.SetActiveRecursively(false);
	}
}
