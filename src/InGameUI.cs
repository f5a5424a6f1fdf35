using UnityEngine;
using System.Collections;

public class InGameUI : MonoBehaviour {

	public GameObject UICamera;
	public InGameDamageBar healthProgressBar;
	public tk2dTextMesh scoreLabel;
	public tk2dTextMesh multiplierLabel;
	public UIMeter multiplierMeterPanel;
	public tk2dTextMesh powerupNameLabel;
	public tk2dTextMesh powerupTimeLabel;
	public UIMeter powerupMeterPanel;
	public UIPowerUpTimer powerupTimerParent;
	public InGameHeart heart;
	public GameObject pausePanel;
	public GameObject gameOverPanel;
	public UIInGameCountdown countdown;

	static InGameUI instance = null;
	static int scoreValue = 0;
	static int displayScore = 0;
	static int SCORE_INCREASE_RATE_BASE = 100;
	static float healthValue = 1f;
	static int maxUFOHealth;
	static float powerupTime;
	public GameObject loading;
	//game over
 	public UILabel gameOverTitleLabel;
 	public UILabel scoreValueLabel;
 	public UILabel coinValueLabel;
 	public UILabel distanceValueLabel;
	public UILabel pauseScoreValueLabel;
 	public UILabel pauseCoinValueLabel;
 	public UILabel pauseDistanceValueLabel;
	//pause panel
	public static bool gamePaused = false;
	//bottom collection data
	public InGameSingleUseButtonGroup singleUseTopRight;
	public InGameSingleUseButtonGroup singleUseTopLeft;
	public InGameSingleUseButtonGroup singleUseBottomRight;
	public InGameSingleUseButtonGroup singleUseBottomLeft;
	InGamePowerupButton activeHealthPackButton;
	InGamePowerupButton activeMeterUpButton;
	InGamePowerupButton activeHeadStartButton;
	//prompt 
	public GameObject confirmPopup;
	//achievements popup
	public GameObject achievementPopup;
	public UILabel achievementNameLabel;
	public UILabel achievementDescriptionLabel;
	//twitter popup
	public GameObject twitterPopup;
	public UIInput twitterMessage;
	public UILabel twitterUsernameLabel;
	public BlurEffect InGameBlur;
	public AudioSource outroSound;
	public AudioSource achievmentAudio;
	public static RenderTexture pauseBackgroundTexture;
	public UILabel totalCoinCount;
	public GameOverPanelAnimations gameOverPanelAnims;
	public GameObject[] powerupCorners;
	public Material powerupCornerMaterial;
	public Shader vignetteShader;
	public Shader powerupShader;
	public Color rampageColor;
	public Color multiplyColor;
	public Color magnetColor;
	static Vector3 powerupTimerParentPosition;
	static float maxMeterScale;
	static float meterScaleValue;
	static int multiplierGoal;
	static float multiplierMeterScaleValue;
	
	//the animation update hash is easier to make static at hte start
	static Hashtable powerupAnimInValues;
	static Hashtable powerupAnimOutValues = new Hashtable{
		{"ignoretimescale",true},
		{"easetype",iTween.EaseType.easeInBack},
		{"time",1},
		{"x",0}
	};
	static float healthPackCounter = 0f;
	static bool healthPackRecharging = false;
	//the event that occurs when the UFO has no more health
	public event HealthOutDelegate healthOutEvent;
	
	int pauseFrame;
	int defaultCullingMask;
	float startPowerupCounter = 0f;
	float meterUpCounter = 0f;
	float initialVolume;
	int lastMod = 0;
	static int lastMultiplier = -1;
	
