using UnityEngine;
using System.Collections;

public class UFOController : MonoBehaviour {

	#region constants
	private const float SENSITIVITY_MIN = 0.5f;
	private const float SENSITIVITY_MAX = 1.5f;
	#endregion

	#region public fields
	//Manager attach points
	public string[] ufoPrefabNames; //Locations of UFO prefabs in resources
	public Transform ufoRotation;	//Object that rotates along with the beam for syncronization of ship and beam
	public Animation introAnimation; //Animation played when the UFO is lifting off
	public Powerup.PowerupType activePowerup; //Currently active powerup
	[HideInInspector]
	public float startDistance;
	[HideInInspector]
	public UFOStatus ufoStatus = UFOStatus.INTRO;

	//Audio variables
	public AudioSource introSound; //Sound played as the UFO lifts off
	public AudioSource hitSound;	//Sound played when hit by an obstacle
	public AudioSource downfallSound; //Sound played when the UFO begins to fall to the ground
	public AudioSource crashSound;	//Sound played when the UFO hits the ground while dead
	public AudioSource pickupCollectedSound; //Sound played when a pickup is collected
	public AudioSource powerupSound; //Sound played when a powerup is collected and activated
	public AudioSource regenHealthSound; //Sound played when health is regenerated
	public AudioSource speedBoostSound; //Sound played when the speed boost is activated
	public AudioSource ambientSound;	//Sound source for ambient noise
	public AudioClip normalAmbience;	//Sound clip of normal ambient noise
	public AudioClip powerupAmbience; //Sound clip of ambient noise while in a powerup

	//Particle effect variables
	public ParticleSystem pickupEffect; //Effect played when a pickup is collected
	public ParticleSystem hitEffect;	//Base hit effect
	public ParticleSystem hitSmoke;		//Smoke after a hit
	public ParticleSystem groundEffect;	//Effect played when hitting the ground

	public PointTicker pointTicker;

	//Game logic variables
	public int maxHealth; //Max health cap
	public int rotationAlignSpeed; //Rate in which rotation aligns with beam
	public int translationAlignSpeed; //Rate in which lineair movement lines up with beam
	public float bounceStrength;	//Strength of obstacles pushing the UFO away
	public float bounceElasticity;	//Elasticity of said push
	public float fallFriction;		//Friction of the UFO's fall when killed
	public float defaultSpinRate;	//Rate of rotation around the ufoRotation's up direction
	public float spinIncreaseRate;	//Rate in which rotation increases when hit
	public float spinDecreaseRate;	//Rate in which rotation decreases back to normal
	public float damageTime;		//Length of time afterwords where the UFO can't be damaged
	public float introSoundDelay;	//Delay before the intro sound plays
	public bool invincible;			//Is player invincible

	public float pointStreakDuration;	//Amount of time before a point streak wears off

	[System.Serializable]
	private class streakMultiplier {
		public int collectionAmount;
		public int multiplier;
		public float speedBump;
	}

	[SerializeField]
	private streakMultiplier[] normalMultipliers;
	[SerializeField]
	private streakMultiplier[] upgradedMultipliers;
	private streakMultiplier[] streakMultipliers;

	#endregion

	#region private fields


	private Transform myTransform;
	private AlienController alienController;
	private Material bubbleMaterial;

	private Transform ufoBase;
	private Transform ufoBottom;

	internal bool takingDamage;
	
	private Vector3 initialPosition;
	private Vector3 touchDelta;

	private Vector3 releaseDirection;
	private float releaseMagnitude;
	private float currentMagnitude;
	private Vector2 touchScale;

	private int health;
	private bool acceptingInput = true;
	private float healthDecreaseCounter;
	private float damageCounter;
	private bool keepPowerups;

	private float powerupTimer;

	private int pointStreak;
	private float pointStreakCounter;
	private int collectedObjectStreak;
	private int currentMultiplier;

	private BetterList<InputWrapper> input = new BetterList<InputWrapper>(10);
	private Vector2 deviceOffset;
	private float sensitivityMultiplier = 1.0f;
	
