/*
 * Binds the pickup prefabs set in the inspector to Bestiary entries and decides which prefab
 * spawns at each tier of a collection. Initialize creates the Bestiary first. Restart on each
 * collection then caches every asset's entry by name and rewrites the primary pickup's tier list
 * from the current unlock state.
 */
using UnityEngine;
using System.Collections.Generic;

public class BestiaryManager : MonoBehaviour
{
	[System.Serializable] 
	public class BeastAsset
	{
		public string name;
		public Pickup prefab;
		
		public bool unlocked
		{
			get
			{
				return _beastData.unlocked;
			}
		}
		
		public bool captured
		{
			get
			{
				return _beastData.captured;
			}
		}
		
		public int distance
		{
			get
			{
				return _beastData.distance;
			}
		}
		
		private Bestiary.BeastData _beastData;
		public void cacheReference()
		{
			if ( _beastData != null )
			{
				return;
			}
			
			// Runs once per asset. The name must be a Bestiary key, and the prefab takes its score
			// from the entry's points.
			_beastData = Bestiary.GetBeastByName( name );
			prefab.assetReference = name;
			prefab.beastData = _beastData;
			prefab.scoreValue = _beastData.pointValue;
		}
	}
	
	[System.Serializable] 
	public class BeastCollection
	{
		public string name;
		public Pickup primary;
		public BeastAsset[] beasts;
		
		private Pickup.PickupTier[] _availablePickups;
		public void Restart()
		{
			List<Pickup.PickupTier> pickups = new List<Pickup.PickupTier>( beasts.Length );
			
			for ( int i=0; i<beasts.Length; i++ )
			{
				beasts[i].cacheReference();
				
				Pickup.PickupTier tier = new Pickup.PickupTier();
				
				// A locked creature keeps its tier slot but spawns the first asset instead. With
				// assets white sheep, black sheep (locked) and gold sheep, the tiers become white
				// at 0, white at 0 and gold at 2500.
				if ( beasts[i].unlocked )
				{
					tier.pickup = beasts[i].prefab;
					tier.spawnDistance = beasts[i].distance;
				}
				else
				{
					tier.pickup = beasts[0].prefab;
					tier.spawnDistance = beasts[0].distance;
				}
				
				pickups.Add( tier );
			}
			
			_availablePickups = pickups.ToArray();
			primary.pickupTiers = _availablePickups;
		}
	}
	
	public BeastCollection[] beastCollections;
	
	private Dictionary<string, BeastCollection> _collectionsDictionary;
	
	public void Initialize()
	{
		Bestiary.Create();
		
		_collectionsDictionary = new Dictionary<string, BeastCollection>( beastCollections.Length );
		
		for ( int i=0; i<beastCollections.Length; i++ )
		{
			beastCollections[i].Restart();
			// Collection names must be unique, because Add throws on a duplicate.
			_collectionsDictionary.Add( beastCollections[i].name, beastCollections[i] );
		}
	}
	
	public BeastCollection GetCollectionByName( string name )
	{
		return _collectionsDictionary[ name ];
	}
}
