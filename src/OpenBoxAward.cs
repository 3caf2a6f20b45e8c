/*
 * Opens a purchased-car box, either when its button is clicked or, if freeLv is zero,
 * automatically after 10 seconds. Opening creates Store's goods object under trans, labels it,
 * loads its sprite and centres it, plays an effect on that parent and then removes the box at
 * once. Until the PlayerPrefs key First exists, it also points the FirstLogin finger hint at the
 * box.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OpenBoxAward : MonoBehaviour {
    public int carlvs;
    public Transform trans;
    public int freeLv;
	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(OnClick));

        // Non-zero freeLv waits for a click.
        if (freeLv ==0)
        StartCoroutine("OpenAward");
    }

    IEnumerator OpenAward()
    {
        yield return new WaitForSeconds(10.0f);
        OnClick();

    }

    /// <summary>
    /// 购买赛车后进行效果展示
    /// </summary>
    public void OnClick()
    {
        // Only the sound depends on this check; the rest always runs.
        if(!UIManager.Instance.OtherPanelActive())
        AudioController.Instance.playAudioClick(8);
        GameObject tempObj = GameObject.Instantiate(Store.Instance.goods, trans);
        if (!PlayerPrefs.HasKey("First"))
        {
            FirstLogin.Instance.IsOpen = true;
            FirstLogin.Instance.FingerTwo_Object.transform.localPosition = FirstLogin.Instance.FingerTwo_PosStart;
            if (FirstLogin.Instance.FingerTwo_PosEnd == Vector3.zero)
            {
               // Set once, offset 60 right and 50 down from trans.
               FirstLogin.Instance.FingerTwo_PosEnd = new Vector3(trans.transform.localPosition.x + 60, trans.transform.localPosition.y - 50, trans.transform.localPosition.z);
            }

        }
        SpawnEffects.Instance.SpawnClickBoxEffect(tempObj.transform.parent);

        if (!UIManager.Instance.IsUp)//此管理类为升级类的大状态，购买赛车变升级中
        {            //取得赛车id

            // Outside upgrade mode the label shows carlvs minus freeLv, for example carlvs 5 and
            // freeLv 2 show 3.
            tempObj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (carlvs-freeLv).ToString();

        }
        else        //升级页面显示等级
        {
            tempObj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (carlvs).ToString();
            
        }
        //在字典中获得购买的赛车信息
        GoodModle goods;
        Store.Instance.ShopDic.TryGetValue(carlvs, out goods);
       
        // For carlvs 5 this loads the sprite at Resources path UI/5.
        Sprite sp = Resources.Load<Sprite>("UI/" + carlvs);

        tempObj.GetComponent<Image>().sprite = sp;


        tempObj.transform.localPosition = Vector3.zero;
        tempObj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        tempObj.GetComponent<CanvasGroup>().blocksRaycasts = true;

        // Cancels the pending timed open so a click does not open twice.
        StopCoroutine("OpenAward");
        DestroyImmediate(gameObject);
    }
}
