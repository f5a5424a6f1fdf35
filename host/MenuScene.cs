// Scene 0 "Menu": the main panel (play, panel buttons, links, exit, news billboard, the blinking farmer), the
// loading card, and the stats, store, objectives and options panels, wired as the menu scripts expect; and the
// resources the menu loads (the billing manager prefab) with the social and ads manager prefabs.
using UnityEngine;
using L = GRLang.langID;

namespace Host {

	public static partial class Scenes {

		/// <summary>
		/// Built once by RegisterMenuResources and handed to every MainMenuUI that BuildMenu
		/// creates. They stay null until that registration has run.
		/// </summary>
		static GameObject twitterPrefab, facebookPrefab, chartboostPrefab;

		// Once per start: the resource "IABAndroidManager" and the manager prefabs MainMenuUI instantiates.
		static void RegisterMenuResources() {
			// One resource carries both the billing manager and the coin purchase component, so
			// loading it brings them together.
			UnityEngine.Player.RegisterResource("IABAndroidManager", UnityEngine.Player.Prefab("IABAndroidManager", go => {
				go.AddComponent<IABAndroidManager>();
				go.AddComponent<UFOCoinPurchase>();
			}));
			twitterPrefab = UnityEngine.Player.Prefab("TwitterManager", go => go.AddComponent<TwitterManager>());
			facebookPrefab = UnityEngine.Player.Prefab("FacebookManager", go => go.AddComponent<FacebookManager>());
			chartboostPrefab = UnityEngine.Player.Prefab("ChartBoostManager", go => go.AddComponent<ChartboostWrapper>());
		}

