/*
 * Runs a merge board of car slots together with its shop. Awake fills the config dictionaries, and
 * every frame Update recomputes the highest car level, the active slots, the shop button states,
 * the coin income and the fast-buy level, then times air drops and box spawns. A slot is empty
 * when it has no children. Its first child is either a car tagged "item" or a box tagged "Air",
 * and a car's level is always read by parsing the Text at GetChild(0).GetChild(0).GetChild(0).
 * RefreshUI builds the shop rows under ShopParent, and CheakBuyCar maps row i to ShopDic key i+1,
 * so the row order must match the level order.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static GameManager;
public class Store : MonoBehaviour {
    public GameObject ShopPanel;
    public Image Carport;
    public Sprite[] temp;
    public GameObject CarportPanel;
    public GameObject ShopItem;
    public Transform ShopParent;
    public ScrollRect shopView;
    public float BuyCoefficient;
    /// <summary>
    /// Keyed by zid. Dictionary.TryGetValue writes the default value to its out argument when the
    /// key is missing, so the `new GoodModle()` assigned before each lookup is always replaced.
    /// </summary>
    public Dictionary<int, GoodModle> ShopDic = new Dictionary<int, GoodModle>();
    public Dictionary<int, SheZhiModel> ShezhiDic = new Dictionary<int, SheZhiModel>();
    /// <summary>
    /// Keyed by maxlv, so Update can look up the free-drop level from the current CarMaxLv.
    /// </summary>
    public Dictionary<int, DropAwardModel> DropDic = new Dictionary<int, DropAwardModel>();
    /// <summary>
    /// Holds the active slot objects. checkCarPort replaces this list every frame.
    /// </summary>
    public List<GameObject> carss = new List<GameObject>();
    public GameObject goods;
    public GameObject airBox;
    public float PlayTime;
    /// <summary>
    /// Counts boxes that SpawnFourCars could not place because the board was full. Update drains it
    /// through spawmCar.
    /// </summary>
    public int WaitCar;
    public GameObject NoDimaPre;
    public GameObject textJump;
    public Image FastBuyImage;//快捷购买图标
    public GameObject[] carspos;
    public Sprite[] sprites;
    public Sprite[] MoneySprites;
    public Sprite[] dropImage;
    /// <summary>
    /// Filled by car() in step with index: NowAllCarLvs[k] is the level of the car in slot
    /// index[k].
    /// </summary>
    public List<int> NowAllCarLvs = new List<int>();//存储车车等级
    public List<int> index = new List<int>();//存储场上车车位置
    /// <summary>
    /// Holds the level with the shortest payback, as chosen by ChangeFastBuy. It is saved as
    /// "bestLv", which Start reads for the fast-buy icon.
    /// </summary>
    public int BestLv = 1;

    public static Store Instance;
    public GameObject[] ThreePanel;//保证的引导界面 ，避免同时弹出多个界面
    private float freeDropTime = 0;//免费掉落计时器
    /// <summary>
    /// Set by SpawnFourCars and given to the queued boxes that spawmCar places later.
    /// </summary>
    public int inscarLv;//福利车车等级
    public int VideoBuyLevel;
    public Button VideoBuyObj;
    private void Awake() {
        checkCarPort();
        GameData.Instance.ReadJson();
        // Diamonds saved under "Diam" are added once, and the key is zeroed so the next launch
        // does not add them again.
        GameData.Instance.DiamondCount += PlayerPrefs.GetInt("Diam");
        PlayerPrefs.SetInt("Diam", 0);
        Instance = this;
        // Dictionary.Add throws on a duplicate key, so each config table must have unique ids,
        // zids and maxlvs.
        InitShopDic();
        InitShezhiDic();
        InitDrop();
    }
    private void Start() {
        // On first launch (no "First" key) a level 1 car goes into a random empty slot. The
        // tutorial finger starts 60 units right of and 50 units below that slot.
        if (!PlayerPrefs.HasKey("First")) {
            Transform _Trans = carss[RandomPos()].transform;
            GameObject _GA = Instantiate(goods, _Trans);
            FirstLogin.Instance.FingerTwo_PosStart = new Vector3(_Trans.localPosition.x + 60, _Trans.localPosition.y - 50, _Trans.localPosition.z);
            // Every other method parses this label text to learn the car's level.
            _GA.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "" + 1;
            _GA.transform.localPosition = Vector3.zero;
            _GA.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            // Sprites follow the "UI/<level>" naming, which RefreshUI and the fast-buy icon use
            // too.
            Sprite _Sprite = Resources.Load<Sprite>("UI/" + 1);
            _GA.GetComponent<Image>().sprite = _Sprite;
            _GA.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        // PlayerPrefs.GetInt returns 0 when "bestLv" was never saved.
        string _path = "UI/" + PlayerPrefs.GetInt("bestLv");
        Sprite _sprite = Resources.Load<Sprite>(_path);
        FastBuyImage.sprite = _sprite;
        Carport.sprite = temp[1];
    }
    private void Update() {
        // GetCarMaxLv runs first so that checkCarPort, the shop and ChangeFastBuy all see this
        // frame's max level.
        GetCarMaxLv();
        CheakBuyCar();
        checkCarPort();

        ChangeFastBuy(0);
        addMoney();
        // Picks the coefficient by its position in the settings list, not by id as GetShezhi does.
        if (GameData.Instance.MyLv > 10) {
            BuyCoefficient = (float)InitData.shezhi.shezhibiao[2].setvalue;
        } else {
            BuyCoefficient =(float) InitData.shezhi.shezhibiao[1].setvalue;
        }
        // The air-drop timer only advances while no "AirDrop(Clone)" object exists. After 30
        // seconds it spawns an award and resets.
        if (GameObject.Find("AirDrop(Clone)") == null) {
            PlayTime += Time.deltaTime;
            if (PlayTime > 30) {
                GameManager.Instance.spawnAward();
                PlayTime = 0;
            }
        }
        // Queued boxes are placed only on frames when no key or mouse button is held.
        if (!Input.anyKey && WaitCar > 0) {
            spawmCar();
        }
        // The timer keeps counting while input is held, so the drop fires on the first idle frame
        // after 20 seconds. If the board is full, SpawnOneCar places nothing and the timer still
        // resets, so the drop is lost rather than queued.
        freeDropTime += Time.deltaTime;
        if (freeDropTime > 20 && !Input.anyKey) {
            DropAwardModel _Drop = new DropAwardModel();
            DropDic.TryGetValue(GameData.Instance.CarMaxLv, out _Drop);
            SpawnOneCar(_Drop.dropvalue);
            freeDropTime = 0;
        }
    }
    /// <summary>
    /// 检查车位是否达到数量
    /// </summary>
    public void checkCarPort() {
        // The slot count follows the max level. Below 3, the first 3 slots are active. From 3 to
        // 11, slots 0 through CarMaxLv are active, so level 5 gives 6 slots. At 12 and above, all
        // slots are active. No slot is ever deactivated here.
        List<GameObject> cars = new List<GameObject>();
        if (GameData.Instance.CarMaxLv < 3) {
            for (int i = 0; i < 3; i++) {
                carspos[i].SetActive(true);
                cars.Add(carspos[i]);
            }
            PlayerPrefs.SetInt("CarPortCount", cars.Count);
        } else if (GameData.Instance.CarMaxLv >= 3 && GameData.Instance.CarMaxLv < 12) {
            // Shows the new-slot panel when the saved max level has passed the recorded slot
            // count. Example: CarMaxLv 4 with CarPortCount 4 gives 4 > 3, so the panel shows. Once
            // the count is saved as 5, the test 4 > 4 fails. If a guide panel is open, the method
            // returns before carss or the count is updated, so the check repeats next frame.
            if (PlayerPrefs.GetInt("CarMaxLv") >= 3 && PlayerPrefs.GetInt("CarMaxLv") > PlayerPrefs.GetInt("CarPortCount") - 1) {
                if (!CanShowPanel()) {
                    return;
                }
                UIManager.Instance.OnShowNewCarPortPanel();
            }
            for (int i = 0; i <= GameData.Instance.CarMaxLv; i++) {
                carspos[i].SetActive(true);
                cars.Add(carspos[i]);
            }
            PlayerPrefs.SetInt("CarPortCount", cars.Count);
        } else if (GameData.Instance.CarMaxLv >= 12) {
            for (int i = 0; i < carspos.Length; i++) {
                carspos[i].SetActive(true);
                cars.Add(carspos[i]);
            }
        }
        // Clear empties the previous list object before the reference is replaced, so anything
        // still holding that old list sees it empty.
        carss.Clear();
        carss = cars;
    }
    /// <summary>
    /// 检查是否可以显示面板
    /// </summary>
    /// <returns></returns>
    public bool CanShowPanel() {
        // Returns false when any guide panel is active, and true when the array is empty.
        bool _IsCan = true;
        for (int i = 0; i < ThreePanel.Length; i++) {
            if (ThreePanel[i].activeSelf) {
                _IsCan = false;
                break;
            }
        }
        return _IsCan;
    }
    /// <summary>
    /// 生成掉落车车
    /// </summary>
    public void spawmCar() {
        // Makes at most carss.Count placements per call. The RandomPos call in the condition only
        // checks that some slot is empty; the second call picks the slot at random on its own.
        // Instantiate parents the box at once, so the next RandomPos call no longer counts that
        // slot as empty.
        for (int i = 0; i < carss.Count; i++) {
            if (WaitCar > 0 && RandomPos() != 13) {
                Transform slot = carss[RandomPos()].transform;
                GameObject _go = Instantiate(airBox, slot);
                _go.GetComponent<Image>().sprite = dropImage[0];
                _go.transform.localScale = new Vector3(1f, 1f, 1f);
                OpenBoxAward openBoxAward = _go.AddComponent<OpenBoxAward>();
                // Queued boxes use the level from the most recent SpawnFourCars call.
                openBoxAward.carlvs = inscarLv;
                openBoxAward.trans = slot;
                WaitCar--;
            }
        }
    }
    public void OnCloseStoreClick() {
        AudioController.Instance.playAudioClick(2);
        Clear();
        ShopPanel.SetActive(false);
    }
    public void RefreshUI() {
        Clear();
        Color color = new Color();
        // Builds one row for each level from 1 to 30.
        for (int i = 1; i < 31; i++) {
            GoodModle _Model = new GoodModle();
            ShopDic.TryGetValue(i, out _Model);
            GameObject go = Instantiate(ShopItem, ShopParent);
            // Sets the content to a height of 50 row heights on every pass.
            ShopParent.GetComponent<RectTransform>().sizeDelta = new Vector2(-go.GetComponent<RectTransform>().rect.width, go.GetComponent<RectTransform>().rect.height * 50);
            go.transform.GetChild(1).GetComponent<Text>().text = "" + _Model.zid;
            go.transform.GetComponent<Goods>().countindex = _Model.zid;
            Sprite _Sprite = Resources.Load<Sprite>("UI/" + i);
            go.transform.GetChild(0).GetComponent<Image>().sprite = _Sprite;
            // From max level 15 up, row CarMaxLv-7 becomes the video-buy row, so level 20 gives
            // row 13. Below 15 the value stays 0, which matches no row because i starts at 1.
            int buyVideolv=0;
            if (GameData.Instance.CarMaxLv>= 15)
            {
                buyVideolv = GameData.Instance.CarMaxLv - 7;
            }
            Transform _TransBtn = go.transform.GetChild(2);
            go.transform.localScale = new Vector3(1, 1, 1);
            // A row gets a coin price or the video button only once CarMaxLv reaches its
            // coinbuylock. Other rows keep the prefab's button state.
            if (GameData.Instance.CarMaxLv >= _Model.coinbuylock) {
                if (i== buyVideolv)
                {
                    // IsCanVideoBuy is cleared by ShiBuy and set again by VideoBuy after 600
                    // seconds.
                    if (GameData.Instance.IsCanVideoBuy)
                        go.transform.GetChild(2).GetComponent<Button>().interactable = true;
                    else
                        go.transform.GetChild(2).GetComponent<Button>().interactable = false;

                    _TransBtn.GetChild(0).gameObject.SetActive(false);
                    _TransBtn.GetChild(1).gameObject.SetActive(false);
                    _TransBtn.GetChild(2).gameObject.SetActive(false);
                    _TransBtn.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
                    _TransBtn.GetComponent<Image>().sprite = MoneySprites[2];
                }
                else
                {
                    int count = PlayerPrefs.GetInt("Count" + _Model.zid);
                    // Coin price is base times the coefficient raised to the number already
                    // bought, the factor rounded to 1 decimal, as Goods charges it. With base 100,
                    // coefficient 1.2 and 2 bought, the price is 140.
                    _TransBtn.GetChild(0).GetComponent<Text>().text = GetFileSize(Mathf.Round((float)_Model.shopbuy * float.Parse(Mathf.Pow(BuyCoefficient, count).ToString("f1"))));
                    _TransBtn.GetChild(1).GetComponent<Image>().sprite = MoneySprites[0];
                    _TransBtn.GetComponent<Button>().interactable = true;
                    _TransBtn.GetChild(2).gameObject.SetActive(false);
                }          
            }
            // Runs after the coin branch, so a row that matches here shows the diamond price
            // instead. Example: buyfee 3, buyfeeadd 2 and one earlier diamond purchase give 5.
            if (_Model.feebuylock == GameData.Instance.CarMaxLv || ((_Model.feebuylock == GameData.Instance.CarMaxLv - 1 && i > 3) || (GameData.Instance.CarMaxLv == 6 && i == 3))) {//后台配置的等2级可以买，但是前台等级3，钻石还是1-3级的价格，3钻石 这个判断为查询是否 这个等级只能钻石解锁，比如4
                int count = PlayerPrefs.GetInt("DimaCount" + _Model.zid);
                _TransBtn.GetChild(0).GetComponent<Text>().text = "" + (_Model.buyfee + _Model.buyfeeadd * count);
                _TransBtn.GetChild(1).GetComponent<Image>().sprite = MoneySprites[1];
                _TransBtn.GetComponent<Button>().interactable = true;
                _TransBtn.GetChild(2).gameObject.SetActive(false);
            }
            // Rows at or below the max level are tinted white. Higher rows are tinted black and
            // show as silhouettes.
            if (i <= GameData.Instance.CarMaxLv) {
                color.r = 1;
                color.g = 1;
                color.b = 1;
                color.a = 1;
                go.transform.GetChild(0).GetComponent<Image>().color = color;
            } else {
                color.r = 0;
                color.g = 0;
                color.b = 0;
                color.a = 1;
                go.transform.GetChild(0).GetComponent<Image>().color = color;
            }
        }
    }
    private void Clear() {
        for (int i = 0; i < ShopParent.childCount; i++) {
            // Destroy takes effect at the end of the frame, so these children still count in
            // ShopParent.childCount until then.
            Destroy(ShopParent.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 检查是否可以购买
    /// </summary>
    public void CheakBuyCar() {
        if (ShopParent.childCount != 0)
        {
            for (int i = 0; i < ShopParent.childCount; i++)
            {
                // A row whose button child 2 is active ends the scan for all the rows after it.
                if (ShopParent.transform.GetChild(i).GetChild(2).GetChild(2).gameObject.activeSelf)
                {
                    return;
                }
                GoodModle goodModle = new GoodModle();
                ShopDic.TryGetValue(i + 1, out goodModle);
                {
                    // Only rows showing the coin icon are toggled, so diamond and video rows keep
                    // their state. The price uses the same rounded formula as RefreshUI.
                    if (ShopParent.transform.GetChild(i).GetChild(2).GetChild(1).GetComponent<Image>().sprite == MoneySprites[0])
                    {
                        int count = PlayerPrefs.GetInt("Count" + (i + 1));
                        if (GameData.Instance.MyMoney < Mathf.Round((float)goodModle.shopbuy * float.Parse(Mathf.Pow(BuyCoefficient, count).ToString("f1"))))
                        {
                            ShopParent.transform.GetChild(i).GetChild(2).GetComponent<Button>().interactable = false;
                        }
                        else
                        {
                            ShopParent.transform.GetChild(i).GetChild(2).GetComponent<Button>().interactable = true;
                        }
                    }
                }
            }
        }
        
    }
    private void InitShopDic() {
        for (int i = 0; i < InitData.goodsData.rolevalue.Count; i++) {
            GoodModle goodModle = InitData.goodsData.rolevalue[i];
            ShopDic.Add(goodModle.zid, goodModle);
        }
    }
    private void InitShezhiDic() {
        for (int i = 0; i < InitData.shezhi.shezhibiao.Count; i++) {
            SheZhiModel model = InitData.shezhi.shezhibiao[i];
            ShezhiDic.Add(model.id, model);
        }
    }
    private void InitDrop() {
        for (int i = 0; i < InitData.dropAward.DropAward.Count; i++) {
            DropAwardModel model = InitData.dropAward.DropAward[i];
            DropDic.Add(model.maxlv, model);
        }
    }
    /// <summary>
    /// Looks up the setting by its id field.
    /// </summary>
    public double GetShezhi(int id) {
        SheZhiModel model = new SheZhiModel();
        ShezhiDic.TryGetValue(id, out model);
        return model.setvalue;
    }

    /// <summary>
    /// Scales by powers of 1024 and appends a suffix with two decimals. For example, 1536 gives
    /// "1.50K" and 2097152 gives "2.00M". Values below 1024 are returned with default formatting,
    /// so 140 gives "140".
    /// </summary>
    public static string GetFileSize(double size) {
        float unit = 1024;

        if (size < unit) {
            return size + "";
        } else if (size < Mathf.Pow(unit, 2)) {
            return (size / unit).ToString("f2") + "K";
        } else if (size < Mathf.Pow(unit, 3)) {
            return (size / Mathf.Pow(unit, 2)).ToString("f2") + "M";
        } else if (size < Mathf.Pow(unit, 4)) {
            return (size / Mathf.Pow(unit, 3)).ToString("f2") + "B";
        } else if (size < Mathf.Pow(unit, 5)) {
            return (size / Mathf.Pow(unit, 4)).ToString("f2") + "G";
        } else if (size < Mathf.Pow(unit, 6)) {
            return (size / Mathf.Pow(unit, 5)).ToString("f2") + "T";
        } else if (size < Mathf.Pow(unit, 7)) {
            return (size / Mathf.Pow(unit, 6)).ToString("f2") + "P";
        } else if (size < Mathf.Pow(unit, 8)) {
            return (size / Mathf.Pow(unit, 7)).ToString("f2") + "E";
        } else {
            return (size / Mathf.Pow(unit, 8)).ToString("f2") + "Z";
        }
    }
    /// <summary>
    /// Sums the makecoin of every slot holding a car tagged "item", so boxes add nothing. The total
    /// replaces CarMoney each frame rather than adding to it.
    /// </summary>
    public void addMoney() {
        double _CarMoney = 0;
        for (int i = 0; i < carss.Count; i++) {
            if (carss[i].transform.childCount != 0 ) {
                if (carss[i].transform.GetChild(0).gameObject.tag == "item") {
                    int countIndex = int.Parse(carss[i].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
                    GoodModle _Model = new GoodModle();
                    ShopDic.TryGetValue(countIndex, out _Model);
                    _CarMoney += _Model.makecoin;
                }
            }
        }
        GameData.Instance.CarMoney = _CarMoney;
    }
    public void car() {
        index.Clear();
        NowAllCarLvs.Clear();
        for (int i = 0; i < carss.Count; i++) {
            // Counts any first child not tagged "Air", which is a wider test than addMoney's
            // "item" tag.
            if (carss[i].transform.childCount != 0 && carss[i].transform.GetChild(0).gameObject.tag != "Air") {
                index.Add(i);
                NowAllCarLvs.Add(int.Parse(carss[i].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text));
            }
        }
    }
    /// <summary>
    /// Spawns a floating "+$" amount over each slot whose first child is not a box.
    /// </summary>
    public void SpawnTextJump()//金币动画
    {
        for (int i = 0; i < carss.Count; i++) {
            if (carss[i].transform.childCount != 0 && carss[i].transform.GetChild(0).gameObject.tag != "Air") {
                int countIndex = int.Parse(
                carss[i].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
                GoodModle _Model = new GoodModle();
                ShopDic.TryGetValue(countIndex, out _Model);
                string txt = GetFileSize(_Model.makecoin);
                GameObject _GO = Instantiate(textJump, carss[i].transform);
                _GO.transform.position = carss[i].transform.position;
                _GO.GetComponent<Text>().text = "+$" + txt;
            }
        }
    }

    /// <summary>
    /// Returns a random empty slot index, or 13 when no slot is empty; callers test for 13. Each
    /// call draws again, so two calls in a row can return different slots.
    /// </summary>
    public int RandomPos() {
        List<int> indexs = new List<int>();
        for (int i = 0; i < carss.Count; i++) {
            if (carss[i].transform.childCount == 0) {
                indexs.Add(i);
            }
        }
        if (indexs.Count == 0) {
            return 13;
        }
        int _pos = Random.Range(0, indexs.Count);
        return indexs[_pos];
    }

    /// <summary>
    /// 一次生成四个掉落车车
    /// </summary>
    public void SpawnFourCars(int carLv) {
        // Boxes that do not fit are counted in WaitCar, which is saved to "waitcar". Example: with
        // 2 empty slots, 2 boxes are placed and WaitCar rises by 2.
        inscarLv = carLv;
        for (int i = 0; i < 4; i++)
        {
            if (RandomPos() != 13) {
                Transform slot = carss[RandomPos()].transform;
                GameObject _go = Instantiate(airBox, slot);
                _go.GetComponent<Image>().sprite = dropImage[0];
                _go.transform.localScale = new Vector3(1f, 1f, 1f);
                OpenBoxAward openBoxAward = _go.AddComponent<OpenBoxAward>();
                openBoxAward.carlvs = carLv;
                openBoxAward.trans = slot;
            } else {
                WaitCar++;
            }
        }
        PlayerPrefs.SetInt("waitcar", WaitCar);
    }
    /// <summary>
    /// 生成一辆掉落车车
    /// </summary>
    public void SpawnOneCar(int carLv) {
        // Does nothing when the board is full.
        if (RandomPos() != 13) {
            Transform slot = carss[RandomPos()].transform;
            GameObject _go = Instantiate(airBox, slot);
            _go.GetComponent<Image>().sprite = dropImage[0];
            _go.transform.localScale = new Vector3(1f, 1f, 1f);
            OpenBoxAward openBoxAward = _go.AddComponent<OpenBoxAward>();
            openBoxAward.carlvs = carLv;
            openBoxAward.trans = slot;
           
        }
    }

    /// <summary>
    /// 梅花样式点击广告生成车车
    /// </summary>
    public void Open() {
        // Opens every box on the board by calling OnClick on each object tagged "Air".
        GameObject[] airBoxs = GameObject.FindGameObjectsWithTag("Air");
        foreach (var v in airBoxs) {
            v.GetComponent<OpenBoxAward>().OnClick();
        }
    }

    /// <summary>
    /// 改变快捷购买的图标和变量
    /// </summary>
    public void ChangeFastBuy(double money)
    {
        
        // Picks the level with the smallest payback, which is the coin price divided by makecoin
        // and rounded to 2 decimals. Unlike the shop price, the coefficient power here is not
        // rounded to one decimal. Example: price 100 with makecoin 8 gives 12.5.
        Dictionary<int, float> dictionary = new Dictionary<int, float>();//装载每个车的回本时间
        float minValue;
        if (GameData.Instance.CarMaxLv > 9)
        {
            // Checks five levels, from CarMaxLv-9 to CarMaxLv-5. Max level 12 checks levels 3 to
            // 7.
            for (int i = GameData.Instance.CarMaxLv - 9; i < GameData.Instance.CarMaxLv-4 ; i++)
            {
                GoodModle goodModle = new GoodModle();
                ShopDic.TryGetValue(i, out goodModle);

                int count = PlayerPrefs.GetInt("Count" + i);
                money = goodModle.shopbuy * Mathf.Pow(BuyCoefficient, count);

                double payback = money / goodModle.makecoin;
                float roundedPayback = float.Parse(payback.ToString("f2"));

                dictionary.Add(i, roundedPayback);
            }
            minValue = dictionary.Values.First();//先赋值第一个车车的等级，然后进行比较取最小
            foreach (int item in dictionary.Keys)
            {
               
                if (minValue > dictionary[item])
                {
                    minValue = dictionary[item];
                   
                }
            }
            // When levels tie, the last key with the minimum in the dictionary's enumeration order
            // wins.
            foreach (int item in dictionary.Keys)
            {
                if (dictionary[item] == minValue)
                {
                    BestLv = item;
                }
            }
        }
        else if(GameData.Instance.CarMaxLv >= 6)
        {
            // Checks levels 1 to CarMaxLv-4, so max level 6 checks levels 1 and 2.
            for (int i = 1; i < GameData.Instance.CarMaxLv - 3; i++)
            {
                GoodModle goodModle = new GoodModle();
                ShopDic.TryGetValue(i, out goodModle);
                
                int count = PlayerPrefs.GetInt("Count" + i);
                money = goodModle.shopbuy * Mathf.Pow(BuyCoefficient, count);
                
                double payback = money / goodModle.makecoin;
                float roundedPayback = float.Parse(payback.ToString("f2"));
               
                dictionary.Add(i, roundedPayback);

            }
            minValue = dictionary.Values.First();//先赋值第一个车车的等级，然后进行比较取最小
            foreach (int item in dictionary.Keys)
            {
                if (minValue > dictionary[item])
                {
                    minValue = dictionary[item];

                }
            }
            foreach (int item in dictionary.Keys)
            {
                if (dictionary[item] == minValue)
                {
                    BestLv = item;
                }
            }
        }
        else
        {
            BestLv = 1;
        }
        PlayerPrefs.SetInt("bestLv", BestLv);
    }
    /// <summary>
    /// Only ever raises CarMaxLv, to the highest level among the "item" cars, and saves it every
    /// frame.
    /// </summary>
    public void GetCarMaxLv() {
        for (int i = 0; i < carss.Count; i++) {
            if (carss[i].transform.childCount != 0 && carss[i].transform.GetChild(0).gameObject.tag == "item" && GameData.Instance.CarMaxLv < int.Parse(carss[i].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text)) {
                GameData.Instance.CarMaxLv = int.Parse(carss[i].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
            }
        }
        PlayerPrefs.SetInt("CarMaxLv", GameData.Instance.CarMaxLv);
    }

    /// <summary>
    /// 看广告购买一辆车车
    /// </summary>
    /// <param name="result">第三方返回是否完整看完广告</param>

    public void ShiBuy(string result) {
        //检查是否可以生成
        if (RandomPos() == 13) {
            // The full-board check comes before the ad result is read, so a watched ad gives
            // nothing when no slot is empty.
            Instance.SpawnIndexText("车位已满");
            return;
        }
        Goods _Other = UIManager.Instance.FastBtn.GetComponent<Goods>();

        // The ad callback passes the result as text. Only "True" grants the car.
        if (result == "True") {
            VideoBuyObj.interactable = false;
            Transform slot = Instance.carss[RandomPos()].transform;         
                GameData.Instance.IsCanVideoBuy = false;
            // Sets the sprite on the source picture before cloning it, so the clone starts with
            // dropImage[1].
            _Other.picture.GetComponent<Image>().sprite = Instance.dropImage[1];
            GameObject _go = Instantiate(_Other.picture, slot);
            _go.transform.localPosition = new Vector3(0, 0, 0);
            OpenBoxAward openBoxAward = _go.AddComponent<OpenBoxAward>();
            openBoxAward.carlvs = VideoBuyLevel;
            openBoxAward.trans = slot;
            _go.transform.localScale = new Vector3(1f, 1f, 1f);
            // Started by name so that StopCoroutine("VideoBuy") can target it by the same name.
            StartCoroutine("VideoBuy");
        } else {
            Instance.SpawnIndexText("播放失败");
        }
    }
    IEnumerator VideoBuy() {
        // After ten minutes, video buying is allowed again and the shop rows are rebuilt.
        yield return new WaitForSeconds(600);
        GameData.Instance.IsCanVideoBuy = true;
        Instance.RefreshUI();
        StopCoroutine("VideoBuy");
    }
    private void OnDisable() {

    }

    public void SpawnIndexText(string _index) {
        // Shows a message under the object named "Canvas" and removes it after 2 seconds.
        GameObject _GA = Instantiate(NoDimaPre, GameObject.Find("Canvas").transform);
        _GA.transform.GetChild(0).GetComponent<Text>().text = _index;
        _GA.transform.localPosition = Vector3.zero;
        Destroy(_GA, 2);
    }
}
