/*
 * Each frame after updates, drops particle systems that have stopped playing from the active list,
 * gathering them first and then removing them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleManager : ObjectManager {

    List<ParticleSystem> activeSystems = new List<ParticleSystem>();
    List<ParticleSystem> inactiveSystems = new List<ParticleSystem>();

    private void LateUpdate() {
        foreach(ParticleSystem sys in activeSystems) {
            if(!sys.isPlaying) {
                inactiveSystems.Add(sys);
            }
        }

        // Removal is a second pass because changing activeSystems while enumerating it would
        // throw.
        foreach(ParticleSystem sys in inactiveSystems) {
            activeSystems.Remove(sys);
        }
        inactiveSystems.Clear();
    }

}