	private float introCounter;
	//Death variables
	private Vector2 fallAcceleration;
	private int bounceCount;
	private int maxDeathBounces;
	private float beamForce;
	private float bounceDistance;
	private float spinRate;

	//Boost variables
	private int boostDistance;

	public bool fullHealth {
		get { return health == maxHealth; }
	}

	public int multiplyValue {
		get { return streakMultipliers[currentMultiplier].multiplier; }
	}

	public bool fullMultiplier {
		get { return currentMultiplier == streakMultipliers.Length - 1; }
	}

	public bool playSound {
		set { 
			if (value) {
				if (introSound.time != 0f)
					introSound.Play();
				if (ufoStatus != UFOStatus.INTRO)
					ambientSound.Play();
			} else {
				if (introSound.isPlaying)
					introSound.Pause();
				if (ambientSound.isPlaying)
					ambientSound.Stop();
			}
		}

		get { return introSound.isPlaying || ambientSound.isPlaying; }
	}

	#endregion
	
	void Awake () {
		//Set up object cache
		myTransform = transform;

		//Set up default power state
		activePowerup = Powerup.PowerupType.NONE;
		ambientSound.clip = normalAmbience;

		calculateOffset();
	}

	void Start () {
		instantiateUFO();

		//Set up the beam to be the default values and position
		UFOParts.beamController.beamTarget = new Vector3(myTransform.position.x,Managers.groundManager.groundY,myTransform.position.z);
		UFOParts.beamController.setTargetActive(false);

		//Set up touch input scaling
		float startX = 0.0f;
		Ray r = Camera.main.ScreenPointToRay(new Vector3(0f, Screen.height * 0.5f, 0f));
		Managers.groundManager.GroundPlane.Raycast(r, out startX);
		startX = r.GetPoint(startX).x;

		float endX = 0.0f;
		r = Camera.main.ScreenPointToRay(new Vector3(Screen.width, Screen.height * 0.5f, 0f));
		Managers.groundManager.GroundPlane.Raycast(r, out endX);
		endX = r.GetPoint(endX).x;

		touchScale.x = (endX - startX) / Screen.width;
		touchScale.y = (Managers.groundManager.maxGroundPlaneZ
			- Managers.groundManager.minVisibleZ) 
			/ Camera.main.WorldToScreenPoint(new Vector3(
				Camera.main.transform.position.x,
				Managers.groundManager.groundY, 
				Managers.groundManager.maxGroundPlaneZ)).y;

		touchScale.x *= deviceOffset.x;
		touchScale.y *= deviceOffset.y;

		
		InGameUI.SetHealth(this.health);
	
		Vector3 startPosition = myTransform.position;
		startPosition.y += 10;
		myTransform.position = startPosition;
		
		introAnimation.Play();
	}
	
