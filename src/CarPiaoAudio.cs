/*
 * Plays this object's AudioSource on request through the static Instance assigned in Awake.
 */
using UnityEngine;

public class CarPiaoAudio : MonoBehaviour {

    public AudioSource CarAudioSource;
    public static CarPiaoAudio Instance;
    void Awake()
    {
        Instance = this;
    }
	// Use this for initialization
	void Start () {
        // Replaces the inspector value in Start, so calls made earlier use that value.
        CarAudioSource = transform.GetComponent<AudioSource>();
	}

    /// <summary>
    /// 播放飘字音效
    /// </summary>
    public void playAudio()
    {
        CarAudioSource.Play();
    }
   
}
