/*
 * Keeps the catalogue of collectable creatures. Each BeastData pairs values saved in the shared
 * "Bestiary" data file (its collection stats and unlock flag) with fixed settings and per-game
 * counters held only in memory. Create must run before anything reads _beasts; it builds every
 * entry and indexes it by key. During play Spawn and Collect update counters, CommitGame and Save
 * write them out, and ResetGameData clears the per-game part.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bestiary : MonoBehaviour
{	
	/// <summary>
	/// One creature's catalogue entry. Only _collectionStats and _unlocked are bound to the data
	/// file; the other counters start fresh on every run.
	/// </summary>
	public class BeastData
	{
		private StatKeeper.Stat _collectionStats;
		private GRHiddenInt _unlocked;
		private string _name;
		private GRHiddenInt _distance;
		private GRHiddenInt _cost;
		private GRHiddenInt _pointValue;
		private GRHiddenInt _spawnCount;
		private GRHiddenInt _missed;
		private GRLang.langID _description;
		
		public BeastData( GRDataFile dataFile, string name, GRLang.langID description, string filename, int distance, int cost, int pointValue )
		{
			_name = name;
			
			// filename is the creature key, so the saved entries are named from it plus a suffix,
			// such as "Farmer_stats" and "Farmer_unlocked".
			_collectionStats = new StatKeeper.Stat( dataFile, filename + "_stats", string.Empty );

			_unlocked = new GRHiddenInt( dataFile, filename + "_unlocked" );
			
			_distance = new GRHiddenInt();
			_distance.Value = distance;
				
			_cost = new GRHiddenInt();
			_cost.Value = cost;
			
			_pointValue = new GRHiddenInt();
			_pointValue.Value = pointValue;
			
			_spawnCount = new GRHiddenInt();
			_missed = new GRHiddenInt();
			
			_description = description;
			
			// Creatures that cost zero coins are forced to unlocked at load, even after a Clear,
			// so they never need buying.
			if ( _cost.Value == 0 && _unlocked.Value != 1 )
			{
				_unlocked.Value = 1;
			}
		}

		public string name
		{
			get
			{
				return _name;
			}
		}

		public GRLang.langID description
		{
			get
			{
				return _description;
			}
		}

		public bool unlocked
		{
			get
			{
				// Only the stored value 1 counts as unlocked; 0 or any other value is locked.
				return ( _unlocked.Value == 1 ) ? true : false;
			}
		}
		
		public bool captured
		{
			get
			{
				// Captured means unlocked and collected at least once, in an earlier game or this
				// one. Free creatures count as captured as soon as they are unlocked.
				return _unlocked.Value == 1 && ( _collectionStats.allTime != 0 || _collectionStats.game != 0 || _cost.Value == 0 );
			}
		}
		
		public StatKeeper.Stat stats
		{
			get
			{
				return _collectionStats;
			}
		}
		
		public int distance
		{
			get
			{
				return _distance.Value;
			}
		}

		public int cost
		{
			get
			{
				return _cost.Value;
			}
		}

		public int pointValue
		{
			get
			{
				return _pointValue.Value;
			}
		}

		public int spawnCount
		{
			get
			{
				return _spawnCount.Value;
			}
		}

		public int missed
		{
			get
			{
				return _missed.Value;
			}
		}
		
		public void Spawn()
		{
			_spawnCount.Value++;
		}
		
		/// <summary>
		/// A collect by the UFO counts toward this game's stats; any other collect counts as
		/// missed.
		/// </summary>
		public void Collect( bool ufo )
		{
			if ( ufo )
			{
				_collectionStats.game++;
			}
			else
			{
				_missed.Value++;
			}
		}
		
		/// <summary>
		/// spawnCount and missed are not saved; they last only for the current game.
		/// </summary>
		public void Save()
		{
			_collectionStats.Save();
			_unlocked.Save();
		}
		
		public void ResetGameData()
		{
			_collectionStats.ResetGameData();
			_spawnCount.Value = 0;
			_missed.Value = 0;
		}
		
		/// <summary>
		/// Free creatures keep their unlock after a wipe. Paid ones are locked and saved at once.
		/// </summary>
		public void Clear()
		{
			_collectionStats.Clear();
			if ( cost != 0 )
			{
				_unlocked.Value = 0;
				_unlocked.Save();
			}
		}
		
		public bool Purchase()
		{
			// Fails when the player is short of coins or already owns the creature, so a creature
			// is never paid for twice. For example, 5000 coins and the Farmer at 200 leaves 4800,
			// which is saved before the unlock flag.
			if (StatKeeper.availableCoins.Value < _cost.Value || unlocked)
			{
				return false;
			}

			StatKeeper.availableCoins.Value -= _cost.Value;
			StatKeeper.availableCoins.Save();


			_unlocked.Value = 1;
			_unlocked.Save();
			return true;
		}

		public void Unlock()
		{
			// Besides unlocking, this adds one game collection so that captured becomes true for
			// paid creatures, then saves both.
			_unlocked.Value = 1;
			_unlocked.Save();
			_collectionStats.game++;
			_collectionStats.Save();
		}
	}
	
	
	/// <summary>
	/// Counts creatures bought with coins; free starters are unlocked but are left out by the cost
	/// check.
	/// </summary>
	public static int PurchasedBeasts
	{
		get
		{
			int total = 0;
			
			foreach ( BeastData data in _beasts.Values )
			{
				if ( data.unlocked && data.cost != 0 )
				{
					total++;
				}
			}
			
			return total;
		}
	}
	
	/// <summary>
	/// Counts locked creatures that the current coins would buy. Free ones never count, because the
	/// constructor unlocks them.
	/// </summary>
	public static int affordableItems{
		get{
			int total = 0;
			foreach ( BeastData data in _beasts.Values )
			{
				if(data.cost <= StatKeeper.availableCoins.Value && !data.unlocked){
					total++;
				}
			}
			return total;
		}
	}
	
	/// <summary>
	/// Each key indexes _beasts and names the creature's saved entries. It must also match the
	/// asset names that BestiaryManager looks up.
	/// </summary>
	public const string KEY_OLDMAN 				= "Old_Man";
	public const string KEY_FARMER				= "Farmer";
	public const string KEY_FARMGIRL 			= "Farm_Girl";
	public const string KEY_REPORTER			= "Reporter";
	public const string KEY_FIREMAN				= "Fireman";
	public const string KEY_SOLDIER				= "Soldier";
	public const string KEY_SHEEPWHITE			= "Sheep_White";
	public const string KEY_SHEEPBLACK			= "Sheep_Black";
	public const string KEY_SHEEPGOLD			= "Sheep_Gold";
	public const string KEY_COWWHITE			= "Cow_White";
	public const string KEY_COWBROWN			= "Cow_Brown";
	public const string KEY_COWPURPLE			= "Cow_Purple";
	public const string KEY_PIGPINK				= "Pig_Pink";
	public const string KEY_PIGGREY				= "Pig_Grey";
	public const string KEY_PIGGREEN			= "Pig_Green";
	public const string KEY_SHEEPDOGBROWN		= "Sheep_Dog_Brown";
	public const string KEY_SHEEPDOGLIGHT		= "Sheep_Dog_Light";
	public const string KEY_SHEEPDOGWHITE		= "Sheep_Dog_White";
	
	/// <summary>
	/// Score granted for each creature; BestiaryManager copies it into the pickup's scoreValue.
	/// </summary>
	public const int POINTS_OLDMAN 				= 10;
	public const int POINTS_FARMER 				= 20;
	public const int POINTS_FARMGIRL 			= 30;
	public const int POINTS_FIREMAN				= 60;
	public const int POINTS_REPORTER			= 100;
	public const int POINTS_SOLDIER				= 120;
	public const int POINTS_SHEEPWHITE 			= 5;
	public const int POINTS_SHEEPBLACK 			= 15;
	public const int POINTS_SHEEPGOLD 			= 45;
	public const int POINTS_PIGPINK 			= 10;
	public const int POINTS_PIGGREY 			= 20;
	public const int POINTS_PIGGREEN 			= 50;
	public const int POINTS_COWWHITE 			= 20;
	public const int POINTS_COWBROWN 			= 80;
	public const int POINTS_COWPURPLE 			= 200;
	public const int POINTS_SHEEPDOGBROWN 		= 30;
	public const int POINTS_SHEEPDOGLIGHT 		= 60;
	public const int POINTS_SHEEPDOGWHITE 		= 90;
	
	/// <summary>
	/// Coin price. A price of 0 makes a creature free and unlocked from the start.
	/// </summary>
	public const int COINS_OLDMAN 				= 0;
	public const int COINS_FARMER 				= 200;
	public const int COINS_FARMGIRL 			= 600;
	public const int COINS_FIREMAN				= 6000;
	public const int COINS_REPORTER				= 4000;
	public const int COINS_SOLDIER				= 10000;
	public const int COINS_SHEEPWHITE 			= 0;
	public const int COINS_SHEEPBLACK 			= 5000;
	public const int COINS_SHEEPGOLD 			= 8000;
	public const int COINS_PIGPINK 				= 0;
	public const int COINS_PIGGREY 				= 4000;
	public const int COINS_PIGGREEN 			= 7000;
	public const int COINS_COWWHITE 			= 0;
	public const int COINS_COWBROWN 			= 6000;
	public const int COINS_COWPURPLE 			= 9000;
	public const int COINS_SHEEPDOGBROWN 		= 4000;
	public const int COINS_SHEEPDOGLIGHT 		= 5000;
	public const int COINS_SHEEPDOGWHITE 		= 6000;
	
	public static BeastData oldMan;
	public static BeastData farmer;
	public static BeastData farmGirl;
	public static BeastData reporter;
	public static BeastData fireman;
	public static BeastData soldier;
	public static BeastData sheepWhite;
	public static BeastData sheepBlack;
	public static BeastData sheepGold;
	public static BeastData cowWhite;
	public static BeastData cowBrown;
	public static BeastData cowPurple;
	public static BeastData pigPink;
	public static BeastData pigGrey;
	public static BeastData pigGreen;
	public static BeastData sheepDogBrown;
	public static BeastData sheepDogLight;
	public static BeastData sheepDogWhite;
	
	private static GRDataFile dataFile;

	public static Dictionary<string, BeastData> _beasts;
	
	private static bool _created = false;
	/// <summary>
	/// Guarded so that repeat calls, such as from each BestiaryManager.Initialize, keep the first
	/// set of entries.
	/// </summary>
	public static void Create()
	{		
		if ( _created )
		{
			return;
		}
		
		_created = true;
		
		dataFile = new GRDataFile( "Bestiary" );

		// The arguments after the key are the unlock distance, the coin price and the points.
		// Names are localized once, here, at creation.
		oldMan 			= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_OLD_MAN ),			GRLang.langID.HUMAN_OLD_MAN_DESC,	 		KEY_OLDMAN, 				0, 					COINS_OLDMAN, 			POINTS_OLDMAN );
		farmer 			= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_FARMER ),			GRLang.langID.HUMAN_FARMER_DESC,	 		KEY_FARMER, 				1000, 				COINS_FARMER, 			POINTS_FARMER );
		farmGirl 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_FARM_GIRL ),		GRLang.langID.HUMAN_FARM_GIRL_DESC,	 		KEY_FARMGIRL, 				1500, 				COINS_FARMGIRL, 		POINTS_FARMGIRL );
		reporter 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_REPORTER ),		GRLang.langID.HUMAN_REPORTER_DESC,	 		KEY_REPORTER, 				3000, 				COINS_REPORTER, 		POINTS_REPORTER );
		fireman 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_FIREMAN ),			GRLang.langID.HUMAN_FIREMAN_DESC,	 		KEY_FIREMAN, 				2000,				COINS_FIREMAN, 			POINTS_FIREMAN );
		soldier 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_SOLDIER ),			GRLang.langID.HUMAN_SOLDIER_DESC,	 		KEY_SOLDIER, 				3500, 				COINS_SOLDIER, 			POINTS_SOLDIER );
		sheepWhite 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_WHITE_SHEEP_NAME ),GRLang.langID.HUMAN_WHITE_SHEEP_DESC,	KEY_SHEEPWHITE, 			0, 					COINS_SHEEPWHITE, 		POINTS_SHEEPWHITE );
		sheepBlack 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_BLACK_SHEEP_NAME ),GRLang.langID.HUMAN_BLACK_SHEEP_DESC, 	KEY_SHEEPBLACK, 			1500, 				COINS_SHEEPBLACK, 		POINTS_SHEEPBLACK );
		sheepGold 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_GOLD_SHEEP_NAME ),	GRLang.langID.HUMAN_GOLD_SHEEP_DESC,		KEY_SHEEPGOLD, 				2500, 				COINS_SHEEPGOLD, 		POINTS_SHEEPGOLD );
		cowWhite 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_COW_WHITE_NAME ),	GRLang.langID.HUMAN_COW_WHITE_DESC,			KEY_COWWHITE, 				0, 					COINS_COWWHITE, 		POINTS_COWWHITE );
		cowBrown 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_COW_BROWN_NAME ),	GRLang.langID.HUMAN_COW_BROWN_DESC,			KEY_COWBROWN, 				2000, 				COINS_COWBROWN, 		POINTS_COWBROWN );
		cowPurple 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_COW_PURPLE_NAME ),	GRLang.langID.HUMAN_COW_PURPLE_DESC,		KEY_COWPURPLE, 				4000, 				COINS_COWPURPLE, 		POINTS_COWPURPLE );
		pigPink 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_PIG_PINK_NAME ), 	GRLang.langID.HUMAN_PIG_PINK_DESC,			KEY_PIGPINK, 				0, 					COINS_PIGPINK, 			POINTS_PIGPINK );
		pigGrey 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_PIG_GREY_NAME ),	GRLang.langID.HUMAN_PIG_GREY_DESC,			KEY_PIGGREY, 				1500, 				COINS_PIGGREY, 			POINTS_PIGGREY );
		pigGreen 		= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_PIG_GREEN_NAME ),	GRLang.langID.HUMAN_PIG_GREEN_DESC, 		KEY_PIGGREEN, 				3000, 				COINS_PIGGREEN, 		POINTS_PIGGREEN );
		// Distance 0 but a price of COINS_SHEEPDOGBROWN, so unlike the other distance-0 creatures
		// it starts locked.
		sheepDogBrown 	= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_DOG_BROWN_NAME ),	GRLang.langID.HUMAN_DOG_BROWN_DESC, 		KEY_SHEEPDOGBROWN, 			0, 					COINS_SHEEPDOGBROWN, 	POINTS_SHEEPDOGBROWN );
		sheepDogLight 	= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_DOG_LIGHT_NAME ),	GRLang.langID.HUMAN_DOG_LIGHT_DESC,			KEY_SHEEPDOGLIGHT, 			1000, 				COINS_SHEEPDOGLIGHT, 	POINTS_SHEEPDOGLIGHT );
		sheepDogWhite 	= new BeastData( dataFile, GRLanguage.GetString( GRLang.langID.HUMAN_DOG_WHITE_NAME ),	GRLang.langID.HUMAN_DOG_WHITE_DESC, 		KEY_SHEEPDOGWHITE, 			2000, 				COINS_SHEEPDOGWHITE, 	POINTS_SHEEPDOGWHITE );
		
		Dictionary<string, BeastData> tempBeastClass;
		tempBeastClass = new Dictionary<string, BeastData>( 14 );
		tempBeastClass.Add( KEY_OLDMAN, 			oldMan);
		tempBeastClass.Add( KEY_FARMER, 			farmer);
		tempBeastClass.Add( KEY_FARMGIRL, 			farmGirl);
		tempBeastClass.Add( KEY_REPORTER, 			reporter);
		tempBeastClass.Add( KEY_FIREMAN, 			fireman);
		tempBeastClass.Add( KEY_SOLDIER, 			soldier);
		tempBeastClass.Add( KEY_SHEEPWHITE, 		sheepWhite);
		tempBeastClass.Add( KEY_SHEEPBLACK, 		sheepBlack);
		tempBeastClass.Add( KEY_SHEEPGOLD, 			sheepGold);
		tempBeastClass.Add( KEY_COWWHITE, 			cowWhite);
		tempBeastClass.Add( KEY_COWBROWN, 			cowBrown);
		tempBeastClass.Add( KEY_COWPURPLE, 			cowPurple);
		tempBeastClass.Add( KEY_PIGPINK, 			pigPink);
		tempBeastClass.Add( KEY_PIGGREY, 			pigGrey);
		tempBeastClass.Add( KEY_PIGGREEN, 			pigGreen);
		tempBeastClass.Add( KEY_SHEEPDOGBROWN, 		sheepDogBrown);
		tempBeastClass.Add( KEY_SHEEPDOGLIGHT, 		sheepDogLight);
		tempBeastClass.Add( KEY_SHEEPDOGWHITE, 		sheepDogWhite);
		
		// The table is assigned only when complete, so _beasts is either null or full.
		_beasts = tempBeastClass;
	}
	
	/// <summary>
	/// Writes every creature's stats and unlock flag. Save then handles the shared data file
	/// itself.
	/// </summary>
	public static void CommitGame()
	{
		foreach( BeastData data in _beasts.Values )
		{
			data.Save();
		}
	}
	
	/// <summary>
	/// Clears only the per-game counts; all-time stats and unlocks stay.
	/// </summary>
	public static void ResetGameData()
	{
		foreach( BeastData data in _beasts.Values )
		{
			data.ResetGameData();
		}
	}
	
	public static void Save()
	{
		// Before Create there is no data file, so nothing is saved.
		if ( dataFile == null )
		{
			return;
		}
		
		dataFile.Save();
	}
	
	public static BeastData GetBeastByName( string name )
	{
		// Throws KeyNotFoundException for a name that is not a key, and fails before Create
		// because _beasts is still null.
		return _beasts[ name ];
	}

	public static void ClearAll()
	{
		foreach (BeastData data in _beasts.Values)
		{
			data.Clear();
		}
		// Entries are cleared first, then every value in the data file is deleted.
		dataFile.DeleteAll();
	}

	/// <summary>
	/// Each Unlock also marks its creature as collected once, so every creature shows as captured.
	/// </summary>
	public static void UnlockAll()
	{
		foreach( BeastData data in _beasts.Values )
		{
			data.Unlock();
		}
	}
}