	void Update () {
		//No input while paused
		if(Time.timeScale == 0) return;

		SpinUFO();
		
		//Execute intro logic
		if (ufoStatus == UFOStatus.INTRO) {
			playIntro();
			return;
		}

		int curPos = Mathf.FloorToInt(myTransform.position.x - startDistance);
		StatManager.AddDistance(curPos);

		//Cause the UFO to rise and then fall
		if(ufoStatus == UFOStatus.BOOSTING) {
			if (curPos >= boostDistance) {
				UFOSpeedController.DeactivateSpeedBoost();
				ufoStatus = UFOStatus.PLAYING;
				
				Vector3 targetPos = myTransform.position;
				targetPos.y = Managers.groundManager.groundY;
				UFOParts.beamController.beamTarget = targetPos;
				
				UFOParts.beam.SetBeamTemporaryInvincibility(3.0f);
				UFOParts.beamController.beamActive = true;
			}
			return;
		}
		if(ufoStatus == UFOStatus.DEAD) {
			playDeath();
			return;
		}
		
		//Count down power up time
		if (activePowerup != Powerup.PowerupType.NONE) {
			powerupTimer -= Time.deltaTime;
			if (powerupTimer <= 0) {
				deactivatePowerup();
			}
		}

		//Count down defense time 
		if (takingDamage) {
			damageCounter += Time.deltaTime;

			if (damageCounter >= damageTime) {
				takingDamage = false;
				
				//Remove damage indicator if we aren't in a powerup
				if (activePowerup == Powerup.PowerupType.NONE) {
					UFOParts.beam.beamMesh.material.SetColor("_TintColor", Color.white);
					InGameUI.SetDamageDisplay(false);
				}
			}
		}

		//Move on beam by increments of speed
		UFOParts.beamController.beamTarget += UFOSpeedController.amountMovedLastUpdate * Vector3.right;
		touchDelta = Vector3.zero;

		//No more input checking.
		if (!acceptingInput)
			return;

		getInput();
		if (input.size > 0) {
			if (input[0].wasInput) {
				for (int i = 0; i < input.size; i++) {

					//Only care about the first touch
					if (input[i].fingerId != 0) {
						continue;
					}

					if (input[i].phase == TouchPhase.Canceled) {
						touchDelta = Vector3.zero;
					}
					else if (input[i].phase == TouchPhase.Began) {
						UFOParts.beamController.beamActive = true;
					}
					else if (input[i].phase == TouchPhase.Stationary || input[i].phase == TouchPhase.Moved) {
						touchDelta.x = input[i].deltaPosition.x * touchScale.x;
						touchDelta.y = 0;
						touchDelta.z = input[i].deltaPosition.y * touchScale.y;
					}

					UFOParts.beamController.beamTarget += touchDelta;
				}
			}
		}

		AlignToBeam();
	}

	void OnTriggerEnter(Collider c) {
		//Autocollect coins stuff
		if (c.gameObject.layer == 11) {
			return;
		}

		Obstacle o = c.gameObject.GetComponent<Obstacle>();
		if (o != null)
			o.OnCollected(true, false);
	}

	private void AlignToBeam() {
		//Align with beam
		Vector3 beamTargetPoint = Managers.groundManager.restrictPointToVisibleArea(UFOParts.beamController.beamTarget, -2f, 7f, 5f, 5f);
		beamTargetPoint.y = myTransform.position.y;
		Vector3 pos = Vector3.Lerp(myTransform.position,beamTargetPoint,Time.deltaTime * translationAlignSpeed);
		pos.y = myTransform.position.y;
		myTransform.position = pos;
		ufoRotation.up = Vector3.Lerp(ufoRotation.up,UFOParts.beamController.transform.up,Time.deltaTime * rotationAlignSpeed);
		
		//Perform bounce
		beamForce = -(bounceDistance * bounceStrength) + (beamForce * bounceElasticity);
		beamForce += UFOParts.beam.obstacleWeight;
		
		bounceDistance += beamForce * Time.deltaTime;
		bounceDistance = Mathf.Clamp(bounceDistance,-2.0f,2.0f);
		
		if(Mathf.Abs(beamForce) < 0.001)
			beamForce = 0;
		
		if(beamForce == 0) return;
		
		//Adjust the UFO
		Vector3 offset = Vector3.Normalize(UFOParts.beamController.beamTarget - myTransform.position);
		ufoRotation.localPosition = initialPosition + (bounceDistance * offset);
	}

	private void SpinUFO() {
		float spinGoal = defaultSpinRate + UFOParts.beam.beamWeight;
		
		if (spinRate != spinGoal) {
			float spinDelta = spinRate < spinGoal ? spinIncreaseRate : -spinDecreaseRate;
			spinRate += (spinDelta * Time.deltaTime);
		}
		
		ufoBase.RotateAroundLocal(Vector3.up,spinRate * Time.deltaTime);
		ufoBottom.RotateAroundLocal(Vector3.up,-spinRate * Time.deltaTime);
	}

