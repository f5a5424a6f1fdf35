using UnityEngine;

/// <summary>
/// A static choice of menu page, MENU_MAIN by default. It keeps its value across scene loads for as
/// long as the app runs.
/// </summary>
public class SceneData
{
	public enum MenuPage{
        MENU_MAIN,
		MENU_STORE,
	};

    public static MenuPage GoToMenuPage = MenuPage.MENU_MAIN;
}
