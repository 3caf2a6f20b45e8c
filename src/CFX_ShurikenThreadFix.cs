/*
 * Turns off emission on every particle system in the hierarchy during Awake, then one frame later
 * turns it back on and restarts them all.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {

	ParticleSystem[] systems;
	
	void Awake ()
	{
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach( ParticleSystem system in systems)
        {
            system.enableEmission = false;
        }
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame ()
	{
		// Waits exactly one frame.
		yield return null;
		foreach( ParticleSystem system in systems)
		{
			    system.enableEmission = true;
                system.Play(true);
		}
	}
}
