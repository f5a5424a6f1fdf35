/*
 * Gives any script static access to the beam, UFO, speed, affector, magnet and pickup-collider
 * components by looking up scene objects by name on first use and caching them in static fields.
 * The scene must contain GameObjects named "BeamController", "UFO", "UFOSpeedControl",
 * "ObjectAffector", "Magnet" and "Beam"; otherwise the lookup gets null and the GetComponent call
 * throws.
 */
using UnityEngine;

public class UFOParts : MonoBehaviour {
	public static BeamController beamController { 
		get {
			// Unity's overloaded null check also treats a destroyed component as null, so after a
			// scene reload the cache is found again instead of pointing at a dead object.
			if (_beamController == null)
				_beamController = GameObject.Find("BeamController").GetComponent<BeamController>();
			
			return _beamController;
		}
	}

	private static BeamController _beamController;

	public static UFOController ufoController {
		get {
			if (_ufoController == null)
				_ufoController = GameObject.Find("UFO").GetComponent<UFOController>();
			
			return _ufoController;
		}
	}

	private static UFOController _ufoController;

	public static UFOSpeedController ufoSpeedController {
		get {
			if (_ufoSpeedController == null)
				_ufoSpeedController = GameObject.Find("UFOSpeedControl").GetComponent<UFOSpeedController>();
			
			return _ufoSpeedController;
		}
	}
	
	private static UFOSpeedController _ufoSpeedController;

	public static ObjectAffector objectAffector {
		get {
			if (_objectAffector == null)
				_objectAffector = GameObject.Find("ObjectAffector").GetComponent<ObjectAffector>();
			return _objectAffector;
		}
	}
	
	private static ObjectAffector _objectAffector;

	public static Magnet magnet {
		get {
			if (_magnet == null)
				_magnet = GameObject.Find("Magnet").GetComponent<Magnet>();
			return _magnet;
		}
	}

	private static Magnet _magnet;

	public static Beam beam {
		get {
			if (_beam == null)
				_beam = GameObject.Find("Beam").GetComponent<Beam>();
			return _beam;
		}
	}
	
	private static Beam _beam;

	public static PickupCollider pickupCollider {
		get {
			// Same "Beam" object as the beam property; the two components are cached separately.
			if (_pickupCollider == null)
				_pickupCollider = GameObject.Find("Beam").GetComponent<PickupCollider>();
			return _pickupCollider;
		}
	}
	
	private static PickupCollider _pickupCollider;
}
