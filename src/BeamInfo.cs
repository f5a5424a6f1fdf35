using UnityEngine;

[System.Serializable]
public class BeamInfo
{
    public string name;
    
    //What the beam looks looks like on the player's back
    public ParticleSystem beamSystem;

    //The sparkles thrown off when obstacles hit the beam's
    //sensor line
    public ParticleSystem impactSystem;

    //The particles that follow powerups when they are
    //collected
    public ParticleSystem trailSystem;

    public Material beamMaterial;
}