		/// <summary>
		/// Builds the menu scene. The main panel and the four side panels are filled in, the side
		/// panels are turned aside and hidden, everything is moved to the UI layer, and the
		/// pixel-sized UI camera is added last.
		/// </summary>
		static void BuildMenu() {
			AddAssetManager();
			GameObject ui = new GameObject("MainMenuUI");
			MainMenuUI menu = ui.AddComponent<MainMenuUI>();
			menu.twitterManager = twitterPrefab;
			menu.facebookManager = facebookPrefab;
			menu.chartboostManager = chartboostPrefab;
			// The menu music is a looping child AudioSource. Its SoundManager object later
			// receives the music and sound checkbox messages.
			SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
			sound.music = Add<AudioSource>(sound.transform, "MenuMusic");
			sound.music.clip = AudioClip.Create("menu_music", 60f);
			sound.music.loop = true;

			Transform main = new GameObject("MainPanel").transform;
			Transform stats = new GameObject("StatsPanel").transform;
			Transform store = new GameObject("StorePanel").transform;
			Transform objectives = new GameObject("ObjectivesPanel").transform;
			Transform options = new GameObject("OptionsPanel").transform;

			// main panel
			Animation logo = Label(main, "Logo", L.GAME_NAME).gameObject.AddComponent<Animation>();
			// Each outro clip is added under its own name, which is the key used to play it.
			logo.AddClip(AnimationClip.Create("outro_logo", 0.5f), "outro_logo");
			GameObject farmer = Obj("Farmer", main, 0, 0, 0);
			Animation farmerOutro = farmer.AddComponent<Animation>();
			farmerOutro.AddClip(AnimationClip.Create("outro_farmer_grp", 0.5f), "outro_farmer_grp");
			FarmerBlink blink = farmer.AddComponent<FarmerBlink>();
			blink.farmerBlinkMaterial = new Material(Shader.Find("Diffuse"));
			// The four blink textures are blank 8x8 textures that carry only their names.
			blink.eyesOpen = Tex("farmer_eyes_open"); blink.blink1 = Tex("farmer_blink1"); blink.blink2 = Tex("farmer_blink2"); blink.blink3 = Tex("farmer_blink3");
			Animation beam = Add<Animation>(main, "Beam");
			beam.AddClip(AnimationClip.Create("menu_beam_outro", 0.5f), "menu_beam_outro");
			// The beam particles share the beam's object, so the play button can start them
			// together with the outro.
			ParticleSystem beamParticles = beam.gameObject.AddComponent<ParticleSystem>();
			ParticleSystem fling = Add<ParticleSystem>(main, "FlingParticles");
			fling.playOnAwake = false;
			fling.loop = false;

			// The loading card is turned 90 degrees about y, the angle Nav's current panel rotates
			// away to. The play button uses it as camera2Pivot.
			MainMenuLoading loading = Add<MainMenuLoading>(null, "LoadingCard");
			loading.transform.eulerAngles = new Vector3(0f, 90f, 0f);
			Label(loading.transform, "LoadingTitle", "Loading...");
			loading.tip = Label(loading.transform, "Tip", "");
			// The play button has no ButtonPunch because its target is null; MainMenuPlayButton
			// handles the tap.
			MainMenuPlayButton play = Button(main, "Play", L.PLAY, null, null).AddComponent<MainMenuPlayButton>();
			Sound(play.gameObject, "invitation", 1f);
			play.camera2Pivot = loading;
			play.soundManager = sound;
			play.outroBeam = beam;
			play.outroFarmer = farmerOutro;
			play.outroLogo = logo;
			play.particles = fling;
			play.beamParticles = beamParticles;
			play.easeType = iTween.EaseType.easeOutQuad;

			// Main-panel navigation buttons pass false for the escape key. Only the panels' back
			// buttons answer Escape.
			Nav(main, "Stats", L.STATS, main, stats, MenuActivateNewPanel.panelType.STATS, false);
			menu.storePanelActivate = Nav(main, "Store", L.STORE, main, store, MenuActivateNewPanel.panelType.STORE, false);
			StoreBadge storeBadge = menu.storePanelActivate.gameObject.AddComponent<StoreBadge>();
			// This relies on the child named "Label" that Button creates whenever its text isn't
			// null.
			storeBadge.storeButton = menu.storePanelActivate.transform.Find("Label").GetComponent<UILabel>();
			storeBadge.badgeObject = Label(menu.storePanelActivate.transform, "StoreBadge", "(!)").gameObject;
			storeBadge.countMatchPosition = storeBadge.badgeObject;
			storeBadge.badgeCount = Label(menu.storePanelActivate.transform, "StoreBadgeCount", "");
			Nav(main, "Objectives", L.OBJECTIVES, main, objectives, MenuActivateNewPanel.panelType.OBJECTIVES, false);
			Nav(main, "Options", L.OPTIONS_TITLE, main, options, MenuActivateNewPanel.panelType.OPTIONS, false);
			Button(main, "MoreGames", L.MOREGAMES, ui, "GoToMoreGames");
			Button(main, "Facebook", "Facebook", ui, "MainMenuFacebookPress");
			Button(main, "Twitter", "Twitter", ui, "MainMenuTwitter");
			Button(main, "Exit", L.MENU_EXIT, ui, "ExitApp");
			Transform newsPivot = Obj("NewsPivot", main, 0, 0, 0).transform;
			// The (string)null cast picks the string overload. The result is a collider with no
			// label and no target, which the billboard handles itself.
			BreakingNewsBillboard news = Button(newsPivot, "News", (string)null, null, null).AddComponent<BreakingNewsBillboard>();
			news.label = Label(news.transform, "Headline", "");
			news.parentObject = newsPivot.gameObject;
			newsPivot.localPosition = new Vector3(0f, 400f, 0f); // above the screen until news comes

			// Each builder receives main as the panel its back button returns to.
			BuildStats(stats, main);
			menu.facebookLikeButton = BuildStore(store, main);
			BuildObjectives(objectives, main);
			BuildOptions(options, main, sound.gameObject, ui);
			// Side panels start at -90 degrees, where Nav's nextFromTo begins, and start inactive
			// until a nav button brings one in.
			foreach (Transform t in new Transform[] { stats, store, objectives, options }) {
				t.eulerAngles = new Vector3(0f, -90f, 0f);
				t.gameObject.SetActiveRecursively(false);
			}
			// NGUI's camera: orthographic in screen pixels about the panels' pivot, drawing the UI layer only (so not
			// the level's distance signs that outlive the level).
			foreach (Transform t in new Transform[] { main, stats, store, objectives, options, loading.transform }) { OnUiLayer(t); }
			Camera cam = Add<Camera>(null, "UICamera");
			// The camera stands 100 back. With orthographicSize at half the screen height, one
			// world unit equals one pixel, so a 160 by 40 button collider covers 160 by 40 pixels.
			cam.transform.position = new Vector3(0f, 0f, -100f);
			cam.orthographic = true;
			cam.orthographicSize = Screen.height / 2f;
			// 1 << 10 is 1024, which selects layer 10 alone.
			cam.cullingMask = 1 << uiLayer;
		}

