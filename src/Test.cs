/*
 * Endlessly logs, every three seconds, the name and parent name of each GameObject that has an
 * Animation component.
 */
using UnityEngine;
using System.Collections;

public class Test : MonoBehaviour {
	IEnumerator Start () {
		while(true) {
			// Log objects that have Animations
			Animation[] objs = FindObjectsOfType(typeof(Animation)) as Animation[];
			foreach(Animation o in objs) {
				// Objects with no parent are logged with the text null.
				Debug.Log(o.gameObject.name + " has animation. Parent: " + (o.gameObject.transform.parent == null ? "null" : o.gameObject.transform.parent.name));
			}
			yield return new WaitForSeconds(3);
		}
	}
}