	public void TakeDamage(Obstacle o) {
		if (invincible || takingDamage) 
			return;
						
		if(alienController != null) alienController.TakeDamage();

		//Play the hit sound
		hitSound.Play();
		
		//Tutorial special case to not allow the player to die
		if (Managers.groundManager.groundState == GroundManager.GroundState.TUTORIAL && (health - o.damage) <= 0) {
			health = 1;
		} else {
			health -= o.damage;
		}
		
		//Visuals stuff
		InGameUI.SetHealth(health);
		takingDamage = true;
		CameraShake.Shake();
		damageCounter = 0;
		spinRate = defaultSpinRate;
		UFOParts.beam.beamMesh.material.SetColor("_TintColor", Color.red);
		InGameUI.SetDamageDisplay(true);
		
		//Cancel powerup if nessesary
		if (activePowerup != Powerup.PowerupType.NONE && !keepPowerups) {
			deactivatePowerup();
			StatKeeper.CompleteAchievement(3);
		} else {
			if (currentMultiplier > 0) {
				currentMultiplier--;
			}
			
			collectedObjectStreak = streakMultipliers[currentMultiplier].collectionAmount;
			InGameUI.SetMultiplier(streakMultipliers[currentMultiplier].multiplier);

			InGameUI.SetMultiplierGoal(0, streakMultipliers[currentMultiplier + 1].collectionAmount - collectedObjectStreak);
		}
		
		if (health <= 0) {
			downfallSound.Play();
			gameObject.layer = 16;
			CameraSmoothFollow.instance.target = myTransform;
			acceptingInput = false;
			myTransform.parent = null;
			UFOParts.beamController.beamActive = false;
			UFOParts.beamController.setTargetActive(false);
			fallAcceleration.x = UFOSpeedController.totalMoveSpeed * 1.2f;
			maxDeathBounces = Mathf.FloorToInt( (UFOSpeedController.totalMoveSpeed - 12.0f) / 3.0f );
			ufoStatus = UFOStatus.DEAD;
			
			StatManager.BeginDeathRecord (o);

			hitEffect.loop = true;
			hitSmoke.loop = true;
		}

		hitEffect.Play();

		UFOSpeedController.SetSpeedStreak(streakMultipliers[currentMultiplier].speedBump);

		UFOParts.beam.SetBeamTemporaryInvincibility(damageTime);
	}
	
	public void AddHealth(int amount) {
		health = Mathf.Clamp(health + amount, 0, maxHealth);
		regenHealthSound.Play();
		InGameUI.SetHealth(health);
	}
	
	public void activatePowerup(Powerup p) {
		//Don't stack pickups
		if (activePowerup != Powerup.PowerupType.NONE) {
			return;
		}

		if (ufoStatus == UFOStatus.DEAD)
			return;
		
		activePowerup = p.powerupType;
		powerupTimer = p.duration;
		
		ambientSound.Stop();
		ambientSound.clip = powerupAmbience;
		ambientSound.Play();
		powerupSound.Play ();

		InGameUI.SetPowerup(p);
	
		switch(activePowerup) {
			case Powerup.PowerupType.RAMPAGE : 
			invincible = true;
			UFOParts.beamController.switchBeamType("RAMPAGE");
			//Damage indicator also serves as increased beam radius indicator
			UFOParts.beam.SetBeamRadius(InventoryKeeper.powerupRampage.radius);
			break;
			case Powerup.PowerupType.MULTIPLY :
			Color c = Color.blue;
			c.g = 0.5f;
			UFOParts.beam.beamMesh.material.SetColor("_TintColor",c);
			UFOParts.beam.SetBeamTemporaryInvincibility(2.0f);
			break;
			case Powerup.PowerupType.MAGNET :
			UFOParts.beam.beamMesh.material.SetColor("_TintColor",Color.green);
			UFOParts.beamController.magnetized = true;
			UFOParts.beam.SetBeamTemporaryInvincibility(2.0f);
			break;
		}
	}

