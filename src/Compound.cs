/*
 * Drag-and-drop for a merge-board car tile. While the tile is dragged it is lifted onto the panel,
 * follows the pointer, and stops blocking raycasts so the drop can see what lies beneath it. On
 * drop, the tag of the object under the pointer decides the outcome: merge with a car of the same
 * level into a new car one level higher, swap places, move into an empty cell, or be destroyed on
 * the remove target. A car's level is always read from the Text on its first child's first child,
 * and Update shows a floating coin popup every four seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Compound : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// canvas is the panel the tile is lifted onto during a drag. originalParent is the cell it
    /// came from, and every rejected drop returns the tile there.
    /// </summary>
    private Transform            canvas     , originalParent;
    private CanvasGroup          cv         ;
    /// <summary>
    /// World-space gap between the tile and the pointer when the drag starts, so the tile keeps the
    /// point where it was grabbed instead of snapping its centre to the cursor.
    /// </summary>
    private Vector3              offset ;
    /// <summary>
    /// Prefab for the merged car. The merge code reads its Compound, CanvasGroup and Image
    /// components and the Text on its first child's first child, so the prefab must have all of
    /// them.
    /// </summary>
    public  GameObject           CompoundCar;
        
    public  Button               RemoveBtn  ;
    /// <summary>
    /// Set to this tile when a drag starts. IsCompound compares against it to refuse a merge of a
    /// tile with itself.
    /// </summary>
    private GameObject           Mine       ;
    /// <summary>
    /// Seconds since the last coin popup.
    /// </summary>
    private float                time       ;
    private Vector3              mousePos   ;

    // Use this for initialization  
    void Start()
    {
        // The lookups go by object name, so the scene must contain objects named RemoveBtn and
        // CompoundPanel, and this object needs a CanvasGroup.
        RemoveBtn  = GameObject.Find("RemoveBtn").GetComponent<Button>();
        canvas     = GameObject.Find("CompoundPanel").transform;
        cv         = GetComponent<CanvasGroup>();
        // Turning off multi-touch keeps a single finger driving the drag, so Input.mousePosition
        // follows that finger.
        Input.multiTouchEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        time+=Time.deltaTime;
        // The timer is reset to zero rather than reduced by 4, so any overshoot past four seconds
        // is dropped. At 60 fps that is about one popup every 240 frames.
        if (time>=4)
        {
            spawnJump();
            time = 0;
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The pointer is given the tile's own z and converted the same way as in OnDrag, so the
        // offset and the later positions use the same world conversion.
        mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            transform.position.z);
        Mine = this.gameObject;
        originalParent = transform.parent;
        transform.SetParent(canvas);
        offset = transform.position - Camera.main.ScreenToWorldPoint(mousePos);
        // Raycasts are switched off so that the drop's pointerEnter reports the object under the
        // tile rather than the tile itself. The drop paths turn them back on, either directly or
        // through InvokeBlocks.
        cv.interactable = false;
        cv.blocksRaycasts = false;
        // The remove button is usable only while a drag is in progress, and OnEndDrag disables it
        // before doing anything else.
        RemoveBtn.interactable = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            transform.position.z);
        transform.position = Camera.main.ScreenToWorldPoint(mousePos) + offset;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        RemoveBtn.interactable = false;
        if (eventData.pointerEnter == null)
        {
            transform.SetParent(originalParent);
            transform.localPosition = Vector3.zero;
            cv.blocksRaycasts = true;
            return;
        }
        Transform thisTran = eventData.pointerEnter.transform;
        
        // Only drops on a car, a cell or the remove target are handled. Anything else sends the
        // tile back to where it started.
        if (!thisTran.CompareTag("item") && !thisTran.CompareTag("cell")&& !thisTran.CompareTag("remove"))
        {
            transform.SetParent(originalParent);
            transform.localPosition = Vector3.zero;
            cv.blocksRaycasts = true;
            return;
        }

        // Tiles at level 30 or higher are refused with a message and sent back, and this check
        // runs before the switch, so it also blocks the remove target.
        if (int.Parse(transform.GetChild(0).GetChild(0).GetComponent<Text>().text)>=30)
        {
            Store.Instance.SpawnIndexText("已是最高等级");
            transform.SetParent(originalParent);
            transform.localPosition = Vector3.zero;
            cv.blocksRaycasts = true;
            return;
        }
        // The award panel is shown only when a merge reaches a level above the stored maximum.
        GameObject panel = UIManager.Instance.NewCarAwardPanel;
        switch (thisTran.tag)
        {
            case "item":
                Transform    parentTran =thisTran.parent ;
                // On a level match, IsCompound destroys the target car, and the new car is created
                // under that car's cell. For example, two level-5 cars give one level-6 car.
                if (IsCompound(transform, thisTran))
                {
                    SpawnEffects.Instance.SpawnClickBoxEffect(parentTran);
                    
                    GameObject cb =
                        Instantiate(CompoundCar, parentTran);
                    // Instantiate already parents under parentTran; the SetParent repeats it.
                    cb.transform.SetParent(parentTran);
                    cb.transform.localPosition = Vector3.zero;  
                    
                    int    newLv        =  int.Parse(transform.GetChild(0)
                        .GetChild(0).GetComponent<Text>().text)+1;
                    

                    GoodModle modle;
                    // The shop table, keyed by level, supplies the art id; the sprite is then
                    // loaded from "UI/" plus that id.
                    Store.Instance.ShopDic.TryGetValue(newLv,out modle);
                    int          artId       = modle.artid;
                    Sprite      Sp          = Resources.Load<Sprite>("UI/"+artId);
                    bool flag = false;
                    // A new level above CarMaxLv counts as an unlock. The panel is filled with the
                    // level label, the unlock value from DropDic, the sprite and the car name, and
                    // the level is saved as ChoseCarLv and passed to GameManager.
                    if (newLv > PlayerPrefs.GetInt("CarMaxLv"))
                    {
                        panel.SetActive(true);
                        DropAwardModel DropModle;
                        Store.Instance.DropDic.TryGetValue(newLv,out DropModle);
                        panel.transform.GetChild(0).GetChild(3)
                            .GetComponent<Text>().text = "Lv."+newLv;
                        panel.transform.GetChild(4)
                            .GetComponent<Text>().text = "X"+DropModle.unlockvalue;
                        panel.transform.GetChild(0).GetChild(0)
                            .GetComponent<Image>().sprite = Sp;
                        CarNameModel nameModle;
                        GameData.Instance.AllCarName.TryGetValue(newLv,out nameModle);
                        panel.transform.GetChild(0).GetChild(4)
                                .GetComponent<Text>().text = nameModle.carname;
                        PlayerPrefs.SetInt("ChoseCarLv",newLv);
                        GameManager.Instance.OnChoesCarClick(newLv);
                        flag = true;
                    }

                    // Experience is added for the target's level. The target can still be read
                    // here because Unity defers Destroy until the end of the frame.
                    AddExp(thisTran);
                    if (!UIManager.Instance.LevelUpPanel.activeSelf)
                    {
                        flag = true;
                    } 
                    // Clip 10 plays when a new maximum was reached or LevelUpPanel is hidden. Clip
                    // 8 plays only when there was no new maximum and that panel is showing.
                    if (flag)
                    {
                        AudioController.Instance.playAudioClick(10);
                    }
                    else
                    {
                        AudioController.Instance.playAudioClick(8);
                    }
                    cb.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = ""+newLv;
                    cb.GetComponent<Image>().sprite = Sp;
                    // The new car gets its raycasts back straight away and again through the
                    // delayed InvokeBlocks, and is shown at 1.2 scale.
                    cb.GetComponent<Compound>().InvokeBlocks();
                    cb.GetComponent<CanvasGroup>().blocksRaycasts = true;
                    cb.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    Destroy(this.gameObject);
                }
                else
                {
                    // When the levels differ, the two cars swap: the dragged tile takes the
                    // target's cell and the target moves to the dragged tile's original cell.
                    transform.SetParent(thisTran.parent);
                    transform.localPosition = Vector3.zero;
                    thisTran.SetParent(originalParent);
                    thisTran.localPosition = Vector3.zero;
                }

                break;
            case "cell":
                // One child means the cell already holds a car. Any other child count, such as an
                // empty cell, just receives the tile.
                if (thisTran.childCount == 1)
                {
                    Transform otherTran = thisTran.GetChild(0);
                    // Same merge as the car case, but the cell itself is the parent and the car
                    // inside it is the target.
                    if (IsCompound(transform, otherTran))
                    {
                        SpawnEffects.Instance.SpawnClickBoxEffect(thisTran);
                        GameObject cb =
                            Instantiate(CompoundCar, thisTran);
                        cb.transform.SetParent(thisTran);
                        cb.transform.localPosition = Vector3.zero;

                        int    newLv         = 
                            int.Parse(transform.GetChild(0).GetChild(0)
                                .GetComponent<Text>().text)+1;

                        GoodModle modle;
                        Store.Instance.ShopDic.TryGetValue(newLv, out modle);
                        int          artId       = modle.artid;
                        Sprite       Sp            = Resources.Load<Sprite>("UI/"+artId);
                        bool flag = false;
                        if (newLv > PlayerPrefs.GetInt("CarMaxLv"))
                        {
                            panel.SetActive(true);
                            DropAwardModel DropModle;
                            Store.Instance.DropDic.TryGetValue(newLv,out DropModle);
                            panel.transform.GetChild(0).GetChild(3)
                                .GetComponent<Text>().text = "Lv."+newLv;
                            panel.transform.GetChild(4)
                                .GetComponent<Text>().text = "X"+DropModle.unlockvalue;
                            panel.transform.GetChild(0).GetChild(0)
                                .GetComponent<Image>().sprite = Sp;
                            CarNameModel nameModle;
                            GameData.Instance.AllCarName.TryGetValue(newLv,out nameModle);
                            panel.transform.GetChild(0).GetChild(4)
                                .GetComponent<Text>().text = nameModle.carname;
                            PlayerPrefs.SetInt("ChoseCarLv",newLv);
                            GameManager.Instance.OnChoesCarClick(newLv);
                            flag = true;
                        }
                        AddExp(otherTran);
                        if (!UIManager.Instance.LevelUpPanel.activeSelf)
                        {
                            flag = true;
                        } 
                        if (flag)
                        {
                            AudioController.Instance.playAudioClick(10);
                        }
                        else
                        {
                            AudioController.Instance.playAudioClick(8);
                        }
                        cb.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = ""+newLv;
                        cb.GetComponent<Image>().sprite = Sp;
                        cb.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                        cb.GetComponent<Compound>().InvokeBlocks();
                        cv.interactable = true;
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        // Swap: the cell's car moves to the dragged tile's original cell, and the
                        // dragged tile takes the cell.
                        otherTran.SetParent(originalParent);
                        this.transform.SetParent(thisTran);
                        transform.localPosition = Vector3.zero;
                        otherTran.localPosition = Vector3.zero;
                    }
                }
                else
                {
                    transform.SetParent(thisTran);
                }
                break;
            case "remove":
                // The tile is destroyed on the remove target, and Store.addMoney below still runs.
                SpawnEffects.Instance.SpawnDestoryEffect(thisTran);
                AudioController.Instance.playAudioClick(11);
                Destroy(this.gameObject);
                break;
            default:
                transform.SetParent(originalParent);
                break;
        }

        transform.localPosition = Vector3.zero;
        // This always holds right after the assignment, so every drop that reaches this point
        // schedules its raycasts to return after 0.1 s.
        if (transform.localPosition==Vector3.zero)
        {
            InvokeBlocks();
        }
        Store.Instance.addMoney();
        
    }

    public void InvokeBlocks()
    { 
        // The method is invoked by its name string, so renaming ChangeBlocks would silently stop
        // raycasts from coming back.
        Invoke("ChangeBlocks",0.1f);
    }

    private void ChangeBlocks()
    {
         cv.blocksRaycasts = true;
    }

    /// <summary>
    /// 判断是否匹配
    /// </summary>
    public bool IsCompound(Transform my,Transform you)
    {
        // The target matches only when it is tagged item or cell and its level text equals this
        // tile's. A match destroys the target. Matching against the dragged tile itself plays clip
        // 2, sends the tile back to its original cell and returns false.
        bool matched = false;
        if (you.tag == "item"||you.tag == "cell")
            if (my.GetChild(0).GetChild(0).GetComponent<Text>().text ==you.GetChild(0).GetChild(0).GetComponent<Text>().text)
            {
                if (you.gameObject!=Mine)
                {
                    matched = true;
                    Destroy(you.gameObject);
                }
                else
                {
                    matched = false;
                    AudioController.Instance.playAudioClick(2);
                    my.gameObject.transform.SetParent(originalParent);
                    my.localPosition = Vector3.zero;
                }
                
            }
        return matched;
    }
    
    public void AddExp(Transform my)
    {
        // The car's level from its text selects the shop row, and that row's modelexp is added to
        // NowXP.
        int carid = int.Parse(my.GetChild(0).GetChild(0).GetComponent<Text>().text);
        GoodModle goodModle;
        Store.Instance.ShopDic.TryGetValue(carid,out goodModle);
        GameData.Instance.NowXP += goodModle.modelexp;
    }

    public void spawnJump()
    {
        // The level's makecoin, formatted by Store.GetFileSize, is shown as "+$" text on a
        // textJump instance parented to this tile and placed at its position.
        int    lv   = int.Parse(transform.GetChild(0).GetChild(0)
            .GetComponent<Text>().text);
        GoodModle modle;
        Store.Instance.ShopDic.TryGetValue(lv,out modle);
        string    coin  = Store.GetFileSize(modle.makecoin);
        GameObject go   = Instantiate(Store.Instance.textJump, transform);
        go.transform.position   = transform.position;
        go.GetComponent<Text>().text = "+$"+ coin;
    }
}
