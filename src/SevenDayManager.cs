/*
 * Runs the seven-day sign-in panel and measures offline time. PlayerPrefs holds the state:
 * "SignIn" counts the days claimed, "SingIntime" stamps the last claim, and "LastTime" feeds the
 * capped offline seconds read in Awake. Start stamps the times on a first run and sets up the
 * buttons. A claim, plain or doubled after a rewarded ad, adds the diamonds printed on that day's
 * button, restamps the time, flies five diamond icons toward dimPos and refreshes the buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SevenDayManager : MonoBehaviour
{
    public static SevenDayManager Instance;
    private void Awake()
    {
        Instance = this;
        if (PlayerPrefs.HasKey("First"))
        {
            // This runs only once "First" has been saved, so a first run leaves OffLineTimes at 0.
            OffLineTimes = GetTime();
        }
    }
    public Button[] toggles;
    public Button DoubleBtn;
    public GameObject SmallDot;
    public bool IsLogin;
    public Transform dimPos;
    public Transform dimaStart;
    /// <summary>
    /// Seconds since "LastTime", floored and capped at 1800 (30 minutes).
    /// </summary>
    public double OffLineTimes;
    void Start()
    {
        if(!PlayerPrefs.HasKey("First"))
        {
            // Without "First", the sign-in and last-exit stamps start at now, so the parse below
            // finds a stored time.
            PlayerPrefs.SetString("SingIntime", GetDateTime());
            GetLastTime();
        }
        SignInButtonManager();
        if(PlayerPrefs.HasKey("SingIntime"))
        {
            IsNewDay();
        }
        GetOfflineTime(System.DateTime.Now - StringToDateTime(PlayerPrefs.GetString("SingIntime")));
    }
    private string GetDateTime()
    {
        
        return System.DateTime.Now.ToString();
    }
    /// <summary>
    /// Parses with the current culture, the same one DateTime.Now.ToString() used when writing the
    /// stamps.
    /// </summary>
    private DateTime StringToDateTime(string dateTime)
    {
        return Convert.ToDateTime(dateTime);
    }
    private TimeSpan GetTimeSpan(DateTime startTime, DateTime endTime)
    {
        return endTime - startTime;
    }
    void GetOfflineTime(TimeSpan timeSpan)
    {
          var Days = timeSpan.Days;
         var Hours = timeSpan.Hours;
        var Minutes = timeSpan.Minutes;
          int Second = timeSpan.Seconds;
      }
    /// <summary>
    /// 判断翻日
    /// </summary>
    /// <returns></returns>
    private bool IsNewDay()
    {
        // Compares only the calendar day and month of the last claim with today's. Any difference
        // counts as a new day.
        int day = DateTime.Now.Day;
        int month = DateTime.Now.Month;
        int lastday = StringToDateTime(PlayerPrefs.GetString("SingIntime")).Day;
        int lastmonth = StringToDateTime(PlayerPrefs.GetString("SingIntime")).Month;
        if (day != lastday || month!=lastmonth)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 签到点击
    /// </summary>
    /// <param name="index"> 0签到1双倍签到</param>
    public void ToSignIn(int index)
    {
        if (index == 1)
        {
            // A doubled claim goes through a rewarded ad. The game is paused here, and
            // LoginDoubleDiam makes the claim when the result comes back.
            UnityUseSDK.instance.qddouble();
            UnityAndAD.instance.LoadRewardAd("QianDao", "YOUR_AD_SLOT_ID");
            Time.timeScale = 0;
            return;
        }
        AudioController.Instance.playAudioClick(6);
        // A missing key counts as 0 claims, so the first claim stores 1.
        if (PlayerPrefs.HasKey("SignIn"))
        {
            int x= PlayerPrefs.GetInt("SignIn")+1;
            PlayerPrefs.SetInt("SignIn", x);
        }
        else
        {
            PlayerPrefs.SetInt("SignIn",1);
        }
        PlayerPrefs.SetString("SingIntime", GetDateTime());
        int i = PlayerPrefs.GetInt("SignIn");
        // The reward is read from the number on the label (child 2) of the claimed day's button.
        // For example, after the third claim SignIn is 3 and toggles[2]'s text is parsed.
        // int.Parse throws if that text is not an integer.
        GameData.Instance.DiamondCount +=int.Parse(toggles[i-1].gameObject.transform.GetChild(2).GetComponent<Text>().text);
        UIManager.Instance.OnCloseSevenClick();
        StartCor();
        SignInButtonManager();
    }
    /// <summary>
    /// 广告回调
    /// </summary>
    /// <param name="result"></param>
    public void LoginDoubleDiam(string result)
    {

        // Same steps as a plain claim in ToSignIn, but the day's diamonds are doubled.
        if (result == "True")
        {
            AudioController.Instance.playAudioClick(6);
            if (PlayerPrefs.HasKey("SignIn"))
            {
                int x = PlayerPrefs.GetInt("SignIn") + 1;
                PlayerPrefs.SetInt("SignIn", x);
            }
            else
            {
                PlayerPrefs.SetInt("SignIn", 1);
            }
            PlayerPrefs.SetString("SingIntime", GetDateTime());
            int i = PlayerPrefs.GetInt("SignIn");
            GameData.Instance.DiamondCount += int.Parse(toggles[i - 1].gameObject.transform.GetChild(2).GetComponent<Text>().text)*2;
            UIManager.Instance.OnCloseSevenClick();
            StartCor();
            SignInButtonManager();
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
    }
    /// <summary>
    /// 开始生成钻石协程
    /// </summary>
    public void StartCor()
    {
        StartCoroutine("SpawnDiam");
        AudioController.Instance.playAudioClick(5);
    }
    public GameObject diamfly;
    /// <summary>
    /// Index of the diamond being spawned. SpawnDiam advances it, and dimaFly copies it into each
    /// IsFlyOver.
    /// </summary>
    public int i;
    /// <summary>
    /// 生成钻石
    /// </summary>
    public void dimaFly()
    {
        // Needs a GameObject named "Canvas". The icon starts at this panel's position and flies to
        // dimPos.
        GameObject diam = Instantiate(diamfly, GameObject.Find("Canvas").transform);
        diam.transform.position = this.transform.position;
        IsFlyOver fs = diam.GetComponent<IsFlyOver>();
        fs.index = i;
        fs.Target = dimPos;
        fs.difference = 1;
    }
    IEnumerator SpawnDiam()
    {
        i = 0;
        // Five icons, 0.1 s apart in scaled time, with indexes 0–4.
        while (i<5)
        {
            dimaFly();
            yield return new WaitForSeconds(0.1f);
            i++;
        }
        StopCoroutine("SpawnDiam");
    }//------------------------获得离线奖励面板部分代码----------
    /// <summary>
    /// 签到按钮交互性管理
    /// </summary>
    void SignInButtonManager()
    {
        // After all seven days a new day starts the week again at day 1, as GameData.Start does.
        if (PlayerPrefs.GetInt("SignIn") >= toggles.Length && IsNewDay())
        {
            PlayerPrefs.SetInt("SignIn", 0);
        }
        for (int i = 0; i < toggles.Length; i++)
        {
            if (PlayerPrefs.HasKey("SignIn"))
            {
                // Days already claimed (index below SignIn) show their child 3 marker, so SignIn 3
                // marks days 0–2.
                if (i<PlayerPrefs.GetInt("SignIn"))
                {
                    toggles[i].transform.GetChild(3).gameObject.SetActive(true);
                }
                else
                {
                    toggles[i].transform.GetChild(3).gameObject.SetActive(false);
                }
            }
            else
            {
                toggles[i].transform.GetChild(3).gameObject.SetActive(false);
            }
            
            // Every button starts disabled, and at most one is enabled below.
            toggles[i].interactable = false;    
        }
        
        if (PlayerPrefs.HasKey("SignIn"))
        {
            int x = PlayerPrefs.GetInt("SignIn");
            // On a new day, only the next unclaimed day's button is enabled and the dot is shown.
            // On the same day, the double button is disabled as well.
            if (IsNewDay())
            {
                // Indexes by the claim count: the next day to claim.
                toggles[x].interactable = true;
                IsLogin = true;
                SmallDot.SetActive(true);
            }
            else
            {
                IsLogin = false;
                SmallDot.SetActive(false);
                DoubleBtn.interactable = false;
            }
        }
        else
        {
            // Never signed in, so day 1 is the one to claim.
            toggles[0].interactable = true;
            IsLogin = true;
              SmallDot.SetActive(true);
        }
    }
    /// <summary>
    /// 计算离线时间
    /// </summary>
    /// <returns></returns>
    public double GetTime()
    {
        var SubTime = GetTimeSpan(StringToDateTime(PlayerPrefs.GetString("LastTime")), System.DateTime.Now);
        // For example, 2 hours away gives 7200 s, which is returned as 1800.
        double seconds = Math.Floor(SubTime.TotalSeconds);
        if (seconds >= 30*60)
        {
            seconds = 30 * 60;
        }
        return seconds;
    }
    /// <summary>
    /// 记录退出之前的时间
    /// </summary>
    public void GetLastTime()
    {
        // Written in the current culture's default format, which GetTime parses back.
        PlayerPrefs.SetString("LastTime", "" + System.DateTime.Now);
    }
}
