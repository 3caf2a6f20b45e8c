/*
 * Handles the main-scene buttons and display. The start button opens the store, saves progress and
 * money, reports the game start to the SDK and loads the Game scene. Saving happens before the
 * scene loads, because GameData only collects save data in MainScene. Reward icons are spawned
 * under "BG" at a fixed position. Choosing a car replaces the model shown on the ZhanTai stand.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{


    public GameObject award;
    public Transform awardParent;
    public Vector3 firstPos;
    public static GameManager Instance;
    public Transform ZhanTai;
    // Start is called before the first frame update


    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {

        awardParent = GameObject.Find("BG").transform;
        firstPos = new Vector3(-770,565,0);

    }
    /// <summary>
    /// 开始按钮
    /// </summary>
    public void OnStartGameClick()
    {
        AudioController.Instance.playAudioClick(AudioName.ClickStart);
        Store.Instance.Open();

        GameData.Instance.SaveJson();
        PlayerPrefs.SetInt("First", 10);
        PlayerPrefs.SetFloat("NowMoney", (float)GameData.Instance.MyMoney);

        UnityUseSDK.instance.UMBeginGame();
  
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("Game");
    }

    public void spawnAward()
    {

        GameObject award2 = Instantiate(award, awardParent);
        award2.transform.localPosition = firstPos;
        award2.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        // Placed at sibling index 15 among BG's children, which sets its draw order.
        award2.transform.SetSiblingIndex(15);

    }

    public void OnChoesCarClick(int level)
    {

        // Removes the currently shown car, which is the stand's second child.
        Destroy(ZhanTai.GetChild(1).gameObject);

        ZhanTai.localRotation = Quaternion.Euler(0, 0, 0);

        // Loads the prefab by level, for example Prefabs/GameCar/m3_Sled5. Movement, gravity and
        // all child objects are turned off so the car only displays.
        GameObject go = Instantiate(Resources.Load("Prefabs/GameCar/m3_Sled" + level) as GameObject);
        go.GetComponent<PlayerMove>().enabled = false;

        go.GetComponent<Rigidbody>().useGravity = false;

        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Levels 27 and 28 use a smaller 1.4 scale. All other levels use 1.9.
        if(level== 27||level==28)
        {
            go.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
        else
        {
            go.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
        }


        go.transform.SetParent(ZhanTai);

        go.transform.localPosition = new Vector3(0, 0.3f, 0);

        go.transform.rotation = Quaternion.Euler(0, 26, 0);

    }
}
