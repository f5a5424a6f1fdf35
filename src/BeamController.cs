/*
 * Draws a beam from this object to a clamped ground point, and animates it extending and
 * retracting. Setting beamTarget moves the indicator and the particle emitter. When no animation
 * is running, it also sets beamEnd, which re-aims this transform and stretches the beam mesh in
 * positionBeam. Toggling beamActive starts a timed animation that AnimateBeam advances from
 * Update. When the animation finishes, the end snaps to the target, and on extension the particles
 * and impact highlight start. Awake must find the named scene objects, and beamTypes must contain
 * a "DEFAULT" entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeamController : MonoBehaviour {
	/// <summary>
	/// indexBeams keys these by name, so a duplicate name makes Dictionary.Add throw.
	/// </summary>
	public BeamInfo[] beamTypes;
	Dictionary<string,BeamInfo> beams = new Dictionary<string,BeamInfo>();
	
	public bool collectOnRelease = false;
	/// <summary>
	/// Length in seconds of one extend or retract, because AnimateBeam divides elapsed time by it.
	/// </summary>
	public float animationSpeed;
	public float beamMinX;
	public float beamMaxX;
	public float beamImpactLightMax;
	public float beamImpactLightMin;
	public GameObject impactSystemParent;
	public GameObject beamSystemParent;
	public GameObject trailSystemParent;
	
	ParticleSystem beamSystem;
	ParticleSystem impactSystem;
	ParticleSystem trailSystem;

	bool _beamActive = false;
	Transform beamTransform;
	GameObject magnetObject;
	Transform beamIndicatorTransform;
	Transform beamImpactHighlight;
	Transform beamSystemTransform;
	Light beamImpactLight;
	/// <summary>
	/// While the beam is on, the impact highlight's scale and the light's range are this multiple
	/// of their Awake values; they are restored when it turns off.
	/// </summary>
	float beamImpactScaleFactor = 2;
	
	public delegate void BeamActivationEventHandler();
	public BeamActivationEventHandler onBeamActivate;
	
	Vector3 _beamEnd;
	Vector3 _beamTarget;
	float collectionPercent;
	float bottomLeftX;
	
	Vector3 beamImpactInitialScale;
	float beamImpactInitialRange;
	/// <summary>
	/// Reciprocal of the beam mesh height, so a Y scale of distance times this gives exactly that
	/// length: a 2-unit mesh gives 0.5, and a 6-unit beam gets scale 3.
	/// </summary>
	float beamScaleOffset;
	
	bool beamAnimating = false;
	float beamInitialScale;
	float beamAnimationCounter;
	Transform myTransform;
	
	public bool beamActive {
		get { return _beamActive; }
		set { 
			// Repeated assignments are ignored, so listeners and the animation fire only on a real
			// change.
			if(value == _beamActive) { return; }
			
			_beamActive = value;
			if(onBeamActivate != null) { onBeamActivate(); }
			if(beamTransform) { UFOParts.beam.ToggleBeam(_beamActive); }

			if(_beamActive) {
				beamImpactHighlight.localScale = beamImpactInitialScale * beamImpactScaleFactor;
				beamImpactLight.range = beamImpactInitialRange * beamImpactScaleFactor;

			} else {
				switchBeamSystem(false);
				beamImpactHighlight.localScale = beamImpactInitialScale;
				beamImpactLight.range = beamImpactInitialRange;
			}
			
			// Converts the Y scale back to world length (scale 3 / 0.5 = 6 units) for retracting,
			// and restarts the animation even mid-run.
			beamInitialScale = beamTransform.localScale.y / beamScaleOffset;
			beamAnimationCounter = 0;
			beamAnimating = true; 
		}
	}
	
	public Vector3 beamTarget { 
		get {
			return _beamTarget;
		}
		set {
			_beamTarget = Managers.groundManager.restrictPointToVisibleArea(value, beamMaxX, 0, 0, 2);
			Vector3 newBeamIndPos = _beamTarget;
			newBeamIndPos.y += 0.26f; // Fudge factor
			beamIndicatorTransform.position = newBeamIndPos;
			beamSystemTransform.position = _beamTarget;
			// While animating, AnimateBeam owns beamEnd and uses the new target when it finishes.
			if(!beamAnimating) { beamEnd = _beamTarget; } 
		}
	}
	
	public Vector3 beamEnd {
		get { return _beamEnd; }
		// Every assignment immediately re-aims and rescales the beam.
		set { _beamEnd = value; positionBeam(); }
	}
	
	public Vector3 beamAngle {
		get { return _beamEnd - gameObject.transform.position; }
	}
	
	public bool magnetized {
		get { 
			if(!magnetObject) { return false; }
			return magnetObject.active;
		}
		set { 
			// Turning off clears the magnet's tracked pickups before hiding it.
			if(!value) { UFOParts.magnet.Deactivate(); }
			magnetObject.active = value; 
		}
	}

	void Awake() {
		beamTransform = GameObject.Find("Beam").transform;
		magnetObject = GameObject.Find("Magnet");
		beamIndicatorTransform = GameObject.Find("BeamIndicator").transform;
		beamImpactHighlight = GameObject.Find ("ImpactHighlight").transform;
		beamImpactLight = GameObject.Find ("ImpactLight").GetComponent<Light>();
		beamSystemTransform = beamSystemParent.transform;
		
		beamImpactInitialScale = beamImpactHighlight.localScale;
		beamImpactInitialRange = beamImpactLight.range;
		beamScaleOffset = 1 / beamTransform.GetComponentInChildren<MeshFilter>().sharedMesh.bounds.size.y;

		magnetized = false;
		
		myTransform = gameObject.transform;
		// Zero length at start, so positionBeam returns early here.
		beamEnd = myTransform.position;
		
		UFOParts.beam.ToggleBeam(_beamActive);
		
		// Must run before switchBeamType or pickupEffect, which use the particle systems it
		// assigns.
		indexBeams();
	}
	
	void Update() {
		AnimateBeam();
		
		Vector4 beamPos = new Vector4(
			myTransform.position.x,
			myTransform.position.y,
			myTransform.position.z,
			1
		);
		
		Shader.SetGlobalVector("_BeamPosition", beamPos);
	}

	void AnimateBeam() {
		if(!beamAnimating) { return; }
		
		float currentBeamLength = 0;
		// Extension grows to the target distance; retraction shrinks from the length captured when
		// the beam was toggled.
		if(_beamActive) { currentBeamLength = Vector3.Distance(myTransform.position, _beamTarget); }
		else { currentBeamLength = beamInitialScale; }
		
		beamAnimationCounter += Time.deltaTime;
		float iterator = beamAnimationCounter / animationSpeed;
		
		if(iterator >= 1) {
			beamAnimating = false;
			beamEnd = beamTarget;
			
			if(_beamActive) {
				switchBeamSystem(true);
				setTargetActive(true);
			}
			
			return;
		}
		
		// Retraction runs progress backwards: at 25% of a 6-unit beam, the end sits 0.75 × 6 = 4.5
		// units out.
		if(!_beamActive) { iterator = 1 - iterator; }
		// Local -Y points at the target, because positionBeam sets up from the target toward this
		// object.
		beamEnd = myTransform.TransformPoint( new Vector3 (
			0,
			-iterator * currentBeamLength,
			0
		));
	}
	
	void positionBeam() {
		// Direction comes from the target, while length follows beamEnd.
		Vector3 beamDifference = myTransform.position - beamTarget;
		float beamDistance = Vector3.Distance(myTransform.position, _beamEnd);
		// Prevents dividing by zero when the end coincides with this object.
		if(beamDistance <= 0) { return; }
		
		beamDifference /= beamDistance;
		myTransform.up = beamDifference;
		
		beamTransform.localScale = new Vector3(
			1, 
			beamDistance * beamScaleOffset,
			1
		);
	}
	
	public void releaseBeam() {
		beamActive = false;
	}
	
	public void setTargetActive(bool active) {
		beamImpactHighlight.gameObject.active = active;
		// On low quality, the impact light stays off.
		if(!Quality.LowQuality) {
			beamImpactLight.gameObject.active = active;
		}
		else {
			beamImpactLight.gameObject.active = false;
		}
	}
	
	public void switchBeamType(string name) {
		// Unknown names are ignored.
		if(!beams.ContainsKey(name)) { return; }
		BeamInfo newType = beams[name];
		
		// Stops the old systems before their references are replaced, so none keeps playing
		// unreferenced.
		switchBeamSystem(false);
		impactSystem.Stop();
		trailSystem.Stop();
		
		beamSystem = newType.beamSystem;
		impactSystem = newType.impactSystem;
		trailSystem = newType.trailSystem;
	
		switchBeamSystem(_beamActive);
		// The DEFAULT type leaves its trail and impact effects stopped.
		if(name != "DEFAULT") {
			trailSystem.Play();
			impactSystem.Play();
		}
		UFOParts.beam.beamMesh.material = newType.beamMaterial;
	}
	
	public void pickupEffect() {
		impactSystem.Play();
	}
	
	void indexBeams() {
		foreach(BeamInfo b in beamTypes) {
			beams.Add(b.name, b);
			
			// Replaces each prefab reference in BeamInfo with a clone parented at zero local
			// offset.
			b.beamSystem = (Instantiate(b.beamSystem.gameObject) as GameObject).GetComponent<ParticleSystem>();
			b.beamSystem.transform.parent = beamSystemParent.transform;
			b.beamSystem.transform.localPosition = Vector3.zero;
			b.beamSystem.transform.localRotation = Quaternion.identity;
			
			b.impactSystem = (Instantiate(b.impactSystem.gameObject) as GameObject).GetComponent<ParticleSystem>();
			b.impactSystem.transform.parent = impactSystemParent.transform;
			b.impactSystem.transform.localPosition = Vector3.zero;
			b.impactSystem.transform.localRotation = Quaternion.identity;
			
			b.trailSystem = (Instantiate(b.trailSystem.gameObject) as GameObject).GetComponent<ParticleSystem>();
			b.trailSystem.transform.parent = trailSystemParent.transform;
			b.trailSystem.transform.localPosition = Vector3.zero;
			b.trailSystem.transform.localRotation = Quaternion.identity;
		}
		
		// Throws if no type is named "DEFAULT".
		beamSystem = beams["DEFAULT"].beamSystem;
		impactSystem = beams["DEFAULT"].impactSystem;
		trailSystem = beams["DEFAULT"].trailSystem;
	}
	
	void switchBeamSystem(bool onOff) {
		// Outside high quality, beam particles are never started or stopped.
		if(!Quality.HighQuality) { return; }
		if(onOff) { beamSystem.Play(); }
		else { beamSystem.Stop(); }
	}
}