	void Awake() {
		if(!instance)instance = this;
		healthValue = 1f;
		Time.timeScale = 1f;
		gamePaused = false;
		scoreValue = 0;
		displayScore = 0;
		powerupTime = 0f;
		lastMultiplier = -1;
		
		//hide pause panel
		pausePanel.gameObject.SetActiveRecursively(false);
		//hide countdown
		countdown.gameObject.SetActiveRecursively(false);
		//hide gameover panel
		gameOverPanel.SetActiveRecursively(false);
		//hide achievement popup
		achievementPopup.SetActiveRecursively(false);
		//hide twitter popup
		twitterPopup.SetActiveRecursively(false);
		//hide exit confirm
		HideExitConfirm();
		//hide UI camera
		this.UICamera.active = false;
		//hide loading screen
		loading.active = false;
		
		pauseBackgroundTexture = new RenderTexture(Screen.width,Screen.height,0,RenderTextureFormat.ARGB32);
		
		maxMeterScale = 1f;
		instance.multiplierMeterPanel.SetMeterValue(0f);
		
		initialVolume = AudioListener.volume;
		//activate the appropriate button group
		int selectedPos;
		if(PlayerPrefs.HasKey("singleUsePos"))
			selectedPos = PlayerPrefs.GetInt("singleUsePos");
		else selectedPos = (int)MenuSingleUsePos.SINGLE_USE_POS.BOTTOM_LEFT;
		InGameSingleUseButtonGroup activeButtons;
		switch(selectedPos){
		case (int)MenuSingleUsePos.SINGLE_USE_POS.TOP_RIGHT:
			activeButtons = singleUseTopRight;
			break;
		case (int)MenuSingleUsePos.SINGLE_USE_POS.TOP_LEFT:
			activeButtons = singleUseTopLeft;
			break;
		case (int)MenuSingleUsePos.SINGLE_USE_POS.BOTTOM_RIGHT:
			activeButtons = singleUseBottomRight;
			break;
		case (int)MenuSingleUsePos.SINGLE_USE_POS.BOTTOM_LEFT:
		default:
			activeButtons = singleUseBottomLeft;
			break;
		}
		//remove the unused button groups
		if(activeButtons != singleUseTopRight)Destroy(singleUseTopRight.gameObject);
		if(activeButtons != singleUseTopLeft)Destroy(singleUseTopLeft.gameObject);
		if(activeButtons != singleUseBottomRight)Destroy(singleUseBottomRight.gameObject);
		if(activeButtons != singleUseBottomLeft)Destroy(singleUseBottomLeft.gameObject);
		activeHealthPackButton = activeButtons.ActiveHealthPackButton();
		activeMeterUpButton = activeButtons.ActiveMeterUpButton();
		activeHeadStartButton = activeButtons.ActiveHeadStartButton();
		//start powerupcorners invisible		
		instance.powerupCornerMaterial.SetColor("_Color",Color.black);
		instance.powerupCornerMaterial.shader = vignetteShader;
	}
	
	void Start () {
		//Init the powerupTimerParent and update meter scale
		powerupTimerParent.Init();
		powerupTimerParent.ReSizeComponents();
		powerupTimerParentPosition = powerupTimerParent.transform.position;
		//and update the animationParams hash
		powerupAnimInValues = new Hashtable{
			{"ignoretimescale",true},
			{"easetype",iTween.EaseType.easeOutBack},
			{"time",1},
			{"x",powerupTimerParent.cameraCenter}
		};
		
		//hide health pack button
		activeHealthPackButton.HideButton();
		healthPackCounter = 0f;
		startPowerupCounter = 0f;
		//show item buttons
		bool isTutorial = Managers.groundManager.groundState == GroundManager.GroundState.TUTORIAL;
		if(InventoryKeeper.meterUps > 0 && !isTutorial){
			activeMeterUpButton.ShowButton();
		}else{
			activeMeterUpButton.HideButton();
		}
		if(InventoryKeeper.headStarts > 0 && !isTutorial){
			activeHeadStartButton.ShowButton();
		}else{
			activeHeadStartButton.HideButton();
		}
		//reset speedboost flag for analytics
		StatKeeper.speedBoostUsed = false;
	}
	
