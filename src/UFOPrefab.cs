/*
 * Holds references to one UFO model's parts, read after instantiation.
 */
using UnityEngine;

public class UFOPrefab : MonoBehaviour {
	public Material bubbleMaterial;
	public Transform ufoBase;
	public Transform ufoBottom;
	public AlienController alienController;
}