		const int uiLayer = 10;
		/// <summary>
		/// Walks the whole subtree depth-first, so labels nested inside buttons and cards move to
		/// the UI layer too.
		/// </summary>
		static void OnUiLayer(Transform t) {
			t.gameObject.layer = uiLayer;
			foreach (Transform c in t) { OnUiLayer(c); }
		}

		static void BuildStats(Transform panel, Transform main) {
			MenuStatsPanel sp = panel.gameObject.AddComponent<MenuStatsPanel>();
			Label(panel, "StatsTitle", L.STATS_TITLE);
			// Both tabs send their message to the stats panel itself, which switches the two lists
			// and scrollbars.
			sp.statButton = Tab(panel, "ShowStats", L.STATS_GAME_TAB, panel.gameObject, "ShowStats");
			sp.bestiaryButton = Tab(panel, "ShowBestiary", L.STORE_TAB_HUMANS, panel.gameObject, "ShowBestiary");
			sp.scrollBarStats = Obj("StatsScrollbar", panel, 0, 0, 0);
			sp.scrollBarBestiary = Obj("BestiaryScrollbar", panel, 0, 0, 0);
			MenuStatsTab st = Add<MenuStatsTab>(panel, "StatsList");
			sp.menuStats = st;
			sp.panelStats = st.gameObject;
			st.statPanel = st.gameObject.AddComponent<UIDraggablePanel>();
			Label(st.transform, "CoinsTitle", L.AVAILABLE_COINS);
			st.coinLabel = Label(st.transform, "StatsCoins", "");
			st.statGrid = Add<UIGrid>(st.transform, "StatGrid");
			st.statGrid.arrangement = UIGrid.Arrangement.Vertical;
			st.statGrid.cellHeight = 40f;
			// The label and title prefabs are one shared "StatRow" prefab. Its 800 by 36 collider
			// fits inside the grid's 40-unit cell height.
			st.statLabelPrefab = st.statTitlePrefab = UnityEngine.Player.Prefab("StatRow", go => {
				MenuStatLabelItem item = go.AddComponent<MenuStatLabelItem>();
				item.dragContents = go.AddComponent<UIDragPanelContents>();
				go.AddComponent<BoxCollider>().size = new Vector3(800f, 36f, 1f);
				item.statLabel = Label(go.transform, "Text", "");
				item.statLabel.transform.localScale = new Vector3(20f, 20f, 1f);
				// The prefab is moved to the UI layer here because its rows are created later,
				// after BuildMenu's own layer pass has run.
				OnUiLayer(go.transform);
			});
			MenuBestiaryTab bt = Add<MenuBestiaryTab>(panel, "Bestiary");
			sp.menuBestiary = bt;
			sp.panelBestiary = bt.gameObject;
			bt.progressLabel = Label(bt.transform, "Unlocked", "");
			// One bestiary item per creature key, named and identified by that key.
			foreach (string key in beastKeys) {
				MenuBestiaryItem item = Add<MenuBestiaryItem>(bt.transform, key);
				item.bestiaryID = key;
				item.nameLabel = Label(item.transform, "Name", "");
				item.descriptionLabel = Label(item.transform, "Description", "");
				item.number = Label(item.transform, "Count", "");
				item.icon = Add<UISprite>(item.transform, "Icon");
			}
			Nav(panel, "StatsBack", L.BACK, panel, main, MenuActivateNewPanel.panelType.MAINMENU, true);
		}

