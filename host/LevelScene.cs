// Scene 1 "Level": the camera rig, the saucer with its beam, the HUD (InGameUI) with its panels, StatManager,
// CollectionManager and the intro sign; and the ship prefabs under Resources "UFO/<name>". The ground, the pools
// and the managers come from AddAssetManager (LevelData.cs). World: ground at y 0, the saucer flies +x at y 10,
// z 2; the camera looks down on it from -z. The HUD and its panels sit far below the world (y -1000).
using System;
using System.Reflection;
using UnityEngine;

namespace Host {

	public static partial class Scenes {

		// PlayerPrefs "Ufo" 0..4 picks one of these; each is a prefab under Resources "UFO/<name>".
		static readonly string[] ufoNames = { "UFO_Classic", "UFO_Nick", "UFO_Andres", "UFO_Marc", "UFO_Tania" };

		/// <summary>
		/// Registers five resources, "UFO/UFO_Classic" to "UFO/UFO_Tania". Each one's prefab is
		/// made by the builder callback below, and each gets its own bubble material, base, bottom
		/// and alien.
		/// </summary>
		static void RegisterUFOs() {
			// Made once, outside the loop, and captured by every builder, so the TextureAnimators
			// of all five ships share this one material instance.
			Material alienMat = new Material(Shader.Find("Diffuse"));
			foreach (string n in ufoNames) {
				UnityEngine.Player.RegisterResource("UFO/" + n, UnityEngine.Player.Prefab(n, go => {
					UFOPrefab p = go.AddComponent<UFOPrefab>();
					p.bubbleMaterial = new Material(Shader.Find("Diffuse"));
					// LvMesh gives each part a mesh that has bounds and no vertices. The base is a
					// flat 3 by 0.6 by 3 disc shape, and the bottom sits 0.4 below it.
					p.ufoBase = LvMesh("Base", go.transform, 0, 0, 0, new Vector3(3f, 0.6f, 3f)).transform;
					p.ufoBottom = LvMesh("Bottom", go.transform, 0, -0.4f, 0, new Vector3(2f, 0.3f, 2f)).transform;
					// The alien stands 0.6 above the saucer's centre. Its body mesh is raised a
					// further 0.4, and its wiggle joint sits 0.8 up inside the alien.
					GameObject alien = Obj("Alien", go.transform, 0, 0.6f, 0);
					LvMesh("AlienBody", alien.transform, 0, 0.4f, 0, new Vector3(0.6f, 0.8f, 0.2f));
					AlienController ac = alien.AddComponent<AlienController>();
					ac.wiggleJoint = Obj("WiggleJoint", alien.transform, 0, 0.8f, 0);
					ac.idleInterval = 4f;
					TextureAnimator ta = alien.AddComponent<TextureAnimator>();
					ta.animationMaterial = alienMat;
					// Four named clips with two frames of 0.2 s each, so every clip runs 0.4 s.
					// The frames are blank 4x4 textures.
					string[] anims = { "Blink", "LookLeft", "Hit", "Happy" };
					ta.animations = new TextureAnimator.TextureAnimation[anims.Length];
					for (int i = 0; i < anims.Length; i++) {
						ta.animations[i] = new TextureAnimator.TextureAnimation { name = anims[i], frames = new[] {
							new TextureAnimator.Frame { texture = new Texture2D(4, 4), duration = 0.2f },
							new TextureAnimator.Frame { texture = new Texture2D(4, 4), duration = 0.2f } } };
					}
					// Set after the animation array is filled, so the controller gets a
					// TextureAnimator that already holds all four clips.
					ac.animationController = ta;
					p.alienController = ac;
				}));
			}
		}

