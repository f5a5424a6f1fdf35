/*
 * Redraws the achievement items each time this object is enabled.
 */
using UnityEngine;

public class MenuObjectives : MonoBehaviour
{

	#region Interface
	
	public MenuAchievements menuAchievments;

	#endregion Interface
	
	#region Private methods
	
	private void OnEnable()
	{
		menuAchievments.UpdateItems();
	}
	
	#endregion Private methods
}
