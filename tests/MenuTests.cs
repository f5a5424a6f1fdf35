// The menu jobs (scene 0), played through the host's own scene as a player would.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// Each check starts a Game with save lines written into its data folder and drives it with
	/// host commands such as tap, wait, key, drag, slide and select. It then matches screen texts,
	/// button names and log lines. Screen lines carry the object's path and are compared exactly,
	/// so renaming or moving a UI object breaks these checks.
	/// </summary>
	public class MenuTests {

		// Whether a text on the screen (with its object's path) contains `part`.
		static bool OnScreen(Game g, string part) { return g.Screen.Exists(s => s.Contains(part)); }
		/// <summary>
		/// Looks a string up by the name of its langID, so expected texts can be built from keys
		/// numbered at run time, such as LOADING_TIP1 to LOADING_TIP15; Enum.Parse throws for a
		/// name missing from the enum.
		/// </summary>
		static string Text(string id) { return GRLanguage.GetString((GRLang.langID)Enum.Parse(typeof(GRLang.langID), id)); }

		[Fact]
		public void StartUpBootsManagersAndShowsTheMainPanelWithTheFarmerBlinkingAndMusicAsSet() {
			// A stored qualitysetting of 2 must read back as QualityType.LOW, and Music 0 must
			// leave the menu music playing at volume 0; the second Game, with no save lines,
			// expects the default volume of 1.
			using (Game g = Game.Menu("PlayerPrefs.txt: i\tqualitysetting\t2", "PlayerPrefs.txt: i\tMusic\t0")) {
				Assert.Equal(QualityType.LOW, Quality.DisplayQuality);
				foreach (string line in new[] { "Billing: init", "Ads: init", "Ads: interstitial at StartUp", "Twitter: init", "Facebook: init" }) { Assert.Contains(line, g.Log); }
				// The analytics session line is only required when an AssetManager is present in
				// the scene.
				if (UnityEngine.Object.FindObjectOfType(typeof(AssetManager)) != null) { Assert.Contains("Analytics: session start", g.Log); }
				Assert.Contains("MainPanel/Play/Label: Play", g.Screen);
				foreach (string b in new[] { "Play", "Stats", "Store", "Objectives", "Options", "MoreGames", "Exit" }) { Assert.Contains(b, g.Buttons); }
				AudioSource music = GameObject.Find("MenuMusic").GetComponent<AudioSource>();
				Assert.True(music.isPlaying);
				Assert.Equal(0f, music.volume);
				FarmerBlink farmer = GameObject.Find("Farmer").GetComponent<FarmerBlink>();
				bool blinked = false;
				// Up to 240 waits of 0.03 s, about 7.2 s of game time, for the blink material's
				// texture to differ from eyesOpen; one changed frame is enough.
				for (int i = 0; i < 240 && !blinked; i++) { g.Run("wait 0.03"); blinked = farmer.farmerBlinkMaterial.mainTexture != farmer.eyesOpen; }
				Assert.True(blinked);
			}
			using (Game g = Game.Menu()) { Assert.Equal(1f, GameObject.Find("MenuMusic").GetComponent<AudioSource>().volume); }
		}

		[Fact]
		public void PlayShowsTheLoadingCardWithTheQualityTipFourTimesThenLoadsTheLevel() {
			// With a stored tipView of 3 the loading card must show the quality tip; with 4 it
			// must show one of the numbered tips from 1 to 15 instead.
			using (Game g = Game.Menu("PlayerPrefs.txt: i\ttipView\t3")) {
				g.Run("tap Play", "wait 0.6");
				Assert.Contains("LoadingCard/Tip: " + Text("QUALITY_SETTING_TIP"), g.Screen);
				// 0.6 s after the tap, either the farmer's outro animation is still playing or the
				// log already holds startGameMenu, so the check holds however far the outro has
				// got.
				Assert.True(GameObject.Find("Farmer").GetComponent<Animation>().IsPlaying("outro_farmer_grp") || g.Log.Contains("startGameMenu"));
				g.Run("wait 1");
				Assert.Equal(1, Application.loadedLevel);
			}
			using (Game g = Game.Menu("PlayerPrefs.txt: i\ttipView\t4")) {
				g.Run("tap Play", "wait 0.6");
				Assert.DoesNotContain("LoadingCard/Tip: " + Text("QUALITY_SETTING_TIP"), g.Screen);
				Assert.Contains(g.Screen, s => Enumerable.Range(1, 15).Any(i => s == "LoadingCard/Tip: " + Text("LOADING_TIP" + i)));
			}
		}

		[Fact]
		public void PanelsSwingInAndTheBackKeyReturnsAndGameOverCanOpenTheStore() {
			using (Game g = Game.Menu()) {
				foreach (string panel in new[] { "Stats", "Store", "Objectives", "Options" }) {
					g.Run("tap " + panel, "wait 0.4");
					// A panel starts turned to -90 degrees, which eulerAngles reports as 270, so a
					// value above 180 at 0.4 s means it is still swinging; by 1 s its DeltaAngle
					// to 0 must be under 1 degree.
					Assert.True(GameObject.Find(panel + "Panel").transform.eulerAngles.y > 180f); // still swinging in from -90
					g.Run("wait 0.6");
					Assert.Contains(panel + "Back", g.Buttons);
					Assert.DoesNotContain("Play", g.Buttons);
					Assert.True(Mathf.Abs(Mathf.DeltaAngle(GameObject.Find(panel + "Panel").transform.eulerAngles.y, 0f)) < 1f);
					// Escape acts as the back button, and Play must be back before the next loop
					// pass taps the next panel from the main menu.
					g.Run("key escape", "wait 1");
					Assert.Contains("Play", g.Buttons);
				}
			}
			// GoToMenuPage is static and is not among the fields Game resets, so setting it before
			// the start opens the menu on the store. The menu must then set it back to MENU_MAIN,
			// or later starts in this process would open on the store too.
			SceneData.GoToMenuPage = SceneData.MenuPage.MENU_STORE;
			using (Game g = Game.Menu()) {
				g.Run("wait 0.1");
				Assert.Contains("StoreBack", g.Buttons);
				Assert.Equal(SceneData.MenuPage.MENU_MAIN, SceneData.GoToMenuPage);
			}
		}

		[Fact]
		public void ShipsBuyALockedOneSelectAnOwnedOneAndShowThePopupWhenShort() {
			// With 12000 coins on the ships tab (storetab 0), the first tap buys Ship1 for 10000
			// and leaves 2000 but does not select it. Ufo stays 0 until a second tap. Ship2 then
			// opens the not-enough-coins popup, and its Get Coins button closes it and shows the
			// coin packs.
			using (Game g = Game.Menu("PlayerData.dat: availableCoins=12000", "PlayerPrefs.txt: i\tstoretab\t0")) {
				g.Run("tap Store", "wait 1");
				Assert.Contains("StorePanel/Ships/Ship1Card/Ship1/Price: 10000", g.Screen);
				g.Run("tap Ship1");
				Assert.Contains("StorePanel/StoreCoins: 2000", g.Screen);
				Assert.Contains("StorePanel/Ships/Ship1Card/Ship1/Select: " + Text("STORE_ITEM_SELECT"), g.Screen);
				Assert.Equal(0, PlayerPrefs.GetInt("Ufo"));
				g.Run("tap Ship1");
				Assert.Equal(1, PlayerPrefs.GetInt("Ufo"));
				Assert.Contains("StorePanel/Ships/Ship1Card/Selected: " + Text("STORE_ITEM_SELECTED"), g.Screen);
				g.Run("tap Ship2");
				Assert.Contains("StorePanel/NotEnoughCoins/NotEnoughCoinsPopup: " + Text("NOT_ENOUGH_COINS"), g.Screen);
				g.Run("tap PopupGetCoins");
				Assert.False(OnScreen(g, "NotEnoughCoinsPopup"));
				Assert.Contains("BuyPack1", g.Buttons);
			}
		}

		[Fact]
		public void UpgradesShowPriceAndPipsAndMaxOutAtTierThree() {
			// 9200 coins on the upgrades tab: the three rampage tiers together take the balance
			// down to 1000, and after the third the buy button is gone. The remaining 1000 pays
			// the first ship upgrade tier, shown at 1000, leaving nothing, so BuyMultiply opens
			// the popup.
			using (Game g = Game.Menu("PlayerData.dat: availableCoins=9200", "PlayerPrefs.txt: i\tstoretab\t1")) {
				g.Run("tap Store", "wait 1");
				Assert.Contains("StorePanel/Upgrades/UfoUpgradeCard/BuyUfoUpgrade/Price: 1000", g.Screen);
				Assert.Contains("StorePanel/Upgrades/MagnetCard/BuyMagnet/Price: 200", g.Screen);
				Assert.Contains("StorePanel/Upgrades/RampageCard/Pip1Empty: [ ]", g.Screen);
				g.Run("tap BuyRampage");
				Assert.Contains("StorePanel/Upgrades/RampageCard/Pip1Full: [#]", g.Screen);
				Assert.Contains("StorePanel/Upgrades/RampageCard/BuyRampage/Price: 2000", g.Screen);
				g.Run("tap BuyRampage", "tap BuyRampage");
				Assert.DoesNotContain("BuyRampage", g.Buttons);
				Assert.Contains("StorePanel/Upgrades/RampageCard/Pip3Full: [#]", g.Screen);
				Assert.Contains("StorePanel/StoreCoins: 1000", g.Screen);
				g.Run("tap BuyUfoUpgrade", "tap BuyMultiply");
				Assert.Contains("StorePanel/Upgrades/UfoUpgradeCard/Pip1Full: [#]", g.Screen);
				Assert.True(OnScreen(g, "NotEnoughCoinsPopup"));
			}
		}

		[Fact]
		public void SingleUseItemsShowPriceAndCountOwned() {
			// 6000 coins: one health pack at 5000 and one meter-up at 1000 leave exactly 0; the
			// Price label keeps showing after a purchase while Owned counts up.
			using (Game g = Game.Menu("PlayerData.dat: availableCoins=6000", "PlayerPrefs.txt: i\tstoretab\t1")) {
				g.Run("tap Store", "wait 1");
				Assert.Contains("StorePanel/Upgrades/HeadStartCard/BuyHeadStart/Price: 2000", g.Screen);
				Assert.Contains("StorePanel/Upgrades/MeterUpCard/BuyMeterUp/Price: 1000", g.Screen);
				g.Run("tap BuyHealthPack");
				Assert.Contains("StorePanel/Upgrades/HealthPackCard/BuyHealthPack/Price: 5000", g.Screen);
				Assert.Contains("StorePanel/Upgrades/HealthPackCard/Owned: 1", g.Screen);
				g.Run("tap BuyMeterUp");
				Assert.Contains("StorePanel/Upgrades/MeterUpCard/Owned: 1", g.Screen);
				Assert.Contains("StorePanel/StoreCoins: 0", g.Screen);
			}
		}

		[Fact]
		public void CreaturesShowNameAndWorthOnceBoughtAndFreeOnesComeOwned() {
			// With 250 coins on the creatures tab, Old_Man comes owned with no buy button, and
			// Farmer shows ? until bought. Buying Farmer takes 250 down to 50, then shows its
			// name, its worth text with %0 set to its pointValue, and a white icon.
			using (Game g = Game.Menu("PlayerData.dat: availableCoins=250", "PlayerPrefs.txt: i\tstoretab\t2")) {
				g.Run("tap Store", "wait 1");
				Assert.Contains("StorePanel/Creatures/Old_ManCard/Name: " + Bestiary.oldMan.name, g.Screen);
				Assert.DoesNotContain("BuyOld_Man", g.Buttons);
				Assert.Contains("StorePanel/Creatures/FarmerCard/Name: ?", g.Screen);
				g.Run("tap BuyFarmer");
				Assert.Contains("StorePanel/Creatures/FarmerCard/Name: " + Bestiary.farmer.name, g.Screen);
				Assert.Contains("StorePanel/Creatures/FarmerCard/Worth: " + GRLanguage.GetString(GRLang.langID.POINT_WORTH, "%0", Bestiary.farmer.pointValue.ToString()), g.Screen);
				Assert.Equal(Color.white, GameObject.Find("FarmerCard").transform.Find("Icon").GetComponent<UISprite>().color);
				Assert.DoesNotContain("BuyFarmer", g.Buttons);
				Assert.Contains("StorePanel/StoreCoins: 50", g.Screen);
			}
		}

		[Fact]
		public void CoinPacksShowAndAnUnpaidPurchaseClosesTheWaitScreenWithNoCoins() {
			using (Game g = Game.Menu("PlayerData.dat: availableCoins=100")) {
				g.Run("tap Store", "wait 1", "tap GetCoins");
				// Coin amounts on the pack cards are shown with thousands separators.
				Assert.Contains("StorePanel/CoinPacks/PackGrid/Pack4Card/Coins: 200,000", g.Screen);
				// Sending OnClick straight to the button starts the purchase without running a
				// frame, so the wait screen can be seen before the answer. The 0.2 s wait lets the
				// cancelled answer close it, with the balance still 100.
				GameObject.Find("BuyPack2").SendMessage("OnClick"); // the tap, before its frame: the stand-in answers on the next one
				Assert.True(OnScreen(g, "StorePanel/WaitScreen"));
				g.Run("wait 0.2");
				Assert.False(OnScreen(g, "StorePanel/WaitScreen"));
				Assert.Contains("StorePanel/StoreCoins: 100", g.Screen);
				Assert.Contains("cancelled", g.Log);
			}
		}

		[Fact]
		public void SocialPageRewardGives800CoinsOnce() {
			// On the social tab (storetab 3) one tap opens the page, pays 800 coins and records
			// the use in InventoryKeeper; a later start with fbLike=1 in the inventory file no
			// longer shows the reward card.
			using (Game g = Game.Menu("PlayerPrefs.txt: i\tstoretab\t3")) {
				g.Run("tap Store", "wait 1", "tap LikeForCoins");
				Assert.Contains("OpenURL: http://www.facebook.com/", g.Log);
				Assert.DoesNotContain("LikeForCoins", g.Buttons);
				Assert.Equal(800, StatKeeper.availableCoins.Value);
				Assert.Equal(1, InventoryKeeper.usedFacebookLike);
			}
			using (Game g = Game.Menu("PlayerInventory.dat: fbLike=1", "PlayerPrefs.txt: i\tstoretab\t3")) {
				g.Run("tap Store", "wait 1");
				Assert.False(OnScreen(g, "SocialRewardCard"));
			}
		}

		[Fact]
		public void BadgesCountAffordableItemsOnTheStoreButtonAndEachTab() {
			// With 2000 coins the main store badge equals InventoryKeeper.affordableItems, the
			// upgrades and creatures tabs count 6 and 2, and the ships tab, whose cheapest ship
			// shown costs 10000, has no badge; with no coins the store badge is hidden.
			using (Game g = Game.Menu("PlayerData.dat: availableCoins=2000")) {
				g.Run("wait 0.1");
				Assert.Contains("MainPanel/Store/StoreBadgeCount: " + InventoryKeeper.affordableItems, g.Screen);
				Assert.True(InventoryKeeper.affordableItems > 0);
				g.Run("tap Store", "wait 1");
				Assert.Contains("StorePanel/UpgradesTab/BadgeCount: 6", g.Screen);
				Assert.Contains("StorePanel/CreaturesTab/BadgeCount: 2", g.Screen);
				Assert.False(OnScreen(g, "ShipsTab/BadgeCount"));
			}
			using (Game g = Game.Menu()) {
				g.Run("wait 0.1");
				Assert.False(OnScreen(g, "StoreBadge"));
			}
		}

		[Fact]
		public void StatsShowBestAndLifetimeRowsAndTheBestiaryCountsUnlockedCreatures() {
			// Stat rows pad the label with dots before the value, so the games-played row ends in
			// .7. With one unlock saved, the bestiary must read 5/18 and show 0 for an unlocked
			// creature not yet lifted and - for a locked one.
			using (Game g = Game.Menu("PlayerData.dat: gamesPlayed=7", "PlayerData.dat: availableCoins=42", "Bestiary.dat: Farmer_unlocked=1")) {
				g.Run("tap Stats", "wait 1");
				Assert.Contains("StatsPanel/StatsList/StatsCoins: 42", g.Screen);
				Assert.Contains("StatsPanel/StatsList/StatGrid/a/Text: " + Text("BEST_SINGLE_GAME"), g.Screen);
				Assert.Contains("StatsPanel/StatsList/StatGrid/e/Text: " + Text("LIFETIME"), g.Screen);
				Assert.Contains(g.Screen, s => s.StartsWith("StatsPanel/StatsList/StatGrid/f/Text: " + Text("STAT_NUMBER_GAMES") + "...") && s.EndsWith(".7"));
				g.Run("tap ShowBestiary");
				Assert.Contains("StatsPanel/Bestiary/Unlocked: 5/18", g.Screen);
				Assert.Contains("StatsPanel/Bestiary/Farmer/Name: " + Bestiary.farmer.name, g.Screen);
				Assert.Contains("StatsPanel/Bestiary/Farmer/Count: 0", g.Screen);
				Assert.Contains("StatsPanel/Bestiary/Soldier/Count: -", g.Screen);
			}
		}

		[Fact]
		public void ObjectivesList46AchievementsWithTheirStateAndThePercentComplete() {
			using (Game g = Game.Menu()) {
				g.Run("tap Objectives", "wait 1");
				// Nine drags from y 160 to 560 collect every row the scrolling grid shows at some
				// point; 46 NotEarned markers means each achievement was seen and none is earned,
				// matching a percent complete of 0.
				List<string> seen = g.ScreenDragging("drag 480 160 480 560 0.3", 9);
				Assert.Equal(46, seen.FindAll(s => s.Contains("/NotEarned: [ ]")).Count);
				Assert.Contains(seen, s => s.StartsWith("ObjectivesPanel/Achievements/AchievementGrid/46/Name: "));
				Assert.Contains("ObjectivesPanel/PercentComplete: " + GRLanguage.GetString(GRLang.langID.PERCENT_COMPLETE, "%0", "0"), g.Screen);
			}
		}

		[Fact]
		public void OptionsAreKeptInPrefsAndChangesAreLoggedOnLeaving() {
			using (Game g = Game.Menu()) {
				// Music, volume and quality change as soon as they are set, but no analytics event
				// is logged until OptionsBack is tapped.
				g.Run("tap Options", "wait 1", "tap Music", "tap Sound", "tap Tutorial", "slide TouchSensitivity 0.8",
					"select Quality " + Text("QUALITY_LOW"), "select ButtonPosition " + Text("POSITION_TOP_RIGHT"));
				Assert.Equal(0f, GameObject.Find("MenuMusic").GetComponent<AudioSource>().volume);
				Assert.Equal(QualityType.LOW, Quality.DisplayQuality);
				Assert.DoesNotContain("changeMusic", g.Log);
				g.Run("tap OptionsBack");
				// The values pair with the keys in order: Music 0, Sound 0, Tutorial 1,
				// qualitysetting 2 for LOW, and singleUsePos 4 for top right.
				Assert.Equal(new[] { 0, 0, 1, 2, 4 }, new[] { "Music", "Sound", "Tutorial", "qualitysetting", "singleUsePos" }.Select(k => PlayerPrefs.GetInt(k)));
				Assert.Equal(0.8f, PlayerPrefs.GetFloat("touchSense"), 3);
				// The power-up button event carries the device name and the chosen setting as
				// parameters.
				foreach (string e in new[] { "changeMusic", "changeSound", "changeTutorial", "changeSensitivity", "changePowerupButtons {device=Stand-in device, setting=topRight}" }) { Assert.Contains("Analytics: event " + e, g.Log); }
			}
		}

		[Fact]
		public void LinksOpenTheirAddressesAndExitEndsTheSessionAndQuits() {
			using (Game g = Game.Menu()) {
				// Each link button must log the address it opens; Exit must then log the end of
				// the analytics session and set the player's quit request.
				g.Run("tap MoreGames", "tap Facebook", "tap Twitter");
				Assert.Contains("OpenURL: http://market.android.com/", g.Log);
				Assert.Contains("OpenURL: http://www.facebook.com/", g.Log);
				Assert.Contains("OpenURL: http://twitter.com/", g.Log);
				g.Run("tap Exit");
				Assert.Contains("Analytics: session end", g.Log);
				Assert.True(UnityEngine.Player.quitRequested);
			}
		}

		[Fact]
		public void NewsWithNoAnswerLogsTheErrorAndStaysHidden() {
			using (Game g = Game.Menu()) {
				// The failed request completes in real time, not game time, so each 0.1 s game
				// wait is paired with 50 ms of sleep for up to 200 rounds. Afterwards the news
				// pivot must stay at its hidden height of 400 with no headline.
				for (int i = 0; i < 200 && !g.Log.Contains("WWW Error"); i++) { g.Run("wait 0.1"); Thread.Sleep(50); } // the request takes real time
				Assert.Contains("WWW Error: ", g.Log);
				g.Run("wait 2");
				Assert.Equal(400f, GameObject.Find("NewsPivot").transform.localPosition.y);
				Assert.False(OnScreen(g, "Headline"));
			}
		}

		// The answered news needs a program of its own: the proxy setting is read once per process.
		[Fact]
		public void NewsFromAServerSlidesInAndATapOpensItsLink() {
			// Port 0 lets the system choose a free loopback port, which is then passed to the
			// child process as its http_proxy, so the program's news request reaches this server.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			// Serves one connection: it reads until the blank line that ends the headers and
			// answers a /gamead request with a JSON headline and link, or any other request with
			// an empty body. A SocketException, as when Stop ends a pending accept, is ignored.
			Thread t = new Thread(() => {
				try {
					using (TcpClient c = server.AcceptTcpClient()) {
						NetworkStream s = c.GetStream();
						byte[] buf = new byte[4096];
						StringBuilder req = new StringBuilder();
						while (!req.ToString().Contains("\r\n\r\n")) { int n = s.Read(buf, 0, buf.Length); if (n <= 0) { break; } req.Append(Encoding.ASCII.GetString(buf, 0, n)); }
						string body = req.ToString().Contains("/gamead") ? "{\"news\":\"Cows abducted in record numbers\",\"link\":\"http://news.example/story\"}" : "";
						// Content-Length is the UTF-8 byte count of the body, not its character
						// count.
						byte[] answer = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
						s.Write(answer, 0, answer.Length);
					}
				} catch (SocketException) { }
			});
			t.Start();
			// A data folder of its own keeps the child process's saved files apart from any other
			// start.
			string dir = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try {
				// Starts the host assembly in a separate dotnet process, which feeds it commands
				// through standard input and reads its whole output back.
				ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + typeof(Host.Program).Assembly.Location + "\"") {
					RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
				info.Environment["http_proxy"] = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
				info.Environment["PROGRAM_DATA"] = dir;
				using (Process p = Process.Start(info)) {
					// Forty rounds of a 0.1 s game wait and 100 ms of sleep give the server time
					// to answer. A 2 s wait then lets the headline slide in, screen prints the
					// texts, tap News opens the link and quit ends the program.
					for (int i = 0; i < 40; i++) { p.StandardInput.WriteLine("wait 0.1"); p.StandardInput.Flush(); Thread.Sleep(100); }
					p.StandardInput.Write("wait 2\nscreen\ntap News\nquit\n");
					p.StandardInput.Close();
					string output = p.StandardOutput.ReadToEnd();
					// Closing standard input and reading the output to its end come first; the
					// exit wait is capped at 60 s.
					p.WaitForExit(60000);
					Assert.Contains("MainPanel/NewsPivot/News/Headline: Cows abducted in record numbers", output);
					Assert.Contains("OpenURL: http://news.example/story", output);
				}
			}
			finally { server.Stop(); try { Directory.Delete(dir, true); } catch (IOException) { } }
		}
	}
}
