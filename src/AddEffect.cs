/*
 * Pooled click effect: after one second of active time it hides itself, goes back into
 * SpawnEffects' ClickEffectPool and resets its timer.
 */
using UnityEngine;

public class AddEffect : MonoBehaviour {
    private float time;
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if (time>=1)
        {           
            this.gameObject.SetActive(false);
            SpawnEffects.Instance.ClickEffectPool.Add(this.gameObject);
            time = 0;
        }
	}
}
