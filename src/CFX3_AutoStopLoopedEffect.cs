/*
 * Counts down effectDuration seconds from each enable, then stops the particle system and its
 * children and disables any CFX3_Demo_Translate on the object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour {
	
	public float effectDuration = 2.5f;
	float d;

	void OnEnable () {
		d = effectDuration;
	}
	
	// Update is called once per frame
	void Update () {
		
		// d stays at or below zero after stopping, so this fires once per enable.
		if(d > 0)
		{
			d -= Time.deltaTime;
			if(d <= 0)
			{
				this.GetComponent<ParticleSystem>().Stop(true);

				CFX3_Demo_Translate s = gameObject.GetComponent<CFX3_Demo_Translate>();

				if(s != null)
				{
					s.enabled = false;
				}
			}
		}
		
	}
}
