/*
 * Runs the race HUD and the end-of-race panels each frame. A start countdown shrinks a sprite and
 * then turns on the car's PlayerMove, after which a percentage shows progress toward the finish
 * road. A revive panel drains over time and falls through to the failure panel, and a guide shows
 * while the saved GuanQia value is 0. OnBackMainSceneClick and VideoGetPassThree add diamonds,
 * store the amount in PlayerPrefs "Diam" and start spawnDiam, which launches five flying diamond
 * icons. State is shared through the GameController, GameData, PlayerMove and PlayerPrefs
 * singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;


public class StartUI : MonoBehaviour {

    public static StartUI Instance;

	public Image TimeImage;

	/// <summary>
	/// Countdown step counter: 0 and 1 are countdown steps, and 3 means the race has started, which
	/// unlocks the progress display.
	/// </summary>
	public  int Times = 0;

	public Sprite[] sprites;

	/// <summary>
	/// Seconds gathered between countdown steps; reset at each step.
	/// </summary>
	private float time=0;

	public Text ProgressText;

    public GameObject BanancePanel;

    public Text BalanceGuanqiaText;

    /// <summary>
    /// Ratio of the car's |x|+|z| to the finish's; it can pass 1.0 near the end.
    /// </summary>
    public float percent;

    public GameObject FailedPanel;

    public Text FailedPanelText;

    public GameObject reLivePanel;

    public Image reLiveImage;

    public Image reLiveTimeSprite;

    /// <summary>
    /// Counts down from 3 by a fixed 0.015 per frame, not by Time.deltaTime, so a full drain takes
    /// about 200 frames.
    /// </summary>
    public float reLive_Time;

    public Text Money_text;

    public Text Dim_text;

    public Text SnowMan_text;

    public Text CountText;

    public Text F_Money_text;

    public Text F_Diam_text;

    public GameObject diamfly;

    public Transform diamflyPos;

    public Transform diamFinPos;

    public AudioSource Source;

    public GameObject RightGuide;

    public GameObject LeftGuide;




    void Awake()
    {
        Instance = this;

    }

	// Use this for initialization
	void Start () {
        // Clears the reward amount recorded by the previous race.
        PlayerPrefs.SetInt("Diam", 0);
        GameData.Instance.AllAudioSources = FindObjectsOfType<AudioSource>();
        // A stored "voice" of 1 mutes sound; only sources that exist when Start runs are affected.
        if (PlayerPrefs.GetInt("voice") == 1)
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

        reLive_Time = 3;
    }

	public bool IsPlay=false;
	// Update is called once per frame
	void Update () {
		ShowUI();
        // True only when the saved GuanQia is 0.
        if (PlayerPrefs.GetInt("GuanQia")+1==1)
        {
            GuideActive();
        }

		// Loops the music by hand, rewinding one second before the clip ends; Source.clip must be
		// set.
		if(Source.isPlaying&&Source.time>=Source.clip.length-1){
			Source.time=0;
		}

		// Plays sound 13 once; each countdown step clears IsPlay, so it plays again per step.
		if(!IsPlay){
			AudioController.Instance.playAudioClick(13);
			IsPlay=true;
		}

        #region TimeSprite
        // Trace: after 0.8 s the image shows sprites[0] and Times is 1; after another 0.8 s it
        // shows sprites[1] and Times is 2. Between steps the scale drops 0.01 per frame from 1.
        if (GameController.Instance.IsReady && Times <= 2)
		{
			if (TimeImage.transform.localScale.x >= 0.01f)
			{
				TimeImage.transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
			}
			// Scale falls below 0.65 on about the 36th frame after the sprites[1] step; that ends
			// the countdown.
			if (TimeImage.transform.localScale.x < 0.65f && TimeImage.sprite == sprites[1])
			{
				TimeImage.gameObject.SetActive(false);
				// Setting 3 shuts off this block and opens the progress block below.
				Times = 3;
				GameController.Instance.car.transform.GetComponent<PlayerMove>().enabled = true;
				Source.Play();
			}
			if (Times < 2)
			{
				time += Time.deltaTime;
				if (time >= 0.8f)
				{
					IsPlay = false;
					TimeImage.sprite = sprites[Times];
					Times++;
					TimeImage.transform.localScale = Vector3.one;
					time = 0;
				}
			}

		}
		#endregion
		
		// Fades the music up 0.01 per frame until it passes 0.85, but only while the car audio is
		// silent.
		if(Source.isPlaying && !CarPiaoAudio.Instance.CarAudioSource.isPlaying && Source.volume<=0.85f){
			Source.volume+=0.01f;
		}


        if (Times > 2)
        {

            float SumDistance = Mathf.Abs(PlayerMove.Instance.mine.transform.position.x) + Mathf.Abs(PlayerMove.Instance.mine.transform.position.z);
            // Uses the near z edge of the finish collider. Example: car at (3,0,40) and finish at
            // (10,0,110) with z size 20 gives 43/110 = 0.39, shown as "40%".
            float WinDistance = Mathf.Abs(GameController.Instance.WinRoad.position.x) + Mathf.Abs(GameController.Instance.WinRoad.position.z - GameController.Instance.WinRoad.GetComponent<Collider>().bounds.size.z / 2);

            percent = SumDistance / WinDistance;
            // Above 100 the text keeps its last value.
            if(Mathf.Ceil(percent * 100)<=100)
                ProgressText.text = Mathf.Ceil(percent * 100) + "%";
           
        }

        if (reLivePanel.activeSelf)
        {
            if(reLive_Time>=0)
            {
                reLive_Time -= 0.015f;
                reLiveImage.fillAmount = reLive_Time / 3;
                
                // Below 0.6 the timer shows sprites[0] and below 0.3 it shows sprites[1];
                // CloseRelivePanel restores sprites[2].
                if (reLiveImage.fillAmount <= 0.3f)
                {
                    reLiveTimeSprite.sprite = sprites[1];
                }
                else if (reLiveImage.fillAmount <= 0.6f)
                {
                    reLiveTimeSprite.sprite = sprites[0];
                }
            }
            // reLive_Time goes negative, but fillAmount is clamped at 0, so this check fires once
            // the drain is done.
            if (reLiveImage.fillAmount == 0)
            {
                reLivePanel.SetActive(false);
                ShowBackMainPanel();
            }
           
        }
        // i reaches 5 when spawnDiam's loop ends, so this stop comes after all icons are spawned.
        if (i > 4)
        {
            StopCoroutine("spawnDiam");
        }
	}


    public void OnBackMainSceneClick(int x)
    {
        AudioController.Instance.playAudioClick(5);
        // Example with 3 snowmen: x of 0 grants 5 diamonds, and the video path grants 15 in
        // VideoGetPassThree.
        if (x == 0)
        {

            int diam = 2 + GameController.Instance.BreakSnowManCount;
            GameData.Instance.DiamondCount += diam;
            PlayerPrefs.SetInt("Diam", diam);
            StartCor();
        }
        else
        {
            UnityUseSDK.instance.doublediamond();            
            UnityAndAD.instance.LoadRewardAd("PassThree", "YOUR_AD_UNIT_ID");
            // Pauses the game while the reward ad runs.
            Time.timeScale = 0;            
        }
    }
    public void VideoGetPassThree(string result)
    {
        // The result arrives as a string; anything but "True" shows the failure message.
        if (result == "True")
        {
            int diam = (2 + GameController.Instance.BreakSnowManCount) * 3;
            GameData.Instance.DiamondCount += diam;
            PlayerPrefs.SetInt("Diam", diam);

            StartCor();
            
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
    }

    public void StartCor()
    {
        // Started by name so Update can stop it by the same name.
        StartCoroutine("spawnDiam");
    }



	public int i;

	public void dimaFly()
	{
		// Parents the icon under the object named "Canvas"; it must exist in the scene.
		Smalldiam = Instantiate(diamfly, GameObject.Find("Canvas").transform);
		Smalldiam.transform.position = diamflyPos.position;
		
		var isFly = Smalldiam.GetComponent<IsFlyOver>();		
		    // Passes the current loop index, 0 to 4, so each icon knows its place.
		    isFly.index = i;
		    isFly.Target = diamFinPos;
			isFly.difference=0;

	}

	private GameObject Smalldiam;

	IEnumerator spawnDiam()
	{
		// Uses the shared field i as the loop variable; Update reads it too.
		for ( i = 0; i < 5; i++)
        {
           
            dimaFly();
		   yield return  new WaitForSeconds(0.1f);
        }
	}


    /// <summary>
    /// 返回到主场景
    /// </summary>
    public void OnBackMainClick()
    {
        AudioController.Instance.playAudioClick(2);
        // Saves money before the scene change, because this scene's objects are unloaded.
        PlayerPrefs.SetFloat("NowMoney", (float)GameData.Instance.MyMoney);
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("MainScene");
    }
    /// <summary>
    /// 改变过关计数
    /// </summary>
    public void ChangeCountQuanQia()
    {
        CancelInvoke("SpawnSnowEffect");
        // Example: with GuanQia at 4, the balance panel shows level 4 and the failure panel shows
        // level 5.
        BalanceGuanqiaText.text = "第<b>" + PlayerPrefs.GetInt("GuanQia") + "</b>关";
        FailedPanelText.text= "第<b>" + (PlayerPrefs.GetInt("GuanQia")+1) + "</b>关";

    }

    /// <summary>
    /// 展示主场景面板
    /// </summary>
    public void ShowBackMainPanel()
    {
        // Shows the failure panel only if the player is dead; otherwise the call does nothing.
        if (GameController.Instance.IsDead)
        {
            AudioController.Instance.playAudioClick(4);
            Source.Stop();
            FailedPanel.SetActive(true);
            ChangeCountQuanQia();
        }
    }

    public void ShowReLivePanel()
    {
        reLivePanel.SetActive(true);
    }
    public void CloseRelivePanel()
    {
        reLivePanel.SetActive(false);
        reLive_Time = 3;
        reLiveTimeSprite.sprite = sprites[2];
    }
    /// <summary>
    /// 展示UI
    /// </summary>
    /// 
    public void ShowUI()
    {
        Money_text.text = Store.GetFileSize(GameData.Instance.MyMoney);
        // The snowman count appears twice because each snowman adds one diamond to the reward.
        SnowMan_text.text = "成功碰撞雪人:" + GameController.Instance.BreakSnowManCount + "个" + "\n额外获得钻石:" + GameController.Instance.BreakSnowManCount + "个";    
        
        // Shows the base reward of 2 plus one per snowman.
        CountText.text = "X" + (2 + GameController.Instance.BreakSnowManCount);

        Dim_text.text = "" + GameData.Instance.DiamondCount;
        F_Money_text.text = Store.GetFileSize(GameData.Instance.MyMoney);
        F_Diam_text.text = "" + GameData.Instance.DiamondCount;
    }

    /// <summary>
    /// 引导
    /// </summary>
    public void GuideActive()
    {
        // On PC a press hides the right guide and a release hides the left one; on mobile touching
        // and lifting do the same. Each dismissal restores CarSpeed from NowCarSpeed.
        switch (Plist.Platform)
        {
            case PlatformType.PC:
                if (Input.GetMouseButtonDown(0))
                {
                    if (RightGuide.activeSelf)
                    {
                        RightGuide.SetActive(false);
                        PlayerMove.Instance.CarSpeed = GameController.Instance.NowCarSpeed;
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (LeftGuide.activeSelf)
                    {
                        LeftGuide.SetActive(false);
                        PlayerMove.Instance.CarSpeed = GameController.Instance.NowCarSpeed;
                    }
                }
                break;
            case PlatformType.Mob:

                if (Input.touchCount > 0)
                {
                    if (RightGuide.activeSelf)
                    {
                        RightGuide.SetActive(false);
                        PlayerMove.Instance.CarSpeed = GameController.Instance.NowCarSpeed;
                    }
                }
                if (Input.touchCount==0)
                {
                    if (LeftGuide.activeSelf)
                    {
                        LeftGuide.SetActive(false);
                        PlayerMove.Instance.CarSpeed = GameController.Instance.NowCarSpeed;
                    }
                }
                break;
        }
        
    }
}