		/// <summary>
		/// Builds the whole level scene in a fixed order. The camera rig comes first and is tagged
		/// MainCamera, because LvInGameUI, near the end, finds its BlurEffect through Camera.main.
		/// The saucer and its beam follow, then the missed-object volume, StatManager, the intro
		/// sign and the HUD. The debug objects come last and are built only when debug is set.
		/// </summary>
		static void BuildLevel() {
			// Camera rig: CameraParent follows the rig in x; the main camera looks down on the ground.
			GameObject camParent = Obj("CameraParent", null, 0, 0, 0);
			// The camera sits 18 up and 22 back from the rig-following parent. It is pitched 40
			// degrees down onto the ground, where the saucer flies.
			GameObject camGo = Obj("Main Camera", camParent.transform, 0, 18f, -22f);
			// The tag lets Camera.main find this camera later in LvInGameUI.
			camGo.tag = "MainCamera";
			camGo.transform.rotation = Quaternion.Euler(40f, 0f, 0f);
			camGo.AddComponent<Camera>();
			// Both blur effects start disabled. This one goes to UFOSpeedController further down.
			// The plain BlurEffect is fetched by InGameUI through Camera.main.
			MotionBlur motionBlur = camGo.AddComponent<MotionBlur>();
			motionBlur.enabled = false;
			BlurEffect blur = camGo.AddComponent<BlurEffect>();
			blur.enabled = false;
			camGo.AddComponent<CameraShake>();
			camGo.AddComponent<BeamImageEffect>().shader = Shader.Find("Diffuse");

			AddAssetManager();

			// The moving rig and the saucer.
			GameObject rig = Obj("UFOSpeedControl", null, 0, 0, 0);
			// The rig carries the speed controller. The camera parent then follows the rig's
			// transform, so the camera keeps pace with the saucer.
			rig.AddComponent<UFOSpeedController>().blurEffect = motionBlur;
			camParent.AddComponent<CameraSmoothFollow>().target = rig.transform;

			// The saucer hangs under the moving rig at z 2, the same z as the beam indicator and
			// the beam system parent below.
			GameObject ufo = Obj("UFO", rig.transform, 0, 0, 2f);
			ufo.layer = ufoLayer;
			Body(ufo, true, false);
			SphereCollider ufoCol = ufo.AddComponent<SphereCollider>();
			// Above the beam's top (where the beam collects what it lifts) and no wider there than the beam's collection
			// box (0.5), so a lifted obstacle, however wide or tilted, meets that box first.
			ufoCol.center = new Vector3(0f, 1f, 0f);
			// The sphere spans y 0.8 to 1.2 and x -0.2 to 0.2 about the saucer, so it is 0.4
			// across, narrower than the 0.5 box named above.
			ufoCol.radius = 0.2f;
			// As a trigger, the sphere reports overlaps without pushing what it meets.
			ufoCol.isTrigger = true;
			UFOController uc = ufo.AddComponent<UFOController>();
			// Handed over in the same 0..4 order that PlayerPrefs "Ufo" indexes.
			uc.ufoPrefabNames = ufoNames;
			uc.ufoRotation = Obj("UFORotation", ufo.transform, 0, 0, 0).transform;
			uc.introAnimation = ufo.AddComponent<Animation>();
			uc.introAnimation.clip = AnimationClip.Create("Intro", 3f);
			uc.introSound = Sound(ufo, "intro", 2f);
			uc.hitSound = Sound(ufo, "hit", 0.5f);
			uc.downfallSound = Sound(ufo, "downfall", 1.5f);
			uc.crashSound = Sound(ufo, "crash", 0.5f);
			uc.pickupCollectedSound = Sound(ufo, "pickupCollected", 0.3f);
			uc.powerupSound = Sound(ufo, "powerup", 0.5f);
			uc.regenHealthSound = Sound(ufo, "regenHealth", 0.5f);
			uc.speedBoostSound = Sound(ufo, "speedBoost", 1f);
			// The ambience loops. Its starting clip is kept as normalAmbience, so the controller
			// holds both this clip and the power-up ambience.
			uc.ambientSound = Sound(ufo, "ambience", 10f);
			uc.ambientSound.loop = true;
			uc.normalAmbience = uc.ambientSound.clip;
			uc.powerupAmbience = AudioClip.Create("powerupAmbience", 10f);
			uc.pickupEffect = LvParticles("PickupEffect", ufo.transform);
			uc.hitEffect = LvParticles("HitEffect", ufo.transform);
			uc.hitSmoke = LvParticles("HitSmoke", ufo.transform);
			uc.groundEffect = LvParticles("GroundEffect", ufo.transform);
			// Tuning values for aligning, bouncing, falling, spinning, damage time and the point
			// streak.
			uc.rotationAlignSpeed = 5;
			uc.translationAlignSpeed = 3;
			uc.bounceStrength = 10f;
			uc.bounceElasticity = 0.8f;
			uc.fallFriction = 5f;
			uc.defaultSpinRate = 2f;
			uc.spinIncreaseRate = 2f;
			uc.spinDecreaseRate = 2f;
			uc.damageTime = 2f;
			uc.introSoundDelay = 0.5f;
			uc.pointStreakDuration = 3f;
			// Four normal streak entries reached at 0, 10, 25 and 45 pickups. For example, the
			// entry at 25 gives multiplier 3 and speed bump 2.
			LvStreaks(uc, "normalMultipliers", new[] { 0, 10, 25, 45 });
			// The upgraded table adds a fifth entry: 55 pickups give multiplier 5 and speed bump
			// 4. Its earlier thresholds (8, 20, 35) are lower than in the normal table.
			LvStreaks(uc, "upgradedMultipliers", new[] { 0, 8, 20, 35, 55 });

			// The beam: BeamController under the saucer; "Beam" (scaled in y to the ground) with its own body so
			// that its triggers are its own; the magnet reaches down around the beam.
			GameObject bc = Obj("BeamController", ufo.transform, 0, -0.5f, 0);
			GameObject beamGo = Obj("Beam", bc.transform, 0, 0, 0);
			// Kinematic, so physics never moves the beam; it follows its transform under the
			// saucer.
			beamGo.AddComponent<Rigidbody>().isKinematic = true;
			CapsuleCollider capsule = beamGo.AddComponent<CapsuleCollider>();
			// Centred at -0.5 with height 1, the trigger hangs down from the beam's origin, so
			// scaling Beam in y stretches it toward the ground.
			capsule.center = new Vector3(0f, -0.5f, 0f);
			capsule.height = 1f;
			capsule.radius = 1f;
			capsule.isTrigger = true;
			Beam beam = beamGo.AddComponent<Beam>();
			beamGo.AddComponent<PickupCollider>();
			beamGo.AddComponent<ObstacleCollider>();
			beam.beamObject = LvMesh("BeamMesh", beamGo.transform, 0, 0, 0, Vector3.one);
			// The mesh bounds are given the same -0.5 centre and unit size as the trigger, so the
			// drawn beam and its trigger stretch together.
			beam.beamObject.GetComponent<MeshFilter>().sharedMesh.bounds = new Bounds(new Vector3(0f, -0.5f, 0f), Vector3.one);
			beam.pullStrength = 5f;
			beam.grabStrength = 10f;
			beam.objectSpacing = 1f;
			Obj("CollectedObjectParent", bc.transform, 0, 0, 0);
			// The magnet is centred 6 below the beam controller, which is itself 0.5 under the
			// saucer. With radius 8, it reaches from about 14.5 below the saucer to about 1.5
			// above it.
			GameObject magnet = Obj("Magnet", bc.transform, 0, -6f, 0);
			magnet.AddComponent<Rigidbody>().isKinematic = true;
			SphereCollider magCol = magnet.AddComponent<SphereCollider>();
			magCol.radius = 8f;
			magCol.isTrigger = true;
			magnet.AddComponent<Magnet>();
			// The indicator is a root at z 2, not a child of the saucer. It carries the impact
			// highlight, the light and the impact system parent.
			GameObject indicator = LvMesh("BeamIndicator", null, 0, 0, 2f, new Vector3(1f, 0.05f, 1f));
			LvMesh("ImpactHighlight", indicator.transform, 0, 0, 0, new Vector3(1f, 0.05f, 1f));
			Obj("ImpactLight", indicator.transform, 0, 1f, 0).AddComponent<Light>().range = 4f;
			BeamController beamController = bc.AddComponent<BeamController>();
			beamController.animationSpeed = 0.5f;
			beamController.beamMaxX = 15f;
			beamController.beamSystemParent = Obj("BeamSystemParent", null, 0, 0, 2f);
			beamController.impactSystemParent = Obj("ImpactSystemParent", indicator.transform, 0, 0, 0);
			beamController.trailSystemParent = Obj("TrailSystemParent", bc.transform, 0, 0, 0);
			// Beam type 0 is DEFAULT and beam type 1 is RAMPAGE. Each has its own additive
			// material and three particle systems.
			beamController.beamTypes = new[] { LvBeamType("DEFAULT"), LvBeamType("RAMPAGE") };

			// What the saucer misses: a volume trailing far behind the camera (no body of its own, so only
			// collectables, which have bodies, meet it), left of where cars of the forward lane come in (about -56).
			GameObject missed = Obj("CollectionManager", camParent.transform, -65f, 0, 0);
			BoxCollider missedCol = missed.AddComponent<BoxCollider>();
			// The box is 4 wide in x, 40 tall and 120 deep, centred 65 to the left of the camera
			// parent. It covers x -67 to -63 in the following frame.
			missedCol.size = new Vector3(4f, 40f, 120f);
			missedCol.isTrigger = true;
			// Added after the trigger box, so CollectionManager finds its collider already in
			// place.
			missed.AddComponent<CollectionManager>();

			LvStatManager();

			// The intro sign beside the start, with the best score and distance.
			GameObject sign = Obj("IntroSign", null, 12f, 0f, 8f);
			// Three text rows at heights 3, 2 and 1: the title, the best score and the best
			// distance. They start empty.
			IntroSign introSign = sign.AddComponent<IntroSign>();
			introSign.highScoreText = LvText("IntroHighScoreTitle", sign.transform, "", 0, 3f);
			introSign.highScore = LvText("IntroHighScore", sign.transform, "", 0, 2f);
			introSign.highDistance = LvText("IntroHighDistance", sign.transform, "", 0, 1f);

			// Must run after the camera rig exists, since it reads Camera.main. It also gets uc so
			// it can give the saucer its point ticker.
			LvInGameUI(uc);

			// The debug displays and test objects are parked at y -1000 beside the HUD and are
			// built only in debug.
			if (debug) {
				GameObject d = Obj("DebugUI", null, 0, -1000f, 0);
				DebugUI dui = d.AddComponent<DebugUI>();
				dui.fpsDisplay = LvText("FpsDisplay", d.transform, "", -400f, 300f);
				dui.tileDisplay = LvText("TileDisplay", d.transform, "", -400f, 280f);
				Obj("Test", null, 0, -1000f, 0).AddComponent<Test>();
				Obj("GCTest", null, 0, -1000f, 0).AddComponent<GCTest>();
			}
		}

