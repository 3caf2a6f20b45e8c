/*
 * Passes named events to the current Android activity: each public method calls the Java method of
 * the same name with no arguments, except UMLevel, which passes the level string. instance and
 * DontDestroyOnLoad are set in Awake, but the activity is fetched in Start, so no call may come
 * before Start has run.
 */
using UnityEngine;

public class UnityUseSDK : MonoBehaviour
{
    public static UnityUseSDK instance;
    /// <summary>
    /// Same activity object that UnityAndAD fetches; every event below is a method on it.
    /// </summary>
    AndroidJavaObject UMManager;

    void Awake()
    {
        // Done in Awake here, unlike UnityAndAD, which does it in Start.
        DontDestroyOnLoad(this);
        instance = this;
    }
    void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Stays null until this runs, so any call to the methods below before Start fails.
        UMManager = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void UMBeginGame()
    {
        // Called with no arguments, like every event method except UMLevel.
        UMManager.Call("UMBeginGame");
    }

    /// <summary>
    /// 广播事件----关闭飞船
    /// </summary>
    public void awayfee()
    {
        UMManager.Call("awayfee");
    }

    /// <summary>
    /// 广播事件----钻石翻倍
    /// </summary>
    public void doublediamond()
    {
        UMManager.Call("doublediamond");
    }

    /// <summary>
    /// 广播事件----火箭加速
    /// </summary>
    public void doublespeed()
    {
        UMManager.Call("doublespeed");
    }

    /// <summary>
    /// 广播事件----免费车上线
    /// </summary>
    public void freecar()
    {
        UMManager.Call("freecar");
    }

    /// <summary>
    /// 广播事件----免费领取十抽
    /// </summary>
    public void freeuptv()
    {
        UMManager.Call("freeuptv");
    }

    /// <summary>
    /// 广播事件----转盘
    /// </summary>
    public void luckcycle()
    {
        UMManager.Call("luckcycle");
    }

    /// <summary>
    /// 广播事件----钻石看视频得新车
    /// </summary>
    public void newcartvdia()
    {
        UMManager.Call("newcartvdia");
    }

    /// <summary>
    /// 广播事件----钻石造物机
    /// </summary>
    public void newportdia()
    {
        UMManager.Call("newportdia");
    }

    /// <summary>
    /// 广播事件----钻石升高一颗
    /// </summary>
    public void playerupdia()
    {
        UMManager.Call("playerupdia");
    }

    /// <summary>
    /// 广播事件---钻石领取双倍
    /// </summary>
    public void qddouble()
    {
        UMManager.Call("qddouble");
    }

    /// <summary>
    /// 广播事件---福袋
    /// </summary>
    public void thowbag()
    {
        UMManager.Call("thowbag");
    }

    /// <summary>
    /// 广播事件----三倍钻石
    /// </summary>
    public void Tvad()
    {
        UMManager.Call("Tvad");
    }

    /// <summary>
    /// 等级回调
    /// </summary>
    public void UMLevel(string level)
    {
        // The level is sent as the string given, with no conversion or check.
        UMManager.Call("UMLevel", level);
    }
}
