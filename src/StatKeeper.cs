/*
 * Keeps the player's statistics and achievements as static state behind one Unity object that
 * survives scene loads. Create builds the data file, the achievement table, the standalone
 * counters and the per-stat records, and binds most of them to keys in that file; every other
 * member needs it to have run. During a run, gameplay writes per-game values. CommitGame folds
 * them into bests, all-time totals and the coin balance, tests the achievements and saves, and
 * ResetGameData then zeroes the per-game values for the next run. New completions queue for
 * PopNextCompletedAchievement, and pausing or quitting writes the data file, inventory and
 * bestiary.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatKeeper : MonoBehaviour
{
	/// <summary>
	/// Tracks one statistic three ways: the current game's value, the best single-game value and
	/// the running total, plus a flag for whether the current best has been reported. Only the last
	/// three are stored in the data file, under the stat name prefixed with high_, all_ and sub_,
	/// so renaming a stat loses its saved values.
	/// </summary>
	public class Stat
	{
		public Stat(GRDataFile dataFile, string name, string gameCenterID = "")
		{
			_name = name;
			_gameCenterID = gameCenterID;
			// Built without a data file or key, so the per-game value is never written; the other
			// three share the file and are written by Save or Clear.
			_game = new GRHiddenInt();
			_high = new GRHiddenInt(dataFile, "high_" + name);
			_allTime = new GRHiddenInt(dataFile, "all_" + name);
			_submitted = new GRHiddenInt(dataFile, "sub_" + name);
		}
		
		public string name
		{
			get {return _name;}
		}
		
		/// <summary>
		/// Gameplay sets this during a run; it stays set after Save and is zeroed only by
		/// ResetGameData or Clear.
		/// </summary>
		public int game
		{
			get {return _game.Value;}
			set {_game.Value = value;}
		}
		
		public int high
		{
			get {return _high.Value;}
		}
		
		public int allTime
		{
			get {return _allTime.Value;}
		}
		
		/// <summary>
		/// Reads true when the flag is 1 or when there is no best yet, since a zero best leaves
		/// nothing to report; after Save records a new best the flag drops to 0 and this reads
		/// false until the flag is set to 1 again.
		/// </summary>
		public bool submitted
		{
			get {return (_submitted.Value == 1 || _high.Value == 0);}
		}
		
		/// <summary>
		/// Must run once per game: each call adds game to allTime again, so a second call before
		/// ResetGameData counts the game twice. Example: high 500, allTime 2000, game 700 gives
		/// allTime 2700, high 700 and the flag cleared; with game 500 the best and flag stay,
		/// because the comparison is strict.
		/// </summary>
		public void Save()
		{
			_allTime.Value += _game.Value;
			
			if (_game.Value > _high.Value)
			{
				_high.Value = _game.Value;
				_submitted.Value = 0;
				_submitted.Save();
			}
			
			// High and total are written every time, while the flag is written only when it
			// changed above.
			_high.Save();
			_allTime.Save();
		}
		
		/// <summary>
		/// Touches only the unsaved per-game value; best, total and flag keep their state.
		/// </summary>
		public void ResetGameData()
		{
			_game.Value = 0;
		}
		
		/// <summary>
		/// Zeroes all four values and writes the three stored ones; with the best back at 0,
		/// submitted reads true afterwards.
		/// </summary>
		public void Clear()
		{
			_game.Value = 0;
			_allTime.Value = 0;
			_high.Value = 0;
			_submitted.Value = 0;
			
			_allTime.Save();
			_high.Save();
			_submitted.Save();
		}
		
		public void Submit()
		{
		}
		
		private void OnStatSubmitted(bool success)
		{
			if (success)
			{
				_submitted.Value = 1;
				_submitted.Save();
			}
		}
		
		private string					_name;
		private string					_gameCenterID;
		private GRHiddenInt				_game;
		private GRHiddenInt				_high;
		private GRHiddenInt				_allTime;
		private GRHiddenInt				_submitted;
	}
	
	// Achievements
	public delegate bool achievementFunction();
	/// <summary>
	/// CompleteAchievement and CheckAchievement take array positions, so passing this value selects
	/// the tenth entry of _achievements, built with number 26 and checkPowerToTheAliens, not the
	/// entry built with number 9, which sits at position 3.
	/// </summary>
	public static class ACHID { public const int ACH_USE_POWERUP = 9; }
	
	/// <summary>
	/// One achievement: a stored completed flag and submitted flag keyed by the number passed as
	/// index, a test delegate and two texts. The keys use that number, not the position in
	/// _achievements, so reordering the array keeps saved progress while changing a number leaves
	/// the old flags behind.
	/// </summary>
	public class Achievement
	{
		public Achievement(GRDataFile dataFile, string name, achievementFunction f, string uncompletedDescription, string completedDescription, int index)
		{
			_name = name;
			_completed = new GRHiddenInt(dataFile, "ach_" + index + "_comp");
			_submitted = new GRHiddenInt(dataFile, "ach_" + index + "_sub");
			_index = new GRHiddenInt();
			_index.Value = index;
			_checkAchievement = f;
			_uncompletedDescription = uncompletedDescription;
			_completedDescription = completedDescription;
		}
		
		public string name
		{
			get {return _name;}
		}
		
		public bool completed
		{
			get {return _completed.Value == 1;}
			// A write matching the current state is ignored. Setting true changes memory only and
			// reaches the file when Save runs; setting false also clears the submitted flag and
			// writes it at once, so a later completion counts as unreported again.
			set
			{
				if (completed == value)
					return;
				
				_completed.Value = value ? 1 : 0;
				
				if (!value)
				{
					_submitted.Value = 0;
					_submitted.Save();
				}
			}
		}
		
		/// <summary>
		/// True when already reported or not completed, which leaves SubmitAllAchievements only
		/// completed, unreported entries to act on.
		/// </summary>
		public bool submitted
		{
			get {return (_submitted.Value == 1 || _completed.Value == 0);}
		}
		
		public string description
		{
			get {return completed ? _completedDescription : _uncompletedDescription;}
		}
		
		/// <summary>
		/// Writes only the completed flag; the submitted flag is saved where it changes.
		/// </summary>
		public void Save()
		{
			_completed.Save();
		}
		
		/// <summary>
		/// Returns true only on the call that turns the achievement from incomplete to complete,
		/// which lets callers queue each completion once. A completed entry returns false without
		/// running the delegate, and a delegate result of false leaves completed false through the
		/// setter's no-op path.
		/// </summary>
		public bool CheckAchievement()
		{
			if (completed)
				return false;
			
			completed = _checkAchievement();
			
			return completed;
		}
		
		public void Submit()
		{
		}
		
		private void OnAchievementSubmitted(bool success)
		{
			if (success)
			{
				_submitted.Value = 1;
				_submitted.Save();
			}
		}
		
		private string						_name;
		private string						_uncompletedDescription;
		private string						_completedDescription;
		private GRHiddenInt					_completed;
		private GRHiddenInt					_submitted;
		private GRHiddenInt					_index;
		private achievementFunction			_checkAchievement;
	}
	
	// High Scores
	public static GRHiddenInt		powerupsMissed;
	public static GRHiddenInt		coinsMissed;
	
	/// <summary>
	/// Both are stored in the data file; CommitGame saves gamesPlayed without changing it and adds
	/// the game's coins to availableCoins.
	/// </summary>
	public static GRHiddenInt		gamesPlayed;
	public static GRHiddenInt		availableCoins;
	
	/// <summary>
	/// Cumulative death counts by obstacle kind, stored in the data file and zeroed only by
	/// ClearAll; checkFencedIn and checkQuitPickingThoseUp test the fence and barrel totals.
	/// </summary>
	public static GRHiddenInt		deathsByFence;
	public static GRHiddenInt		deathsByShed;
	public static GRHiddenInt		deathsBySilo;
	public static GRHiddenInt		deathsByBarrel;
	public static GRHiddenInt		deathsByVehicle;
	public static GRHiddenInt		deathsByHouse;
	public static GRHiddenInt		deathsByBarn;
	
	/// <summary>
	/// Kept as 0 or 1 in memory only; CommitGame clears it after the achievement checks, which is
	/// why checkAnimalRights and checkHumanitarian still see this game's value.
	/// </summary>
	private static GRHiddenInt		_speedBoostUsed = new GRHiddenInt();
	
	public static bool				speedBoostUsed
	{
		get {return _speedBoostUsed.Value == 1;}
		set {_speedBoostUsed.Value = value ? 1 : 0;}
	}
	
	/// <summary>
	/// Sums the current-game counts of six human kinds in Bestiary, recomputed on every read.
	/// </summary>
	public static int				peopleCollected_game
	{
		get
		{
			int count = 0;
			count += Bestiary.oldMan.stats.game;
			count += Bestiary.farmer.stats.game;
			count += Bestiary.farmGirl.stats.game;
			count += Bestiary.reporter.stats.game;
			count += Bestiary.fireman.stats.game;
			count += Bestiary.soldier.stats.game;
			
			return count;
		}
	}
	
	public static int				peopleCollected_allTime
	{
		get
		{
			int count = 0;
			count += Bestiary.oldMan.stats.allTime;
			count += Bestiary.farmer.stats.allTime;
			count += Bestiary.farmGirl.stats.allTime;
			count += Bestiary.reporter.stats.allTime;
			count += Bestiary.fireman.stats.allTime;
			count += Bestiary.soldier.stats.allTime;
			
			return count;
		}
	}
	
	/// <summary>
	/// Sums four groups of three animal kinds, twelve current-game counts in all, the same groups
	/// that checkAnimalRights adds up.
	/// </summary>
	public static int				animalsCollected_game
	{
		get
		{
			int SheepCount = 0;
			SheepCount += Bestiary.sheepWhite.stats.game;
			SheepCount += Bestiary.sheepBlack.stats.game;
			SheepCount += Bestiary.sheepGold.stats.game;
			
			int CowCount = 0;
			CowCount += Bestiary.cowWhite.stats.game;
			CowCount += Bestiary.cowBrown.stats.game;
			CowCount += Bestiary.cowPurple.stats.game;
			
			int sheepDogCount = 0;
			sheepDogCount += Bestiary.sheepDogBrown.stats.game;
			sheepDogCount += Bestiary.sheepDogLight.stats.game;
			sheepDogCount += Bestiary.sheepDogWhite.stats.game;
			
			int PigCount = 0;
			PigCount += Bestiary.pigPink.stats.game;
			PigCount += Bestiary.pigGrey.stats.game;
			PigCount += Bestiary.pigGreen.stats.game;
			
			return SheepCount + CowCount + sheepDogCount + PigCount;
			
		}
	}
	
	/// <summary>
	/// Same twelve kinds as animalsCollected_game, summed from allTime; checkVeterinarian computes
	/// this same sum against a 10000 threshold.
	/// </summary>
	public static int				animalsCollected_allTime
	{
		get
		{
			int SheepCount = 0;
			SheepCount += Bestiary.sheepWhite.stats.allTime;
			SheepCount += Bestiary.sheepBlack.stats.allTime;
			SheepCount += Bestiary.sheepGold.stats.allTime;
			
			int CowCount = 0;
			CowCount += Bestiary.cowWhite.stats.allTime;
			CowCount += Bestiary.cowBrown.stats.allTime;
			CowCount += Bestiary.cowPurple.stats.allTime;
			
			int sheepDogCount = 0;
			sheepDogCount += Bestiary.sheepDogBrown.stats.allTime;
			sheepDogCount += Bestiary.sheepDogLight.stats.allTime;
			sheepDogCount += Bestiary.sheepDogWhite.stats.allTime;
			
			int PigCount = 0;
			PigCount += Bestiary.pigPink.stats.allTime;
			PigCount += Bestiary.pigGrey.stats.allTime;
			PigCount += Bestiary.pigGreen.stats.allTime;
			return SheepCount + CowCount + sheepDogCount + PigCount;
		}
	}
	
	/// <summary>
	/// Each stat is stored under its own name; CommitGame, ResetGameData and ClearAll each list all
	/// eighteen by hand, so a new stat must be added to Create and to all three.
	/// </summary>
	public static Stat				score;
	public static Stat				distance;
	public static Stat				coins;
	public static Stat				obstaclesDestroyed;
	public static Stat				fencesDestroyed;
	public static Stat				shedsDestroyed;
	public static Stat				silosDestroyed;
	public static Stat				barrelsDestroyed;
	public static Stat				vehiclesDestroyed;
	public static Stat				housesDestroyed;
	public static Stat				barnsDestroyed;
	public static Stat				tanksDestroyed;
	public static Stat				deathFlight;
	public static Stat				deathBounces;
	public static Stat				powerupsCollected;
	public static Stat				obstaclesDestroyedRampage;
	public static Stat				vehiclesDestroyedRampage;
	public static Stat				coinsCollectedMagnet;
	
	/// <summary>
	/// Store for every persisted value above and for the achievement flags; SaveFile writes it and
	/// ClearAll empties it.
	/// </summary>
	private static GRDataFile		dataFile;
	private static Achievement[]	_achievements;
	/// <summary>
	/// Completions not yet handed out, filled by the check methods and CompleteAchievement and
	/// drained newest first; 5 is only the starting capacity.
	/// </summary>
	private static List<Achievement>	recentlyCompletedAchievements = new List<Achievement>(5);
	
	/// <summary>
	/// Set once by Create and never reset, so creation happens at most once per process.
	/// </summary>
	private static bool	created = false;

	/// <summary>
	/// Every static field it fills starts null, so this must run before any other member is used; a
	/// second call returns at once.
	/// </summary>
	public static void Create()
	{
		if (created)
			return;
		
		GameObject go = new GameObject("StatKeeper");
		go.AddComponent<StatKeeper>();
		// Keeps the object across scene loads so its pause and quit callbacks go on running.
		DontDestroyOnLoad(go);
		
		created = true;
		
		// Has to exist before SetupAchievements and the stored values below, which all take it as
		// their store.
		dataFile = new GRDataFile("PlayerData");
		
		// The test delegates read stats only when invoked, so building achievements before the
		// stats below works as long as no check runs inside Create.
		SetupAchievements();
		
		powerupsMissed = new GRHiddenInt();
		coinsMissed = new GRHiddenInt();
		
		gamesPlayed = new GRHiddenInt(dataFile, "gamesPlayed");
		availableCoins = new GRHiddenInt(dataFile, "availableCoins");
		deathsByFence = new GRHiddenInt(dataFile, "deathsByFence");
		deathsByShed = new GRHiddenInt(dataFile, "deathsByShed");
		deathsBySilo = new GRHiddenInt(dataFile, "deathsBySilo");
		deathsByBarrel = new GRHiddenInt(dataFile, "deathsByBarrel");
		deathsByVehicle = new GRHiddenInt(dataFile, "deathsByVehicle");
		deathsByHouse = new GRHiddenInt(dataFile, "deathsByHouse");
		deathsByBarn = new GRHiddenInt(dataFile, "deathsByBarn");
		
		score = new Stat(dataFile, "score", "probethehumans.highscore");
		distance = new Stat(dataFile, "distance", "probethehumans.distance");
		coins = new Stat(dataFile, "coins");
		obstaclesDestroyed = new Stat(dataFile, "obstaclesDestroyed");
		fencesDestroyed = new Stat(dataFile, "fencesDestroyed");
		shedsDestroyed = new Stat(dataFile, "shedsDestroyed");
		silosDestroyed = new Stat(dataFile, "silosDestroyed");
		barrelsDestroyed = new Stat(dataFile, "barrelsDestroyed");
		vehiclesDestroyed = new Stat(dataFile, "vehiclesDestroyed");
		housesDestroyed = new Stat(dataFile, "housesDestroyed");
		barnsDestroyed = new Stat(dataFile, "barnsDestroyed");
		tanksDestroyed = new Stat(dataFile, "tanksDestroyed");
		deathFlight = new Stat(dataFile, "deathFlight");
		deathBounces = new Stat(dataFile, "deathBounces");
		powerupsCollected = new Stat(dataFile, "powerupsCollected");
		obstaclesDestroyedRampage = new Stat(dataFile, "obstaclesDestroyedRampage");
		vehiclesDestroyedRampage = new Stat(dataFile, "vehiclesDestroyedRampage");
		coinsCollectedMagnet = new Stat(dataFile, "coinsCollectedMagnet");
		
		InventoryKeeper.Create();
	}
	
	/// <summary>
	/// Run once at the end of a game and before ResetGameData: it reads the per-game values, and
	/// repeating it adds them into the totals again.
	/// </summary>
	public static void CommitGame(bool saveFile = true)
	{
		// Example: 3000 available and 250 coins this game gives 3250, saved just below.
		availableCoins.Value += coins.game;
		
		gamesPlayed.Save();
		availableCoins.Save();
		deathsByFence.Save();
		deathsByShed.Save();
		deathsBySilo.Save();
		deathsByBarrel.Save();
		deathsByVehicle.Save();
		deathsByHouse.Save();
		deathsByBarn.Save();
		score.Save();
		distance.Save();
		coins.Save();
		obstaclesDestroyed.Save();
		fencesDestroyed.Save();
		shedsDestroyed.Save();
		silosDestroyed.Save();
		barrelsDestroyed.Save();
		vehiclesDestroyed.Save();
		housesDestroyed.Save();
		barnsDestroyed.Save();
		tanksDestroyed.Save();
		deathFlight.Save();
		deathBounces.Save();
		powerupsCollected.Save();
		obstaclesDestroyedRampage.Save();
		vehiclesDestroyedRampage.Save();
		coinsCollectedMagnet.Save();
		
		Bestiary.CommitGame();
		// checked once the all-time totals hold this game
		CheckAllAchievements();
		// Runs after the checks so completions from this commit are written, along with any set
		// true earlier in the game through CompleteAchievement.
		SaveAchievements();
		// Cleared only after the checks, since two of them require that no speed boost was used in
		// the game.
		speedBoostUsed = false;
		
		// For now, have CommitGame call SaveFile automatically
		if (saveFile)
			SaveGameFile();
	}
	
	/// <summary>
	/// Writes this class's data file, then the bestiary and inventory stores; with saveFile false,
	/// CommitGame leaves this call to its caller.
	/// </summary>
	public static void SaveGameFile()
	{
		SaveFile();
		Bestiary.Save();
		InventoryKeeper.SaveFile();
	}

	/// <summary>
	/// Does nothing unless the local user of Unity's Social API is authenticated; otherwise it
	/// visits the achievements and the score and distance stats, calling Submit only where
	/// submitted reads false.
	/// </summary>
	public static void SubmitData()
	{
		if (!Social.localUser.authenticated)
			return;
		
		SubmitAllAchievements();
		
		if (!score.submitted)
			score.Submit();
		
		if (!distance.submitted)
			distance.Submit();
	}
	
	/// <summary>
	/// Returns the live array, not a copy, so changes by the caller affect the stored achievements.
	/// </summary>
	public static Achievement[] GetAchievements()
	{
		return _achievements;
	}
	
	/// <summary>
	/// Index is a position in _achievements, not the number given to the Achievement, and an
	/// out-of-range position throws. The test delegate is skipped, and an entry already completed
	/// is neither set nor queued again.
	/// </summary>
	public static void CompleteAchievement(int index)
	{
		Achievement achievement = _achievements[index];
		if (achievement.completed)
			return;
		
		achievement.completed = true;
		
		recentlyCompletedAchievements.Add(achievement);
	}
	
	/// <summary>
	/// Position-based like CompleteAchievement, but completion depends on the delegate; the entry
	/// joins the queue only on the call that completes it.
	/// </summary>
	public static void CheckAchievement(int index)
	{
		Achievement achievement = _achievements[index];
		if (achievement.completed)
			return;
		
		if (achievement.CheckAchievement())
			recentlyCompletedAchievements.Add(achievement);
	}
	
	/// <summary>
	/// Runs every incomplete test against current values; the per-game tests need the game values
	/// still set, so this belongs before ResetGameData, as CommitGame orders it.
	/// </summary>
	public static void CheckAllAchievements()
	{
		for (int i = 0; i < _achievements.Length; ++i)
		{
			Achievement achievement = _achievements[i];
			if (achievement.completed)
				continue;
			
			if (achievement.CheckAchievement())
				recentlyCompletedAchievements.Add(achievement);
		}
	}
	
	/// <summary>
	/// Incomplete entries read as submitted and are passed over, so only completed, unreported ones
	/// reach Submit.
	/// </summary>
	public static void SubmitAllAchievements()
	{
		for (int i = 0; i < _achievements.Length; ++i)
		{
			Achievement achievement = _achievements[i];
			if (achievement.submitted)
				continue;
			
			achievement.Submit();
		}
	}
	
	/// <summary>
	/// Takes from the end of the list, so several completions come out in reverse order; null means
	/// the queue is empty.
	/// </summary>
	public static Achievement PopNextCompletedAchievement()
	{
		if (recentlyCompletedAchievements.Count == 0)
			return null;
		
		Achievement achievement = recentlyCompletedAchievements[recentlyCompletedAchievements.Count - 1];
		recentlyCompletedAchievements.RemoveAt(recentlyCompletedAchievements.Count - 1);
		
		return achievement;
	}

	/// <summary>
	/// Zeroes per-game values only: bests, totals, death counts, availableCoins, gamesPlayed and
	/// speedBoostUsed are left alone.
	/// </summary>
	public static void ResetGameData()
	{
		powerupsMissed.Value = 0;
		coinsMissed.Value = 0;
		
		score.ResetGameData();
		distance.ResetGameData();
		coins.ResetGameData();
		obstaclesDestroyed.ResetGameData();
		fencesDestroyed.ResetGameData();
		shedsDestroyed.ResetGameData();
		silosDestroyed.ResetGameData();
		barrelsDestroyed.ResetGameData();
		vehiclesDestroyed.ResetGameData();
		housesDestroyed.ResetGameData();
		barnsDestroyed.ResetGameData();
		tanksDestroyed.ResetGameData();
		deathFlight.ResetGameData();
		deathBounces.ResetGameData();
		powerupsCollected.ResetGameData();
		obstaclesDestroyedRampage.ResetGameData();
		vehiclesDestroyedRampage.ResetGameData();
		coinsCollectedMagnet.ResetGameData();
		
		Bestiary.ResetGameData();
	}
	
	/// <summary>
	/// Writes only this class's data file, not the bestiary or inventory stores.
	/// </summary>
	public static void SaveFile()
	{
		dataFile.Save();
	}
	
	/// <summary>
	/// Unity calls this with true on pause and false on resume; only pausing saves. Nothing is
	/// committed, so an unfinished game's per-game values are not added to any total.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SaveFile();
			InventoryKeeper.SaveFile();
			Bestiary.Save();
		}
	}
	
	/// <summary>
	/// Same three writes as on pause, in the same order, again without committing the current game.
	/// </summary>
	void OnApplicationQuit()
	{
		SaveFile();
		InventoryKeeper.SaveFile();
		Bestiary.Save();
	}
	
	/// <summary>
	/// Zeroes every stored counter and stat and marks each achievement incomplete, which through
	/// the completed setter also clears its submitted flag. powerupsMissed, coinsMissed,
	/// speedBoostUsed, the completion queue and the bestiary and inventory stores are left as they
	/// were.
	/// </summary>
	public static void ClearAll()
	{
		gamesPlayed.Value = 0;
		gamesPlayed.Save();
		
		availableCoins.Value = 0;
		availableCoins.Save();
		
		deathsByFence.Value = 0;
		deathsByFence.Save();
		
		deathsByShed.Value = 0;
		deathsByShed.Save();
		
		deathsBySilo.Value = 0;
		deathsBySilo.Save();
		
		deathsByBarrel.Value = 0;
		deathsByBarrel.Save();
		
		deathsByVehicle.Value = 0;
		deathsByVehicle.Save();
		
		deathsByHouse.Value = 0;
		deathsByHouse.Save();
		
		deathsByBarn.Value = 0;
		deathsByBarn.Save();
		
		score.Clear();
		distance.Clear();
		coins.Clear();
		obstaclesDestroyed.Clear();
		fencesDestroyed.Clear();
		shedsDestroyed.Clear();
		silosDestroyed.Clear();
		barrelsDestroyed.Clear();
		vehiclesDestroyed.Clear();
		housesDestroyed.Clear();
		barnsDestroyed.Clear();
		tanksDestroyed.Clear();
		deathFlight.Clear();
		deathBounces.Clear();
		powerupsCollected.Clear();
		obstaclesDestroyedRampage.Clear();
		vehiclesDestroyedRampage.Clear();
		coinsCollectedMagnet.Clear();
		
		foreach (Achievement a in _achievements)
		{
			a.completed = false;
			a.Save();
		}
		
		dataFile.DeleteAll();
	}
	
	/// <summary>
	/// Writes each completed flag; CommitGame calls this after the checks.
	/// </summary>
	static void SaveAchievements ()
	{
		foreach (Achievement a in _achievements)
		{
			a.Save();
		}
	}
	
	/// <summary>
	/// Overwrites the balance with 1000000 rather than adding, and does not save it; the value
	/// reaches storage at the next availableCoins.Save, such as the one in CommitGame.
	/// </summary>
	public static void ImmaBoss()
	{
		availableCoins.Value = 1000000;
	}
	
	/// <summary>
	/// Fixes the array order used by the position-based methods; the last argument of each entry is
	/// the number that keys its saved flags and matches the language ids of its texts. Titles and
	/// descriptions are fetched from GRLanguage once here and kept as strings.
	/// </summary>
	static void SetupAchievements()
	{
		_achievements = new Achievement[]
			{
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_16), checkHelloWorld, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_16), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_16), 16),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_12), checkRoswell, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_12), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_12), 12),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_31), checkItsATrap, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_31), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_31), 31),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_9), checkClockBlock, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_9), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_9), 9),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_1), checkGeriatrics, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_1), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_1), 1),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_13), checkEnvironmentalist, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_13), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_13), 13),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_17), checkWelcomeToEarf, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_17), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_17), 17),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_21), checkASpaceOdyssey, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_21), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_21), 21),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_25), checkMagneto, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_25), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_25), 25),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_26), checkPowerToTheAliens, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_26), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_26), 26),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_28), checkGottaCatchEmAll, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_28), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_28), 28),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_4), checkShepherd, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_4), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_4), 4),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_40), checkFencedIn, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_40), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_40), 40),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_41), checkQuitPickingThoseUp, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_41), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_41), 41),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_11), checkMagpie, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_11), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_11), 11),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_14), checkAnimalRights, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_14), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_14), 14),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_15), checkHumanitarian, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_15), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_15), 15),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_18), checkSpaceJam, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_18), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_18), 18),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_23), checkPowerwhat, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_23), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_23), 23),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_24), checkDependenceDay, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_24), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_24), 24),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_27), checkArea51, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_27), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_27), 27),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_29), checkPunyHumans, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_29), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_29), 29),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_30), checkSkippingStone, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_30), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_30), 30),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_35), checkDogWhisperer, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_35), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_35), 35),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_37), checkMakinBacon, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_37), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_37), 37),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_38), checkSwineFlu, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_38), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_38), 38),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_42), checkRoute66, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_42), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_42), 42),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_6), checkArgonaut, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_6), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_6), 6),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_19), checkStarshipEnterprobe, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_19), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_19), 19),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_2), checkEmergencyReponse, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_2), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_2), 2),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_33), checkToTheMAX, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_33), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_33), 33),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_34), checkCloseEncounters, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_34), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_34), 34),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_43), checkTheDayTheEarthKeptSpinning, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_43), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_43), 43),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_45), checkVeterinarian, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_45), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_45), 45),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_5), checkRecruitingOfficer, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_5), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_5), 5),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_7), checkCowhand, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_7), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_7), 7),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_8), checkBreakingNews, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_8), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_8), 8),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_46), checkSacrilege, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_46), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_46), 46),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_39), checkPanzerfaust, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_39), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_39), 39),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_3), checkLadysMan, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_3), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_3), 3),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_10), checkTreasurePlanet, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_10), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_10), 10),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_20), checkTheTruthIsOutThere, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_20), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_20), 20),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_36), checkIntergalacticBeamTeam, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_36), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_36), 36),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_44), checkWorldClassProber, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_44), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_44), 44),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_22), checkWhosProbingWho, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_22), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_22), 22),
			new Achievement(dataFile, GRLanguage.GetString(GRLang.langID.ACHIEVE_TITLE_32), checkTheKesselRun, GRLanguage.GetString(GRLang.langID.ACHIEVE_PRE_DESC_32), GRLanguage.GetString(GRLang.langID.ACHIEVE_EARNED_DESC_32), 32)
			};
	}
	
	/// <summary>
	/// Reads stats.game like most tests here, so the 30 old men must come within a single run.
	/// </summary>
	static bool checkGeriatrics()
	{
		if (Bestiary.oldMan.stats.game >= 30)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Inclusive threshold: 20 farm girls this game pass, 19 fail.
	/// </summary>
	static bool checkLadysMan()
	{
		if (Bestiary.farmGirl.stats.game >= 20)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// 20 firemen in one game, inclusive.
	/// </summary>
	static bool checkEmergencyReponse()
	{
		if (Bestiary.fireman.stats.game >= 20)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Five reporters in one game suffice.
	/// </summary>
	static bool checkBreakingNews()
	{
		if (Bestiary.reporter.stats.game >= 5)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Five soldiers in one game suffice.
	/// </summary>
	static bool checkRecruitingOfficer()
	{
		if (Bestiary.soldier.stats.game >= 5)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Adds the three sheep kinds; example: 40 white, 30 black and 5 gold make 75 and pass.
	/// </summary>
	static bool checkShepherd()
	{
		int SheepCount = Bestiary.sheepWhite.stats.game + Bestiary.sheepBlack.stats.game + Bestiary.sheepGold.stats.game;

		if (SheepCount >= 75)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// One gold sheep this game is enough.
	/// </summary>
	static bool checkArgonaut()
	{
		if (Bestiary.sheepGold.stats.game >= 1)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// All three cow kinds count toward the 50.
	/// </summary>
	static bool checkCowhand()
	{
		int cowCount = Bestiary.cowWhite.stats.game + Bestiary.cowBrown.stats.game + Bestiary.cowPurple.stats.game;
		
		if (cowCount >= 50)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// One purple cow this game is enough.
	/// </summary>
	static bool checkSacrilege()
	{
		if (Bestiary.cowPurple.stats.game >= 1)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// The three sheepdog kinds together must reach 20.
	/// </summary>
	static bool checkDogWhisperer()
	{
		
		int sheepDogCount = Bestiary.sheepDogBrown.stats.game + Bestiary.sheepDogLight.stats.game + Bestiary.sheepDogWhite.stats.game;
		
		if (sheepDogCount >= 20)
			return true;
		else
			return false;
		
	}
	
	/// <summary>
	/// One green pig this game is enough.
	/// </summary>
	static bool checkSwineFlu()
	{
		if (Bestiary.pigGreen.stats.game >= 1)
			return true;
		else
			return false;
		
	}
	
	/// <summary>
	/// Green pigs count here too, so they advance both this total and checkSwineFlu.
	/// </summary>
	static bool checkMakinBacon()
	{
		
		int pigCount = Bestiary.pigPink.stats.game + Bestiary.pigGrey.stats.game + Bestiary.pigGreen.stats.game;
		
		if (pigCount >= 40)
			return true;
		else
			return false;
		
	}
	
	static bool checkClockBlock()
	{
		return false;
	}
	
	/// <summary>
	/// Strictly more than 1000: exactly 1000 coins fail, 1001 pass.
	/// </summary>
	static bool checkTreasurePlanet()
	{
		if (coins.game > 1000)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Needs more than 500 distance with coinsMissed still 0, which relies on ResetGameData having
	/// zeroed it before the game.
	/// </summary>
	static bool checkMagpie()
	{
		if (distance.game > 500 && coinsMissed.Value == 0)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Passes for a game ending with distance from 1 to 199; a zero distance is excluded, so an
	/// empty game does not count.
	/// </summary>
	static bool checkRoswell()
	{	
		if (distance.game > 0 && distance.game < 200)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Four vehicles destroyed in rampage during one game.
	/// </summary>
	static bool checkEnvironmentalist()
	{
		if (vehiclesDestroyedRampage.game >= 4)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Requires at least 1000 distance, none of the twelve animal kinds collected and no speed
	/// boost; example: distance 1200 with one white sheep fails.
	/// </summary>
	static bool checkAnimalRights()
	{
		
		int sheepCount = Bestiary.sheepWhite.stats.game + Bestiary.sheepBlack.stats.game + Bestiary.sheepGold.stats.game;
		int cowCount = Bestiary.cowWhite.stats.game + Bestiary.cowBrown.stats.game + Bestiary.cowPurple.stats.game;
		int sheepDogCount = Bestiary.sheepDogBrown.stats.game + Bestiary.sheepDogLight.stats.game + Bestiary.sheepDogWhite.stats.game;
		int pigCount = Bestiary.pigPink.stats.game + Bestiary.pigGrey.stats.game + Bestiary.pigGreen.stats.game;
		
		if (distance.game >= 1000 && (sheepCount + cowCount + sheepDogCount + pigCount == 0) && !speedBoostUsed)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Only old men and farmers are counted, so collecting other humans does not block this one.
	/// </summary>
	static bool checkHumanitarian()
	{
		int humanCount = Bestiary.oldMan.stats.game + Bestiary.farmer.stats.game;
		
		if (distance.game >= 1000 && humanCount == 0 && !speedBoostUsed)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// The score tests below rise through 10, 10000, 20000, 40000 and 60000, each inclusive.
	/// </summary>
	static bool checkHelloWorld()
	{
		if (score.game >= 10)
			return true;
		else
			return false;
	}
	
	static bool checkWelcomeToEarf()
	{
		if (score.game >= 10000)
			return true;
		else
			return false;
	}
	
	static bool checkSpaceJam()
	{
		if (score.game >= 20000)
			return true;
		else
			return false;
	}
	
	static bool checkStarshipEnterprobe()
	{
		if (score.game >= 40000)
			return true;
		else
			return false;
	}
	
	static bool checkTheTruthIsOutThere()
	{
		if (score.game >= 60000)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Distance of 2001 or more; 2000 fails.
	/// </summary>
	static bool checkASpaceOdyssey()
	{
		if (distance.game >= 2001)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Strictly greater than 145201, so that exact score fails.
	/// </summary>
	static bool checkWhosProbingWho()
	{
		if (score.game > 145201)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Reads the unsaved powerupsMissed counter, so all three misses must happen within one game.
	/// </summary>
	static bool checkPowerwhat()
	{
		if (powerupsMissed.Value >= 3)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// 15 obstacles destroyed in rampage during one game.
	/// </summary>
	static bool checkDependenceDay()
	{
		if (obstaclesDestroyedRampage.game >= 15)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// 200 coins collected by magnet during one game.
	/// </summary>
	static bool checkMagneto()
	{
		if (coinsCollectedMagnet.game >= 200)
			return true;
		else
			return false;
	}
	
	static bool checkPowerToTheAliens()
	{
		return false;
	}
	
	/// <summary>
	/// Passes only when the six human counts add to exactly 51; 50 and 52 both fail.
	/// </summary>
	static bool checkArea51()
	{
		int humanCount = Bestiary.oldMan.stats.game + Bestiary.farmer.stats.game + Bestiary.farmGirl.stats.game + Bestiary.reporter.stats.game + Bestiary.fireman.stats.game + Bestiary.soldier.stats.game;
		
		if (humanCount == 51)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Uses Bestiary missed counts rather than collected ones: 500 distance with none of the twelve
	/// animal kinds missed.
	/// </summary>
	static bool checkGottaCatchEmAll()
	{
		
		int sheepCountMissed = Bestiary.sheepWhite.missed + Bestiary.sheepBlack.missed + Bestiary.sheepGold.missed;
		int cowCountMissed = Bestiary.cowWhite.missed + Bestiary.cowBrown.missed + Bestiary.cowPurple.missed;
		int sheepDogCountMissed = Bestiary.sheepDogBrown.missed + Bestiary.sheepDogLight.missed + Bestiary.sheepDogWhite.missed;
		int pigCountMissed = Bestiary.pigPink.missed + Bestiary.pigGrey.missed + Bestiary.pigGreen.missed;
		
		if (distance.game >= 500 && (sheepCountMissed + cowCountMissed + sheepDogCountMissed + pigCountMissed) == 0)
			return true;
		else
			return false;
		
	}
	
	/// <summary>
	/// Same rule as checkGottaCatchEmAll for the six human kinds.
	/// </summary>
	static bool checkPunyHumans()
	{
		
		int humanCountMissed = Bestiary.oldMan.missed + Bestiary.farmer.missed + Bestiary.farmGirl.missed + Bestiary.reporter.missed + Bestiary.fireman.missed + Bestiary.soldier.missed;
		
		if (distance.game >= 500 && humanCountMissed == 0)
			return true;
		else
			return false;
		
	}
	
	/// <summary>
	/// Three death bounces in one game.
	/// </summary>
	static bool checkSkippingStone()
	{
		if (deathBounces.game >= 3)
			return true;
		else
			return false;
	}
	
	static bool checkItsATrap()
	{
		return false;
	}
	
	/// <summary>
	/// 7000 distance in one game.
	/// </summary>
	static bool checkTheKesselRun()
	{
		if (distance.game >= 7000)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Three tanks destroyed in one game.
	/// </summary>
	static bool checkPanzerfaust()
	{
		if (tanksDestroyed.game >= 3)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Depends on inventory rather than play, so it can complete on any check once two UFOs are
	/// owned.
	/// </summary>
	static bool checkCloseEncounters()
	{
		if (InventoryKeeper.totalPurchasedUfos() >= 2)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Same inventory count as checkCloseEncounters with a threshold of four.
	/// </summary>
	static bool checkIntergalacticBeamTeam()
	{
		if (InventoryKeeper.totalPurchasedUfos() >= 4)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// All four upgrade tracks must report maxedOut at once.
	/// </summary>
	static bool checkToTheMAX()
	{
		if (InventoryKeeper.powerupRampage.maxedOut && InventoryKeeper.powerupMultiply.maxedOut && InventoryKeeper.powerupMagnet.maxedOut && InventoryKeeper.ufoUpgrades.maxedOut)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Cumulative: deathsByFence is kept across games and untouched by ResetGameData, so the 20
	/// deaths may span many games.
	/// </summary>
	static bool checkFencedIn()
	{
		if (deathsByFence.Value >= 20)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Cumulative like checkFencedIn, using barrel deaths.
	/// </summary>
	static bool checkQuitPickingThoseUp()
	{
		if (deathsByBarrel.Value >= 20)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Needs gamesPlayed at 66 or more; this class saves and clears that counter but never
	/// increments it.
	/// </summary>
	static bool checkRoute66()
	{
		if (gamesPlayed.Value >= 66)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Reads the all-time total, which includes the current game once CommitGame's distance.Save
	/// has run; example: 249500 before plus 600 this game gives 250100 and passes.
	/// </summary>
	static bool checkTheDayTheEarthKeptSpinning()
	{
		if (distance.allTime >= 250000)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// All-time human total across the six kinds must reach 10000.
	/// </summary>
	static bool checkWorldClassProber()
	{
		int humanCount = Bestiary.oldMan.stats.allTime + Bestiary.farmer.stats.allTime + Bestiary.farmGirl.stats.allTime + Bestiary.reporter.stats.allTime + Bestiary.fireman.stats.allTime + Bestiary.soldier.stats.allTime;
		
		if (humanCount >= 10000)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Same twelve-kind all-time sum as animalsCollected_allTime, tested against 10000.
	/// </summary>
	static bool checkVeterinarian()
	{
		
		int sheepCountAllTime = Bestiary.sheepWhite.stats.allTime + Bestiary.sheepBlack.stats.allTime + Bestiary.sheepGold.stats.allTime;
		int cowCountAllTime = Bestiary.cowWhite.stats.allTime + Bestiary.cowBrown.stats.allTime + Bestiary.cowPurple.stats.allTime;
		int sheepDogCountAllTime = Bestiary.sheepDogBrown.stats.allTime + Bestiary.sheepDogLight.stats.allTime + Bestiary.sheepDogWhite.stats.allTime;
		int pigCountAllTime = Bestiary.pigPink.stats.allTime + Bestiary.pigGrey.stats.allTime + Bestiary.pigGreen.stats.allTime;
		
		if ((sheepCountAllTime + cowCountAllTime + sheepDogCountAllTime + pigCountAllTime) >= 10000)
			return true;
		else
			return false;
	}
}
