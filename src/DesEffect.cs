/*
 * Destroys its GameObject on the first frame in which every ParticleSystem under it reports
 * stopped. If none were found, that happens on the first Update.
 */
using UnityEngine;

public class DesEffect : MonoBehaviour {
    ParticleSystem[] particleSystems;
	// Use this for initialization
	void Start () {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update () {

        bool particleSystemsAreReady = true;
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            if (!particleSystem.isStopped)
            {
                particleSystemsAreReady = false;
            }
        }
        if (particleSystemsAreReady)
        {
            Destroy(this.gameObject);
        }

    }
}
