/*
 * Builds the current level's road from a Resources prefab, spawns the chosen car on it and watches
 * for falls. Awake runs InitRoad, which sets CarSpawnPos to the road's first piece, so Start's
 * CarShow depends on that order. Update calls ReLive each frame until the car drops too low and
 * IsDead is set. A revive goes through On_reLiveClick's ad request and then GetNewPoint's result,
 * which clears IsDead and puts the car back on a straight piece found by FindReliveTransform. The
 * car, road and finish transforms are fields that these methods share.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a later instance's Awake replaces it.
    /// </summary>
    public static GameController Instance;
    public GameObject Car;
    /// <summary>
    /// The car spawned by CarShow; ReLive and GetNewPoint read and move it, so CarShow must have
    /// run first.
    /// </summary>
    public GameObject car;
    /// <summary>
    /// Set by InitRoad to the finish trigger; GetNewPoint measures progress against its position.
    /// </summary>
    public Transform WinRoad;

    public Material[] AllMaterials;

    public Transform CarSpawnPos;
    /// <summary>
    /// Written only by FindReliveTransform, and it keeps its last value when no piece matches.
    /// </summary>
    private Transform CarReLivepos;

    public GameObject CarPos_Road;
    public Mesh[] meshes;

    public GameObject Win_effect;
    public GameObject Sun_effect;

    public int BreakSnowManCount;
    public bool IsReady;
    public float NowCarSpeed;//小车当前速度记录
    public GameObject EmptyGame;

    public List<GameObject> effectList = new List<GameObject>();
    public List<GameObject> effect_DiamList = new List<GameObject>();

    /// <summary>
    /// The instantiated road whose children are the track pieces, in order.
    /// </summary>
    private GameObject Now_Road;//当前路

    /// <summary>
    /// True after a fall; it stops Update from calling ReLive, so a fall is handled once until
    /// GetNewPoint clears it.
    /// </summary>
    public bool IsDead;

    private void Awake()
    {
        Instance = this;
        // Must run before Start, because it sets the CarSpawnPos that CarShow uses.
        InitRoad();
        //禁止XCode的多点触控
        Input.multiTouchEnabled = false;
    }

    void Start()
    {
        CarShow(CarSpawnPos);  
    }

    void Update()
    {
        if (IsDead == false)
        {
            ReLive();
        }
    }
    /// <summary>
    /// 创建赛道
    /// </summary>
    public void InitRoad()
    {
        // The saved GuanQia is zero-based: a saved 0 loads "Prefabs/InsRoads/1".
        string GuanQia = (PlayerPrefs.GetInt("GuanQia") + 1).ToString();
        GameObject road = Resources.Load("Prefabs/InsRoads/" + GuanQia) as GameObject;
        Now_Road = Instantiate(road);
        // Every child except the last is treated as a track piece; the last becomes the finish.
        for (int i = 0; i < Now_Road.transform.childCount; i++)
        {
            MeshCollider meshCollider = Now_Road.transform.GetChild(i).GetComponent<MeshCollider>();
            if (i != Now_Road.transform.childCount - 1)
            {
                // Wraps the level number over the materials: with 4 materials and a saved GuanQia
                // of 5, (5+1)%4 = 2.
                Now_Road.transform.GetChild(i).GetComponent<MeshRenderer>().material = AllMaterials[(PlayerPrefs.GetInt("GuanQia") + 1) % AllMaterials.Length];//根据赛道赋材质
                meshCollider.skinWidth = 0f;
                meshCollider.sharedMesh = Now_Road.transform.GetChild(i).GetComponent<MeshFilter>().mesh;//赋模型
                // Only pieces whose mesh is named "lu01_0 Instance" get a convex collider.
                if (Now_Road.transform.GetChild(i).GetComponent<MeshFilter>().mesh.name != "lu01_0 Instance")
                {
                    meshCollider.convex = false;
                }
                else
                {
                    meshCollider.convex = true;
                }
            }
            if (i == Now_Road.transform.childCount - 1)//生成终点
            {
                Now_Road.transform.GetChild(i).gameObject.AddComponent<RoadTag>().Direct = "Z";//因终点为H方向 区分Z
                // The piece's box collider is swapped for a trigger on a new child that carries
                // GameWin and the tag "WinBox".
                Destroy(Now_Road.transform.GetChild(i).GetComponent<BoxCollider>());//先删掉原本赛道上的碰撞器  new添加一个
                GameObject winBox = Instantiate(EmptyGame, Now_Road.transform.GetChild(i));
                winBox.transform.localPosition = Vector3.zero;
                winBox.AddComponent<GameWin>();
                winBox.AddComponent<BoxCollider>().center = new Vector3(6.5f, 6f, 0.38f);
                winBox.GetComponent<BoxCollider>().size = new Vector3(12f, 12f, 0.85f);
                winBox.GetComponent<BoxCollider>().isTrigger = true;
                winBox.tag = "WinBox";
                Now_Road.transform.GetChild(i).gameObject.GetComponent<MeshCollider>().convex = false;
                GameObject effect = Instantiate(Win_effect, winBox.transform);//设置特效
                winBox.GetComponent<GameWin>().wineffect = effect;
                // The sun effect is parented to the main camera, 4 units ahead, not to the finish;
                // both effects start hidden and are handed to GameWin.
                GameObject sunEffect = Instantiate(Sun_effect, Camera.main.transform);
                winBox.GetComponent<GameWin>().sunEffect = sunEffect;
                effect.transform.localPosition = new Vector3(6, 6, 15f);//6, 6, 15
                sunEffect.transform.localPosition = new Vector3(0, 0, 4);//0,0,4
                effect.transform.localRotation = Quaternion.Euler(0, 180, 0);
                sunEffect.SetActive(false);
                effect.SetActive(false);
                WinRoad = winBox.transform;
            }
        }
        Now_Road.transform.position = Vector3.zero;
        // The road sits at the origin, and its first piece becomes the spawn piece.
        CarSpawnPos = Now_Road.transform.GetChild(0);
    }
    /// <summary>
    /// 创建小车
    /// </summary>
    public void CarShow(Transform pos)
    {
        CarModel carmodel;
        // Looks up the car by the saved ChoseCarLv; its level picks the prefab
        // "Prefabs/GameCar/m3_Sled" plus that level.
        GameData.Instance.Allcar.TryGetValue(PlayerPrefs.GetInt("ChoseCarLv"), out carmodel);
        GameObject carPrefab = Resources.Load("Prefabs/GameCar/m3_Sled" + carmodel.level) as GameObject;
        car = Instantiate(carPrefab);
        Vector3 size = pos.GetComponent<Collider>().bounds.size;
        // Only the piece's collider size is used, not its position: bounds of 10 by 20 on x and z
        // put the car at (-5, 0, 10).
        car.transform.position = new Vector3(-size.x / 2, 0, size.z / 2);
        car.transform.forward = Vector3.forward;
        PlayerMove moveChild = car.transform.GetComponent<PlayerMove>();
        // Movement stays disabled here; IsReady only marks that the car is set up.
        moveChild.enabled = false;
        moveChild.Index = carmodel.level;
        // A saved "speed" overrides the per-level speed.
        if (PlayerPrefs.HasKey("speed"))
        {
            moveChild.CarSpeed = PlayerPrefs.GetFloat("speed");
            NowCarSpeed = moveChild.CarSpeed;
        }
        else
        {
            int guan = PlayerPrefs.GetInt("GuanQia") + 1;
            GetCarSpeed(moveChild, guan);
        }
        // The stats are stored as percentages, so a jiansu of 50 gives a Deceleration of 0.5;
        // gravity is used unscaled.
        moveChild.Deceleration = (float)(carmodel.jiansu / 100);
        moveChild.SpeedUp = (float)(carmodel.jiasu / 100);
        moveChild.Y_Gravity = (float)carmodel.gravity;
        moveChild.SpeedPoint = (float)(carmodel.zongxiang / 100);
        moveChild.AddSpeedPoint = (float)(carmodel.hengxiang / 100);
        car.transform.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, 0, .1f);
        car.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        CamFollow1.Instance.Target = car.transform;
        IsReady = true;
    }
    /// <summary>
    /// 获取小车初始速度  关卡0~15：17  16~100：逐关递增  100以上：最高22
    /// </summary>
    public void GetCarSpeed(PlayerMove playerMove, int guan)
    {
        // For example, level 10 gives 17, level 50 gives (50-15)*0.02+17 = 17.7, and level 100
        // gives 18.7.
        if (guan <= 15)
        {
            playerMove.CarSpeed = 17;
        }
        else if (guan <= 100)
        {
            playerMove.CarSpeed = (guan - 15) * 0.02f + 17;
        }
        else
        {
            // Goes on from level 100's speed, 18.7, more slowly.
            float ResultSpeed = (guan - 100) * 0.013f + 18.7f;
            // Level 300 gives 200*0.013+18.7 = 21.3; level 400 would give 22.6 and is clamped to
            // 22.
            if (ResultSpeed >= 22)
            {
                playerMove.CarSpeed = 22;
            }
            else
            {
                playerMove.CarSpeed = ResultSpeed;
            }
        }
        NowCarSpeed = playerMove.CarSpeed;
    }
    /// <summary>
    /// 坠落复活方法
    /// </summary>
    public void ReLive()
    {
        // Falling below y -5.5 counts as death, and this check runs every frame while IsDead is
        // false.
        if (car.transform.position.y < -5.5)
        {
            StartUI.Instance.Source.Stop();
            IsDead = true;
            car.SetActive(false);
            // Below 40% progress only the return-to-main panel is offered; from 40% up, the revive
            // panel.
            if(StartUI.Instance.percent < 0.4f)//判断进度
            {
                StartUI.Instance.ShowBackMainPanel();
            }
            else
            {
                StartUI.Instance.ShowReLivePanel();
            }
        }
    }
    /// <summary>
    /// 去假复活
    /// </summary>
    public void On_reLiveClick()
    {
        AudioController.Instance.playAudioClick(2);
        StartUI.Instance.CloseRelivePanel();
        //进入广告视频
        UnityAndAD.instance.LoadRewardAd("FuHuo", "YOUR_REWARD_AD_SLOT_ID");
        // Time is frozen once the ad is requested.
        Time.timeScale = 0;
    }

    public void GetNewPoint(string result)
    {
        // Only the exact string "True" counts as success; any other value, null included, shows a
        // failure message and the return-to-main panel.
        if (result == "True")
        {
            // Clearing IsDead lets ReLive checks resume; the StartUI timer fields and PlayerMove's
            // a and b are reset and velocity is zeroed, with movement left disabled.
            IsDead = false;
            StartUI.Instance.TimeImage.gameObject.SetActive(true);
            StartUI.Instance.TimeImage.transform.localScale = Vector3.one;
            StartUI.Instance.TimeImage.sprite = StartUI.Instance.sprites[2];
            StartUI.Instance.Times = 0;
            StartUI.Instance.IsPlay = false;
            car.SetActive(true);
            car.transform.forward = Vector3.forward;
            PlayerMove move = car.GetComponent<PlayerMove>();
            move.a = 0;
            move.b = 1;
            car.GetComponent<Rigidbody>().velocity = Vector3.zero;
            car.transform.GetChild(0).GetComponent<AniController>().ChangeWhichSceneAni(true);
            move.enabled = false;
            // The return value is not used; CarReLivepos is read directly on the next line.
            FindReliveTransform(CarPos_Road, Now_Road);
            // Places the car 5 units up, offset from the piece's position by half its collider
            // size on x and z, like CarShow's offset.
            car.transform.position = new Vector3(CarReLivepos.position.x - CarReLivepos.GetComponent<Collider>().bounds.size.x / 2,
                5, CarReLivepos.position.z + CarReLivepos.GetComponent<Collider>().bounds.size.z / 2);
            // Progress compares sums of absolute x and z: a car at (-30, 5, 60) gives 90 and a
            // finish at (-60, 0, 120) gives 180, shown as "50%".
            float currentPos = Mathf.Abs(car.transform.position.x) + Mathf.Abs(car.transform.position.z);
            float winPos = Mathf.Abs(WinRoad.position.x) + Mathf.Abs(WinRoad.position.z);
            float progress = currentPos / winPos;
            // Values above 100% leave the text unchanged.
            if (Mathf.Ceil(progress * 100) <= 100)
            {
                StartUI.Instance.ProgressText.text = Mathf.Ceil(progress * 100) + "%";
            }
            GameData.Instance.Today_ReLiveCount++;
            // The counter is saved as a float in PlayerPrefs.
            PlayerPrefs.SetFloat("Today_ReLiveCount", GameData.Instance.Today_ReLiveCount);
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
            StartUI.Instance.ShowBackMainPanel();
        }
    }

    /// <summary>
    /// 复活寻找转角
    /// </summary>
    public Transform FindReliveTransform(GameObject Road, GameObject all_Road)
    {
        // Walks backward from Road's sibling index, used as a position among all_Road's children.
        // For index 10, i runs from 0 to 7 and tests the triples (10,9,8) down to (3,2,1), so
        // child 0 is never chosen.
        for (int i = 0; i < ((Road.transform.GetSiblingIndex()) - 2); i++)
        {
            //判断路是水平的同时是一个转角  同时确保为直线
            if (all_Road.transform.GetChild(Road.transform.GetSiblingIndex() - i).GetComponent<RoadTag>().Direct == "H" && all_Road.transform.GetChild(Road.transform.GetSiblingIndex() - (i + 1)).GetComponent<RoadTag>().Direct == "H" &&
                all_Road.transform.GetChild(Road.transform.GetSiblingIndex() - (i + 2)).GetComponent<RoadTag>().Direct == "H" && all_Road.transform.GetChild(Road.transform.GetSiblingIndex() - (i + 2)).GetComponent<MeshFilter>().mesh.name == "lu01_0 Instance")
            {
                // The earliest of three consecutive "H" pieces becomes the revive spot, and it
                // must use the "lu01_0 Instance" mesh.
                CarReLivepos = all_Road.transform.GetChild(Road.transform.GetSiblingIndex() - (i + 2));
                return CarReLivepos;
            }
        }
        // With no match, the previous CarReLivepos is returned unchanged.
        return CarReLivepos;
    }
}
