/*
 * After each frame, particles whose energy is above burstEnergy are turned yellow and spawn
 * explosionObject where they are, if one is assigned. Only the other particles are written back.
 */
using System;
using UnityEngine;

[Serializable]
public class FallingLeaves : MonoBehaviour
{
	public float burstEnergy = 10f;
	public Transform explosionObject;
	public virtual void LateUpdate ()
	{
		Particle[] particles;
		particles = particleEmitter.particles;
		var remainingParticles = new int[particles.Length];
		int j = 0;
		
		for (int i = 0; i < particleEmitter.particleCount; i++) {
			if (particles[i].energy > burstEnergy) {
				particles[i].color = Color.yellow;
				if (explosionObject)
					Instantiate(explosionObject, particles[i].position, Quaternion.identity);
			} else {
				// Stores the indices of the particles that stay, in their order.
				remainingParticles[j++] = i;
			}
		}
		var remains = new Particle[j];
		for (var i = 0; i < j; i++) {
			remains[i] = particles[remainingParticles[i]];
		}
		// Replacing the whole array removes every burst particle at once.
		particleEmitter.particles = remains;
	}
}
