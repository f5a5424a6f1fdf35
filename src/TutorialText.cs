/*
 * Sets a text mesh to a localized string in lowercase and commits it, so the mesh rebuilds.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour
{
    public tk2dTextMesh tutorialText;
    public GRLang.langID langText;

    void Start()
    {
        tutorialText.text = GRLanguage.GetString(langText).ToLower();

        tutorialText.Commit();
    }
}