	public void deactivatePowerup() {
		InGameUI.CancelPowerup();

		switch(activePowerup) {
			case Powerup.PowerupType.RAMPAGE :
			invincible = false;
			UFOParts.beam.ResetBeamRadius();
			UFOParts.beam.SetBeamTemporaryInvincibility(2.0f);
			break;
			case Powerup.PowerupType.MAGNET :
			UFOParts.beamController.magnetized = false;
			break;
		}

		ambientSound.Stop();
		ambientSound.clip = normalAmbience;
		ambientSound.Play();

		UFOParts.beamController.switchBeamType("DEFAULT");
		activePowerup = Powerup.PowerupType.NONE;
		powerupTimer = 0f;
	}

	public void collectObject(Pickup p) {
		pickupCollectedSound.Play();
		if (Quality.HighQuality)
			pickupEffect.Play();

		addPoints(p.scoreValue);
		
		StatManager.AddPickup(p);
		
		//Apply the multiply powerup's multiplier
		if (activePowerup == Powerup.PowerupType.MULTIPLY) {
			collectedObjectStreak += InventoryKeeper.powerupMultiply.multiplier;
		} else {
			collectedObjectStreak++;
		}

		if (currentMultiplier == streakMultipliers.Length - 1) {
			return;
		}

		int oldCollectionAmount = streakMultipliers[currentMultiplier].collectionAmount;

		InGameUI.SetMultiplierGoal(
			collectedObjectStreak - oldCollectionAmount, 
			streakMultipliers[currentMultiplier + 1].collectionAmount - oldCollectionAmount);

		if (collectedObjectStreak >= streakMultipliers[currentMultiplier + 1].collectionAmount) {
			setMultiplier(currentMultiplier + 1);
			alienController.HappyTime();
		}
	}

	public void addPoints(int points, bool obstacle = false) {
		points *= streakMultipliers[currentMultiplier].multiplier * (activePowerup == Powerup.PowerupType.MULTIPLY ? InventoryKeeper.powerupMultiply.multiplier : 1);

		if (obstacle) {
			points *= 100;
			pointTicker.AddTicker(points, Color.cyan);
		} else if (activePowerup == Powerup.PowerupType.MULTIPLY) {
			pointTicker.AddTicker(points, Color.cyan);
		} else {
			pointTicker.AddTicker(points);
		}
	}


	public void addToMultiplier(int amount) {
		setMultiplier(currentMultiplier + amount);
	}

	public void setMultiplier(int multiplier) {
		currentMultiplier = multiplier;
		if (collectedObjectStreak < streakMultipliers[currentMultiplier].collectionAmount) {
			collectedObjectStreak = streakMultipliers[currentMultiplier].collectionAmount;
		}

		InGameUI.SetMultiplier(streakMultipliers[currentMultiplier].multiplier);

		UFOSpeedController.SetSpeedStreak(streakMultipliers[currentMultiplier].speedBump);

		if (currentMultiplier == streakMultipliers.Length - 1) {
			//No longer need the multiplier display
			return;
		}

		InGameUI.SetMultiplierGoal(0, 
			streakMultipliers[currentMultiplier + 1].collectionAmount - streakMultipliers[currentMultiplier].collectionAmount);
	}
	
	public void beginSpeedBoost(int distance) {
		boostDistance = distance;
		ufoStatus = UFOStatus.BOOSTING;
		UFOParts.beamController.beamActive = false;
		UFOSpeedController.ActivateSpeedBoost();
		speedBoostSound.Play ();
	}

	private void temporaryPause(float time) {
		Time.timeScale = 0;
		StartCoroutine(resumeGame(time));
	}

	private IEnumerator resumeGame(float time) {
		float targetTime = Time.realtimeSinceStartup + time;
		while(Time.realtimeSinceStartup < targetTime) {
			yield return 0;
		}
		ambientSound.Play();
		Time.timeScale = 1;
	}

