/*
 * Connects the game to the current Android activity for rewarded ads. LoadRewardAd passes a name
 * and id to the activity's LoadReward method; GetAndMsg and GetAndWrongMsg take a name and call
 * the matching game manager with "True" or "no". Both first set Time.timeScale back to 1.
 * mAdManager is only set in Start, so no ad call may come before that.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class UnityAndAD : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach this object through it.
    /// </summary>
    public static UnityAndAD instance;
    /// <summary>
    /// Holds the activity returned by UnityPlayer.currentActivity, not a separate ad class, so
    /// LoadReward must be a method on that activity.
    /// </summary>
    AndroidJavaObject mAdManager;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Keeps this GameObject across scene loads so the result methods still find it after a
        // scene change.
        DontDestroyOnLoad(this);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mAdManager = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void LoadRewardAd(string name, string id)
    {
        // The name sent here is the key that GetAndMsg and GetAndWrongMsg later switch on; id is
        // passed through unchanged.
        mAdManager.Call("LoadReward", name, id);
    }
    public void GetAndMsg(string name)
    {
        // Time scale goes back to 1 before the switch, so it is restored even for a name that
        // matches no case.
        Time.timeScale = 1;
        // Names with no case do nothing more; each case passes the string "True" to its handler.
        switch (name)
        {
            case "Rota":
                RotateAward.Instance.SpawnRotaAward("True");
                break;
            case "QianDao":
                SevenDayManager.Instance.LoginDoubleDiam("True");
                break;
            case "FuHuo":
                GameController.Instance.GetNewPoint("True");
                break;
            case "Store":
                Store.Instance.ShiBuy("True");
                break;
            case "Task":
                TaskManager.Instance.VideoTaskGet("True");
                break;
            case "PassThree":
                StartUI.Instance.VideoGetPassThree("True");
                break;
            case "KongTou":
                UIManager.Instance.VideoGetAirAward("True");
                break;
            case "PlayerUp":
                UIManager.Instance.VideoGetPalyerUp("True");
                break;
            case "JiaSu":
                UIManager.Instance.VideoGetBuyUp("True");
                break;
            case "CarPort":
                UIManager.Instance.VideoGetNewPort("True");
                break;
            case "XinChe":
                UIManager.Instance.GetVideoAward("True");
                break;
            case "FreeCarUp":
                UIManager.Instance.VideoFreeUp("True");
                break;
            case "SanBei":
                UIManager.Instance.SpawnAwardThree("True");
                break;
        }
    }
    /// <summary>
    /// Same dispatch table as GetAndMsg, but each handler gets "no"; the two switches must be
    /// edited together when a name is added.
    /// </summary>
    public void GetAndWrongMsg(string name)
    {
        // Restores normal time on failure too.
        Time.timeScale = 1;
        switch (name)
        {
            case "Rota":
                RotateAward.Instance.SpawnRotaAward("no");
                break;
            case "QianDao":
                SevenDayManager.Instance.LoginDoubleDiam("no");
                break;
            case "FuHuo":
                GameController.Instance.GetNewPoint("no");
                break;
            case "Store":
                Store.Instance.ShiBuy("no");
                break;
            case "Task":
                TaskManager.Instance.VideoTaskGet("no");
                break;
            case "PassThree":
                StartUI.Instance.VideoGetPassThree("no");
                break;
            case "KongTou":
                UIManager.Instance.VideoGetAirAward("no");
                break;
            case "PlayerUp":
                UIManager.Instance.VideoGetPalyerUp("no");
                break;
            case "JiaSu":
                UIManager.Instance.VideoGetBuyUp("no");
                break;
            case "CarPort":
                UIManager.Instance.VideoGetNewPort("no");
                break;
            case "XinChe":
                UIManager.Instance.GetVideoAward("no");
                break;
            case "FreeCarUp":
                UIManager.Instance.VideoFreeUp("no");
                break;
            case "SanBei":
                UIManager.Instance.SpawnAwardThree("no");
                break;
        }
    }
}