		// StatManager with the obstacle prefabs it tells apart (the pooled prefabs from LevelPrefabs.cs).
		static void LvStatManager() {
			// Parked at y -1000 away from the world. The prefab fields give StatManager the pooled
			// prefabs to compare obstacles against.
			GameObject go = Obj("StatManager", null, 0, -1000f, 0);
			StatManager sm = go.AddComponent<StatManager>();
			sm.fence = fencePrefab;
			sm.shed = shedPrefab;
			sm.silo = siloPrefab;
			sm.barrel = barrelPrefab;
			sm.house = housePrefab;
			sm.barn = barnPrefab;
			sm.truck = truckPrefab;
			sm.sedan = sedanPrefab;
			sm.policeCar = policeCarPrefab;
			sm.jeep = jeepPrefab;
			sm.tank = tankPrefab;
		}

		// The HUD: score, multiplier and meter, health bars and heart, power-up timer and corners, point ticker,
		// item buttons in four corner groups, pause button; the pause panel with the countdown and the exit
		// confirmation; the game-over panel with the achievement and twitter popups.
		static void LvInGameUI(UFOController uc) {
			// The HUD root sits at y -1000, so its own cameras and panels are far from what the
			// main camera sees.
			GameObject hud = Obj("HUD", null, 0, -1000f, 0);
			GameObject hudCamGo = Obj("HUDCamera", hud.transform, 0, 0, -10f);
			Camera hudCam = hudCamGo.AddComponent<Camera>();
			hudCam.orthographic = true;
			// An orthographic size of 320 makes the view 640 units tall, which matches the HUD's
			// layout coordinates (for example the score at y 290).
			hudCam.orthographicSize = 320f;
			// Depth 1 draws this camera after any camera with a lower depth. The UI camera below
			// uses depth 2 and draws after this one.
			hudCam.depth = 1f;
			hudCamGo.AddComponent<InGamePauseCamera>();

			GameObject uiGo = Obj("InGameUI", hud.transform, 0, 0, 0);
			// Added before InGameUI, so the sound is already on the object when the component
			// arrives.
			Sound(uiGo, "multiplierUp", 0.5f);
			InGameUI ui = uiGo.AddComponent<InGameUI>();
			Transform h = uiGo.transform;

			GameObject uiCam = Obj("UICamera", hud.transform, 0, 0, -20f);
			Camera ngui = uiCam.AddComponent<Camera>();
			ngui.orthographic = true;
			ngui.depth = 2f;
			// InGameUI gets the GameObject, not the Camera component.
			ui.UICamera = uiCam;

			// Score at the top right (380, 290); multiplier label and meter at the top left.
			ui.scoreLabel = LvText("Score", h, "0", 380f, 290f);
			ui.multiplierLabel = LvText("Multiplier", h, "1x", -440f, 290f);
			ui.multiplierMeterPanel = LvMeter("MultiplierMeter", h, -380f, 290f);
			// The ticker lives in the HUD but belongs to UFOController. It rises 60 units per
			// second over 80 units, with a 40 unit fade distance.
			uc.pointTicker = Obj("PointTicker", h, 0, 0, 0).AddComponent<PointTicker>();
			uc.pointTicker.tickText = LvText("PointTick", uc.pointTicker.transform, "+0", 380f, 250f);
			uc.pointTicker.moveSpeed = 60f;
			uc.pointTicker.moveDistance = 80f;
			uc.pointTicker.fadeDistance = 40f;

			// Health: five bars (background, foreground, red) and the heart.
			GameObject bars = Obj("HealthBar", h, -300f, 250f, 0);
			// Each of the five slots holds three overlaid objects at the same x, spaced 20 apart.
			// From the bar root at -300, the slots sit at x -300 to -220, and the heart is just
			// left at -340.
			InGameDamageBar damageBar = bars.AddComponent<InGameDamageBar>();
			damageBar.backgroundBars = new GameObject[5];
			damageBar.foregroundBars = new GameObject[5];
			damageBar.redForegroundBars = new GameObject[5];
			for (int i = 0; i < 5; i++) {
				damageBar.backgroundBars[i] = Obj("HealthBarEmpty" + i, bars.transform, i * 20f, 0, 0);
				damageBar.foregroundBars[i] = Obj("HealthBarFull" + i, bars.transform, i * 20f, 0, 0);
				damageBar.redForegroundBars[i] = Obj("HealthBarRed" + i, bars.transform, i * 20f, 0, 0);
			}
			ui.healthProgressBar = damageBar;
			GameObject heartGo = Obj("Heart", h, -340f, 250f, 0);
			ui.heart = heartGo.AddComponent<InGameHeart>();
			ui.heart.fullHeart = Obj("HeartFull", heartGo.transform, 0, 0, 0);
			ui.heart.emptyHeart = Obj("HeartEmpty", heartGo.transform, 0, 0, 0);
			ui.heart.emptyOutlineHeart = Obj("HeartOutline", heartGo.transform, 0, 0, 0);

			// Power-up timer panel (name, seconds, meter) and the four coloured corners.
			GameObject timerGo = Obj("PowerupTimer", h, 0, -280f, 0);
			UIPowerUpTimer timer = timerGo.AddComponent<UIPowerUpTimer>();
			timer.hudCamera = hudCam;
			// The name 20 pixels high (UIPowerUpTimer lays the row out by its size, just above the screen's bottom);
			// the seconds on the meter beside it.
			ui.powerupNameLabel = LvText("PowerupName", timerGo.transform, "", 0, 0);
			ui.powerupNameLabel.transform.localScale = new Vector3(20f, 20f, 1f);
			ui.powerupMeterPanel = LvMeter("PowerupMeter", timerGo.transform, 0, 0);
			ui.powerupTimeLabel = LvText("PowerupTime", ui.powerupMeterPanel.transform, "", 0, 0);
			timer.meter = ui.powerupMeterPanel;
			// The timer drives the first of the meter's five frames.
			timer.meterFrame = ui.powerupMeterPanel.meterFrames[0];
			timer.powerUpLabel = ui.powerupNameLabel;
			ui.powerupTimerParent = timer;
			// One material is shared by all four corners (see sharedMaterial below), so changing
			// its shader or colour recolours every corner at once.
			ui.powerupCornerMaterial = new Material(Shader.Find("Diffuse"));
			ui.vignetteShader = Shader.Find("Vignette");
			ui.powerupShader = Shader.Find("PowerupCorner");
			ui.rampageColor = new Color(1f, 0.5f, 0f);
			ui.multiplyColor = new Color(0f, 0.5f, 1f);
			ui.magnetColor = Color.green;
			// RampageCorners is given the HUD camera, along with the four corner meshes below.
			RampageCorners corners = Obj("Corners", h, 0, 0, 0).AddComponent<RampageCorners>();
			corners.HUD_Camera = hudCam;
			string[] cornerNames = { "CornerTopLeft", "CornerTopRight", "CornerBottomLeft", "CornerBottomRight" };
			ui.powerupCorners = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				// Each corner is a 100 by 100 flat mesh. Index 0..3 follows cornerNames, which
				// fixes the mapping to top-left, top-right, bottom-left and bottom-right.
				ui.powerupCorners[i] = LvMesh(cornerNames[i], corners.transform, 0, 0, 0, new Vector3(100f, 100f, 0f));
				ui.powerupCorners[i].GetComponent<MeshRenderer>().sharedMaterial = ui.powerupCornerMaterial;
			}
			corners.topLeftCorner = ui.powerupCorners[0];
			corners.topRightCorner = ui.powerupCorners[1];
			corners.bottomLeftCorner = ui.powerupCorners[2];
			corners.bottomRightCorner = ui.powerupCorners[3];

