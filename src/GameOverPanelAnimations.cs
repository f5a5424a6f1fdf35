/*
 * Counts up the game-over figures in real time. SetValueLabels stores the final score, coins and
 * distance and zeroes the labels. StartAnimation starts the count and the coin sound. Update then
 * raises coins, then distance, then score toward their totals. Once the score count matches, the
 * coin sound stops, a completion sound plays, and the title appears and pulses in scale for a
 * fixed number of half-cycles.
 */
using UnityEngine;

public class GameOverPanelAnimations : MonoBehaviour {
	
	public GameObject titleLabel;
	public UILabel scoreValueLabel;
	public UILabel coinValueLabel;
	public UILabel distanceValueLabel;
	
	public AudioSource coinAudio;
	public AudioSource countDoneAudio;
	
	public GameObject twitterIncentive;
	public GameObject facebookIncentive;
	
	private Vector3 startLocalScale;
	
	float titleScaleMinSize = 1f;
	float titleScaleMaxSize = 1.04f;
	bool titleScaleUpDirection = true;
	
	float titleScaleSpeed = 2.5f;
	float lastTitleTime;
	
	int scoreValue = 0;
	int scoreDisplayValue = 0;
	
	int coinValue = 0;
	int coinDisplayValue = 0;
	
	int distanceValue = 0;
	int distanceDisplayValue = 0;
	
	float lastDisplayTime;
	bool doUpdate = false;
	
	bool isHighscore = false;
	
	/// <summary>
	/// Number of grow or shrink half-cycles the title pulse runs before stopping; StartAnimation
	/// resets it to 6.
	/// </summary>
	int loopCount = 6;
	
	void Start() {
		startLocalScale = titleLabel.transform.localScale;
		titleLabel.SetActiveRecursively(false);
		isHighscore = false;
	}
	
	void Update () {
	
		if(!doUpdate)
			return;
		
		if(titleLabel.active && loopCount > 0) {
			// Progress of the current half-cycle; at speed 2.5 each grow or shrink takes 0.4 s of
			// real time.
			float percentDone = (Time.realtimeSinceStartup - lastTitleTime) * titleScaleSpeed;
				
			// Lerp clamps progress to 1, so a late frame ends exactly at the min or max scale
			// before the direction flips.
			titleLabel.transform.localScale = startLocalScale * Mathf.Lerp(titleScaleUpDirection ? titleScaleMinSize : titleScaleMaxSize, titleScaleUpDirection ? titleScaleMaxSize: titleScaleMinSize , percentDone);
			
			if(percentDone >= 1f) {
				titleScaleUpDirection = !titleScaleUpDirection;
				lastTitleTime = Time.realtimeSinceStartup;
				loopCount--;
			}

		}
		
		// Real time since the previous Update, so the counters advance even while Time.timeScale
		// is 0.
		float elapsedTime = Time.realtimeSinceStartup - lastDisplayTime;
		
		if(coinDisplayValue < coinValue) {
			
			// Rate per second is the full total but at least 100, so a counter finishes in at most
			// about a second. For example, 40 coins count at 100/s and end in 0.4 s; 500 coins
			// count at 500/s. CeilToInt also adds at least 1 each frame.
			int updateAmount = coinValue < 100 ? 100 : coinValue;
			
			coinDisplayValue += Mathf.CeilToInt(updateAmount * elapsedTime);	
			if(coinDisplayValue > coinValue) {
				coinDisplayValue = coinValue;
			}
			SetCoinLabel(coinDisplayValue);
		}
		
		// Distance starts only after the coin counter has finished; score likewise waits for
		// distance.
		if(coinDisplayValue == coinValue && distanceDisplayValue < distanceValue) {
			
			int updateAmount = distanceValue < 100 ? 100 : distanceValue;
			
			distanceDisplayValue += Mathf.CeilToInt(updateAmount * elapsedTime);	
			if(distanceDisplayValue > distanceValue) {
				distanceDisplayValue = distanceValue;
			}
			SetDistanceLabel(distanceDisplayValue);
		}
		
		if(distanceDisplayValue == distanceValue && scoreDisplayValue < scoreValue) {
			
			int updateAmount = scoreValue < 100 ? 100 : scoreValue;
			scoreDisplayValue += Mathf.CeilToInt(updateAmount * elapsedTime);	
			
			if(scoreDisplayValue > scoreValue) {
				scoreDisplayValue = scoreValue;
			}
			
			SetScoreLabel(scoreDisplayValue);
		}
		
		// Fires once per reveal because the title becomes active here; SetValueLabels hides it
		// again for the next round.
		if(scoreDisplayValue == scoreValue && !titleLabel.active) {
			if(coinAudio) {
				coinAudio.Stop();
			}
				
			if(countDoneAudio) {
				countDoneAudio.Play();
			}
			
			
			titleLabel.SetActiveRecursively(true);
		}
		
		// Stamped every frame, even when no counter moved, so the next frame measures only its own
		// elapsed time.
		lastDisplayTime = Time.realtimeSinceStartup;
	}
	
	public void SetValueLabels(int score, int coins, int distance, bool newHighscore) {
		titleLabel.SetActiveRecursively(false);
		
		scoreValue = score;
		scoreDisplayValue = 0;
		
		coinValue = coins;
		coinDisplayValue = 0;
		
		distanceValue = distance;
		distanceDisplayValue = 0;
		
		SetScoreLabel(scoreDisplayValue);
		SetCoinLabel(coinDisplayValue);
		SetDistanceLabel(distanceDisplayValue);
		
		isHighscore = newHighscore;
	}
	
	/// <summary>
	/// Skips the count-up by jumping each display value to its target; once the animation has
	/// started, the next Update then reveals the title.
	/// </summary>
	public void SetValueLabelsNow() {
		scoreDisplayValue = scoreValue;
		coinDisplayValue = coinValue;
		distanceDisplayValue = distanceValue;

		SetScoreLabel(scoreDisplayValue);
		SetCoinLabel(coinDisplayValue);
		SetDistanceLabel(distanceDisplayValue);
	}
	
	void SetScoreLabel(int displayScore) {
		scoreValueLabel.text = GRLanguage.GetString(GRLang.langID.STAT_SCORE) + ": " + displayScore.ToString();
	}
	
	void SetCoinLabel(int displayCoins) {
		coinValueLabel.text = GRLanguage.GetString(GRLang.langID.STAT_COINS) + ": " + displayCoins.ToString();
	}
	
	void SetDistanceLabel(int displayDistance) {
		distanceValueLabel.text = GRLanguage.GetString(GRLang.langID.STAT_DISTANCE) + ": " + displayDistance.ToString();
	}
	
	public void StartAnimation() {
		
		// Hide social incentives that are not available.
		if(!UFOSocial.IsSocialIncentiveAvailable("tweetIncent")) {
			twitterIncentive.SetActiveRecursively(false);
		}
		
		if(!UFOSocial.IsSocialIncentiveAvailable("facebookIncent")) {
			facebookIncentive.SetActiveRecursively(false);
		}
		
		doUpdate = true;
		loopCount = 6;
		// Both timestamps restart here, so the first frame's elapsed time is near zero and not the
		// time since an earlier run.
		lastDisplayTime = Time.realtimeSinceStartup;
		lastTitleTime = Time.realtimeSinceStartup;
		
		if(coinAudio) {
			coinAudio.Play();
		}
		
	}
}
