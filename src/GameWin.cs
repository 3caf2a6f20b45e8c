/*
 * Runs the finish line. While the player stays in the trigger, the weather switches to sun and the
 * win effect, and the car's speed drops by 0.14 on each physics step. At zero speed the car stops,
 * turns, plays its win animation and sound, and the level counter advances. The balance panel is
 * scheduled 7 seconds later.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameWin : MonoBehaviour
{
    public bool IsGameOver;

    public GameObject wineffect;
    public GameObject sunEffect;
    public GameObject SnowEffect;

    // Start is called before the first frame update
    void Start()
    {
        SnowEffect = Camera.main.transform.GetChild(0).gameObject;
        IsGameOver = false;
    }
    private void OnTriggerStay(Collider other)
    {

        if (other.CompareTag("Player"))
        {
            #region 天气变化

            SnowEffect.SetActive(false);
            sunEffect.SetActive(true);
            wineffect.SetActive(true);

            #endregion
            PlayerMove move = other.transform.GetComponent<PlayerMove>();
            move.win = true;

            move.a = 1;
            move.b = 0;


            other.transform.rotation = Quaternion.Euler(0, 90, 0);
            // OnTriggerStay runs once per physics step, so a speed of 2.8 reaches zero after 20
            // steps.
            move.CarSpeed -= 0.14f;
            move.ControEffect();

            if (move.CarSpeed <= 0)
            {
                move.CarSpeed = 0;
                // Disabling the player's collider ends further trigger-stay calls for it.
                other.enabled = false;
                other.transform.rotation = Quaternion.Euler(0, -90, 0);

                other.transform.GetChild(0).GetComponent<AniController>().ChangeWinAni();

                StartUI.Instance.Source.Stop();

                AudioController.Instance.playAudioClick(AudioName.Winsuccess);
                move.enabled = false;

                IsGameOver = true;
                SetGuanQiaData();

            }
            //通关界面出现  7s延迟
            Invoke("ShowBanancePanel", 7);
            StartUI.Instance.ChangeCountQuanQia();

        }
    }
    public void ShowBanancePanel()
    {
        StartUI.Instance.BanancePanel.SetActive(true);
    }



    /// <summary>
    /// 存储关卡数
    /// </summary>
    public void SetGuanQiaData()
    {
        // Reads the stored level, adds one and stores it. Every tenth level is reported to the SDK
        // as level ÷ 10, so 30 sends "3".
        GameData.Instance.GuanQia = PlayerPrefs.GetInt("GuanQia");
        GameData.Instance.GuanQia++;
        if (GameData.Instance.GuanQia%10 == 0)
        {
            UnityUseSDK.instance.UMLevel((GameData.Instance.GuanQia / 10).ToString());
        } 
        PlayerPrefs.SetInt("GuanQia", GameData.Instance.GuanQia);

    }
}