		/// <summary>
		/// beastKeys, humanFields and humanBuys are parallel arrays of 18 entries each; index i
		/// names the same creature in all three.
		/// </summary>
		static readonly string[] beastKeys = { "Old_Man", "Farmer", "Farm_Girl", "Reporter", "Fireman", "Soldier", "Sheep_White",
			"Sheep_Black", "Sheep_Gold", "Cow_White", "Cow_Brown", "Cow_Purple", "Pig_Pink", "Pig_Grey", "Pig_Green",
			"Sheep_Dog_Brown", "Sheep_Dog_Light", "Sheep_Dog_White" };
		// MainStoreHumans field and buy method for each creature above (free starters have no buy method).
		static readonly string[] humanFields = { "oldMan", "farmer", "girl", "reporter", "fireman", "soldier", "whiteSheep",
			"blackSheep", "goldSheep", "whiteCow", "brownCow", "purpleCow", "pig", "pigGrey", "pigGreen", "dog", "dogLight", "dogWhite" };
		/// <summary>
		/// Null at Old_Man, Sheep_White, Cow_White and Pig_Pink. Their store buttons get a null
		/// target and so no ButtonPunch.
		/// </summary>
		static readonly string[] humanBuys = { null, "BuyFarmer", "BuyGirl", "BuyReporter", "BuyFireman", "BuySoldier", null,
			"BuyBlackSheep", "BuyGoldSheep", null, "BuyBrownCow", "BuyPurpleCow", null, "BuyPigGrey", "BuyPigGreen",
			"BuyBrownDog", "BuyLightDog", "BuyWhiteDog" };

