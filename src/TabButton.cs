/*
 * Toggles a tab's two backgrounds, so exactly one of them is visible.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
    public GameObject selectedBackground;
    public GameObject unselectedBackground;
    
    public void SetButton(bool selected)
    {
        selectedBackground.active = selected;
        unselectedBackground.active = !selected;
    }
}
