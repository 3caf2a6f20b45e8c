/*
 * Buy buttons for cars, used both by the fast-buy button and by each shop row. A purchase places a
 * box holding a car of some level into a random empty slot, paid with money at shopbuy times
 * BuyCoefficient raised to the purchase count, with diamonds at a linearly growing fee, or through
 * a reward video. Once CarMaxLv reaches 7, a purchase may instead open a free-upgrade panel. When
 * that panel sets UIManager.IsClick, the button that opened it finishes the purchase in
 * IsCanFreeUp, reading the static freeLv and obj. Purchase counts are kept per level in
 * PlayerPrefs, so prices persist between sessions.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Goods : MonoBehaviour
{
    /// <summary>
    /// Box prefab placed into a slot for each purchase. Start replaces it with Store.airBox.
    /// </summary>
    public   GameObject picture       ;
    public   Sprite[]   images        ;
    /// <summary>
    /// Key suffix for this row's purchase counts. As a double, a whole value such as 5 still
    /// formats as "Count5".
    /// </summary>
    public   double          countindex=0;
    /// <summary>
    /// Set to 1 for a fast buy and 2 for a shop buy with CarMaxLv of 7 or more.
    /// </summary>
    public   int             indexBtn  = 0;
    public   Text            FastBuy_Text;
    /// <summary>
    /// Chooses dropImage[0] when true and dropImage[1] when false for the next box. IsCanFreeUp
    /// clears it for an accepted upgrade, and the next purchase sets it back to true.
    /// </summary>
    bool IsGreen = true;
    /// <summary>
    /// Static so that the bonus levels chosen by one button in OnBuyClick are still there when the
    /// deferred purchase runs. It is reset to 0 after each deferred purchase.
    /// </summary>
    private static int      freeLv    = 0;
    /// <summary>
    /// The last shop row clicked. Update uses it to pick which instance handles IsClick, and
    /// InitCarPictShop reads the row level from it.
    /// </summary>
    private static GameObject obj;

    void Start()
    {
        ///快速购车价格
        if (gameObject.name=="FastbuyBtn")
        {
            int bestLv = PlayerPrefs.GetInt("bestLv");
            int count = PlayerPrefs.GetInt("Count" + bestLv);
            GoodModle modle;
            Store.Instance.ShopDic.TryGetValue(bestLv, out modle);
            // Start uses Ceil on the unrounded power, and ShowFastBuy replaces it on the next
            // frame. With shopbuy 100, coefficient 1.07 and count 3, Start shows 123 (from 122.5)
            // while ShowFastBuy shows 120 (from "1.2").
            float price = Mathf.Ceil(((float) modle.shopbuy) * Mathf.Pow(Store.Instance.BuyCoefficient, count) );

            FastBuy_Text.text = Store.GetFileSize(price);
        }
        
        ///生成汽车的图片
        this.picture = Store.Instance.airBox;
    }

    void Update()
    {
       // Runs on every instance each frame, but only the fast-buy button does any work there.
       ShowFastBuy();
       
       if (UIManager.Instance.IsClick && (gameObject.name == "FastbuyBtn" || gameObject == obj))
       {
           // A free upgrade panel closed since the last frame; the button it was opened from (the
           // fast buy, or the shop row in obj) builds the car and clears the flag.
           StartCoroutine("IsCanFreeUp");

           // Cleared at once so that only one frame and one button act on the closed panel.
           UIManager.Instance.IsClick = false;
       }
    }

    void ShowFastBuy()
    {
        if (gameObject.name=="FastbuyBtn")
        {
            int bestLv = PlayerPrefs.GetInt("bestLv");
            int count = PlayerPrefs.GetInt("Count" + bestLv);
            GoodModle modle;
            Store.Instance.ShopDic.TryGetValue(bestLv, out modle);
            // Per frame price rounds the multiplier to 1 decimal and then rounds the total, as
            // InitCarPicture does when it charges.
            float coeff = float.Parse(
                Mathf.Pow(Store.Instance.BuyCoefficient, count).ToString("f1"));
            double price = Mathf.Round((float) modle.shopbuy * coeff);
            FastBuy_Text.text= Store.GetFileSize(price);
            // The button is disabled while money is below the displayed price and enabled again as
            // soon as it is not.
            if (GameData.Instance.MyMoney<price)
            {
                gameObject.GetComponent<Button>().interactable=false;
            }
            else
            {
                gameObject.GetComponent<Button>().interactable=true;
            }

            // The button's sprite is loaded from the level number directly, not through the shop
            // row's artid.
            Sprite Sp = Resources.Load<Sprite>("UI/" + bestLv);
            gameObject.transform.GetChild(1).GetComponent<Image>().sprite = Sp;

        }
    }

    /// <summary>
    /// 快速创建
    /// </summary>
    public void OnBuyClick(int count)
    {
        // count 1 means the fast-buy button; any other value means a shop row.
        AudioController.Instance.playAudioClick(0);
        Transform oldcarTran = UIManager.Instance.FreeUpCarPanel.transform.GetChild(0).GetChild(2);
        Transform newCarTran = UIManager.Instance.FreeUpCarPanel.transform.GetChild(0).GetChild(3);
        if (GameData.Instance.MyMoney < 0)
        {
            return;
        }

        // RandomPos returns 13 when no slot is empty, and a message is shown instead of buying.
        if (RandomPos() == 13)
        {
            Store.Instance.SpawnIndexText("车位已满");
            return;
        }

        if (count == 1)
        {
            indexBtn = 1;
            int bestLv = PlayerPrefs.GetInt("bestLv");
            if (GameData.Instance.CarMaxLv >= 7)
            {
                // The free-upgrade panel appears only from CarMaxLv 7 and with the chance given by
                // CanUpCarLv. Otherwise the purchase goes ahead at once.
                if (CanUpCarLv())
                {
                    UIManager.Instance.OldCarLv = PlayerPrefs.GetInt("bestLv");
                    UIManager.Instance.ShowFreeUoPanel();
                    // The bonus depends on how far the level is below the maximum. With CarMaxLv
                    // 12: level 4 or lower gives 3, levels 5 to 6 give 2, levels 7 to 8 give 1,
                    // and anything higher keeps the current freeLv.
                    if (bestLv <= GameData.Instance.CarMaxLv-8)
                    {
                        freeLv = 3;
                    }else if (GameData.Instance.CarMaxLv-8<bestLv&&bestLv<=GameData.Instance.CarMaxLv-6)
                    {
                        freeLv = 2;
                    }else if (GameData.Instance.CarMaxLv-6<bestLv&&bestLv<=GameData.Instance.CarMaxLv-4)
                    {
                        freeLv = 1;
                    }
                    // The panel shows the old and the upgraded level with their sprites. The
                    // purchase itself waits until the panel sets IsClick.
                    oldcarTran.GetChild(0).GetComponent<Text>().text = "Lv."+bestLv;
                    newCarTran.GetChild(0).GetComponent<Text>().text = "Lv."+(bestLv+freeLv);
                    Sprite Sp  = Resources.Load<Sprite>("UI/"+bestLv);
                    Sprite Sp1 = Resources.Load<Sprite>("UI/"+(bestLv+freeLv));
                    oldcarTran.GetComponent<Image>().sprite = Sp;
                    newCarTran.GetComponent<Image>().sprite = Sp1;
                }
                else
                {
                    InitCarPicture();
                }
            }
            else
            {
                InitCarPicture();
            }
        }
        else
        {
            // The row is recorded before any branch so that Update and InitCarPictShop act on it.
            obj = this.gameObject;
            if (GameData.Instance.CarMaxLv >= 7)
            {
                indexBtn = 2;
                // Rows whose icon is MoneySprites[2] are never offered the free upgrade.
                if (transform.GetChild(2).GetComponent<Image>().sprite != Store.Instance.MoneySprites[2])
                {
                    if (CanUpCarLv())
                    {
                        int bestLv = int.Parse(transform.GetChild(1).GetComponent<Text>().text);
                        UIManager.Instance.OldCarLv = bestLv;
                        UIManager.Instance.ShowFreeUoPanel();
                        if (bestLv <= GameData.Instance.CarMaxLv-8)
                        {
                            freeLv = 3;
                        }
                        else if (GameData.Instance.CarMaxLv-8<bestLv&&bestLv<=GameData.Instance.CarMaxLv-6)
                        {
                            freeLv = 2;
                        }
                        else if (GameData.Instance.CarMaxLv-6<bestLv&&bestLv<=GameData.Instance.CarMaxLv-4)
                        {
                            freeLv = 1;
                        }
                        oldcarTran.GetChild(0).GetComponent<Text>().text = "Lv."+bestLv;
                        newCarTran.GetChild(0).GetComponent<Text>().text = "Lv."+(bestLv+freeLv);
                        Sprite Sp  = Resources.Load<Sprite>("UI/"+bestLv);
                        Sprite Sp1 = Resources.Load<Sprite>("UI/"+(bestLv+freeLv));
                        oldcarTran.GetComponent<Image>().sprite = Sp;
                        newCarTran.GetComponent<Image>().sprite = Sp1;
                    }
                    else
                    {
                        InitCarPictShop();
                    }
                }
                else
                {
                    InitCarPictShop();
                }
            }
            else
            {
                InitCarPictShop();
            }
        }
    }

    private IEnumerator IsCanFreeUp()
    {
        // When IsUp is false, the bonus is dropped and a normal box is used. When it is true,
        // freeLv is kept and the box uses the second drop image. freeLv is reset after the
        // purchase either way.
        if (!UIManager.Instance.IsUp)
        {
            freeLv = 0;
            IsGreen = true;
        }else
        {
            IsGreen = false;
        }
        
        if (gameObject.name=="FastbuyBtn")
        {
            InitCarPicture();
        }
        else
        {
            InitCarPictShop();
        }
        freeLv = 0;
        yield return 0;
        StopCoroutine("IsCanFreeUp");
    }

    //商店买货物
    public void InitCarPictShop()
    {
        // The payment type follows the row's icon sprites: MoneySprites[0] means money,
        // MoneySprites[2] on child 2 means a reward video, and anything else means diamonds.
        double price = 0;
        int r = RandomPos();
        int count = 0;
        Transform tran = Store.Instance.carss[r].transform;
        if (transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite == Store.Instance.MoneySprites[0])
        {
            count = PlayerPrefs.GetInt("Count"+countindex);
            if (IsGreen)
            {
                this.picture.GetComponent<Image>().sprite = Store.Instance.dropImage[0];
            }
            else
            {
                IsGreen = true;
                this.picture.GetComponent<Image>().sprite = Store.Instance.dropImage[1];
            }
            int slv = int.Parse(transform.GetChild(1).GetComponent<Text>().text);
            GoodModle modle;
            Store.Instance.ShopDic.TryGetValue(slv, out modle);
            float coeff = float.Parse(
                Mathf.Pow(Store.Instance.BuyCoefficient, count).ToString("f1"));

            price = Mathf.Round((float) modle.shopbuy * coeff);
            if (GameData.Instance.MyMoney < modle.shopbuy)
            {
                transform.GetChild(2).GetComponent<Button>().interactable=false;
            }

            // The price is charged, the count goes up, the row shows the next price and the count
            // is saved under this row's key.
            GameData.Instance.MyMoney -= price;
            Store.Instance.addMoney();
            count++;
            coeff = float.Parse(Mathf.Pow(Store.Instance.BuyCoefficient, count).ToString("f1"));
            price              =  Mathf.Round((float) modle.shopbuy * coeff);
            transform.GetChild(2).GetChild(0).GetComponent<Text>().text= Store.GetFileSize(price);

            PlayerPrefs.SetInt("Count" + countindex, count);
            GameObject go = Instantiate(this.picture, tran);
            go.transform.localPosition = new Vector3(0,0,0);
            OpenBoxAward openBoxAward = go.AddComponent<OpenBoxAward>();
            // Box level is the row level plus freeLv. For example, a level-4 row with freeLv 2
            // gives a level-6 car.
            openBoxAward.carlvs = int.Parse(obj.transform.GetChild(1).GetComponent<Text>().text) + freeLv;
            openBoxAward.trans = tran;
            go.transform.localScale            = new Vector3(1, 1, 1);
        }
        else if (transform.GetChild(2).GetComponent<Image>().sprite == Store.Instance.MoneySprites[2])
        {
            UnityUseSDK.instance.freecar();
            UnityAndAD.instance.LoadRewardAd("Store", "YOUR_AD_SLOT_ID");
            Store.Instance.VideoBuyObj = transform.GetChild(2).GetComponent<Button>();
            Store.Instance.VideoBuyLevel = int.Parse(obj.transform.GetChild(1).GetComponent<Text>().text);
            // Game time is stopped while the ad runs. Store keeps the button and level for
            // handling the reward.
            Time.timeScale = 0;
        }
        else//钻石购买
        {
            count = PlayerPrefs.GetInt("DimaCount" + countindex);
            this.picture.GetComponent<Image>().sprite = Store.Instance.dropImage[1];
            GoodModle modle1;
            int       lv = int.Parse(transform.GetChild(1).GetComponent<Text>().text);
            Store.Instance.ShopDic.TryGetValue(lv, out modle1);
            // The diamond fee grows linearly and is truncated to an int. With buyfee 10, buyfeeadd
            // 5 and count 3, the fee is 25.
            int fee = (int) (modle1.buyfee + modle1.buyfeeadd * count);
            if (GameData.Instance.DiamondCount < fee)
            {
                Store.Instance.SpawnIndexText("钻石不足");
                return;
            }

            GameData.Instance.DiamondCount -= fee;
            Store.Instance.addMoney();
            count++;
            fee = (int) (modle1.buyfee + modle1.buyfeeadd * count);
            transform.GetChild(2).GetChild(0).GetComponent<Text>().text= fee+"";
            PlayerPrefs.SetInt("DimaCount" + countindex, count);
            GameObject go1 = Instantiate(this.picture, tran);
            go1.transform.localPosition = new Vector3(0,0,0);
            OpenBoxAward openBoxAward = go1.AddComponent<OpenBoxAward>();
            openBoxAward.carlvs = int.Parse(obj.transform.GetChild(1).GetComponent<Text>().text) + freeLv;
            openBoxAward.trans = tran;
            go1.transform.localScale            = new Vector3(1, 1, 1);
        }
    }
    //初始化购车的图片
    public void InitCarPicture()
    {
        double price = 0;
        Store.Instance.ChangeFastBuy(0);
        int bestLv = PlayerPrefs.GetInt("bestLv");
        int count = PlayerPrefs.GetInt("Count" + bestLv);
        GoodModle modle;
        Store.Instance.ShopDic.TryGetValue(bestLv, out modle);
        float coeff = float.Parse(
            Mathf.Pow(Store.Instance.BuyCoefficient, count).ToString("f1"));
        // The price is computed the same way as the figure ShowFastBuy displays.
        price = Mathf.Round((float)modle.shopbuy * coeff);
        int r = RandomPos();
        GameObject go =
            Instantiate(this.picture, Store.Instance.carss[r].transform);
        if (!PlayerPrefs.HasKey("First"))
        {
            // With no "First" key stored, the FirstLogin tutorial flag is raised.
            FirstLogin.Instance.IsClickFingerOne = true;
        }
        if (IsGreen)
        {
            go.GetComponent<Image>().sprite = Store.Instance.dropImage[0];
        }
        else
        {
            IsGreen = true;
            go.GetComponent<Image>().sprite = Store.Instance.dropImage[1];
        }
        go.transform.localPosition = new Vector3(0,0,0);
        OpenBoxAward openBoxAward = go.AddComponent<OpenBoxAward>();
        // Box level is the level text on child 2 plus freeLv, and the box also receives freeLv
        // itself.
        openBoxAward.carlvs        =  int.Parse(transform.GetChild(2).GetComponent<Text>().text)+freeLv;
        openBoxAward.freeLv        =  freeLv;
        openBoxAward.trans         =  Store.Instance.carss[r].transform;

      
        
        // ShowFastBuy keeps the button off while money is below this price.
        GameData.Instance.MyMoney -= price;
        transform.GetChild(0).GetComponent<Text>().text=Store.GetFileSize(price);
        if (GameData.Instance.MyMoney<modle.shopbuy)
        {
            transform.GetComponent<Button>().interactable=false;
        }
        Store.Instance.addMoney();
        count++;
        coeff = float.Parse(Mathf.Pow(Store.Instance.BuyCoefficient, count).ToString("f1"));
        // The next price is shown with Ceil on the rounded coefficient, and the check below uses
        // Ceil on the unrounded power. ShowFastBuy replaces both on the next frame.
        FastBuy_Text.text  = Store.GetFileSize(  Mathf.Ceil((float) modle.shopbuy * coeff));
        if (GameData.Instance.MyMoney< Mathf.Ceil((float) modle.shopbuy * Mathf.Pow(Store.Instance.BuyCoefficient, count)))
        {
            gameObject.GetComponent<Button>().interactable=false;
        }
        // Saving the higher count raises every later price for this level.
        PlayerPrefs.SetInt("Count" + bestLv, count);
    }

    /// <summary>
    /// 获取可生成车的位置
    /// </summary>
    public int RandomPos()
    {
        List<int> indexs = new List<int>();
        int       r;
        for (int i = 0; i < Store.Instance.carss.Count; i++)
        {
            // Only slots with no child count as free.
            if (Store.Instance.carss[i].transform.childCount == 0)
            {
                indexs.Add(i);
            }
        }

        if (indexs.Count == 0)
        {
            return 13;
        }

        // The int overload of Random.Range excludes its upper bound, so every free index can be
        // chosen.
        r = Random.Range(0, indexs.Count);
        return indexs[r];
    }

    /// <summary>
    /// 是否能免费升级
    /// </summary>
    public bool CanUpCarLv()
    {
        bool IsCanUp = false;
        // 10 of the 100 possible values pass, giving a 10% chance.
        if (Random.Range(0,100)<10)
        {
            IsCanUp = true;
        }

        // Shop rows qualify only when paid with money (MoneySprites[0]). The fast-buy button is
        // not limited by this check.
        if (gameObject.name!="FastbuyBtn" && transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite !=Store.Instance.MoneySprites[0])
        {
            IsCanUp = false;
        }

        return IsCanUp;
    }
}