		static StoreItemFacebookLike BuildStore(Transform panel, Transform main) {
			MainMenuStore ms = panel.gameObject.AddComponent<MainMenuStore>();
			Label(panel, "StoreTitle", L.STORE_TITLE);
			ms.coinLabel = Label(panel, "StoreCoins", "");
			// Get Coins sends TabGetCoins to the store panel, the same message the popup's second
			// handler sends.
			ms.coinButton = Button(panel, "GetCoins", L.STORE_GET_COINS_TAB, panel.gameObject, "TabGetCoins");
			ms.coinButtonParticles = Add<ParticleSystem>(panel, "GetCoinsSparkles").gameObject;
			ms.buyCoinsWaitingScreen = Label(panel, "WaitScreen", "Waiting for the store...").gameObject;
			ms.ufoTabButton = Tab(panel, "ShipsTab", L.STORE_UFO_TAB, panel.gameObject, "TabUFO");
			ms.powerupTabButton = Tab(panel, "UpgradesTab", L.STORE_POWERUP_TAB, panel.gameObject, "TabPowerUp");
			ms.humansTabButton = Tab(panel, "CreaturesTab", L.STORE_TAB_HUMANS, panel.gameObject, "TabHumans");
			ms.ufoBadge = TabBadge(ms.ufoTabButton, StoreTabBadge.STORETAB.TAB_UFO);
			ms.powerupBadge = TabBadge(ms.powerupTabButton, StoreTabBadge.STORETAB.TAB_POWERUP);
			ms.humanBadge = TabBadge(ms.humansTabButton, StoreTabBadge.STORETAB.TAB_HUMANS);
			ms.scrollBarUFO = Add<UIScrollBar>(panel, "ShipsScrollbar").gameObject;
			ms.scrollBarPowerup = Add<UIScrollBar>(panel, "UpgradesScrollbar").gameObject;
			ms.scrollBarHumans = Add<UIScrollBar>(panel, "CreaturesScrollbar");
			ms.scrollBarCoins = Add<UIScrollBar>(panel, "CoinsScrollbar");

			MenuStoreNotEnoughCoins nec = Add<MenuStoreNotEnoughCoins>(panel, "NotEnoughCoins");
			// The popup label's object is the popup root; its cancel and get-coins buttons hang
			// under it.
			nec.notEnoughCoins = Label(nec.transform, "NotEnoughCoinsPopup", L.NOT_ENOUGH_COINS).gameObject;
			Button(nec.notEnoughCoins.transform, "PopupCancel", L.CANCEL, nec.gameObject, "CancelPopup");
			// This button ends up with two ButtonPunch components: one from Button, sending
			// CancelToCoins to the popup, and a second sending TabGetCoins to the store panel.
			ButtonPunch toCoins = Button(nec.notEnoughCoins.transform, "PopupGetCoins", L.STORE_GET_COINS_TAB, nec.gameObject, "CancelToCoins").AddComponent<ButtonPunch>();
			toCoins.onClickTarget = panel.gameObject;
			toCoins.onClickFunction = "TabGetCoins";
			nec.particleEffect = Add<ParticleSystem>(nec.transform, "StoreSparkles").gameObject;

			// ships
			MainStoreUFOMenu ufos = Add<MainStoreUFOMenu>(panel, "Ships");
			ms.ufoGrid = ufos.gameObject.AddComponent<UIDraggablePanel>();
			ufos.store = ms;
			ufos.notEnoughCoinsPopup = nec;
			// Five cards, one per ship in ufoNames, in the same 0..4 order.
			ufos.storeItems = new StoreItemLockable[5];
			for (int i = 0; i < 5; i++) {
				StoreItemLockable card = Add<StoreItemLockable>(ufos.transform, "Ship" + i + "Card");
				// Enum arithmetic picks the i-th consecutive id; for example, i 2 gives
				// ALIEN_NAME_1 + 2.
				card.nameLabel = Label(card.transform, "Name", L.ALIEN_NAME_1 + i).gameObject;
				card.lockedLabel = Label(card.transform, "Locked", L.ITEM_LOCKED).gameObject;
				card.selectedLabel = Label(card.transform, "Selected", L.STORE_ITEM_SELECTED);
				card.frame = Obj("Frame", card.transform, 0, 0, 0);
				card.selectedFrame = Obj("SelectedFrame", card.transform, 0, 0, 0);
				card.selectedIcon = Add<UISprite>(card.transform, "SelectedIcon").gameObject;
				card.unselectedIcon = Add<UISprite>(card.transform, "Icon").gameObject;
				// Ship i's button sends "SetUFO" + i, from SetUFO0 to SetUFO4, to the ships menu.
				card.button = Button(card.transform, "Ship" + i, (string)null, ufos.gameObject, "SetUFO" + i);
				card.buyButtonLabel = Label(card.button.transform, "Price", "");
				card.selectButtonLabel = Label(card.button.transform, "Select", "");
				card.coinImage = Label(card.button.transform, "CoinIcon", "(coin)").gameObject;
				ufos.storeItems[i] = card;
			}

			// upgrades and single-use items
			MainStorePowerups pu = Add<MainStorePowerups>(panel, "Upgrades");
			ms.powerupGrid = pu.gameObject.AddComponent<UIDraggablePanel>();
			pu.store = ms;
			pu.notEnoughCoinsPopup = nec;
			// Levelup and Consumable wire each buy button to the upgrades object, the parent they
			// are given, calling the function named last.
			pu.ufo = Levelup(pu.transform, "UfoUpgrade", "BuyUfoUpgrade", "BuyUFOUpgrade");
			pu.rampage = Levelup(pu.transform, "Rampage", "BuyRampage", "BuyRampage");
			pu.magnet = Levelup(pu.transform, "Magnet", "BuyMagnet", "BuyMagnet");
			pu.multiply = Levelup(pu.transform, "Multiply", "BuyMultiply", "BuyMulitply");
			pu.healthPack = Consumable(pu.transform, "HealthPack", "BuyHealthPack", "BuyHealth");
			pu.headStart = Consumable(pu.transform, "HeadStart", "BuyHeadStart", "BuyHeadStart");
			pu.meterUp = Consumable(pu.transform, "MeterUp", "BuyMeterUp", "BuyMeterUp");

			// creatures
			MainStoreHumans hs = Add<MainStoreHumans>(panel, "Creatures");
			ms.humansGrid = hs.gameObject.AddComponent<UIDraggablePanel>();
			hs.store = ms;
			hs.notEnoughCoinsPopup = nec;
			// The loop stops at beastKeys.Length, which is also the length of humanFields and
			// humanBuys.
			for (int i = 0; i < beastKeys.Length; i++) {
				StoreItemHuman card = Add<StoreItemHuman>(hs.transform, beastKeys[i] + "Card");
				card.bestiaryID = beastKeys[i];
				card.itemName = Label(card.transform, "Name", "");
				card.itemDescrptionPoints = Label(card.transform, "Worth", "");
				card.itemDescriptionDistance = Label(card.transform, "Available", "");
				card.icon = Add<UISprite>(card.transform, "Icon");
				// A null function goes with a null target, so free creatures' buttons get no click
				// handler.
				card.button = Button(card.transform, "Buy" + beastKeys[i], (string)null, humanBuys[i] != null ? hs.gameObject : null, humanBuys[i]);
				card.buttonLabel = Label(card.button.transform, "Price", "");
				// GetField with no binding flags finds only public fields, so each name in
				// humanFields must be a public field of MainStoreHumans.
				typeof(MainStoreHumans).GetField(humanFields[i]).SetValue(hs, card);
			}

			// coin packs and the social page reward
			ms.GetCoinsGrid = Add<UIDraggablePanel>(panel, "CoinPacks");
			ms.coinGrid = Add<UIGrid>(ms.GetCoinsGrid.transform, "PackGrid");
			ms.coinGrid.transform.localPosition = new Vector3(-400f, 0f, 0f); // five cards from the left edge across the screen
			// Four coin packs with index 0..3. Names come from COINS_STORE_PACK1 + i. With the
			// social card they make the five cards.
			for (int i = 0; i < 4; i++) {
				StoreItemCoinpack pack = Add<StoreItemCoinpack>(ms.coinGrid.transform, "Pack" + (i + 1) + "Card");
				pack.index = i;
				pack.nameLabel = Label(pack.transform, "Name", L.COINS_STORE_PACK1 + i);
				pack.descriptionLabel = Label(pack.transform, "Coins", "");
				GameObject b = Button(pack.transform, "BuyPack" + (i + 1), (string)null, pack.gameObject, "OnButtonClick");
				pack.buttonLabel = Label(b.transform, "Label", "");
			}
			StoreItemFacebookLike like = Add<StoreItemFacebookLike>(ms.coinGrid.transform, "SocialRewardCard");
			like.buttonDescription = Label(like.transform, "Description", "");
			like.button = Button(like.transform, "LikeForCoins", L.STORE_LIKE_BUTTON, like.gameObject, "OnButtonClick");

			Nav(panel, "StoreBack", L.BACK, panel, main, MenuActivateNewPanel.panelType.MAINMENU, true);
			// The like card is returned so BuildMenu can give it to MainMenuUI as
			// facebookLikeButton.
			return like;
		}

