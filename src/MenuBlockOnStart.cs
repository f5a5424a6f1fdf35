/*
 * Destroys its own GameObject one second after Start, so whatever it covers is in place only for
 * that first second.
 */
using UnityEngine;
using System.Collections;

public class MenuBlockOnStart : MonoBehaviour
{

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        GameObject.Destroy(gameObject);
    }
	
}
