/*
 * Runs a loading screen for build scene 1, which loads in the background with activation held
 * back. The slider and the percent text follow a timed value rather than the real load progress.
 * Once that value is nearly full, IndexImage appears and any key press lets the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JinDuTiao : MonoBehaviour
{
    private Text progress;
    private float progressValue;
    private Slider slider;
    public GameObject IndexImage;
    public float pro;
    private AsyncOperation async;

    void Start()
    {
        progress = this.GetComponent<Text>();
        this.slider = GameObject.FindObjectOfType<Slider>();
        this.StartCoroutine("LoadScene");
        this.StartCoroutine("Addpro");
    }

    /// <summary>
    /// Each pass adds 0.02 around a 0.2-second wait, so pro takes about fifty passes, roughly ten
    /// seconds, to reach 1.
    /// </summary>
    IEnumerator Addpro()
    {
         pro = 0;
        while (pro < 1)
        {
            pro += 0.01f;
            yield return new WaitForSeconds(0.2f);
            pro += 0.01f;
        }
      StopCoroutine("Addpro");
    }

    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync(1);
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            this.progressValue = pro;
            this.slider.value = progressValue;
            // For example, 0.456 is cut to the text "45 %".
            progress.text = (int)(this.slider.value * 100) + " %";
            if (progressValue >= 0.99)
            {
                IndexImage.SetActive(true);
                if (Input.anyKeyDown)
                {
                    async.allowSceneActivation = true;
                }
            }
            yield return null;
        }
    }    
}
