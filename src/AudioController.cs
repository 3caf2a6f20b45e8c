/*
 * Plays one of an inspector-assigned clip array on this object's AudioSource, reached through the
 * static Instance set in Awake.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

    public AudioSource audioSource;
    public AudioClip[] audioClip;
    public static AudioController Instance;
    void Awake()
    {
        Instance = this;
    }
	// Use this for initialization
	void Start () {
        audioSource = transform.GetComponent<AudioSource>();
	}

    public void playAudioClick(int AudIndex)
    {
        // AudIndex must be a valid index into audioClip; assigning the clip restarts playback.
        audioSource.clip = audioClip[AudIndex];
        audioSource.Play();
    }
}
