/*
 * At start, advances the attached particle emitter about five seconds in 0.2-second steps.
 */
using UnityEngine;

public class EnvironmentDustParticles : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		ParticleEmitter emitter = GetComponent<ParticleEmitter>();
		
		for(float i = 0; i < 5f; i+=.2f)
		{
			emitter.Simulate(.2f);
		}
	}
}
