using UnityEngine;

public class GameAudio : MonoBehaviour
{
    public AudioClip[] audioClip;
    private AudioSource Source;

    // Start is called before the first frame update
    void Start()
    {      
        Source = GetComponent<AudioSource>();
        // Missing key reads as 0, so track 0; a negative saved value gives a negative index.
        int tAudio = PlayerPrefs.GetInt("GuanQia") % 2;
        // Needs at least two clips; the clip is assigned only, playback starts elsewhere.
        Source.clip = audioClip[tAudio];  
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