			// Item buttons: one group per corner (PlayerPrefs "singleUsePos" keeps one), normal and 2x sizes.
			ui.singleUseBottomLeft = LvButtonGroup("SingleUseBottomLeft", h, -380f, -250f);
			ui.singleUseBottomRight = LvButtonGroup("SingleUseBottomRight", h, 380f, -250f);
			ui.singleUseTopLeft = LvButtonGroup("SingleUseTopLeft", h, -380f, 200f);
			ui.singleUseTopRight = LvButtonGroup("SingleUseTopRight", h, 380f, 200f);

			// The button sits at the top right, beside the score. Its ButtonPunch sends
			// PauseGameButton to the InGameUI object.
			LvButton("PauseButton", h, uiGo, "PauseGameButton", 440f, 250f);

			// Pause panel, countdown, exit confirmation.
			GameObject pause = Obj("PausePanel", h, 0, 0, 0);
			ui.pausePanel = pause;
			LvLabel("PauseTitle", pause.transform, "paused");
			ui.pauseScoreValueLabel = LvLabel("PauseScore", pause.transform, "");
			ui.pauseCoinValueLabel = LvLabel("PauseCoins", pause.transform, "");
			ui.pauseDistanceValueLabel = LvLabel("PauseDistance", pause.transform, "");
			LvButton("ResumeButton", pause.transform, uiGo, "ResumeGame", -100f, -150f);
			LvButton("ExitButton", pause.transform, uiGo, "ShowExitConfirm", 100f, -150f);
			// At z -5 the popup lies nearer the HUD cameras, which sit at negative z, than panels
			// at z 0 do.
			GameObject confirm = Obj("ConfirmPopup", h, 0, 0, -5f);
			ui.confirmPopup = confirm;
			LvLabel("ConfirmText", confirm.transform, "exit to the main menu?");
			LvButton("ExitYesButton", confirm.transform, uiGo, "ConfirmExitYes", -80f, -60f);
			LvButton("ExitNoButton", confirm.transform, uiGo, "ConfirmExitNo", 80f, -60f);
			GameObject cd = Obj("Countdown", h, 0, 0, -5f);
			Sound(cd, "countdown", 0.3f);
			UIInGameCountdown countdown = cd.AddComponent<UIInGameCountdown>();
			countdown.UICamera = uiCam;
			countdown.label = LvText("CountdownNumber", cd.transform, "", 0, 0);
			// The meter sits 60 below the countdown number. Two clips play: a beat for each count
			// and a final one at the end.
			countdown.meter = LvMeter("CountdownMeter", cd.transform, 0, -60f);
			countdown.audioBeat = AudioClip.Create("beat", 0.3f);
			countdown.audioEnd = AudioClip.Create("go", 0.5f);
			ui.countdown = countdown;

