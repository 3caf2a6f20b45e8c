/*
 * Prize wheel with a paid spin (5 diamonds) and up to three free spins gated by rewarded ads. Once
 * the free spins are used up, a "RotaOver" timestamp is saved, and they come back eight hours
 * later. A spin picks an outcome from one roll of 0–99 and applies its reward at once. A DOTween
 * rotation of the wheel then ends by showing ShowAwardPanel with the matching sprite and text.
 * IsRota blocks a new spin until that tween completes, and SpawnRotaAward is the handler for the
 * ad result on the free path.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RotateAward : MonoBehaviour
{
    public GameObject rotaAward;
    /// <summary>
    /// True while no spin is running. It is cleared when a spin starts and set again in the tween's
    /// OnComplete.
    /// </summary>
    public bool IsRota = true;
    public GameObject IntroPanel;
    /// <summary>
    /// Free spins left, kept in step with PlayerPrefs "FreeCount", the stored copy read at start
    /// and on each ad result.
    /// </summary>
    public float FreeCount;
    public Text freeCountText;
    public Text RecoverTime;
    public GameObject ShowAwardPanel;
    /// <summary>
    /// Indexed by outcome number minus one, so it needs at least six sprites in wheel order.
    /// </summary>
    public Sprite[] AllRotaAward;
    public Button FreeBtn;

    public static RotateAward Instance;
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Set by outcomes 4 and 6 so that closing the award panel plays the gold burst once.
    /// </summary>
    private bool canSpawnEffect;
    void Start()
    {
        #region 第一次进游戏检测是否过了8小时
        // RotaOver exists only while the free spins are used up. If 8 hours have passed since it
        // was written, 3 spins are restored now instead of waiting for the countdown.
        if (PlayerPrefs.HasKey("RotaOver"))
        {
            var offline = GetTimeSpan(StringToDateTime(PlayerPrefs.GetString("RotaOver")), System.DateTime.Now);
            if (offline.TotalHours >= 8)
            {
                PlayerPrefs.SetFloat("FreeCount", 3);
                PlayerPrefs.DeleteKey("RotaOver");
            }
        }
        #endregion
        // GameData.Start saves 3 on the first launch and on each new day, before MainScene loads.
        FreeCount = PlayerPrefs.GetFloat("FreeCount");

    }
    void Update()
    {
        freeCountText.text = "免费次数:(" + PlayerPrefs.GetFloat("FreeCount") + "/3)";
        // While no free spins remain, the button stays disabled and the countdown is refreshed
        // every frame. upDateTime re-enables the button when the time is up.
        if (FreeCount == 0)
        {
            FreeBtn.interactable = false;
            upDateTime();
        }
    }
    /// <summary>
    /// 点击关闭面板
    /// </summary>
    public void OnCloseLuckPanelClick()
    {
        AudioController.Instance.playAudioClick(2);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击打开奖励介绍面板
    /// </summary>
    public void OnOpenIntroducePanel()
    {
        AudioController.Instance.playAudioClick(2);
        IntroPanel.SetActive(true);
    }
    /// <summary>
    /// 字符串转为时间
    /// </summary>
    /// <param name="dateTime">字符串时间</param>
    /// <returns></returns>
    private DateTime StringToDateTime(string dateTime)
    {
        // Convert.ToDateTime parses with the current culture, the same culture whose default
        // format "" + DateTime.Now wrote in RecoverFree.
        return Convert.ToDateTime(dateTime);
    }
    /// <summary>
    /// 相关两个时间的时间差
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <returns>相差时间</returns>
    private TimeSpan GetTimeSpan(DateTime startTime, DateTime endTime)
    {
        // Positive when endTime is later. Callers pass the saved time first and now second.
        return endTime - startTime;
    }
    /// <summary>
    /// 关闭奖品说明面板
    /// </summary>
    public void OnCloseIntroPanel()
    {
        AudioController.Instance.playAudioClick(2);
        IntroPanel.SetActive(false);
    }
    /// <summary>
    /// 关闭获得奖品的面板
    /// </summary>
    public void OnCloseAwardIndexPanel()
    {
        // canSpawnEffect is cleared after one burst, so closing the panel again does not repeat
        // it.
        if (canSpawnEffect)
        {
            SpawnEffects.Instance.SpawnManyGold();
            canSpawnEffect = false;
        }
        AudioController.Instance.playAudioClick(2);
        ShowAwardPanel.SetActive(false);
    }
    /// <summary>
    /// 抽取奖励
    /// </summary>
    /// <param name="x">0：钻石抽取奖励。1：免费抽取</param>
    public void OnRotateAwardClick(int x)
    {
        DropAwardModel awardmodel;
        // Drop-table entry for the player's highest car level. Only the four-cars outcome uses it.
        Store.Instance.DropDic.TryGetValue(GameData.Instance.CarMaxLv, out awardmodel);
        if (x == 0)
        {
            if (GameData.Instance.DiamondCount >= 5)
            {
                // A click during a running spin does nothing and costs nothing.
                if (IsRota)
                {
                    AudioController.Instance.playAudioClick(2);
                    IsRota = false;
                    // Random.Range with int bounds excludes the maximum, so roll is 0–99. The
                    // branches below take the slices 0–3 (4%), 4–33 (30%), 34–37 (4%), 38–67
                    // (30%), 68–69 (2%) and 70–99 (30%).
                    int roll = UnityEngine.Random.Range(0, 100);

                    int rotaAnglecount = 0;
                    int totalangle = 0;
                    if (roll<4)
                    {
                        //4小时
                        rotaAnglecount = 1;
                        // The wheel turns two full circles plus 60 degrees per segment, so outcome
                        // 3 ends at 720 + 180 = 900 degrees. rotaAnglecount also picks the sprite
                        // and text shown afterwards.
                        totalangle = 720 + 60*rotaAnglecount;
                        GameData.Instance.MyMoney+=GameData.Instance.CarMoney*7200;                    
                    }
                    else if (roll<34)
                    {
                        
                        //免费下车
                        rotaAnglecount = 2;
                        totalangle = 720 + 60 * rotaAnglecount;
                        Store.Instance.SpawnFourCars(awardmodel.dropvalue);
                        
                    }
                    else if (roll<38)
                    {
                        //钻石
                        rotaAnglecount = 3;
                        totalangle = 720 + 60 * rotaAnglecount;
                        GameData.Instance.DiamondCount += 20;
                        
                    }
                    
                    else if (roll<68)
                    {
                        rotaAnglecount = 4;
                        totalangle = 720 + 60 * rotaAnglecount;
                        GameData.Instance.Coefficient = 5;
                        GameData.Instance.CoeCount++;
                        canSpawnEffect = true;
                        
                    }
                    else if (roll<70)
                    {
                        rotaAnglecount = 5;
                        totalangle = 720 + 60 * rotaAnglecount;
                        GameData.Instance.MyMoney += GameData.Instance.CarMoney * 43200;
                        
                    }
                    else if (roll<100)
                    {
                        rotaAnglecount = 6;
                        totalangle = 720 + 60 * rotaAnglecount;
                        GameData.Instance.JiaSuLongTime += 150;
                        // Capped at 1500: for example, 1400 + 150 gives 1550, which is stored as
                        // 1500.
                        if (GameData.Instance.JiaSuLongTime>1500)
                        {
                            GameData.Instance.JiaSuLongTime = 1500;
                        }
                        canSpawnEffect = true;
                        
                    }                    
                    // FastBeyond360 lets the tween run through the whole totalangle value instead
                    // of taking the shortest way to it. The closure captures rotaAnglecount, so
                    // the panel shows this spin's outcome.
                    rotaAward.transform.DORotate(new Vector3(0, 0, totalangle), 2f, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(() => {
                        
                        IsRota = true;
                        ShowAwardPanel.SetActive(true);
                        ShowAwardPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = AllRotaAward[rotaAnglecount - 1];
                        ShowAwardPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().transform.localScale =new Vector3(1.2f,1.2f,1);
                        ShowAwardPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().SetNativeSize();
                        ShowAwardPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = AwardText(rotaAnglecount);
                    });
                    // The 5 diamonds are taken right after the spin starts, and the reward itself
                    // was already granted above.
                    GameData.Instance.DiamondCount -= 5;
                }
            }
            else
            {

                Store.Instance.SpawnIndexText("钻石不足");
            }
        }
        else
        {
            if (IsRota)
            {
                // Free spin: nothing is rolled here. The game is paused with timeScale 0, and the
                // outcome is applied in SpawnRotaAward once the "Rota" ad result arrives.
                UnityUseSDK.instance.luckcycle();
                UnityAndAD.instance.LoadRewardAd("Rota", "YOUR_AD_SLOT_ID");
                Time.timeScale = 0;
            }
        }
    }
    /// <summary>
    /// 调用广告回调
    /// </summary>
    /// <param name="result"></param>
    public void SpawnRotaAward(string result)
    {

        // Only the exact string "True" counts as a watched ad. Anything else shows the failure
        // text.
        if (result == "True")
        {
            DropAwardModel awardmodel;
            Store.Instance.DropDic.TryGetValue(GameData.Instance.CarMaxLv, out awardmodel);
            AudioController.Instance.playAudioClick(2);
            // With no spins left, the ad result is dropped after the click sound and no spin
            // happens.
            if (FreeCount < 1)
            {
                
                return;
            }
            // The count is re-read from PlayerPrefs so the decrement starts from the stored value.
            // RecoverFree runs after the decrement, so the spin that takes the count to 0 stamps
            // RotaOver and starts the 8-hour countdown.
            FreeCount = PlayerPrefs.GetFloat("FreeCount");
            FreeCount -= 1;
            RecoverFree();
            PlayerPrefs.SetFloat("FreeCount", FreeCount);
            IsRota = false;
            // Same roll table and rewards as the diamond spin.
            int roll = UnityEngine.Random.Range(0, 100);

            int rotaAnglecount = 0;
            int totalangle = 0;
            if (roll < 4)
            {
                //4小时
                rotaAnglecount = 1;
                totalangle = 720 + 60 * rotaAnglecount;
                GameData.Instance.MyMoney += GameData.Instance.CarMoney * 7200;
            }
            else if (roll < 34)
            {

                //免费下车
                rotaAnglecount = 2;
                totalangle = 720 + 60 * rotaAnglecount;
                Store.Instance.SpawnFourCars(awardmodel.dropvalue);

            }
            else if (roll < 38)
            {
                //钻石
                rotaAnglecount = 3;
                totalangle = 720 + 60 * rotaAnglecount;
                GameData.Instance.DiamondCount += 20;

            }

            else if (roll < 68)
            {
                rotaAnglecount = 4;
                totalangle = 720 + 60 * rotaAnglecount;
                GameData.Instance.Coefficient = 5;
                GameData.Instance.CoeCount++;
                canSpawnEffect = true;
            }
            else if (roll < 70)
            {
                rotaAnglecount = 5;
                totalangle = 720 + 60 * rotaAnglecount;
                GameData.Instance.MyMoney += GameData.Instance.CarMoney * 43200;

            }
            else if (roll < 100)
            {
                rotaAnglecount = 6;
                totalangle = 720 + 60 * rotaAnglecount;
                GameData.Instance.JiaSuLongTime += 150;
                if (GameData.Instance.JiaSuLongTime > 1500)
                {
                    GameData.Instance.JiaSuLongTime = 1500;
                }
                canSpawnEffect = true;
            }
            // Each free spin adds to the daily "Today_GeuFastmoneyCount" counter, and the task
            // panel is refreshed to show it.
            PlayerPrefs.SetInt("Today_GeuFastmoneyCount", PlayerPrefs.GetInt("Today_GeuFastmoneyCount") + 1);
            TaskManager.Instance.InitRaskPanel();
            // Free spins animate for 1 second instead of 2.
            rotaAward.transform.DORotate(new Vector3(0, 0, totalangle), 1f, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(() =>
                {

                    IsRota = true;
                    ShowAwardPanel.SetActive(true);
                    ShowAwardPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = AllRotaAward[rotaAnglecount - 1];
                    ShowAwardPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().transform.localScale = new Vector3(1.2f, 1.2f, 1);
                    ShowAwardPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().SetNativeSize();
                    ShowAwardPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = AwardText(rotaAnglecount);
                });
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
     }
    /// <summary>
    /// 奖励文本
    /// </summary>
    /// <param name="index">转轮索引</param>
    /// <returns></returns>
    public string AwardText(int index)
    {
        // Returns an empty string for any index outside 1–6.
        string str = "";
        switch (index)
        {
            case 1:
                str = "四小时金币收益";
                break;
            case 2:
                str = "四辆赛车";
                break;
            case 3:
                str = "钻石X20";
                break;
            case 4:
                str = "5倍收益60s";
                break;
            case 5:
                str = "24小时金币收益";
                break;
            case 6:
                str = "2倍收益加速";
                break;
        }
        return str;
    }
    /// <summary>
    /// 记录8小时之前的次数
    /// </summary>
    public void RecoverFree()
    {
        // Writes the timestamp only when the last free spin is used. Start and upDateTime measure
        // the 8 hours from it.
        if (FreeCount<=0)
        {
            PlayerPrefs.SetString("RotaOver", "" + System.DateTime.Now);
        }
    }
    /// <summary>
    /// 更新免费抽取的恢复时间
    /// </summary>
    public void upDateTime()
    {
        //计算两个时间差所得的小时 分钟 秒
        var SubTime = GetTimeSpan(StringToDateTime(PlayerPrefs.GetString("RotaOver")), System.DateTime.Now);
        // Whole seconds since RotaOver, floored. restSeconds counts down from 8 h = 28800 s.
        int timeTotalSeconds = (int)Mathf.Floor((float)SubTime.TotalSeconds);
        int restSeconds = 8 * 3600 - timeTotalSeconds;
        // Time is up: 3 spins are restored both in memory and in PlayerPrefs, and RotaOver is
        // dropped so it is no longer read. The button is then re-enabled.
        if (restSeconds <= 0)
        {
            PlayerPrefs.SetFloat("FreeCount", 3);
            FreeCount = 3;
            PlayerPrefs.DeleteKey("RotaOver");
            RecoverTime.text = "8:00:00";
            FreeBtn.interactable = true;
            return;
        }
        // For example, 3725 s elapsed leaves 25075 s: hour 6, min (25075 − 21600) / 60 = 57 and
        // sec 55, shown as "6:57:55".
        int hour = restSeconds / 3600;
        //取余数得到分秒数
        int min = (restSeconds - hour * 3600) / 60;
        int sec = restSeconds % 60;
        string str_m = min < 10 ? "0" + min : min.ToString();
        string str_s = sec < 10 ? "0" + sec : sec.ToString();
        RecoverTime.text = hour + ":" + str_m + ":" + str_s;
    }
}
