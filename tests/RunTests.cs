// Issue 14: a run's jobs through the host's own scenes: item buttons, pause, death and game over, leaving it,
// sharing, saved progress, debug pieces.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// Each test opens a Game in a using block, so it is disposed even when an assertion fails. The
	/// test then drives the game with script commands such as "wait", "tap", "key", "drag", "pause"
	/// and "resume", and checks scene objects, static state and the files written to the game's
	/// data directory.
	/// </summary>
	public class RunTests {

		// One hit by an obstacle the beam lifts into the saucer (the program's own path), then the damage time.
		static void Hurt(Game g) {
			// The predicate keeps only obstacles with positive damage, so the hit can take health.
			Obstacle o = Game.Pooled<Obstacle>(Managers.obstacleManager, p => p.damage > 0);
			o.transform.position = UFOParts.beamController.beamTarget;
			g.Run("wait 0.5");
			UFOParts.beam.AddObstacle(o);
			// Each call spends 3.5 s of game time (0.5 before the hit and 3 after), so calls in a
			// loop are spaced at least that far apart.
			g.Run("wait 3");
		}

		// Hits until the saucer is down, then its fall until the game-over panel shows.
		internal static void Die(Game g) {
			// The loop allows at most ten hits and stops as soon as the status is DEAD. If the
			// saucer outlasts ten hits, the loop still ends, and Die's callers do not check DEAD
			// themselves.
			for (int i = 0; i < 10 && UFOParts.ufoController.ufoStatus != UFOStatus.DEAD; i++) { Hurt(g); }
			// GameObject.Find only returns active objects, so this waits until the panel is
			// actually shown, not merely present in the scene.
			g.Until(() => GameObject.Find("GameOverPanel") != null);
		}

		[Fact]
		public void OwnedItemButtonsShowAtTheChosenCornerAndHealRaiseTheMultiplierOrDash() {
			// Each save line is "file: content". The prefs line sets singleUsePos to 4, which the
			// checks below tie to the top-right corner. The inventory lines give two health packs,
			// one meter-up and one head start.
			using (Game g = Game.Level("PlayerPrefs.txt: i\tsingleUsePos\t4", "PlayerInventory.dat: Health_Packs=2", "PlayerInventory.dat: Meter_Ups=1", "PlayerInventory.dat: Head_Starts=1")) {
				g.Run("wait 3.5");
				Assert.Null(GameObject.Find("SingleUseBottomLeft"));
				Assert.Equal("SingleUseTopRight", GameObject.Find("MeterUpButton").transform.parent.name);
				Assert.Contains("HeadStartButton", g.Buttons);
				// At full health the health-pack button is hidden; it only appears after the Hurt
				// below.
				Assert.DoesNotContain("HealthPackButton", g.Buttons);
				g.Run("tap MeterUpButton");
				// One meter-up moves the multiplier from 1x to 2x.
				Assert.True(g.Shows("2x"));
				g.Run("tap HeadStartButton", "wait 1");
				Assert.Equal(UFOStatus.BOOSTING, UFOParts.ufoController.ufoStatus);
				// During the boost the beam is off, and it is active again 3 s after the status
				// returns to PLAYING.
				Assert.False(UFOParts.beamController.beamActive);
				g.Until(() => UFOParts.ufoController.ufoStatus == UFOStatus.PLAYING);
				// The head start leaves the run at a distance of at least 750.
				Assert.True(StatKeeper.distance.game >= 750);
				g.Run("wait 3");
				Assert.True(UFOParts.beamController.beamActive);
				Hurt(g);
				Assert.True(g.HealthBars < 3);
				Assert.Contains("HealthPackButton", g.Buttons);
				g.Run("tap HealthPackButton", "wait 1");
				Assert.Equal(3, g.HealthBars);
				Assert.Equal(1, InventoryKeeper.healthPacks);
				Hurt(g);
				// Right after use the button stays hidden even with health down again. It is still
				// hidden about 4.5 s after the tap (1 s wait plus Hurt's 3.5 s) and back about 16
				// s later.
				Assert.DoesNotContain("HealthPackButton", g.Buttons); // cooling down
				g.Run("wait 16");
				Assert.Contains("HealthPackButton", g.Buttons);
			}
		}

		// Issue 17: the meter-up button still showing when the multiplier reaches its top (tapped twice quickly) uses
		// no meter-up at the top, and the run keeps counting.
		[Fact]
		public void MeterUpAtTheTopMultiplierUsesNoneAndTheRunKeepsCounting() {
			using (Game g = Game.Level("PlayerInventory.dat: Meter_Ups=5")) {
				// Two quick taps, 6 s, then a third tap bring the multiplier to full. The counts
				// read next are taken after that, so the extra tap is measured on its own.
				g.Run("wait 3.5", "tap MeterUpButton", "tap MeterUpButton", "wait 6", "tap MeterUpButton");
				Assert.True(UFOParts.ufoController.fullMultiplier);
				int left = InventoryKeeper.meterUps, score = StatKeeper.score.game, distance = StatKeeper.distance.game;
				g.Run("tap MeterUpButton", "wait 2");
				Assert.DoesNotContain("Exception", g.Log);
				Assert.Equal(left, InventoryKeeper.meterUps);
				Assert.True(StatKeeper.score.game > score && StatKeeper.distance.game > distance);
			}
		}

		[Fact]
		public void PauseShowsTheRunResumeCountsDownAndExitAsksFirst() {
			using (Game g = Game.Level()) {
				g.Run("wait 5", "key escape", "wait 0.5");
				// Escape stops game time completely, and the pause panel shows the score, zero
				// coins and the distance at which the run stopped.
				Assert.Equal(0f, Time.timeScale);
				Assert.True(g.Shows("Score: " + StatKeeper.score.game) && g.Shows("Coins: 0") && g.Shows("Distance: " + StatKeeper.distance.game));
				int distance = StatKeeper.distance.game;
				g.Run("tap ResumeButton");
				string seen = "";
				// This polls twenty times at 0.25 s, covering 5 s. A digit is appended only if it
				// is not already the last thing appended, so "3","3","2" gives "32". "go" is added
				// on every poll where the sound plays, which is why the check below uses
				// StartsWith.
				for (int i = 0; i < 20; i++) {
					g.Run("wait 0.25");
					foreach (string s in new[] { "3", "2", "1" }) { if (g.Shows(s) && !seen.EndsWith(s)) { seen += s; } }
					if (UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip != null && a.clip.name == "go")) { seen += "go"; }
				}
				Assert.StartsWith("321go", seen); // the numbers, then the end sound
				Assert.Equal(1f, Time.timeScale);
				Assert.False(InGameUI.gamePaused);
				Assert.DoesNotContain("ResumeButton", g.Buttons);
				Assert.False(g.Shows("Score: " + distance));
				g.Run("wait 2");
				Assert.True(StatKeeper.distance.game > distance);
				// This puts a person into the beam just before leaving, to check what the beam
				// holds across the scene change.
				Pickup held = Game.Pooled<Pickup>(Managers.pickupManager, p => p.aiController is AIPeople);
				held.transform.position = UFOParts.beamController.beamTarget;
				UFOParts.beam.AddPickup(held);
				g.Run("tap PauseButton", "wait 0.5", "tap ExitButton");
				Assert.True(g.Shows("exit to the main menu?"));
				// The confirm prompt keeps the level at 1; only the yes button loads the menu
				// (level 0) with its Play button.
				Assert.Equal(1, Application.loadedLevel);
				g.Run("tap ExitYesButton", "wait 1");
				Assert.Equal(0, Application.loadedLevel);
				Assert.Contains("Play", g.Buttons);
				// Unity's == treats a destroyed object as null, so this fails if the held pickup
				// was destroyed with the level.
				Assert.True(held != null); // what the beam held stays in its pool for the next run
			}
		}

		[Fact]
		public void DeathFallsThenGameOverShowsAchievementsCountsUpTitlesAndSaves() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				// These are the same hits as Die, split out so the dead status and the beam can be
				// checked before the panel shows.
				for (int i = 0; i < 10 && UFOParts.ufoController.ufoStatus != UFOStatus.DEAD; i++) { Hurt(g); }
				Assert.Equal(UFOStatus.DEAD, UFOParts.ufoController.ufoStatus);
				Assert.False(UFOParts.beamController.beamActive);
				g.Until(() => GameObject.Find("GameOverPanel") != null);
				Assert.True(UFOParts.ufoController.transform.position.y < 1f);
				Assert.NotNull(GameObject.Find("AchievementPopup"));
				int shown = 0;
				// The popups are tapped through one at a time, capped at 50 taps so the loop
				// always ends.
				while (GameObject.Find("AchievementPopup") != null && shown < 50) {
					Assert.Contains(g.Screen, s => s.StartsWith("HUD/InGameUI/AchievementPopup/AchievementName: "));
					g.Run("tap AchievementNextButton");
					shown++;
				}
				Assert.True(shown > 0);
				g.Run("wait 0.2");
				// Right after the popups, the score still reads 0 because coins and distance count
				// up first.
				Assert.True(g.Shows("Score: 0")); // coins, then distance, then score count up
				Assert.True(StatKeeper.score.game < 200 && StatKeeper.distance.game < 200);
				// 1600 frames of 0.005 s make 8 s of game time; the totals must still be reached
				// at this short frame time.
				for (int i = 0; i < 1600; i++) { UnityEngine.Player.Frame(0.005f); } // at 200 frames a second too
				Assert.True(g.Shows("Score: " + StatKeeper.score.game) && g.Shows("Distance: " + StatKeeper.distance.game));
				string title = g.Screen.Find(s => s.StartsWith("HUD/InGameUI/GameOverPanel/GameOverTitle: "));
				Assert.True(StatManager.newHighScore); // the first run
				// The title must be one of five strings, GAMEOVER_NEW_HIGH_SCORE1 plus 0 to 4.
				Assert.Contains(title.Substring(title.IndexOf(": ") + 2), new[] { 0, 1, 2, 3, 4 }.Select(i => GRLanguage.GetString(GRLang.langID.GAMEOVER_NEW_HIGH_SCORE1 + i)));
				// The game-over save must already have written the first game to PlayerData.dat.
				Assert.Contains("gamesPlayed=1", File.ReadAllText(Path.Combine(g.dataDir, "PlayerData.dat")));
			}
		}

		[Fact]
		public void AfterGameOverPlayAgainStartsANewRunAndStoreOpensTheMenuOnTheStore() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				Die(g);
				g.Run("tap PlayAgainButton", "wait 0.5");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Null(GameObject.Find("GameOverPanel"));
				Assert.Equal(UFOStatus.INTRO, UFOParts.ufoController.ufoStatus);
				// Play again reloads level 1 with the intro status and the distance back at zero.
				Assert.Equal(0, StatKeeper.distance.game);
				g.Run("wait 4");
				Die(g);
				g.Run("tap StoreButton", "wait 1");
				Assert.Equal(0, Application.loadedLevel);
				Assert.Contains("StoreBack", g.Buttons);
				// The store button lands on the menu scene already showing the store, so StoreBack
				// is present and Play is absent.
				Assert.DoesNotContain("Play", g.Buttons);
			}
		}

		[Fact]
		public void SharingFromGameOverPostsAndGives100CoinsOnceADayEach() {
			using (Game g = Game.Level()) {
				g.Run("wait 4");
				Die(g);
				while (GameObject.Find("AchievementPopup") != null) { g.Run("tap AchievementNextButton"); }
				int coins = StatKeeper.availableCoins.Value;
				g.Run("tap FacebookButton", "wait 0.2");
				Assert.Contains("Facebook: post \"", g.Log);
				// Each first share adds 100 coins and hides its incentive marker. Sharing on both
				// again adds nothing, so the total stays at coins + 200.
				Assert.Equal(coins + 100, StatKeeper.availableCoins.Value);
				Assert.Null(GameObject.Find("FacebookIncentive"));
				g.Run("tap TwitterButton", "wait 0.2");
				Assert.Contains(g.Screen, s => s.StartsWith("HUD/InGameUI/TwitterPopup/TwitterUser: "));
				g.Run("tap TwitterSendButton", "wait 0.2");
				Assert.Contains("Twitter: login dialog", g.Log);
				Assert.Contains("Twitter: tweet by ", g.Log);
				Assert.Equal(coins + 200, StatKeeper.availableCoins.Value);
				Assert.Null(GameObject.Find("TwitterIncentive"));
				g.Run("tap FacebookButton", "wait 0.2", "tap TwitterButton", "wait 0.2", "tap TwitterSendButton", "wait 0.2");
				Assert.Equal(coins + 200, StatKeeper.availableCoins.Value);
			}
		}

		[Fact]
		public void DebugFlagAddsTheDebugPiecesToTheLevelAndNoneOtherwise() {
			foreach (bool debug in new[] { false, true }) {
				// The second argument receives the data directory and writes Tutorial=1 there; the
				// first argument is the debug flag.
				using (Game g = new Game(debug, d => File.WriteAllText(Path.Combine(d, "PlayerPrefs.txt"), "i\tTutorial\t1\n"))) {
					Assert.Null(UnityEngine.Object.FindObjectOfType<MenuDebugClickable>());
					g.Play();
					g.Run("wait 2");
					// With debug on, Test and GCTest must both exist; with debug off, at least one
					// of them must be missing.
					Assert.Equal(debug, UnityEngine.Object.FindObjectOfType<Test>() != null && UnityEngine.Object.FindObjectOfType<GCTest>() != null);
					Assert.Equal(debug, g.Screen.Exists(s => s.StartsWith("DebugUI/TileDisplay: ")) && g.Screen.Exists(s => s.StartsWith("DebugUI/FpsDisplay: ")));
					Assert.Null(UnityEngine.Object.FindObjectOfType<MenuDebugClickable>());
				}
			}
		}

		[Fact]
		public void ProgressSurvivesQuitAndANewStartAndGoingToTheBackgroundPausesAndSaves() {
			// The run starts from the menu with 16200 coins and storetab set to 1.
			using (Game g = Game.Menu("PlayerPrefs.txt: i\tTutorial\t1", "PlayerData.dat: availableCoins=16200", "PlayerPrefs.txt: i\tstoretab\t1")) {
				// This buys two meter-ups, one rampage, ship 1 and the farmer creature.
				g.Run("tap Store", "wait 1", "tap BuyMeterUp", "tap BuyMeterUp", "tap BuyRampage", "tap ShipsTab", "tap Ship1", "tap CreaturesTab", "tap BuyFarmer");
				g.Run("tap StoreBack", "wait 1");
				// Music is toggled off here; the restarted game must read it back as 0.
				g.Run("tap Options", "wait 1", "tap Music", "tap OptionsBack", "wait 1");
				g.Play();
				g.Run("wait 4", "tap MeterUpButton", "pause", "wait 0.5");
				Assert.True(InGameUI.gamePaused);
				Assert.True(g.Shows("Distance: " + StatKeeper.distance.game));
				// Two meter-ups were bought and one was tapped, so the inventory file already
				// holds 1 while the game is paused.
				Assert.Contains("Meter_Ups=1", File.ReadAllText(Path.Combine(g.dataDir, "PlayerInventory.dat")));
				g.Run("resume", "tap ResumeButton", "wait 4.5");
				Die(g);
				// The coins and completed achievements are taken before quitting, then compared in
				// the restarted game.
				int coins = StatKeeper.availableCoins.Value, earned = StatKeeper.GetAchievements().Count(a => a.completed);
				Assert.True(earned > 0);
				UnityEngine.Player.Quit();
				// The new Game runs on the same data directory with debug off and no setup, so
				// only the saved files carry the state over.
				using (Game again = new Game(false, null, g.dataDir)) {
					Assert.Equal(0, PlayerPrefs.GetInt("Music"));
					again.Run("tap Stats", "wait 1");
					Assert.Contains("StatsPanel/StatsList/StatsCoins: " + coins, again.Screen);
					Assert.Contains(again.Screen, s => s.StartsWith("StatsPanel/StatsList/StatGrid/f/Text: " + GRLanguage.GetString(GRLang.langID.STAT_NUMBER_GAMES) + "...") && s.EndsWith(".1"));
					again.Run("tap StatsBack", "wait 1", "tap Objectives", "wait 1");
					// Of 46 objectives, those not earned show "[ ]"; for example, 3 earned gives
					// 43 such lines.
					Assert.Equal(46 - earned, again.ScreenDragging("drag 480 160 480 560 0.3", 9).FindAll(s => s.Contains("/NotEarned: [ ]")).Count);
					again.Run("tap ObjectivesBack", "wait 1", "tap Store", "wait 1", "tap UpgradesTab");
					// The store must show one meter-up owned (2 bought, 1 used), the first rampage
					// pip full, ship 1 selectable and the farmer's card.
					Assert.Contains("StorePanel/Upgrades/MeterUpCard/Owned: 1", again.Screen);
					Assert.Contains("StorePanel/Upgrades/RampageCard/Pip1Full: [#]", again.Screen);
					again.Run("tap ShipsTab");
					Assert.Contains("StorePanel/Ships/Ship1Card/Ship1/Select: " + GRLanguage.GetString(GRLang.langID.STORE_ITEM_SELECT), again.Screen);
					again.Run("tap CreaturesTab");
					Assert.Contains("StorePanel/Creatures/FarmerCard/Name: " + Bestiary.farmer.name, again.Screen);
				}
			}
		}
	}
}