			// Game over: counted-up labels, title, buttons, share buttons and their coin incentives.
			GameObject over = Obj("GameOverPanel", h, 0, 0, 0);
			ui.gameOverPanel = over;
			GameOverPanelAnimations anims = over.AddComponent<GameOverPanelAnimations>();
			ui.gameOverPanelAnims = anims;
			ui.gameOverTitleLabel = LvLabel("GameOverTitle", over.transform, "");
			anims.titleLabel = ui.gameOverTitleLabel.gameObject;
			// The chained assignment gives InGameUI and the panel animations the same label, so
			// whichever one updates it is what shows.
			ui.scoreValueLabel = anims.scoreValueLabel = LvLabel("GameOverScore", over.transform, "");
			ui.coinValueLabel = anims.coinValueLabel = LvLabel("GameOverCoins", over.transform, "");
			ui.distanceValueLabel = anims.distanceValueLabel = LvLabel("GameOverDistance", over.transform, "");
			ui.totalCoinCount = LvLabel("TotalCoins", over.transform, "");
			// Loops while the coin count runs up; a separate one-shot plays on CountDone when
			// counting ends.
			anims.coinAudio = Sound(over, "coinCount", 2f);
			anims.coinAudio.loop = true;
			anims.countDoneAudio = Sound(Obj("CountDone", over.transform, 0, 0, 0), "countDone", 0.5f);
			LvButton("PlayAgainButton", over.transform, uiGo, "RestartLevelFromGameOver", -150f, -200f);
			LvButton("MainMenuButton", over.transform, uiGo, "MainMenu", 0f, -200f);
			LvButton("StoreButton", over.transform, uiGo, "GoToStore", 150f, -200f);
			LvButton("FacebookButton", over.transform, uiGo, "FacebookButtonPress", -150f, -260f);
			LvButton("TwitterButton", over.transform, uiGo, "TwitterButtonPress", 150f, -260f);
			// Both share incentives show "+100" beneath their buttons.
			anims.facebookIncentive = LvLabel("FacebookIncentive", over.transform, "+100").gameObject;
			anims.twitterIncentive = LvLabel("TwitterIncentive", over.transform, "+100").gameObject;
			GameObject ach = Obj("AchievementPopup", h, 0, 0, -5f);
			ui.achievementPopup = ach;
			ui.achievementNameLabel = LvLabel("AchievementName", ach.transform, "");
			ui.achievementDescriptionLabel = LvLabel("AchievementDescription", ach.transform, "");
			LvButton("AchievementNextButton", ach.transform, uiGo, "ShowAchievementWindow", 0, -100f);
			ui.achievmentAudio = Sound(ach, "achievement", 1f);
			GameObject tw = Obj("TwitterPopup", h, 0, 0, -5f);
			ui.twitterPopup = tw;
			// The tweet text is entered in a UIInput. Send, cancel and logout each call InGameUI
			// by name.
			ui.twitterMessage = Obj("TwitterMessage", tw.transform, 0, 0, 0).AddComponent<UIInput>();
			ui.twitterUsernameLabel = LvLabel("TwitterUser", tw.transform, "");
			LvButton("TwitterSendButton", tw.transform, uiGo, "TwitterSendMessage", -100f, -100f);
			LvButton("TwitterCancelButton", tw.transform, uiGo, "TwitterCancel", 100f, -100f);
			LvButton("TwitterLogoutButton", tw.transform, uiGo, "TwitterLogout", 0f, -160f);
			ui.outroSound = Sound(over, "outro", 2f);