		static void BuildObjectives(Transform panel, Transform main) {
			MenuObjectives mo = panel.gameObject.AddComponent<MenuObjectives>();
			Label(panel, "ObjectivesTitle", L.OBJECTIVES_TITLE);
			MenuAchievements ma = Add<MenuAchievements>(panel, "Achievements");
			mo.menuAchievments = ma;
			ma.achievementPanel = ma.gameObject.AddComponent<UIDraggablePanel>();
			// The progress label hangs on the objectives panel, not inside the draggable
			// achievement list, so it stays put while the list scrolls.
			ma.achievementsProgress = Label(panel, "PercentComplete", "");
			ma.achievementGrid = Add<UIGrid>(ma.transform, "AchievementGrid");
			ma.achievementGrid.arrangement = UIGrid.Arrangement.Vertical;
			// Rows are 80 apart and each row prefab has a 70-unit-tall collider.
			ma.achievementGrid.cellHeight = 80f;
			ma.achievementGridItemPrefab = UnityEngine.Player.Prefab("AchievementRow", go => {
				MenuAchievementItem item = go.AddComponent<MenuAchievementItem>();
				item.dragContents = go.AddComponent<UIDragPanelContents>();
				go.AddComponent<BoxCollider>().size = new Vector3(800f, 70f, 1f);
				item.badgeOn = Label(go.transform, "Earned", "[#]").gameObject;
				item.badgeOff = Label(go.transform, "NotEarned", "[ ]").gameObject;
				item.nameLabel = Label(go.transform, "Name", "");
				item.nameLabel.transform.localScale = new Vector3(20f, 20f, 1f);
				item.descriptionLabel = Label(go.transform, "Description", "");
				OnUiLayer(go.transform);
			});
			Nav(panel, "ObjectivesBack", L.BACK, panel, main, MenuActivateNewPanel.panelType.MAINMENU, true);
		}

