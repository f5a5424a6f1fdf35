/*
 * Moves its own transform right each frame and publishes that step in amountMovedLastUpdate, which
 * other scripts add to their own positions. All speed state is static, so Awake resets it each
 * scene load and stores the instance that the static boost methods use to toggle the blur effect.
 */
using UnityEngine;

public class UFOSpeedController : MonoBehaviour {
	public float startSpeed = 12f;
	public float moveSpeedIncrease = 0.083f; 
	public float boostAmount = 10f;
	public static float moveSpeed;
	public static float amountMovedLastUpdate;
	public static Transform myTransform;
	
	private static float streakSpeedModifier;
	private static bool speedBoostActive;
	private static float speedBoostModifier;
	private static float speedBoostIncreaseAmount = 10;
	private static UFOSpeedController instance;

	public MotionBlur blurEffect;

	/// <summary>
	/// Excludes the boost, so boosting does not change this value.
	/// </summary>
	public static float totalMoveSpeed {
		get { 
			return moveSpeed + streakSpeedModifier;
		}
	}

	void Awake() {
		myTransform = transform;
		moveSpeed = startSpeed;
		speedBoostActive = false;
		speedBoostModifier = 0;
		instance = this;
	}

	void Start() {
		// A saved speed replaces startSpeed only when the "menuRun" key exists.
		if (PlayerPrefs.HasKey("menuRun")) {
			moveSpeed = PlayerPrefs.GetFloat("moveSpeed");
		}
	}
	
	void Update () {
		if (UFOParts.ufoController.ufoStatus == UFOStatus.INTRO)
			return;
		
		if (speedBoostActive) {
			// Grows by 10 per frame, not per second, so the boost reaches its cap of 100 after ten
			// frames.
			speedBoostModifier = Mathf.Clamp(speedBoostModifier + speedBoostIncreaseAmount, 0, 100);
			amountMovedLastUpdate = speedBoostModifier * Time.deltaTime;
		} else {
			amountMovedLastUpdate = (moveSpeed + streakSpeedModifier) * Time.deltaTime;
		}
		
		myTransform.Translate(amountMovedLastUpdate, 0, 0);
		// Base speed ramps up even during a boost; with the defaults, 12 rises to the cap of 20
		// after about 96 seconds (8 / 0.083).
		moveSpeed = Mathf.Clamp(moveSpeedIncrease * Time.deltaTime + moveSpeed, 0f, 20f);
	}
	
	public static void SetSpeedStreak(float amount) {
		streakSpeedModifier = amount;
	}
	
	public static void EndSpeedStreak() {
		streakSpeedModifier = 0;
	}
	
	public static void ActivateSpeedBoost() {
		speedBoostActive = true;
		speedBoostModifier = 0;
		instance.blurEffect.enabled = true;
	}
	
	public static void DeactivateSpeedBoost() {
		speedBoostModifier = 0;
		speedBoostActive = false;
		instance.blurEffect.enabled = false;
	}
}
