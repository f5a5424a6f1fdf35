/*
 * Allocates 1024 arrays of 1024 bytes (1 MiB) at start, then drops the references.
 */
using UnityEngine;

public class GCTest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		//Test for garbage collection
		object[] o = new object[1024];
		for (int i=0; i<1024; i++) {
			o[i] = new byte[1024];
		}
		o = null;
	}

}