		static void BuildOptions(Transform panel, Transform main, GameObject sound, GameObject ui) {
			Label(panel, "OptionsTitle", L.OPTIONS_TITLE);
			// Music and Sound pass falseIsOn false and so default to on; Tutorial passes true and
			// defaults to off. Each name doubles as its PlayerPrefs key.
			Checkbox(panel, "Music", L.OPTIONS_MUSIC, sound, "OnActivateMusic", false);
			Checkbox(panel, "Sound", L.OPTIONS_SOUND, sound, "OnActivateSound", false);
			Checkbox(panel, "Tutorial", L.OPTIONS_TUTORIAL, ui, "OnActivateTutorial", true);
			Label(panel, "SensitivityTitle", L.OPTIONS_SENSITIVITY);
			// Add creates the "TouchSensitivity" child, and panel.Find fetches that same child so
			// the slider lands on it.
			Add<MenuTouchSensitivity>(panel, "TouchSensitivity").slider = panel.Find("TouchSensitivity").gameObject.AddComponent<UISlider>();
			Label(panel, "QualityTitle", "Quality");
			// The quality popup lists its items in the order high, medium, low.
			Add<MenuOptionQuality>(panel, "Quality").popup = Popup(panel.Find("Quality"), L.QUALITY_HIGH, L.QUALITY_MEDIUM, L.QUALITY_LOW);
			Label(panel, "ButtonPositionTitle", L.OPTIONS_SINGLE_USE_POS);
			// The four corner positions, in the order bottom-left, bottom-right, top-left,
			// top-right, correspond to the four item-button groups the level builds.
			Add<MenuSingleUsePos>(panel, "ButtonPosition").popup = Popup(panel.Find("ButtonPosition"), L.POSITION_BOTTOM_LEFT,
				L.POSITION_BOTTOM_RIGHT, L.POSITION_TOP_LEFT, L.POSITION_TOP_RIGHT);
			// The back button also carries MenuLogOptions.
			Nav(panel, "OptionsBack", L.BACK, panel, main, MenuActivateNewPanel.panelType.MAINMENU, true).gameObject.AddComponent<MenuLogOptions>();
		}

		// ---- pieces ----

		// A component on a new child named name (parent null: a root).
		static T Add<T>(Transform parent, string name) where T : Component {
			GameObject go = new GameObject(name);
			// A null parent leaves the new object at the scene root.
			if (parent != null) { go.transform.parent = parent; }
			return go.AddComponent<T>();
		}

		static UILabel Label(Transform parent, string name, string text) {
			UILabel label = Add<UILabel>(parent, name);
			label.text = text;
			return label;
		}
		/// <summary>
		/// Resolves the language id to text first, then builds the label as a plain string label.
		/// </summary>
		static UILabel Label(Transform parent, string name, L text) { return Label(parent, name, GRLanguage.GetString(text)); }

		/// <summary>
		/// A blank 8x8 texture carrying only the given name.
		/// </summary>
		static Texture2D Tex(string name) { Texture2D t = new Texture2D(8, 8); t.name = name; return t; }

		// A tappable object; with a target, its ButtonPunch sends function there; with a text, a child "Label" shows it.
		static GameObject Button(Transform parent, string name, string text, GameObject target, string function) {
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			// Every button gets a 160 by 40 collider, whatever its text.
			go.AddComponent<BoxCollider>().size = new Vector3(160f, 40f, 1f);
			if (target != null) {
				ButtonPunch punch = go.AddComponent<ButtonPunch>();
				punch.onClickTarget = target;
				punch.onClickFunction = function;
			}
			if (text != null) { Label(go.transform, "Label", text); }
			return go;
		}
		static GameObject Button(Transform parent, string name, L text, GameObject target, string function) {
			// Looks up the text for the language id, so the button gets its child "Label" when
			// that text isn't null.
			return Button(parent, name, GRLanguage.GetString(text), target, function);
		}

		/// <summary>
		/// Builds a button that swings panels. The current pivot turns from 0 to 90 degrees while
		/// the next turns from -90 to 0. It has no ButtonPunch; MenuActivateNewPanel handles the
		/// tap.
		/// </summary>
		static MenuActivateNewPanel Nav(Transform parent, string name, L text, Transform from, Transform to, MenuActivateNewPanel.panelType type, bool backKey) {
			MenuActivateNewPanel nav = Button(parent, name, text, null, null).AddComponent<MenuActivateNewPanel>();
			nav.currentPanelPivot = from;
			nav.nextPanelPivot = to;
			nav.currentFromTo = new Vector2(0f, 90f);
			nav.nextFromTo = new Vector2(-90f, 0f);
			nav.nextPanelType = type;
			nav.easeType = iTween.EaseType.easeOutQuad;
			nav.clickOnEscapeKey = backKey;
			return nav;
		}

