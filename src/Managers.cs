/*
 * Keeps one persistent object that exposes the scene's manager components through static
 * properties, so other code reaches them as Managers.pickupManager and similar. Awake copies the
 * inspector references into static fields, then runs one-time setup for the bestiary, ground,
 * obstacle, environment and pickup managers. Initialize repeats the per-scene setup. In scene
 * index 0 it deactivates the whole hierarchy; in any other scene it reactivates it and initializes
 * the ground manager.
 */
using UnityEngine;

public class Managers : MonoBehaviour {

    public GroundManager groundManagerInstance;
    public ObstacleManager obstacleManagerInstance;
    public ObjectManager environmentManagerInstance;
    public PickupManager pickupManagerInstance;
    public AnimationManager animationManagerInstance;
    public AIManager aiManagerInstance;
    public BestiaryManager bestiaryManagerInstance;

    static GroundManager _groundManager;
    static ObstacleManager _obstacleManager;
    static ObjectManager _environmentManager;
    static PickupManager _pickupManager;
    static AnimationManager _animationManager;
    static AIManager _aiManager;
    static BestiaryManager _bestiaryManager;

    /// <summary>
    /// DontDestroyOnLoad keeps this object alive across scene loads. All statics are assigned
    /// before any Create call, so the static properties already return the managers while they set
    /// up.
    /// </summary>
    void Awake ()
    {
        DontDestroyOnLoad(gameObject);
        Debug.Log("Wakey Wakey");
		
		_groundManager = groundManagerInstance;
		_obstacleManager = obstacleManagerInstance;
		_environmentManager = environmentManagerInstance;
        _pickupManager = pickupManagerInstance;
        _animationManager = animationManagerInstance;
        _aiManager = aiManagerInstance;
        _bestiaryManager = bestiaryManagerInstance;

        _bestiaryManager.Initialize();
        _groundManager.Create();
		_obstacleManager.Create();
		_environmentManager.Create();
		_pickupManager.Create();
	}

    static GameObject instance;

    public void Initialize()
    {
        _bestiaryManager.Initialize();
        _obstacleManager.InitializeObjects();
        _environmentManager.InitializeObjects();
        _pickupManager.InitializeObjects();
        _animationManager.Initialize();

        // SetActiveRecursively also switches every child, so in scene 0 all managers stay inactive
        // until a later Initialize call in another scene turns them back on.
        if(Application.loadedLevel == 0)
        {
            gameObject.SetActiveRecursively(false);
        }
        else
        {
            gameObject.SetActiveRecursively(true);
            _groundManager.Initialize();
        }
    }

    public static PickupManager pickupManager
    {
        get
        {
            return _pickupManager;
        }
    }

    public static ObstacleManager obstacleManager
    {
        get
        {
            return _obstacleManager;
        }
    }

	public static ObjectManager environmentManager
	{
		get
		{
			return _environmentManager;
		}
	}	

    public static GroundManager groundManager
    {
        get
        {
            return _groundManager;
        }
    }

    public static AnimationManager animationManager
    {
        get
        {
            return _animationManager;
        }
    }

    public static AIManager aiManager
    {
        get
        {
            return _aiManager;
        }
    }

    public static BestiaryManager bestiaryManager
    {
        get
        {
            return _bestiaryManager;
        }
    }
}