			ui.loading = LvLabel("Loading", h, "loading...").gameObject;
			// This finds the main camera through the MainCamera tag set in BuildLevel, and reads
			// the BlurEffect left disabled there.
			ui.InGameBlur = Camera.main.GetComponent<BlurEffect>();
		}

		/// <summary>
		/// Builds one corner's item buttons. Normal buttons sit at y 0, 60 and 120. The 2x buttons
		/// double that spacing to 0, 120 and 240, so the headstart 2x ends 240 above the group.
		/// </summary>
		static InGameSingleUseButtonGroup LvButtonGroup(string name, Transform parent, float x, float y) {
			GameObject g = Obj(name, parent, x, y, 0);
			InGameSingleUseButtonGroup grp = g.AddComponent<InGameSingleUseButtonGroup>();
			grp.healthPackButton = LvItemButton<InGameHealthPackButton>("HealthPackButton", g.transform, 0f);
			grp.meterUpButton = LvItemButton<InGameMeterUpButton>("MeterUpButton", g.transform, 60f);
			grp.headStartButton = LvItemButton<InGameSpeedBoostButton>("HeadStartButton", g.transform, 120f);
			grp.healthPackButton2x = LvItemButton<InGameHealthPackButton>("HealthPackButton2x", g.transform, 0f);
			grp.meterUpButton2x = LvItemButton<InGameMeterUpButton>("MeterUpButton2x", g.transform, 120f);
			grp.headStartButton2x = LvItemButton<InGameSpeedBoostButton>("HeadStartButton2x", g.transform, 240f);
			return grp;
		}