	void Update () {
		scoreValue = StatKeeper.score.game;
		
		//if we're paused and a frame has passed then turn off the blur effect
		if(gamePaused && InGameBlur.enabled && pauseFrame != Time.frameCount){
			InGameBlur.enabled = false;
			Camera.mainCamera.targetTexture = null;
			Camera.mainCamera.cullingMask = 0;
		}
		
		//check if the UFO is at 0 health, and fire event if so
		if( healthValue <= 0f && healthOutEvent != null){healthOutEvent();}
		
		//update displayScore
		if(displayScore < scoreValue){
			int diff = scoreValue - displayScore;
			diff = (diff < SCORE_INCREASE_RATE_BASE) ? SCORE_INCREASE_RATE_BASE : diff;
			displayScore += Mathf.CeilToInt(diff*Time.deltaTime);
			if(displayScore > scoreValue){
				displayScore = scoreValue;
			}
			scoreLabel.text = displayScore.ToString();
			scoreLabel.Commit();
		}
		
		UpdatePowerup();
		//health pack animation
		if(healthPackCounter > 0f){
			healthPackCounter -= Time.deltaTime;
		}else if(healthPackRecharging){
			//limit cooldown state tracker
			healthPackRecharging = false;
			//make sure ufo needs healing and cooldown is complete
			if(!UFOParts.ufoController.fullHealth &&
				UFOParts.ufoController.ufoStatus != UFOStatus.DEAD)
					activeHealthPackButton.ShowButton();
		}
		//meter up animation
		if(meterUpCounter < 5f){
			meterUpCounter += Time.deltaTime;
		}else if(!activeMeterUpButton.isVisible && InventoryKeeper.meterUps > 0 &&
			!UFOParts.ufoController.fullMultiplier &&
			Managers.groundManager.groundState != GroundManager.GroundState.TUTORIAL &&
			UFOParts.ufoController.ufoStatus != UFOStatus.DEAD){		
			activeMeterUpButton.ShowButton();
		}
		//headstart animation
		if(startPowerupCounter < 8f){
			startPowerupCounter += Time.deltaTime;
		}else if(activeHeadStartButton.isVisible){
			activeHeadStartButton.HideButton();
		}
		
		//on/off switch
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!gamePaused){
				//if the game isn't paused show the pause window
				PauseGame();
			}else{
				//handle escape if we're paused and showing popups
				//exit confirmation window
				if( confirmPopup.active ){
					//hide the confirm window
					HideExitConfirm();
				}else if( twitterPopup.active ){
					//hide twitter window
					TwitterCancel();
				}else if( achievementPopup.active ){
					//continue the achievement unlock process
					ShowAchievementWindow();
				}else{
					//if the game is paused continue with the game
					if( gameOverPanel.active ){
						//nothing while player is waiting to see stats
					}else if( pausePanel.active && !countdown.gameObject.active ){
						ResumeGame();
					}
				}
			}
		}
	}
	
	void UpdatePowerup(){
		if(powerupTime <= 0f){
			//no power up time remaining, no updates needed
			return;
		}
		
		powerupTime -= Time.deltaTime;
		//handle the powerup wind down
		if(powerupTime <= 0f){
			//power up ended, slide the panel out
			powerupAnimOutValues["x"] = powerupTimerParentPosition.x;
			iTween.MoveTo(powerupTimerParent.gameObject,powerupAnimOutValues);
			//remove vignette if not being damaged
			if(!UFOParts.ufoController.takingDamage){
				instance.powerupCornerMaterial.SetColor("_Color",Color.black);
				instance.powerupCornerMaterial.shader = vignetteShader;
			}
			return;
		}else if (powerupTime <= 2){

			int mod = Mathf.FloorToInt(powerupTime*10);
			if(lastMod != mod && mod%2 == 0){
				lastMod = mod;
				//power up ending soon, start the blinking corners
				if(instance.powerupCornerMaterial.shader == vignetteShader){
					instance.powerupCornerMaterial.shader = powerupShader;
				}else{
					instance.powerupCornerMaterial.shader = vignetteShader;
				}
			}
		}

		//update the meter scale and powerup timer
		powerupMeterPanel.SetMeterValue(meterScaleValue * powerupTime);
		powerupTimeLabel.text = changeToSeconds(powerupTime);
		powerupTimeLabel.Commit();
	}
	
	void OnApplicationPause(bool pause){
		//pause the game if paused
		if(pause){
			PauseGame();
		}else{
			//game unpause. fix caching problems
			GL.InvalidateState();
		}
	}

	public void PauseGameButton() {
		PauseGame();
	}

	public static void PauseGame() {
		if( !gamePaused ) {
			gamePaused = true;
			Time.timeScale = 0f;
			if(instance){
				instance.SetBackgroundBlur(true);
			}			
			instance.pausePanel.gameObject.SetActiveRecursively(true);
			instance.UICamera.active = true;
			
			instance.pauseScoreValueLabel.text = GRLanguage.GetString(GRLang.langID.STAT_SCORE) + ": " + StatKeeper.score.game.ToString();
			instance.pauseCoinValueLabel.text = GRLanguage.GetString(GRLang.langID.STAT_COINS) + ": " + StatKeeper.coins.game.ToString();
			instance.pauseDistanceValueLabel.text = GRLanguage.GetString(GRLang.langID.STAT_DISTANCE) + ": " + StatKeeper.distance.game.ToString();
			
			//rotate the pop-up to fly in
			instance.pausePanel.transform.eulerAngles = new Vector3(0f,-90f,0f);
			iTween.RotateTo(instance.pausePanel.gameObject, iTween.Hash(
				"rotation", new Vector3(0f,0f,0f),
				"time", 0.5f,
				"easetype", iTween.EaseType.easeInOutQuad,
				"ignoretimescale", true
			));
		
			//halt ufo sound
			UFOParts.ufoController.playSound = false;
		}
	}

	public void ResumeGame() {
		instance.SetBackgroundBlur(false);
		//rotate the pop-up to fly away
		instance.pausePanel.transform.eulerAngles = new Vector3(0f,0f,0f);
		iTween.RotateTo(instance.pausePanel.gameObject, iTween.Hash(
			"rotation", new Vector3(0f,-90f,0f),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInOutQuad,
			"ignoretimescale", true
		));
		
		//start or activate countdown
		instance.countdown.StartCountdown();
	}

	public static void UpdateGameOverCoinCount() {
		instance.totalCoinCount.text = StatKeeper.availableCoins.Value.ToString();
	}

	public IEnumerator SaveStatKeeperData(){
		yield return 0;
		StatKeeper.SaveGameFile();
	}
	
	public static void GameOver() {
		StatKeeper.CommitGame(false);
		StatKeeper.SubmitData();
		instance.StartCoroutine(instance.SaveStatKeeperData());
		
		instance.totalCoinCount.text = StatKeeper.availableCoins.Value.ToString();
		
		//halt ufo sound
		UFOParts.ufoController.playSound = false;
		
		//desaturate scene, remove HUD, and display:
		//	score, earned coins(base: 1 for every 10 "distance"), distance
		//	replay button, menu button
		instance.SetBackgroundBlur(true);
		
		//play the outro sound effect
		instance.outroSound.Play();
		
		Time.timeScale = 0;
		gamePaused = true;
		
		instance.gameOverPanel.gameObject.SetActiveRecursively(true);
		instance.UICamera.active = true;
		
		//set game over text
		if(StatManager.newHighScore){
			instance.gameOverTitleLabel.text = GRLanguage.GetString(GRLang.langID.GAMEOVER_NEW_HIGH_SCORE1+(Random.Range(0,5)));
		}else if(StatManager.newHighDistance){
			instance.gameOverTitleLabel.text = GRLanguage.GetString(GRLang.langID.GAMEOVER_HIGH_DISTANCE1+(Random.Range(0,5)));
		}else{
			//select off of distance
			int randStart;
			GRLang.langID index;
			if(StatKeeper.distance.game < 500){
				randStart = Random.Range(0,3);
				index = GRLang.langID.GAMEOVER_LOW_SCORE1 + Random.Range(0,7);
			}else if(StatKeeper.distance.game < 3000){
				randStart = Random.Range(0,3);
				index = GRLang.langID.GAMEOVER_MID_SCORE1 + Random.Range(0,5);
			}else{
				randStart = Random.Range(0,3);
				index = GRLang.langID.GAMEOVER_HIGH_SCORE1 + Random.Range(0,5);
			}
			instance.gameOverTitleLabel.text = GRLanguage.GetString(index);
		}
		//add the scores to the end panel and start the count up
		instance.gameOverPanelAnims.SetValueLabels(
			StatKeeper.score.game,
			StatKeeper.coins.game,
			StatKeeper.distance.game,
			StatManager.newHighScore || StatManager.newHighDistance);
		
		//rotate the pop-up to fly in
		instance.gameOverPanel.transform.eulerAngles = new Vector3(0f,-90f,0f);
		iTween.RotateTo(instance.gameOverPanel.gameObject, iTween.Hash(
			"rotation", new Vector3(0f,0f,0f),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInOutQuad,
			"ignoretimescale", true
		));
		
		//show achievements
		instance.ShowAchievementWindow();
	}
	
	public void RestartLevelFromGameOver(){
		StartCoroutine(CoRestartLevel());
	}
	
	public IEnumerator CoRestartLevel(){
		//end the count up if it is counting up
		gameOverPanelAnims.SetValueLabelsNow();
		//need to wait one frame for the number animation to complete
		yield return 0;
		RestartLevel();
	}
	
	//this is the button method
	public void RestartLevel(){
		instance.loading.active = true;
		StatKeeper.SaveFile();
		UFOFlurry.logEvent("restartGame",false);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	//this is the button method
	public void MainMenu(){
		StartCoroutine(CoMainMenu());
	}
	
	public IEnumerator CoMainMenu(){
		//end the count up if it is counting up
		gameOverPanelAnims.SetValueLabelsNow();
		//need to wait one frame for the number animation to complete
		yield return 0;
		SceneData.GoToMenuPage = SceneData.MenuPage.MENU_MAIN;
		instance.loading.active = true;
		StatKeeper.SaveFile();
		UFOFlurry.logEvent("viewMenu",false);
		Application.LoadLevel(0);
	}

	public void ShowExitConfirm() {
		confirmPopup.SetActiveRecursively(true);
	}

	public void ShowAchievementWindow() {
		StatKeeper.Achievement achieve = StatKeeper.PopNextCompletedAchievement();
		if(achieve == null) {
			if(achievementPopup.active)achievementPopup.SetActiveRecursively(false);
			gameOverPanelAnims.StartAnimation();
			return;
		}
		if(!achievementPopup.active)achievementPopup.SetActiveRecursively(true);
		achievmentAudio.Play();
		achievementNameLabel.text = achieve.name.ToLower();
		achievementDescriptionLabel.text = achieve.description;
		achievementPopup.active = true;
	}
	//this is the button method
	public void GoToStore(){
		StartCoroutine(CoGoToStore());
	}
	
	public IEnumerator CoGoToStore(){
		//end the count up if it is counting up
		gameOverPanelAnims.SetValueLabelsNow();
		//need to wait one frame for the number animation to complete
		yield return 0;
		SceneData.GoToMenuPage = SceneData.MenuPage.MENU_STORE;
		instance.loading.active = true;
		StatKeeper.SaveFile();
		UFOFlurry.logEvent("viewStore",false);
		Application.LoadLevel(0);
	}

	public static void SetMultiplier(int multiplier) {
		//check to see if the sliding icon needs to change directions
		//and animation
		if(lastMultiplier >= 0){	//always ignore the first instance
			if(lastMultiplier < multiplier){
				instance.multiplierMeterPanel.PositiveAnim();
				instance.audio.Play();
			}else if(lastMultiplier > multiplier){
				instance.multiplierMeterPanel.NegativeAnim();
			}
		}
		lastMultiplier = multiplier;
		instance.multiplierLabel.text = multiplier + "x";
		instance.multiplierLabel.Commit();
	}

	public static void SetMultiplierGoal(int amount,int target) {
		//when the target changes recalc the scale factor
		if(multiplierGoal != target){
			multiplierGoal = target;
			multiplierMeterScaleValue = maxMeterScale/multiplierGoal;
		}
		
		//update the multiplier progress meter
		instance.multiplierMeterPanel.SetMeterValue(amount * multiplierMeterScaleValue);
	}

	public static void SetPowerup(Powerup p) {
		instance.powerupCornerMaterial.shader = instance.powerupShader;
		switch(p.powerupType) {
		case Powerup.PowerupType.RAMPAGE:
			instance.powerupNameLabel.text = GRLanguage.GetString(GRLang.langID.POWERUP_RAMPAGE).ToLower();
			instance.powerupCornerMaterial.SetColor("_Color",instance.rampageColor);
			break;
		case Powerup.PowerupType.MAGNET:
			instance.powerupNameLabel.text = GRLanguage.GetString(GRLang.langID.POWERUP_MAGNET).ToLower();
			instance.powerupCornerMaterial.SetColor("_Color",instance.magnetColor);
			break;
		case Powerup.PowerupType.MULTIPLY:
			instance.powerupNameLabel.text = GRLanguage.GetString(GRLang.langID.POWERUP_DOUBLE).ToLower();
			instance.powerupCornerMaterial.SetColor("_Color",instance.multiplyColor);
			break;
		}
		instance.powerupNameLabel.Commit();
		
		instance.powerupTimeLabel.text = changeToSeconds(p.duration);
		instance.powerupTimeLabel.Commit();
		
		//adjust the width of the meter
		instance.powerupTimerParent.ReSizeComponents();
		powerupTimerParentPosition = instance.powerupTimerParent.transform.position;
		//set the new position for animation off-set purposes
		iTween.MoveTo(instance.powerupTimerParent.gameObject,powerupAnimInValues);
		
		//get the meter scale for this powerup
		meterScaleValue = maxMeterScale/p.duration;
		//start the meter off full
		instance.powerupMeterPanel.SetMeterValue(1f);
		
		powerupTime = p.duration;
	}

	public static void CancelPowerup() {
		powerupTime = 0.001f;
	}

	public static void SetHealthBars(int maxHealth) {
		//set most the health bar length values
		maxUFOHealth = maxHealth;
		instance.healthProgressBar.SetHealthBars(maxHealth);
	}

	public static void SetHealth(int current) {
		healthValue = current;
		//drive the current health bar
		instance.healthProgressBar.SetHealth(current);
		
		//check to see if the ufo is damaged
		if(current < maxUFOHealth){
			
			//heartbeat heart sprite
			instance.heart.HeartBeat(current <= 0);
			
			//check for tutorial run
			bool isTutorial = Managers.groundManager.groundState == GroundManager.GroundState.TUTORIAL;
			
			//show health pack button if packs are owned and not cooling down
			if(InventoryKeeper.healthPacks > 0 && 
				!healthPackRecharging &&
				current > 0 && !isTutorial){
				
					instance.activeHealthPackButton.ShowButton();
				
			}
			
			//hide all single-use button if the current health is 0
			if(current <= 0){
				instance.activeHealthPackButton.HideButton();
				instance.activeMeterUpButton.HideButton();
			}
		}
	}

	public static void SetDamageDisplay(bool onOff) {
		if( onOff ){
			instance.powerupCornerMaterial.SetColor("_Color",Color.red);
			instance.powerupCornerMaterial.shader = instance.powerupShader;
		}else{
			instance.powerupCornerMaterial.SetColor("_Color",Color.black);
			instance.powerupCornerMaterial.shader = instance.vignetteShader;
		}
	}

	public static void UseHealthPack() {
		//do nothing if cooling down or none to use
		if(healthPackCounter>0f || InventoryKeeper.healthPacks == 0)return;
		
		//use one, receive it's health value
		int healthValue = InventoryKeeper.UseHealthPack();
		//tell the ufo to heal
		UFOParts.ufoController.AddHealth(healthValue);
		//start the cooldown if packs remain
		if(InventoryKeeper.healthPacks > 0){
			healthPackCounter = InventoryKeeper.HealthPackCooldown;
			healthPackRecharging = true;
		}
		//hide the active button
		instance.activeHealthPackButton.HideButton();
	}

	public static void UseMeterUp() {
		if(InventoryKeeper.meterUps == 0 || UFOParts.ufoController.fullMultiplier)return;
		
		//use one, receive the multipler value to award
		int worth = InventoryKeeper.UseMeterUp();
		//tell the ufo to update the multiplier
		UFOParts.ufoController.addToMultiplier(worth);
		//hide the active button
		instance.activeMeterUpButton.HideButton();
		//and restart the cooldown
		instance.meterUpCounter = 0;
	}

	public static void UseSpeedBoost() {
		//if not available do nothing
		if(UFOParts.ufoController.ufoStatus == UFOStatus.INTRO)return;
		if(InventoryKeeper.headStarts == 0)return;
		
		//used the boost power, recv the distance
		int distance = InventoryKeeper.UseHeadStart();
		//tell ufo to start the speed boost
		UFOParts.ufoController.beginSpeedBoost(distance);
		//hide the active button
		instance.activeHeadStartButton.HideButton();
		//notate the stats for analytics
		StatKeeper.speedBoostUsed = true;
	}
	
	static string changeToSeconds(float time) {
		if(time < 1f){
			return "0";
		}else{
			return time.ToString("F0");
		}
	}
	
	public void ConfirmExitYes() {
		MainMenu();
	}

	public void ConfirmExitNo() {
		HideExitConfirm();
	}
	
	public void SetBackgroundBlur(bool onOff){
		//set the blur on or off
		InGameBlur.enabled = onOff;
		if(onOff){
			//set the blur to be captured
			Camera.mainCamera.targetTexture = pauseBackgroundTexture;
			//get the current frame, as in the next frame the blur
			//will be ready for application
			pauseFrame = Time.frameCount;
			//remember the culling mask to restore on resume
			defaultCullingMask = Camera.mainCamera.cullingMask;
			//set blit background true
			InGamePauseCamera.blitBackgroud = true;
		}else{
			//restore both of these values to playing
			Camera.mainCamera.cullingMask = defaultCullingMask;
			//set blit background false
			InGamePauseCamera.blitBackgroud = false;
		}
	}
	
	void HideExitConfirm() {
		confirmPopup.SetActiveRecursively(false);
	}
	
	public void ShowGameCenter() {
	}
	
	public void FacebookButtonPress() {
		string[] placeholders = {"%0","%1"};
		string[] replacements = {
			StatKeeper.score.game.ToString(), 
			StatKeeper.peopleCollected_game.ToString()
			};
		string message = GRLanguage.GetString(GRLang.langID.FACEBOOK_MESSAGE_TEMPLATE, placeholders, replacements);
		UFOSocial.facebookScore("http://bit.ly/L3f9J7","Probe the Humans","http://public.studio.example/PtH_icon_114.png",message);
	}
	
	public void TwitterButtonPress() {
		//generate the message
		string[] placeholders = {"%0","%1"};
		string[] replacements = {
			StatKeeper.score.game.ToString(), 
			StatKeeper.peopleCollected_game.ToString()
			};
		string message = GRLanguage.GetString(GRLang.langID.TWITTER_MESSAGE_TEMPLATE, placeholders, replacements) + " http://bit.ly/L7vZog";
		//send message has it can
		if(UFOSocial.willShowTweetComposer){
			UFOSocial.tweetScore(message);
		}else{
			UFOSocial.checkTwitterLogin();
			//otherwise open up the twitter verification and send message windows
			twitterPopup.SetActiveRecursively(true);
			//set the message and user name in a coroutine because of the fade in keyboard.
			//if it's in the same frame it'll steel focus and crash
			StartCoroutine(SetTwitterMessage(message));
		}
	}
	
	IEnumerator SetTwitterMessage(string tweet){
		//delay a frame
		yield return 0;
		//add message
		twitterMessage.text = tweet;
		//add twitter user name
		if(UFOSocial.twitterUserName == string.Empty){
			twitterUsernameLabel.text = string.Empty;	
		}else{
			twitterUsernameLabel.text = GRLanguage.GetString(GRLang.langID.LOGGED_IN_AS,"%0",UFOSocial.twitterUserName);
		}
	}
	
	public void TwitterCancel() {
		twitterPopup.SetActiveRecursively(false);
	}
	
	public void TwitterSendMessage() {
		UFOSocial.tweetScore(twitterMessage.text);
		twitterPopup.SetActiveRecursively(false);
	}
	public void TwitterLogout() {
		UFOSocial.twitterLogout();
		twitterPopup.SetActiveRecursively(false);
	}
	
	public static void SocialIncentiveUsed(string socialKey) {
		UpdateGameOverCoinCount();
		if(socialKey == "tweetIncent") {
			instance.gameOverPanelAnims.twitterIncentive.SetActiveRecursively(false);
		}
		else if(socialKey == "facebookIncent") {
			instance.gameOverPanelAnims.facebookIncentive.SetActiveRecursively(false);
		}
	}
}
