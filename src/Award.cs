/*
 * Picks one of two award types at random when it starts, then flies its parent back and forth
 * along local x between -767 and 767, mirroring itself at each turn. The parent is destroyed after
 * 20 seconds, or at once when OnGetAward runs. OnGetAward opens UIManager's AirPanel, plays clip 2
 * and writes the matching text into a fixed child path of that panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Award : MonoBehaviour {

    public awardType awardType = awardType.AddMoneySpeed;

    public  float flySpeed= 0;

    private bool isRight = true;
	// Use this for initialization
	void Start () {
        // The integer Range(0,5) returns 0 to 4, so 0 and 1 give FourCar: a 2 in 5 chance.
        if (UnityEngine.Random.Range(0,5) < 2)
        {
            awardType = awardType.FourCar;
        }
        else
        {
            awardType = awardType.AddMoneySpeed;
        }
        Destroy(transform.parent.gameObject, 20f);
	}
	
	// Update is called once per frame
	void Update () {
        
        if (transform.parent.localPosition.x < 767f && isRight)
        {
            transform.parent.Translate(Vector3.right * flySpeed * Time.deltaTime);
            // Only crossing the bound reverses flySpeed and isRight, so the other block takes over
            // next frame.
            if (transform.parent.localPosition.x > 767f)
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
                flySpeed = -flySpeed;
                isRight = false;
            } 
        }

        if (transform.parent.localPosition.x > -767f && !isRight)
        {
            transform.parent.Translate(Vector3.right * flySpeed * Time.deltaTime);
            if (transform.parent.localPosition.x < -767f)
            {
                flySpeed = -flySpeed;
                transform.localEulerAngles = new Vector3(0, 0, 0);
                isRight = true;
            }
        }

    }

    /// <summary>
    /// 选中后显示奖励页面
    /// </summary>
    public void OnGetAward()
    {
        UIManager.Instance.AirPanel.SetActive(true);
        AudioController.Instance.playAudioClick(2);
        switch (this.awardType)
        {
            case awardType.FourCar:
                // Expects AirPanel to hold a Text at child path 0/0/1.
                UIManager.Instance.AirPanel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "获得4辆赛车";
                break;
            case awardType.AddMoneySpeed:
                UIManager.Instance.AirPanel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "5倍收益60s";   
                break;
        }
        Destroy(transform.parent.gameObject);
    }
}