		/// <summary>
		/// Adds the concrete button type T but returns it as the base InGamePowerupButton. Each
		/// button gets a 50 by 50 collider.
		/// </summary>
		static InGamePowerupButton LvItemButton<T>(string name, Transform parent, float y) where T : InGamePowerupButton {
			GameObject b = Obj(name, parent, 0, y, 0);
			b.AddComponent<BoxCollider>().size = new Vector3(50f, 50f, 1f);
			return b.AddComponent<T>();
		}

		// UFOController's private streak tables: entry i is reached after `amounts[i]` pickups, gives multiplier
		// i+1 and a speed bump of i.
		static void LvStreaks(UFOController uc, string field, int[] amounts) {
			// Reflection reaches the non-public nested type. Array.CreateInstance gives an array
			// of that type, so it can be stored in the field typed that way.
			Type t = typeof(UFOController).GetNestedType("streakMultiplier", BindingFlags.NonPublic);
			Array a = Array.CreateInstance(t, amounts.Length);
			for (int i = 0; i < amounts.Length; i++) {
				// Passing true lets Activator use a non-public parameterless constructor.
				object s = Activator.CreateInstance(t, true);
				// The field names must match exactly; otherwise GetField returns null and SetValue
				// throws a NullReferenceException.
				t.GetField("collectionAmount").SetValue(s, amounts[i]);
				t.GetField("multiplier").SetValue(s, i + 1);
				t.GetField("speedBump").SetValue(s, (float)i);
				a.SetValue(s, i);
			}
			// The field argument must name a non-public instance field of UFOController holding
			// that array type.
			typeof(UFOController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(uc, a);
		}

		static BeamInfo LvBeamType(string name) {
			// Each beam type gets its own Particles/Additive material. Its three particle systems
			// are named after the type, for example "RAMPAGEBeamParticles".
			BeamInfo b = new BeamInfo { name = name, beamMaterial = new Material(Shader.Find("Particles/Additive")) };
			UnityEngine.Player.AssetScope(() => {
				b.beamSystem = LvParticles(name + "BeamParticles", null);
				b.impactSystem = LvParticles(name + "ImpactParticles", null);
				b.trailSystem = LvParticles(name + "TrailParticles", null);
			});
			return b;
		}

		/// <summary>
		/// The mesh holds only bounds of the given size and no vertices. Every call creates a fresh
		/// Diffuse material, so no two meshes share one.
		/// </summary>
		static GameObject LvMesh(string name, Transform parent, float x, float y, float z, Vector3 size) {
			GameObject go = Obj(name, parent, x, y, z);
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, size) };
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			return go;
		}

		static ParticleSystem LvParticles(string name, Transform parent) { return Burst(Obj(name, parent, 0, 0, 0)); }

		// A tk2d text with a mesh, so that its renderer's bounds follow the text.
		static tk2dTextMesh LvText(string name, Transform parent, string text, float x, float y) {
			GameObject go = Obj(name, parent, x, y, 0);
			// The filter and renderer are added before tk2dTextMesh, so the text component finds
			// them when it is attached.
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			tk2dTextMesh t = go.AddComponent<tk2dTextMesh>();
			t.text = text;
			return t;
		}

		static UILabel LvLabel(string name, Transform parent, string text) {
			UILabel l = Obj(name, parent, 0, 0, 0).AddComponent<UILabel>();
			l.text = text;
			return l;
		}

		/// <summary>
		/// The meter has five frames. Each is a 60 by 20 mesh carrying a tk2dSprite, and all are
		/// stacked at the meter's origin.
		/// </summary>
		static UIMeter LvMeter(string name, Transform parent, float x, float y) {
			GameObject go = Obj(name, parent, x, y, 0);
			UIMeter m = go.AddComponent<UIMeter>();
			m.meterFrames = new tk2dSprite[5];
			for (int i = 0; i < 5; i++) { m.meterFrames[i] = LvMesh(name + "Frame" + i, go.transform, 0, 0, 0, new Vector3(60f, 20f, 0f)).AddComponent<tk2dSprite>(); }
			return m;
		}

		/// <summary>
		/// An 80 by 40 tap area whose ButtonPunch sends function by name to target on click.
		/// </summary>
		static void LvButton(string name, Transform parent, GameObject target, string function, float x, float y) {
			GameObject go = Obj(name, parent, x, y, 0);
			go.AddComponent<BoxCollider>().size = new Vector3(80f, 40f, 1f);
			ButtonPunch p = go.AddComponent<ButtonPunch>();
			p.onClickTarget = target;
			p.onClickFunction = function;
		}
	}
}
