/*
 * Handles the choose-car button. It swaps the car on the display stand ZhanTai for a motionless
 * copy of the level picked in ScrollRectCenter, then saves that level under PlayerPrefs
 * "ChoseCarLv", the key ExhibitionStand reads when it builds its car.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChoseCar : MonoBehaviour {
    public Transform ZhanTai;
    public GameObject ChoseCarPanel;
    public static ChoseCar Instance;
    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// 点击了选车按钮
    /// </summary>

    public void OnChoesCarClick()
    {
        AudioController.Instance.playAudioClick(2);
        // Child index 1 of the stand is treated as the car now shown, and it is removed before the
        // new one is parented.
        Destroy(ZhanTai.GetChild(1).gameObject);
        ZhanTai.localRotation = Quaternion.Euler(0, 0, 0);
        int carlv = ScrollRectCenter.Instance.ChoseCarLv;
        GameObject car = Instantiate(Resources.Load("Prefabs/GameCar/m3_Sled" + carlv) as GameObject);
        // The movement script and gravity are turned off so the prefab just sits on the stand.
        car.GetComponent<PlayerMove>().enabled = false;
        car.GetComponent<Rigidbody>().useGravity = false;
        //关掉刹车灯和轮胎
        for (int i = 0; i < car.transform.childCount; i++)
        {
            car.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Levels 27 and 28 get a smaller display scale than the rest, and ExhibitionStand.Start
        // uses the same rule.
        if (ScrollRectCenter.Instance.ChoseCarLv==27|| ScrollRectCenter.Instance.ChoseCarLv == 28)
        {
            car.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
        else
        {
            car.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
        }
        
        car.transform.SetParent(ZhanTai);
        car.transform.localPosition = new Vector3(0, 0.3f, 0);
        car.transform.rotation = Quaternion.Euler(0, 26, 0);
        PlayerPrefs.SetInt("ChoseCarLv", ScrollRectCenter.Instance.ChoseCarLv);
        ChoseCarPanel.SetActive(false);
    }
}
