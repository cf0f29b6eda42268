/*
 * Destroys a non-looping particle system's object after its duration plus
 * additionalDestructionDelay. Looping systems are left alive.
 */
using UnityEngine;

public class ShurikenAutoDestroy : MonoBehaviour {
	
	private ParticleSystem thisParticleSystem;
	
	public float additionalDestructionDelay = 0f;
	
	// Use this for initialization
	private void Start () {
		thisParticleSystem = GetComponent<ParticleSystem>();
		
		if (!thisParticleSystem.loop)  {
			Destroy (gameObject, thisParticleSystem.duration + additionalDestructionDelay);
		}
	}
}