	private void instantiateUFO() {
		int playerUFO = 0;
		if (PlayerPrefs.HasKey("Ufo")) {
			playerUFO = PlayerPrefs.GetInt("Ufo");
			if (!InventoryKeeper.ufoUnlocked(playerUFO))
				playerUFO = 0;
		}

		GameObject makeUFO = Instantiate(Resources.Load("UFO/" + ufoPrefabNames[playerUFO])) as GameObject;
		makeUFO.transform.parent = ufoRotation;
		makeUFO.transform.localPosition = Vector3.zero;
		UFOPrefab prefab = makeUFO.GetComponent<UFOPrefab>();
		alienController = prefab.alienController;
		bubbleMaterial = prefab.bubbleMaterial;
		ufoBase = prefab.ufoBase;
		ufoBottom = prefab.ufoBottom;

		InventoryKeeper.UFOData ufoData = InventoryKeeper.ufoUpgrades;

		keepPowerups = ufoData.keepsPowerups;
		maxHealth = ufoData.maxHealth;
		health = maxHealth;
	
		InGameUI.SetHealthBars(maxHealth);
		InGameUI.SetHealth(health);

		if (ufoData.upgradedMultiplier) {
			streakMultipliers = upgradedMultipliers;
		} else {
			streakMultipliers = normalMultipliers;
		}

		InGameUI.SetMultiplier(streakMultipliers[currentMultiplier].multiplier);
	}

	private void playIntro() {
		if (introCounter < introSoundDelay && introCounter + Time.deltaTime > introSoundDelay) {
			introSound.Play();
		}
		
		introCounter += Time.deltaTime;
		
		if (!introAnimation.isPlaying) {
			UFOParts.beamController.beamActive = true;
			ufoStatus = UFOStatus.PLAYING;
			initialPosition = ufoRotation.localPosition;
			startDistance = myTransform.position.x;
			
			ambientSound.Play();
			
			System.GC.Collect();
		}
	}

	private void playDeath() {
		if (fallAcceleration.x <= 0) {
			StatManager.EndDeathRecord(bounceCount);
			InGameUI.GameOver();
		}
		
		ufoRotation.localRotation = Quaternion.Lerp(ufoRotation.localRotation,Quaternion.identity,Time.deltaTime);
		ufoRotation.localPosition = Vector3.Lerp(ufoRotation.localPosition,initialPosition,Time.deltaTime);
		
		bool touchingGround = ufoRotation.position.y <= Managers.groundManager.groundY;
		int friction;
		//UFO is on the ground or not
		if (touchingGround) {
			friction = 4;
			if (bounceCount < maxDeathBounces) {
				if (fallAcceleration.y < 0) {
					fallAcceleration.y *= -0.7f;
					bounceCount++;
					groundEffect.Play();
					crashSound.Play();
				}
			} else {
				if (fallAcceleration.y != 0) {
					groundEffect.Play();
					crashSound.Play();
				}
				fallAcceleration.y = 0;
			}
		} else { //falling
			friction = 1;
			fallAcceleration.y -= 9.81f * Time.deltaTime;
		}
		
		//Cause horizontal deceleration when falling
		fallAcceleration.x -= (fallFriction * friction) * Time.deltaTime;
		
		Vector3 fallSpeed = new Vector3(fallAcceleration.x, fallAcceleration.y, 0f);
		
		myTransform.position += (fallSpeed * Time.deltaTime);
	}

	private void getInput() {
		input.Clear();
		if (Input.touchCount > 0) {
			input.Add(InputWrapper.fromTouch(Input.GetTouch(0)));
		}
	}

	private void calculateOffset() {
		float dpiModifier = 1.0f;
		//326 is the mathmatical dpi of the iphone 4s, something like that
		//Only perform a modifier if the device is good enough to report.
		if (Screen.dpi > 0) {
			dpiModifier = 326.0f / Screen.dpi;
		}

		deviceOffset = new Vector2(
			(float)Screen.width / 960.0f * dpiModifier, 
			(float)Screen.height / 460.0f * dpiModifier);

		float playerSens = 0.5f;
		//Slow to normal speed
		if (PlayerPrefs.HasKey("touchSense"))
			playerSens = PlayerPrefs.GetFloat("touchSense");

		deviceOffset *= Mathf.Lerp(SENSITIVITY_MIN, SENSITIVITY_MAX, playerSens);
	}
}
