/*
 * Sets up global services when a scene starts and lends out navigation graphs. The graph
 * dictionaries are static, so they outlive scene loads. Each Awake returns every graph handed out
 * in the previous scene to the available pool. Scene code then asks for graphs through
 * GetNavGraph, which reuses a pooled graph with the same source name or deserializes a fresh one.
 * Only the first AssetManager persists.
 */
using UnityEngine;
using Pathfinding;
using System.Collections.Generic;

public class AssetManager : MonoBehaviour 
{
	public Managers managersPrefab;
	public Texture2D[] preloadTextures;
	public GameObject preloadLight;
	public GameObject preloadSpawn;
	
	private static AstarSerializer serializer;
	
	private static Dictionary<string, List<NavGraph>> availableGraphs = new Dictionary<string, List<NavGraph>>();
	private static Dictionary<string, List<NavGraph>> assignedGraphs = new Dictionary<string, List<NavGraph>>();

	private static GameObject instance;
	private static Managers managersInstance;

	private void Awake()
	{
		AssetData data = Resources.Load( "ManagerData/AssetData" ) as AssetData;
		
		preloadTextures = data.preloadTextures;
		
		if ( !AstarPath.active )
		{
	        GameObject astarGO = new GameObject( "A*" );
	        astarGO.AddComponent<AstarPath>();
	        DontDestroyOnLoad( astarGO );

	        AstarPath.active.logPathResults = PathLog.None;
		}
		else
		{
			// An A* object from an earlier scene already persists, so its data is re-awakened
			// rather than a second one being made.
			AstarPath.active.astarData.Awake();
		}
		
		SetupDictionaries();
		
		InitializeManagers();
		
		// The setup above runs before this duplicate check, so even a copy that destroys itself
		// recycles graphs and reinitializes managers.
		if ( instance )
		{
			Destroy( gameObject );
		}
		else
		{
			DontDestroyOnLoad( gameObject );
			instance = gameObject;
		}
	}

	private void OnApplicationPause ( bool paused )
	{
		if ( paused )
		{
			UFOFlurry.endSession();
		}
		else
		{
			UFOFlurry.startSession();
		}
	}
	
	private void InitializeManagers()
	{
		Debug.Log( "Initializing Managers" );

		if ( managersInstance == null )
		{
			// Created only once, but Initialize still runs on every Awake.
			managersInstance = Instantiate( managersPrefab ) as Managers;
			DontDestroyOnLoad( managersInstance );
		}
		
		managersInstance.Initialize();
		StatManager.Initialize();
		
		Shader.WarmupAllShaders();
		
	}
	
	public static NavGraph GetNavGraph( TextAsset source )
	{
		string key = source.name;
		
		if ( availableGraphs.ContainsKey( key ) && availableGraphs[ key ].Count > 0 )
		{
			NavGraph graph = availableGraphs[ key ][ 0 ];
			
			assignedGraphs[ key ].Add( graph );
			availableGraphs[ key ].Remove( graph );
			
			return graph;
		}
		
		// On the first load of a source this creates its assigned list. SetupDictionaries later
		// builds the matching available list from it, so the reuse branch above only ever sees
		// keys that already have an assigned list.
		if ( !assignedGraphs.ContainsKey( key ) )
		{
			assignedGraphs.Add( key, new List<NavGraph>() );
		}
		
		serializer = new AstarSerializer( AstarPath.active );
		
		byte[] bytes = source.bytes;
		NavGraph newGraph = AstarPath.active.astarData.DeserializeGraph( serializer, bytes );
		
		assignedGraphs[ key ].Add( newGraph );
		
		return newGraph;
	}
	
	private void SetupDictionaries()
	{
		foreach ( string key in assignedGraphs.Keys )
		{
			if ( !availableGraphs.ContainsKey( key ) )
			{
				availableGraphs.Add( key, new List<NavGraph>() );
			}
			
			availableGraphs[ key ].AddRange( assignedGraphs[ key ] );
			assignedGraphs[ key ].Clear();
		}
	}
}
