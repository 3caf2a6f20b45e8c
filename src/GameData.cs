/*
 * Loads the JSON config tables from Resources into InitData and indexes cars, car names and wheel
 * rewards in dictionaries keyed by level or id. It also holds the player's live economy: money,
 * diamonds, level and experience. Awake restores values from PlayerPrefs and builds the tables in
 * dependency order. Start applies the mute flag and either resets the daily counters or runs
 * first-launch setup. Update adds income on a timer and counts down the boost and diamond buffs.
 * Progress is written to a Game.txt JSON file when the app loses focus, quits or the game starts,
 * and ReadJson rebuilds the car slots from that file.
 */
using DG.DOTweenPro;
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameData : MonoBehaviour
{

    /// <summary>
    /// Starts at 1, but Awake overwrites it from PlayerPrefs, which returns 0 when the key has
    /// never been stored.
    /// </summary>
    public int CarMaxLv = 1;

    /// <summary>
    /// Assigned in Awake before any of the table loaders run; other scripts reach this object
    /// through it.
    /// </summary>
    public static GameData Instance;//唯一
    
    public int GuanQia;//关卡

    public List<GameObject> AllGoldCars = new List<GameObject>();//所有黄金车

    private double myMoney;
    /// <summary>
    /// Every assignment, including the += in NowMoney, sets the money counter's "IsBig" animator
    /// flag, but only while MainScene is active.
    /// </summary>
    public double MyMoney
    {
        get { return myMoney; }

        set
        {
            myMoney = value;

            if (SceneManager.GetActiveScene().name == "MainScene")
            {
                UIManager.Instance.AllMoney_animator.SetBool("IsBig", true);
            }
        }

    }

    public int DiamondCount;//钻石数

    public int MyLv;//等级


    public double NowXP;//经验值
    /// <summary>
    /// 每关卡获得的秒产
    /// </summary>
    public double CarMoney;



    /// <summary>
    /// 1 is the normal income multiplier. Update treats 5 as the active diamond buff and drops it
    /// back to 1 when the buff time runs out.
    /// </summary>
    public int Coefficient;//系数
    /// <summary>
    /// Sets the buff length in minutes: the buff lasts 60 × CoeCount seconds.
    /// </summary>
    public int CoeCount;//对于钻石系数多少次
    public int MiaoChan;//秒产几倍


    //系数相关

    public float buffTime;//系数计时

    /// <summary>
    /// Seconds between income ticks: 2 normally, 1 while a boost is running.
    /// </summary>
    public int JiaSuTime;//加速时间
    /// <summary>
    /// Boost seconds remaining. Update lowers it by one for each full second that passes.
    /// </summary>
    public int JiaSuLongTime;//加速频率
    public int jiasuTemp;//加速秒数

    //车相关
    public GameObject image;
    public Sprite sprite;//汽车图片

    /// <summary>
    /// Filled by InitShopDic from InitData.rotaData and keyed by reward id.
    /// </summary>
    public Dictionary<int, RotaAwardModel> ZhuanPan = new Dictionary<int, RotaAwardModel>();
    /// <summary>
    /// Filled by InitAllCarDic and keyed by car level.
    /// </summary>
    public Dictionary<int, CarModel> Allcar = new Dictionary<int, CarModel>();
    public Dictionary<int, CarNameModel> AllCarName = new Dictionary<int, CarNameModel>();

    public int Today_SuccessCount;//当前关卡

    public float Today_ReLiveCount;//元宝双倍次数
    public int Today_GeuFastmoneyCount;//升级速度

    public Text Lujin;

    public AudioSource[] AllAudioSources;

    private void Awake()
    {
        Application.runInBackground = true;
        Application.targetFrameRate = 60;

        CarMaxLv = PlayerPrefs.GetInt("CarMaxLv");
        // Money is stored in PlayerPrefs as a float, so it only keeps float precision across
        // sessions.
        MyMoney = PlayerPrefs.GetFloat("NowMoney");

        // Fixed to Mob here, so JsonPath and ReadJson take the persistentDataPath branch.
        Plist.Platform = PlatformType.Mob;
        Instance = this;
        
        
        // Order matters: InitShopDic reads what Initzhuanpan loaded, InitAllCarDic reads
        // InitAllCar's result, and InitCarIndex reads InitCarName's result.
        InitLevel();
        Initshezhi();
        Initzhuanpan();
        InitShopDic();
        InitDropAward();
        InitAllCar();
        InitAllCarDic();
        InitCarName();
        InitCarIndex();
        Coefficient = 1;

      

    }


    #region 切后锁屏重新加载秒产
    /// <summary>
    /// 切出游戏触发
    /// </summary>
    /// <param name="isPause"></param>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // Clears the "Diam" key each time the app is paused.
            PlayerPrefs.SetInt("Diam", 0);
        }

    }
    /// <summary>
    /// 切出游戏触发
    /// </summary>
    /// <param name="isFocus"></param>
    private void OnApplicationFocus(bool isFocus)
    {
        // Losing focus saves progress. The JSON save and last-time record happen only in
        // MainScene, but money is stored from any scene.
        if (isFocus == false)
        {
            if(SceneManager.GetActiveScene().name== "MainScene")
            {
                //最后时间差
                SevenDayManager.Instance.GetLastTime();
                //跳转场景做存储
                SaveJson();

            }


            //当前金币数存储
            PlayerPrefs.SetFloat("NowMoney",(float) MyMoney);

        }
    }
    #endregion

    private void Start()
    {
        AllAudioSources = FindObjectsOfType<AudioSource>();
        if (PlayerPrefs.GetInt("voice") == 1)
        {
            for (int i = 0; i < AllAudioSources.Length; i++)
            {
                AllAudioSources[i].mute = true;
            }
        }
        else
        {
            for (int i = 0; i < AllAudioSources.Length; i++)
            {
                AllAudioSources[i].mute = false;
            }
        }
        // "First" is set by SaveJson, OnApplicationQuit and the start button, so it is present
        // only after an earlier session saved.
        if (PlayerPrefs.HasKey("First"))
        {
            //脱离游戏新的一天
            if (PlayerPrefs.GetInt("Today")!=DateTime.Now.Day)
            {
                #region 重置今天


                // The day's success baseline becomes the level stored at the start of that day.
                PlayerPrefs.SetInt("Today_SuccessCount", PlayerPrefs.GetInt("GuanQia"));
                PlayerPrefs.SetFloat("Today_ReLiveCount", 0);
                PlayerPrefs.SetInt("Today_GeuFastmoneyCount", 0);
                PlayerPrefs.SetInt("Today", DateTime.Now.Day);
                PlayerPrefs.SetFloat("FreeCount", 3);
                PlayerPrefs.SetString("TaskFinish", "");
                PlayerPrefs.DeleteKey("FinTask");
                // The sign-in counter wraps back to 0 once it reaches 7 or more.
                if (PlayerPrefs.GetInt("SignIn")>=7)
                {
                    PlayerPrefs.SetInt("SignIn", 0);
                }

                #endregion

                // Clearing offLineShown makes Update show the offline panel once MainScene is active.
                offLineShown = false;
            }
            else
            {
                //需要存储的需要读取
                Today_SuccessCount = PlayerPrefs.GetInt("Today_SuccessCount");
                // On the same day the stored counters are reloaded into the fields. On a new day
                // the fields keep their defaults.
                Today_ReLiveCount = PlayerPrefs.GetFloat("Today_ReLiveCount");
                Today_GeuFastmoneyCount = PlayerPrefs.GetInt("Today_GeuFastmoneyCount");
            }


        }
        else
        {
            //首次加载   初始化
            MyLv = 1;
            GuanQia = 1;
            PlayerPrefs.SetInt("bestLv", 1);
            PlayerPrefs.SetInt("ChoseCarLv", 1);
            PlayerPrefs.SetInt("Today", DateTime.Now.Day);
            PlayerPrefs.SetInt("Today_SuccessCount", 0);
            PlayerPrefs.SetFloat("Today_ReLiveCount", 0);
            PlayerPrefs.SetInt("Today_GeuFastmoneyCount", 0);
            PlayerPrefs.SetFloat("FreeCount", 3);
            PlayerPrefs.SetString("TaskFinish", "");

            PlayerPrefs.SetInt("voice", 0);
            // A fresh install sets this to true, so the offline panel is not shown on the first
            // launch.
            offLineShown = true;

        }
        // Keeps this object alive when the scene changes, so its timers and money carry over into
        // the Game scene.
        DontDestroyOnLoad(this);

        jiasuTemp = 1;
        JiaSuTime = 2;
    }

    /// <summary>
    /// Becomes false only when a new day is detected in Start. Update then waits until MainScene is
    /// active, shows the offline panel once and sets it back to true.
    /// </summary>
    bool offLineShown;
    float time;
    float boostTime;
    public bool IsSpawnJumpText;//动画是否在播放，挨个播放很丑
    private void Update()
    {
        #region 上次离线加速
        if (offLineShown == false)
        {
            if (SceneManager.GetActiveScene().name== "MainScene")
            {
                UIManager.Instance.OffLinePanel();
                offLineShown = true;
            }
           
        }
        #endregion

        time += Time.deltaTime;

        // For example, with CarMoney 10 and Coefficient 5, each tick adds 50: every 2 seconds
        // normally, or every second while boosted.
        if (time >= JiaSuTime)
        {

            NowMoney();
            time = 0;

        }

        #region 加速按钮
        // The boost values are applied again every frame, so when JiaSuLongTime reaches 0 the else
        // branch puts back the 2-second interval. For example, a value of 30 gives 30 seconds of
        // 1-second ticks.
        if (JiaSuLongTime > 0)
        {
            JiaSuTime = 1;
            jiasuTemp = 2;

            boostTime += Time.deltaTime;
            if (boostTime >= 1)
            {
                JiaSuLongTime--;
                boostTime = 0;
            }
        }
        else
        {
            jiasuTemp = 1;
            JiaSuTime = 2;
        }
        #endregion

        #region 钻石翻倍倒计时
        if (Coefficient == 5)
        {
            //buff定时到了
            buffTime += Time.deltaTime;
            // With CoeCount 3, the buff ends after 180 accumulated seconds, and then the
            // multiplier and count are cleared.
            if (buffTime >= 60 * CoeCount)
            {
                CoeCount = 0;
                Coefficient = 1;
                
                buffTime = 0;
            }
        }
        #endregion
    }

    #region 初始化表
    void InitLevel()
    {
        TextAsset textAsset = Resources.Load("PeiZhi/Rolevalue") as TextAsset;
        // If the asset is missing, the loader returns and leaves the InitData field as it was. The
        // other loaders below behave the same way.
        if (textAsset == null)//没有加载到内容
        {
            return;
        }
        InitData.goodsData = JsonMapper.ToObject<GoodData>(textAsset.text); //具体的数据     
    }
    void Initzhuanpan()
    {
        TextAsset textAsset = Resources.Load("PeiZhi/zhuanpan") as TextAsset;
        if (textAsset == null)//没有加载到内容
        {        
            return;
        }
        InitData.rotaData = JsonMapper.ToObject<RotaData>(textAsset.text); //具体的数据     
    }

    void Initshezhi()
    {
        TextAsset textAsset = Resources.Load("PeiZhi/Shezhibiao") as TextAsset;
        if (textAsset == null) //没有加载到内容
        {
            return;
        }
        InitData.shezhi = JsonMapper.ToObject<SheZhiData>(textAsset.text);
    }
    /// <summary>
    /// 读取汽车改版的
    /// </summary>
    void InitAllCar()
    {
        TextAsset textAsset = Resources.Load("PeiZhi/CarIndex") as TextAsset;
        if (textAsset == null)//没有加载到内容
        {
            return;
        }
        InitData.allCarData = JsonMapper.ToObject<AllCarData>(textAsset.text); //具体的数据     

    }
    /// <summary>
    /// 将读取的存储到 字典
    /// </summary>
    void InitAllCarDic()
    {
        for (int i = 0; i < InitData.allCarData.AllCarIndex.Count; i++)
        {
            CarModel model = InitData.allCarData.AllCarIndex[i];

            // Dictionary.Add throws if two entries share a level, so car levels in CarIndex must
            // be unique.
            Allcar.Add(model.level, model);
        }
    }
    void InitDropAward()
    {
        TextAsset textAsset = Resources.Load("PeiZhi/DropAward") as TextAsset;
        if (textAsset == null)//没有加载到内容
        {        
            return;
        }
        InitData.dropAward = JsonMapper.ToObject<DropAwardData>(textAsset.text); //具体的数据     
              
    }
    /// <summary>
    /// 车的名字
    /// </summary>
    void InitCarName()
    {
        TextAsset textAsset = Resources.Load("PeiZhi/CarName") as TextAsset;
        if (textAsset == null)//没有加载到内容
        {           
            return;
        }
        InitData.carNameData = JsonMapper.ToObject<CarNameData>(textAsset.text); //具体的数据     
              
    }
    void InitCarIndex()
    {
        for (int i = 0; i < InitData.carNameData.CarName.Count; i++)
        {
            CarNameModel model = InitData.carNameData.CarName[i];

            // Names are keyed by level, so a duplicate level in CarName throws here.
            AllCarName.Add(model.level, model);
        }
    }
    void InitShopDic()
    {
        for (int i = 0; i < InitData.rotaData.zhuanpan.Count; i++)
        {
            RotaAwardModel model = InitData.rotaData.zhuanpan[i];

            // Keyed by reward id. A duplicate id throws.
            ZhuanPan.Add(model.id, model);
        }
    }
    #endregion

    #region 每数秒产
    void NowMoney()
    {
        // Goes through the MyMoney property, so every tick also triggers the money animation in
        // MainScene.
        MyMoney += CarMoney * Coefficient;
    }
    #endregion

    #region 经验值获得转比
    /// <summary>
    /// 经验值获得转比
    /// </summary>
    /// <returns></returns>
    public float XpProgress()
    {
        float progress = 0;
        GoodModle model;
        // Looks up the current level in Store's ShopDic. If the level is missing, 0 is returned.
        // For example, 50 XP toward a 200-XP level gives 0.25.
        if (Store.Instance.ShopDic.TryGetValue(MyLv, out model))
        {
            progress = (float)(NowXP / model.exp);
        }
        return progress;
    }
    #endregion

    #region 切出存储
    public bool IsCanVideoBuy=true;
    private void OnApplicationQuit()
    {
        // The JSON and money are saved before "First" is set, so the next launch takes the
        // returning-player path in Start.
        SaveJson();
        PlayerPrefs.SetFloat("NowMoney", (float)MyMoney);
        //最后语句
        SevenDayManager.Instance.GetLastTime();
        PlayerPrefs.SetInt("First", 10);
    }
    #endregion

    #region 存净路径
    public string JsonPath()
    {

        string path = "";

        // Any other platform value leaves the path as an empty string.
        switch (Plist.Platform)
        {
            case PlatformType.PC:
                path = Application.dataPath + "/Resources/Game.txt";
                break;
            case PlatformType.Mob:
    
                path = Application.persistentDataPath + "/Game.txt";
                break;
        }
        
        return path;

    }

    #endregion

    #region 存储之前获取数据
    /// <summary>
    /// 本地存储之前先获取存储之前
    /// </summary>
    public void GetSaveData()
    {
        // Outside MainScene this leaves InitData.jsonGameData untouched, so SaveJson then writes
        // whatever data was held before.
        if (SceneManager.GetActiveScene().name != "MainScene")
        {
            return;
        }

        // Replaces the previous save object with one that holds a single DataModel.
        InitData.jsonGameData = new JsonGameData();
        InitData.jsonGameData.SaveData = new List<DataModel>();

        DataModel model = new DataModel();
        model.miaochan = CarMoney;
        model.zhuanshi = DiamondCount;
        model.dengji = MyLv;
        model.jingyan = NowXP;

        model.cars = new List<Car>();

        // Called before the loop, which reads Store.Instance.index, carss and NowAllCarLvs.
        Store.Instance.car();
        for (int i = 0; i < Store.Instance.index.Count; i++)
        {
            Car car = new Car();
            // The slot name comes through index[i], but the level comes from NowAllCarLvs[i] by
            // loop position, so the two lists must stay in the same order.
            car.posParent = Store.Instance.carss[Store.Instance.index[i]].name;
            car.carLv = Store.Instance.NowAllCarLvs[i];
            model.cars.Add(car);
        }

        InitData.jsonGameData.SaveData.Add(model);

    }


    #endregion

    #region 创建Json
    /// <summary>
    /// 创建Json
    /// </summary>
    public void SaveJson()
    {
        //类的内容去存储到载体 Json
        //先获取  后创建
        GetSaveData();
        // CreateText replaces any existing file at the path, so each save overwrites the last one
        // completely.
        StreamWriter writer = new FileInfo(JsonPath()).CreateText();
        string input = JsonMapper.ToJson(InitData.jsonGameData);             //将存储的数据作为JSON输出
        writer.WriteLine(input);
        writer.Close();
        writer.Dispose();
        //首次游戏加载体验
        if (!PlayerPrefs.HasKey("First"))
        {
            PlayerPrefs.SetInt("First", 10);
        }
    }
    #endregion

    #region 玩家读取之前存储
    /// <summary>
    /// 玩家读取之前存储
    /// </summary>
    public void ReadJson()
    {
        // If nothing has been saved yet, there is nothing to restore, and every field keeps its
        // current value.
        if (!File.Exists(JsonPath()))
        {
            return;
        }

        switch (Plist.Platform)
        {
            
            case PlatformType.PC:
                // The PC branch checks for the file at the disk path but loads it through
                // Resources under the name "Game".
                InitData.jsonGameData = JsonMapper.ToObject<JsonGameData>((Resources.Load("Game") as TextAsset).text);
                break;
            case PlatformType.Mob:
                InitData.jsonGameData = JsonMapper.ToObject<JsonGameData>(File.ReadAllText(JsonPath()));
                break;
        }

        // Each entry overwrites the same fields, so the last entry wins. SaveJson only ever writes
        // one.
        for (int i = 0; i < InitData.jsonGameData.SaveData.Count; i++)
        {
            CarMoney = InitData.jsonGameData.SaveData[i].miaochan;
            DiamondCount = InitData.jsonGameData.SaveData[i].zhuanshi;
            MyLv = InitData.jsonGameData.SaveData[i].dengji;
            NowXP = InitData.jsonGameData.SaveData[i].jingyan;
            Car car = new Car();

            for (int j = 0; j <InitData.jsonGameData.SaveData[i].cars.Count; j++)
            {
                car.carLv = InitData.jsonGameData.SaveData[i].cars[j].carLv;
                car.posParent = InitData.jsonGameData.SaveData[i].cars[j].posParent;

                // Slots are found by the GameObject name stored at save time, so renaming a slot
                // in the scene breaks the restore.
                GameObject goodsparent = GameObject.Find(car.posParent);

                if (goodsparent.transform.childCount != 0)
                {
                    // Any car already in the slot is removed first, so each slot ends up holding
                    // only the restored car.
                    Destroy(goodsparent.transform.GetChild(0).gameObject);
                }

                GameObject goods = Instantiate(image, goodsparent.transform);
                #region 界面的加载


                // The first grandchild of the prefab carries the level label. The sprite is loaded
                // from Resources at UI/<level>, for example UI/7 for level 7.
                goods.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = car.carLv + "";
                goods.transform.localPosition = Vector3.zero;

                //图片
                Sprite r = Resources.Load<Sprite>("UI/" + car.carLv);
                goods.GetComponent<Image>().sprite = r;
                goods.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                #endregion
            }

        }



    }

    #endregion

}