		/// <summary>
		/// Adds Selected and Unselected background children for TabButton to switch between.
		/// </summary>
		static TabButton Tab(Transform parent, string name, L text, GameObject target, string function) {
			TabButton tab = Button(parent, name, text, target, function).AddComponent<TabButton>();
			tab.selectedBackground = Obj("Selected", tab.transform, 0, 0, 0);
			tab.unselectedBackground = Obj("Unselected", tab.transform, 0, 0, 0);
			return tab;
		}

		/// <summary>
		/// The badge marker and count label hang under the tab. The count is positioned to match
		/// the badge object.
		/// </summary>
		static StoreTabBadge TabBadge(TabButton tab, StoreTabBadge.STORETAB kind) {
			StoreTabBadge badge = tab.gameObject.AddComponent<StoreTabBadge>();
			badge.tab = kind;
			badge.badgeObject = Label(tab.transform, "Badge", "(!)").gameObject;
			badge.countMatchPosition = badge.badgeObject;
			badge.badgeCount = Label(tab.transform, "BadgeCount", "");
			return badge;
		}

		/// <summary>
		/// A level-up card with three pips, each a full and an empty label. Its buy button sends
		/// function to the parent object.
		/// </summary>
		static StoreItemLevelup Levelup(Transform parent, string name, string buttonName, string function) {
			StoreItemLevelup card = Add<StoreItemLevelup>(parent, name + "Card");
			card.itemName = Label(card.transform, "Name", "");
			card.itemDescrption = Label(card.transform, "Description", "");
			card.levelMeterFull = new GameObject[3];
			card.levelMeterEmpty = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				card.levelMeterFull[i] = Label(card.transform, "Pip" + (i + 1) + "Full", "[#]").gameObject;
				card.levelMeterEmpty[i] = Label(card.transform, "Pip" + (i + 1) + "Empty", "[ ]").gameObject;
			}
			card.button = Button(card.transform, buttonName, (string)null, parent.gameObject, function);
			card.buttonLabel = Label(card.button.transform, "Price", "");
			return card;
		}

		/// <summary>
		/// Only the price label is kept on the card; the buy button itself is reached through its
		/// ButtonPunch.
		/// </summary>
		static StoreItemConsumable Consumable(Transform parent, string name, string buttonName, string function) {
			StoreItemConsumable card = Add<StoreItemConsumable>(parent, name + "Card");
			card.itemName = Label(card.transform, "Name", "");
			card.itemDescrption = Label(card.transform, "Description", "");
			card.itemCount = Label(card.transform, "Owned", "");
			GameObject b = Button(card.transform, buttonName, (string)null, parent.gameObject, function);
			card.buttonLabel = Label(b.transform, "Price", "");
			return card;
		}

		/// <summary>
		/// defaultValue is the opposite of falseIsOn: a checkbox where false means on defaults to
		/// false.
		/// </summary>
		static void Checkbox(Transform parent, string name, L text, GameObject receiver, string function, bool falseIsOn) {
			UICheckbox box = Button(parent, name, text, null, null).AddComponent<UICheckbox>();
			box.eventReceiver = receiver;
			box.functionName = function;
			SetCheckBoxFromPrefs pref = box.gameObject.AddComponent<SetCheckBoxFromPrefs>();
			pref.checkbox = box;
			pref.playerPrefString = name;
			pref.falseIsOn = falseIsOn;
			pref.defaultValue = !falseIsOn;
		}

		/// <summary>
		/// Appends the translated strings to the popup's existing items, in argument order.
		/// </summary>
		static UIPopupList Popup(Transform on, params L[] items) {
			UIPopupList popup = on.gameObject.AddComponent<UIPopupList>();
			foreach (L id in items) { popup.items.Add(GRLanguage.GetString(id)); }
			return popup;
		}
	}
}
