/*
 * Each frame, but only in the scene named "MainScene", an Escape press (the Android back key)
 * opens UIManager's exit panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickTwiceToQuitApp : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            ExitDetection();
        }
    }
    void ExitDetection()
    {
        //判断用户是否点击了“返回键”  
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.Instance.openExitGamePanel();
        }
    }
}
