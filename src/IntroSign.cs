/*
 * Fills the intro sign with the lowercased localized high-score label and the best score and
 * distance, committing each text mesh.
 */
using UnityEngine;

public class IntroSign : MonoBehaviour {
	
	public tk2dTextMesh highScoreText;
	public tk2dTextMesh highScore;
	
	public tk2dTextMesh highDistance;
	
	void Start () {
		highScoreText.text = GRLanguage.GetString(GRLang.langID.INTRO_HIGHSCORE).ToLower();
		highScoreText.Commit();
		
		highScore.text = StatKeeper.score.high.ToString() + " pts";
		highScore.Commit();
		highDistance.text = StatKeeper.distance.high.ToString() + " m";
		highDistance.Commit();
	}
	
}
