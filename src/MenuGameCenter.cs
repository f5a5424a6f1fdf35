/*
 * Deactivates its own GameObject and children every time it is enabled, and its click handler does
 * nothing.
 */
using UnityEngine;

public class MenuGameCenter : MonoBehaviour
{
	public enum UIType
	{
		UI_Leaderboard,
		UI_Achievements,
	}

    void OnEnable()
    {
        gameObject.SetActiveRecursively(false);
    }
	
	public UIType uiType;
	
	void OnClick(){
	}
}
