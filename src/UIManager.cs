/*
 * Runs the game's main screen. Each frame it copies money, diamonds, XP, level, stage and buff
 * timers from GameData into UI texts and sliders, and it opens the level-up panel when XP fills.
 * Button handlers open and close panels and either spend diamonds for a reward at once or set
 * Time.timeScale to 0 and request a rewarded ad. Separate result methods then grant the reward
 * only when their string argument equals "True". Reward amounts shown on a panel are kept in
 * fields or read back from its Text, so the later claim pays what was displayed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Single scene-wide UI controller; other scripts reach it through the static Instance set in
/// Awake.
/// </summary>
public class UIManager : MonoBehaviour
{
    public Text GuanQiaShu;
    public GameObject StorePanel;
    public Text MoneyText;
    public Text addmoneyText;
    public Slider XPSlider;
    public Text myLvText;
    public Text DiamondText;
    public Button SetPanelBtn;
    public GameObject LuckRotaPanel;
    public GameObject AirPanel;
    public GameObject SevenDayPanel;
    public Text ShouYi_Text;
    public Text JiaSu_Text;
    public GameObject LevelUpPanel;
    public GameObject SpeedUpPanel;
    public Slider SpeedUp_Slider;
    public Text FastText;
    public Text ShouYiTime_text;
    public Text JiaShuTime_text;
    /// <summary>
    /// Sign of the next settings-panel slide: 1 moves it right by its width, -1 moves it back, and
    /// it flips after every click.
    /// </summary>
    private int dir = 1;
    /// <summary>
    /// Assigned in Awake, so it is usable from any Start method, including this class's own.
    /// </summary>
    public static UIManager Instance;
    public GameObject ChangeCarPanel;
    public GameObject NewCarPortPanel;
    public GameObject FreeUpCarPanel;
    public GameObject NewCarAwardPanel;
    public GameObject offLinePanel;
    public Animator AllMoney_animator;
    //设置一个值 判断新车位是否成功获得  true 金币雨  与第二次排列卡牌
    public bool IsGetNewCarPort = false;
    public GameObject VideoBuyIndex;
    public GameObject RaskPanel;
    public GameObject LuckIndex;
    public GameObject VoiceBtn;
    public GameObject exitPanel;
    public GameObject OtherPanel;
    public Camera MainCamera;

    public Button FastBtn;

    /// <summary>
    /// Coin reward for the current level-up, cached by ShowLevelUpAward so both claim paths pay the
    /// amount that was displayed.
    /// </summary>
    private double Upgold;

    /// <summary>
    /// Diamond reward for the current level-up, cached alongside Upgold and truncated to int from
    /// the table value.
    /// </summary>
    private int UpFee;

    //金币触发点击  是否成立完成
    public bool IsClick = false;
    //成功升级  UP按钮   或失败
    public bool IsUp = true;

    //保存车辆原级别新生成的等级
    public int OldCarLv = 0;

    //离线多倍领取的数值
    int offLineDima = 0;

    /// <summary>
    /// Index 0 is the sound-on icon and index 1 the muted icon; the sound methods compare the
    /// button's current sprite against these to decide the toggle direction.
    /// </summary>
    public Sprite[] voiceSprite;

    void Awake()
    {
        // Set before any Start runs, which other scripts depend on when they call
        // UIManager.Instance in their own Start.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Runs before the first-run check so the task panel reflects saved progress on the opening
        // frame.
        TaskManager.Instance.InitRaskPanel();
        // A missing "First" key is treated as a fresh install, and the player gets the configured
        // starting money.
        if (!PlayerPrefs.HasKey("First"))
        {
            GameData.Instance.MyMoney = Store.Instance.GetShezhi(4); //开局钱
        }

        // Restores the sound button icon from the saved "voice" preference.
        changeVoiceBtn();

    }


    public void OnShowStoreClick()
    {
        AudioController.Instance.playAudioClick(2);

        // Refreshes the store contents before the panel becomes visible, so the first drawn frame
        // is already current.
        Store.Instance.RefreshUI();

        StorePanel.SetActive(true);

        LockVideoBuy.Instance.Lock();
    }



    void Update()
    {
        // ShowUI runs every frame; it may also trigger a level-up, so UI refresh and level
        // progression share this call.
        ShowUI();
        // While any registered panel is open, the Goods component on the fast button is disabled
        // so it cannot act behind the panel; it is re-enabled as soon as all are closed.
        if (OtherPanelActive())
        {
            FastBtn.GetComponent<Goods>().enabled = false;
        }
        else
            FastBtn.GetComponent<Goods>().enabled = true;
    }


    public void ShowUI()
    {
        //计算收益

       string shouyi= Store.GetFileSize(GameData.Instance.CarMoney*GameData.Instance.Coefficient);
       

        addmoneyText.text = shouyi+"/s";

        MoneyText.text = Store.GetFileSize(GameData.Instance.MyMoney);

        DiamondText.text = "" + GameData.Instance.DiamondCount;

        XPSlider.value = GameData.Instance.XpProgress();
        // A full XP bar triggers the level-up; if Store reports another panel is blocking, the
        // method returns early and skips the rest of this frame's UI updates, retrying on the next
        // frame.
        if (XPSlider.value >=1)
        {
            if (!Store.Instance.CanShowPanel())//判断是否有其他panel
            {
                return;
            }
            // The level is raised and XP reset before ShowLevelUpAward runs, which therefore reads
            // the reward row for the level just left.
            GameData.Instance.MyLv++;
            GameData.Instance.NowXP = 0;
            AudioController.Instance.playAudioClick(10);

            LevelUpPanel.SetActive(true);

            ShowLevelUpAward();
        }
        myLvText.text = "" + GameData.Instance.MyLv;

        int guanQia = PlayerPrefs.GetInt("GuanQia");
        // The saved stage index is zero-based, so the label shows one more; a stored 0 displays
        // stage 1.
        GuanQiaShu.text = "第" + (guanQia + 1) + "关";

        // The multipliers are shown as percentages, for example a Coefficient of 5 displays 500%.
        ShouYi_Text.text = "收益X" + GameData.Instance.Coefficient * 100+"%";
        JiaSu_Text.text = "加速X" + GameData.Instance.jiasuTemp * 100+"%";

        // Each bought income buff adds 60 seconds to the total, and elapsed buffTime is
        // subtracted; for example CoeCount 2 and buffTime 75.3 gives 120 - 75 = 45s.
        ShouYiTime_text.text = (60 * GameData.Instance.CoeCount - (int)GameData.Instance.buffTime) + "s";

        JiaShuTime_text.text = GameData.Instance.JiaSuLongTime + "s";

        // The speed-up slider is scaled to the 1500 cap enforced by the speed-up rewards, so 750
        // shows as half full.
        SpeedUp_Slider.value = GameData.Instance.JiaSuLongTime / 1500f;

        FastText.text = "" + PlayerPrefs.GetInt("bestLv");


        // The video-buy marker appears only when buying by video is allowed and the best car level
        // has reached 15.
        if (GameData.Instance.IsCanVideoBuy&&GameData.Instance.CarMaxLv>=15)
        {
            VideoBuyIndex.SetActive(true);
        }
        else
        {
            VideoBuyIndex.SetActive(false);
        }
        
        
        // The lucky-wheel marker shows while the saved free-spin count is above zero.
        if (PlayerPrefs.GetFloat("FreeCount")>0)
        {
            LuckIndex.SetActive(true);
        }
        else
        {
            LuckIndex.SetActive(false);
        }
    }


    /// <summary>
    /// 点击设置按钮
    /// </summary>
    public void OnMoveSetPanel()
    {

        GameObject SetPanel = SetPanelBtn.transform.parent.gameObject;
        AudioController.Instance.playAudioClick(2);
        // Shifts the parent panel horizontally by its own width in the direction of dir, so two
        // clicks return it to where it started.
        SetPanel.transform.localPosition = new Vector3(SetPanel.transform.localPosition.x + dir * SetPanel.GetComponent<RectTransform>().rect.size.x,
                  SetPanel.transform.localPosition.y, SetPanel.transform.localPosition.z);
        dir *= -1;

    }

    public void OnShowLuckPanelClick()
    {
        AudioController.Instance.playAudioClick(2);
        LuckRotaPanel.SetActive(true);
    }

    public void OnGetAirAwardClick(int index)
    {
        DropAwardModel model;
        // The drop table row for the highest car level supplies the car level used by the four-car
        // reward.
        Store.Instance.DropDic.TryGetValue(GameData.Instance.CarMaxLv, out model);

        // Index 1 pays 5 diamonds at once; any other index goes through a rewarded ad instead.
        if (index==1)
        {
            if (GameData.Instance.DiamondCount>=5)
            {
                AudioController.Instance.playAudioClick(2);

                GameData.Instance.DiamondCount -= 5;

                // The reward type is chosen by comparing the panel's nested label text with two
                // fixed strings, so the label text and these literals must stay identical.
                if (AirPanel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text == "获得4辆赛车")
                {
                    Store.Instance.SpawnFourCars(model.dropvalue);
                }
                else if (AirPanel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text == "5倍收益60s")
                {
                    SpawnEffects.Instance.SpawnManyGold();
                    // Sets the income multiplier to 5, and the CoeCount increment adds another 60
                    // seconds to the displayed buff time.
                    GameData.Instance.Coefficient = 5;

                    GameData.Instance.CoeCount++;
                }
            }
            else
            {
                Store.Instance.SpawnIndexText("钻石不足");
                return;
            }
            
            // The panel closes after payment whichever label is shown; when diamonds are short it
            // stays open because of the return above.
            AirPanel.SetActive(false);
        }
        else
        {
            UnityUseSDK.instance.thowbag();
            UnityAndAD.instance.LoadRewardAd("KongTou", "REWARD_AD_SLOT_ID_1");
            // The game is paused while the ad plays.
            Time.timeScale = 0f;
        }
    }
    /// <summary>
    /// Ad result for the air drop: it grants the same reward as the diamond path without charging,
    /// and closes the panel on both success and failure.
    /// </summary>
    public void VideoGetAirAward(string result)
    {
        if (result == "True")
        {

            DropAwardModel model;
            Store.Instance.DropDic.TryGetValue(GameData.Instance.CarMaxLv, out model);
            if (AirPanel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text == "获得4辆赛车")
            {
                Store.Instance.SpawnFourCars(model.dropvalue);
            }
            else if (AirPanel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text == "5倍收益60s")
            {
                SpawnEffects.Instance.SpawnManyGold();
                GameData.Instance.Coefficient = 5;
                GameData.Instance.CoeCount++;
            }
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
        AirPanel.SetActive(false);
    }
    public void OnCloseAirPanel()
    {
        AudioController.Instance.playAudioClick(2);
        AirPanel.SetActive(false);
    }



    /// <summary>
    /// 打开7日签到页面
    /// </summary>
    public void OnShowSevenDayClick()
    {
        AudioController.Instance.playAudioClick(2);
        SevenDayPanel.SetActive(true);
    }

    public void OnCloseSevenClick()
    {
        AudioController.Instance.playAudioClick(2);
        SevenDayPanel.SetActive(false);
    }



    /// <summary>
    /// 玩家升级
    /// </summary>
    public void ShowLevelUpAward()
    {
        LevelUpPanel.transform.GetChild(1).GetComponent<Text>().text = "" + GameData.Instance.MyLv;
        GoodModle model;

        // Looks up the shop row at MyLv - 1; for example, a level-up from 4 to 5 reads key 4.
        Store.Instance.ShopDic.TryGetValue(GameData.Instance.MyLv-1,out model);

        Upgold = model.awardcion;
        UpFee = (int)model.awardfee;
        LevelUpPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = Store.GetFileSize(model.awardcion);
        LevelUpPanel.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = ""+ model.awardfee;
    }

    public void OnGetLevelUpAwardClick(int x)
    {
        AudioController.Instance.playAudioClick(2);
        // Index 0 claims the plain reward and closes the panel; any other index requests an ad for
        // double.
        if (x == 0)
        {
            GameData.Instance.MyMoney += Upgold;
            GameData.Instance.DiamondCount += UpFee;
            LevelUpPanel.SetActive(false);

        }
        else
        {

            UnityUseSDK.instance.playerupdia();
            UnityAndAD.instance.LoadRewardAd("PlayerUp", "REWARD_AD_SLOT_ID_2");
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// On success it pays twice the cached Upgold and UpFee; on failure the level-up panel stays
    /// open so the plain claim is still possible.
    /// </summary>
    public void VideoGetPalyerUp(string result)
    {
        if (result == "True")
        {
            GameData.Instance.MyMoney +=Upgold*2;
            SevenDayManager.Instance.StartCor();
            GameData.Instance.DiamondCount += UpFee * 2;
            LevelUpPanel.SetActive(false);

        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
    }




    /// <summary>
    /// 打开加速页面
    /// </summary>
    public void OnShowAddSpeedPanel()
    {
        AudioController.Instance.playAudioClick(2);
        SpeedUpPanel.SetActive(true);

    }

    public void OnGetSpeedAward(int x)
    {
        AudioController.Instance.playAudioClick(2);
        if (x == 0)
        {
            // The speed-up costs 5 diamonds and adds 150 seconds, clamped at 1500; for example
            // 1400 + 150 = 1550 becomes 1500.
            if (GameData.Instance.DiamondCount >= 5)
            {
                GameData.Instance.JiaSuLongTime += 150;

                if (GameData.Instance.JiaSuLongTime > 1500)
                {
                    GameData.Instance.JiaSuLongTime = 1500;
                }


                GameData.Instance.DiamondCount -= 5;
                // Counts today's speed-up purchases in PlayerPrefs, and the task panel is
                // refreshed right after so task progress shows it.
                PlayerPrefs.SetInt("Today_GeuFastmoneyCount", PlayerPrefs.GetInt("Today_GeuFastmoneyCount") + 1);

                TaskManager.Instance.InitRaskPanel();
                OnCloseSpeedPanelClick();
                SpawnEffects.Instance.SpawnManyGold();

            }
            else
            {
                Store.Instance.SpawnIndexText("钻石不足");
            }
        }
        else
        {
            UnityUseSDK.instance.doublespeed();
            UnityAndAD.instance.LoadRewardAd("JiaSu", "REWARD_AD_SLOT_ID_3");
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// Ad result for the speed-up: on success it applies the same +150 second, clamped grant and
    /// daily count as the diamond path, without the cost.
    /// </summary>
    public void VideoGetBuyUp(string result)
    {
        if (result == "True")
        {
            GameData.Instance.JiaSuLongTime += 150;

            if (GameData.Instance.JiaSuLongTime > 1500)
            {
                GameData.Instance.JiaSuLongTime = 1500;
            }

            PlayerPrefs.SetInt("Today_GeuFastmoneyCount", PlayerPrefs.GetInt("Today_GeuFastmoneyCount") + 1);

            TaskManager.Instance.InitRaskPanel();
            OnCloseSpeedPanelClick();
            SpawnEffects.Instance.SpawnManyGold();

        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
    }

    public void OnCloseSpeedPanelClick()
    {
        AudioController.Instance.playAudioClick(2);
        SpeedUpPanel.SetActive(false);
    }

    /// <summary>
    /// 打开更换车辆的面板
    /// </summary>
    public void OnOpenChangeCarPanel()
    {
        AudioController.Instance.playAudioClick(2);
        ChangeCarPanel.SetActive(true);
        // Refresh is called after activation so the scroll list lays out while visible.
        ScrollRectCenter.Instance.Refresh();
        
    }

    public void OnCloseChangeCarPanel()
    {
        AudioController.Instance.playAudioClick(2);
        ChangeCarPanel.SetActive(false);
    }


    public void OnShowNewCarPortPanel()
    {
        NewCarPortPanel.SetActive(true);
        // Displays a diamond reward of 5 + (CarMaxLv - 3); for example CarMaxLv 10 shows 12.
        NewCarPortPanel.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "" + (5+(GameData.Instance.CarMaxLv-3));
    }

    /// <summary>
    /// Index 0 closes the panel without a reward; any other index requests an ad that grants the
    /// displayed diamonds.
    /// </summary>
    public void OnGetNewCarPortAwardClick(int index)
    {
        AudioController.Instance.playAudioClick(2);
        if (index == 0)
        {
            NewCarPortPanel.SetActive(false);
            IsGetNewCarPort = true;
            
        }
        else
        {
            UnityUseSDK.instance.newportdia();
            UnityAndAD.instance.LoadRewardAd("CarPort", "REWARD_AD_SLOT_ID_4");
            Time.timeScale = 0f;
        }
    }

    public void VideoGetNewPort(string result)
    {
        if (result == "True")
        {
            // The amount is parsed back from the Text written by OnShowNewCarPortPanel, so that
            // label must hold a plain integer.
            GameData.Instance.DiamondCount += int.Parse(NewCarPortPanel.transform.GetChild(3).GetChild(0).GetComponent<Text>().text);
            SevenDayManager.Instance.StartCor();
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
        NewCarPortPanel.SetActive(false);
        // The flag is set whether or not the ad succeeded, so the follow-up step keyed on it
        // always proceeds.
        IsGetNewCarPort = true;
    }


    /// <summary>
    /// 免费合成
    /// </summary>
    public void ShowFreeUoPanel()
    {
        FreeUpCarPanel.SetActive(true);
        DropAwardModel model;
        // OldCarLv must already hold the car level being merged; it selects the row whose
        // freeupfee is shown as the diamond price.
        Store.Instance.DropDic.TryGetValue(OldCarLv, out model);
        print(OldCarLv);
        print(model.freeupfee);
        FreeUpCarPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "" + model.freeupfee;

    }

    public void OnFreeCarLvUpCilck(int index)
    {
        AudioController.Instance.playAudioClick(2);
        DropAwardModel model;
        Store.Instance.DropDic.TryGetValue(OldCarLv, out model);

        // Index 0 pays diamonds, index 1 requests an ad, and any other value declines; every path
        // that closes the panel also sets IsClick, and IsUp records whether the upgrade succeeds.
        if (index == 0)
        {
            if (GameData.Instance.DiamondCount >= model.freeupfee)
            {
                GameData.Instance.DiamondCount -= model.freeupfee;
                IsUp = true;
                IsClick = true;
                FreeUpCarPanel.SetActive(false);
            }
            else
            {
                Store.Instance.SpawnIndexText("钻石不足");
            }
        }
        else if (index == 1)
        {
            UnityUseSDK.instance.freeuptv();
            UnityAndAD.instance.LoadRewardAd("FreeCarUp", "REWARD_AD_SLOT_ID_5");
            Time.timeScale = 0f;
        }
        else
        {
            IsUp = false;
            IsClick = true;
            FreeUpCarPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Ad result for the free upgrade: IsClick is always set and the panel closes, while IsUp
    /// follows the ad result, so a failed ad counts as declining.
    /// </summary>
    public void VideoFreeUp(string result)
    {
        if (result == "True")
        {
            IsUp = true;
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
            IsUp = false;
        }
        IsClick = true;
        FreeUpCarPanel.SetActive(false);
    }


    public void OnNewCarClick(int index)
    {
        AudioController.Instance.playAudioClick(2);
        if (index==0)
        {
            NewCarAwardPanel.SetActive(false);

        }
        else
        {

            UnityUseSDK.instance.newcartvdia();
            UnityAndAD.instance.LoadRewardAd("XinChe", "REWARD_AD_SLOT_ID_6");
            Time.timeScale = 0f;

        }
        


    }

    /// <summary>
    /// Ad result for the new car: on success it adds the unlockvalue of the drop row at the highest
    /// car level; the panel closes either way.
    /// </summary>
    public void GetVideoAward(string result)
    {
        if (result == "True")
        {
            DropAwardModel model;
            Store.Instance.DropDic.TryGetValue(GameData.Instance.CarMaxLv, out model);
            GameData.Instance.DiamondCount += model.unlockvalue;
            SevenDayManager.Instance.StartCor();
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
            
        }
        NewCarAwardPanel.SetActive(false);
    }

   




    public void OffLinePanel()
    {
        offLinePanel.SetActive(true);
        // The displayed coin amount is GetTime() / 2 times CarMoney per second of offline time.
        offLinePanel.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = Store.GetFileSize(SevenDayManager.Instance.GetTime() / 2d  * GameData.Instance.CarMoney);
        Text tm = offLinePanel.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>();
        // The double-claim diamond price is half the best car level, using integer division with a
        // floor of 1; for example 7 gives 3, and 1 or lower gives 1.
        if (GameData.Instance.CarMaxLv > 1)
        {
            offLineDima = GameData.Instance.CarMaxLv / 2;
            tm.text = "" + offLineDima;
        }
        else
        {
            offLineDima = 1;
            tm.text = "" + offLineDima;
        }
    }

    public void OnGetOffLineClick(int index)
    {
        AudioController.Instance.playAudioClick(2);
        // Offline pay is OffLineTimes / 2 * CarMoney; for example 600 and 10 give 3000, index 1
        // pays 6000 for offLineDima diamonds, and the ad path in SpawnAwardThree pays 9000.
        if (index == 0)
        {
            GameData.Instance.MyMoney += SevenDayManager.Instance.OffLineTimes / 2d * GameData.Instance.CarMoney;
            SpawnEffects.Instance.SpawnManyGoldCenter();
            AudioController.Instance.playAudioClick(5);
            offLinePanel.SetActive(false);
        }
        else if (index == 1)
        {
            if (GameData.Instance.DiamondCount >= offLineDima)
            {
                GameData.Instance.DiamondCount -= offLineDima;
                GameData.Instance.MyMoney += SevenDayManager.Instance.OffLineTimes / 2d * GameData.Instance.CarMoney * 2;
                SpawnEffects.Instance.SpawnManyGoldCenter();
                AudioController.Instance.playAudioClick(5);
            }
            else
            {
                Store.Instance.SpawnIndexText("钻石不足");
                // Returning here keeps the panel open so the player can still pick another option.
                return;
            }
            offLinePanel.SetActive(false);
        }
        else
        {
            UnityUseSDK.instance.awayfee();
            UnityAndAD.instance.LoadRewardAd("SanBei", "REWARD_AD_SLOT_ID_7");
            Time.timeScale = 0f;
        }

    }


    /// <summary>
    /// Ad result for the triple offline reward; on failure the panel stays open so the other claims
    /// remain available.
    /// </summary>
    public void SpawnAwardThree(string result)
    {
        if (result == "True")
        {
            GameData.Instance.MyMoney += SevenDayManager.Instance.OffLineTimes / 2d * GameData.Instance.CarMoney * 3;
            SpawnEffects.Instance.SpawnManyGoldCenter();
            AudioController.Instance.playAudioClick(5);
            offLinePanel.SetActive(false);
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
    }

    public void OpenRaskPanelClick(int index)
    {
        AudioController.Instance.playAudioClick(2);
        if (index == 0)
        {
            RaskPanel.SetActive(true);
        }
        else
        {
            RaskPanel.SetActive(false);
        }
    }


    /// <summary>
    /// 选择声音
    /// </summary>
    public void ChooseVoiceState()
    {
       
        // Toggles the icon by comparing the current sprite, then saves "voice" as 1 for muted and
        // 0 for sound on.
        if (VoiceBtn.GetComponent<Image>().sprite == voiceSprite[0])
        {
            VoiceBtn.GetComponent<Image>().sprite = voiceSprite[1];
            PlayerPrefs.SetInt("voice", 1);

        }
        else
        {
            VoiceBtn.GetComponent<Image>().sprite = voiceSprite[0];
            PlayerPrefs.SetInt("voice", 0);
        }

        // Applies the saved state to every AudioSource listed in GameData, muting all of them when
        // "voice" is 1.
        if (PlayerPrefs.GetInt("voice")==1)
        {
            for (int i = 0; i < GameData.Instance.AllAudioSources.Length; i++)
            {
                GameData.Instance.AllAudioSources[i].mute = true;
            }
        }
        else
        {
            for (int i = 0; i < GameData.Instance.AllAudioSources.Length; i++)
            {
                GameData.Instance.AllAudioSources[i].mute = false;
            }
        }
        



    }


    /// <summary>
    /// Sets only the icon from the saved preference; it does not change mute state on the audio
    /// sources.
    /// </summary>
    public void changeVoiceBtn()
    {
        if (PlayerPrefs.GetInt("voice")==1)
        {
            VoiceBtn.GetComponent<Image>().sprite = voiceSprite[1];
        }
        else
        {
            VoiceBtn.GetComponent<Image>().sprite = voiceSprite[0];
        }
    }

    /// <summary>
    /// Panels checked by OtherPanelActive; each entry must be assigned, because the loop reads
    /// activeSelf on every element.
    /// </summary>
    public GameObject[] AllUIPanel;

    /// <summary>
    /// Returns true at the first active panel; an empty array returns false.
    /// </summary>
    public bool OtherPanelActive()
    {
        for (int i = 0; i < AllUIPanel.Length; i++)
        {
            if (AllUIPanel[i].activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    public void openExitGamePanel()
    {
        exitPanel.SetActive(true);
    }

    public void closeExitGamePanel()
    {
        exitPanel.SetActive(false);
        // Input.backButtonLeavesApp set to false keeps the Android back button from quitting the
        // app after the exit dialog closes.
        Input.backButtonLeavesApp = false;
    }
    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// A value of 0 shows the extra panel; any other value hides it.
    /// </summary>
    public void OtherPanelSet(int a)
    {
        if (a ==0)
        {
            OtherPanel.SetActive(true);
        }
        else
        {
            OtherPanel.SetActive(false);
        }
    }
}
