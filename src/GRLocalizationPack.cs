/*
 * Asset holding one string per langID value, in enum order.
 */
using UnityEngine;

public class GRLocalizationPack : ScriptableObject {

	public string[] localStrings;
}
