/*
 * Runs four daily tasks. Their progress comes from PlayerPrefs counters, and their claims are kept
 * in the "TaskFinish" string as indices each followed by '/', such as "0/2/". InitRaskPanel sets
 * the sliders and claim buttons once at Start, and CheckTask polls every frame to drive the two
 * red dots. A claim goes through OnShowGetTaskAwardPanelClick, then OnGetAwardClick or the video
 * path ending in VideoTaskGet, and then AfterClick.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TaskManager : MonoBehaviour {

    public GameObject RaskPanel;

    public Slider t1_slider;
    public Slider t2_slider;
    public Slider t3_slider;
    public Slider t4_slider;
    /// <summary>
    /// List positions 0 to 3 are the task numbers stored in TaskFinish and the row indices under
    /// RaskPanel's first child.
    /// </summary>
    List<Slider> fourSliders = new List<Slider>();

    public GameObject TaskAwardPanel;
    public Sprite sprite;

    private int count;//领取的钻石数量

    public GameObject RaskSmallRed;
    public GameObject SetBtnSmallRed;

    private bool AllFinish = false;

    public static TaskManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        fourSliders.Add(t1_slider);
        fourSliders.Add(t2_slider);
        fourSliders.Add(t3_slider);
        fourSliders.Add(t4_slider);
        InitRaskPanel();
    }

    private void Update()
    {
        CheckTask();
    }

    /// <summary>
    /// Set only by IsFinishTask to the number of '/'-split pieces, counting the trailing empty one,
    /// so "0/1/" gives 3.
    /// </summary>
    int FinCount;
    public void CheckTask()
    {
        if (!AllFinish)
        {
            if (FinCount >= 6)
            {
                RaskSmallRed.SetActive(false);
            }
            // The task dot turns on at the first slider of 0.9 or more whose task is unclaimed. A
            // full slider whose task is claimed turns the dot off and the loop moves on. If no
            // slider is full, the dot keeps its earlier state.
            for (int i = 0; i < fourSliders.Count; i++)
            {
                if (fourSliders[i].value >= 0.9f)
                {
                    if (!IsFinishTask(i))
                    {
                        RaskSmallRed.SetActive(true);
                        break;
                    }
                    else
                    {
                        RaskSmallRed.SetActive(false);
                        continue;
                    }
                }
            }
        }

        // The settings dot shows when the task dot is on or when SevenDayManager reports IsLogin,
        // and hides only when neither holds.
        if (RaskSmallRed.activeSelf || SevenDayManager.Instance.IsLogin)
        {
            SetBtnSmallRed.SetActive(true);
        }
        if (!RaskSmallRed.activeSelf && !SevenDayManager.Instance.IsLogin)
        {
            SetBtnSmallRed.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true if index appears as a piece of TaskFinish. Empty pieces are skipped, and a
    /// piece that isn't an integer makes int.Parse throw.
    /// </summary>
    public bool IsFinishTask(int index)
    {
        bool IsFin = false;
        string s = PlayerPrefs.GetString("TaskFinish");
        if (s != "")
        {
            string[] ss = s.Split('/');
            FinCount = ss.Length;
            for (int i = 0; i < ss.Length; i++)
            {
                if (ss[i] != "")
                {
                    int taskIndex = int.Parse(ss[i]);
                    if (index == taskIndex)
                    {
                        IsFin = true;
                        break;
                    }
                    else
                    {
                        IsFin = false;
                        continue;
                    }
                }
            }
        }
        else
        {
            IsFin = false;
        }
        return IsFin;
    }

    public void InitRaskPanel()
    {
        // GuanQia minus Today_SuccessCount: for example, 12 - 10 = 2 gives 2/3 on the slider, and
        // 3 or more fills it.
        float cleared = PlayerPrefs.GetInt("GuanQia") - PlayerPrefs.GetInt("Today_SuccessCount");
        if (cleared >= 3)
        {
            t1_slider.value = 1f;
            if (!IsFinishTask(0))
            {
                // Child 2 of the slider's parent is the claim button. A full, unclaimed task gets
                // the ready sprite and becomes clickable, while a claimed one shows the marker
                // that AfterClick also turns on.
                t1_slider.transform.parent.GetChild(2).GetComponent<Image>().sprite = sprite;
                t1_slider.transform.parent.GetChild(2).GetComponent<Button>().interactable = true;
            }
            else
            {
                RaskPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(true);
            }
        }
        else
        {
            t1_slider.value = cleared / 3f;
        }

        if (PlayerPrefs.GetFloat("Today_ReLiveCount") >= 3)
        {
            t2_slider.value = 1f;
            if (!IsFinishTask(1))
            {
                t2_slider.transform.parent.GetChild(2).GetComponent<Image>().sprite = sprite;
                t2_slider.transform.parent.GetChild(2).GetComponent<Button>().interactable = true;
            }
            else
            {
                RaskPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(true);
            }
        }
        else
        {
            t2_slider.value = PlayerPrefs.GetFloat("Today_ReLiveCount") / 3f;
        }

        // Counts used free tries out of 3: FreeCount 1 gives 2/3, and only FreeCount 0 gives
        // exactly 1.
        t3_slider.value = (3f - PlayerPrefs.GetFloat("FreeCount")) / 3f;
        if (t3_slider.value == 1)
        {
            if (!IsFinishTask(2))
            {
                t3_slider.transform.parent.GetChild(2).GetComponent<Image>().sprite = sprite;
                t3_slider.transform.parent.GetChild(2).GetComponent<Button>().interactable = true;
            }
            else
            {
                RaskPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(true);
            }
        }

        // The int is held in a float so that the division below keeps its fraction, for example 2
        // / 3f ≈ 0.67.
        float CarCount = PlayerPrefs.GetInt("Today_GeuFastmoneyCount");
        if (CarCount >= 3)
        {
            t4_slider.value = 1f;
            if (!IsFinishTask(3))
            {
                t4_slider.transform.parent.GetChild(2).GetComponent<Image>().sprite = sprite;
                t4_slider.transform.parent.GetChild(2).GetComponent<Button>().interactable = true;
            }
            else
            {
                RaskPanel.transform.GetChild(0).GetChild(3).GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(true);
            }
        }
        else
        {
            t4_slider.value = CarCount / 3f;
        }
    }

    /// <summary>
    /// Stores the task and the diamond amount for the next claim: task 0 pays 2 and tasks 1 to 3
    /// pay 5. Any other index keeps the previous count and ButtonIndex and sets an empty label.
    /// </summary>
    public void OnShowGetTaskAwardPanelClick(int index)
    {
        TaskAwardPanel.SetActive(true);
        string s = "";
        switch (index)
        {
            case 0:
                s = "X2";
                ButtonIndex = index;
                count = 2;
                break;
            case 1:
                s = "X5";
                ButtonIndex = index;
                count = 5;
                break;
            case 2:
                s = "X5";
                ButtonIndex = index;
                count = 5;
                break;
            case 3:
                s = "X5";
                ButtonIndex = index;
                count = 5;
                break;
            default:
                break;
        }
        TaskAwardPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = s;
    }

    int ButtonIndex;

    public void OnGetAwardClick()
    {

        // Pays the count chosen by the last OnShowGetTaskAwardPanelClick.
        GameData.Instance.DiamondCount += count;
        AfterClick(ButtonIndex);
    }

    public void OnGet3AwardClick()
    {
        UnityAndAD.instance.LoadRewardAd("Task", "YOUR_AD_UNIT_ID");
        Time.timeScale = 0;
    }

    public void VideoTaskGet(string result)
    {
        // Only the exact string "True" pays triple, so 5 becomes 15 diamonds; any other result
        // shows a message instead.
        if (result == "True")
        {
            GameData.Instance.DiamondCount += count * 3;
            AfterClick(ButtonIndex);
        }
        else
        {
            Store.Instance.SpawnIndexText("播放失败");
        }
    }

    /// <summary>
    /// Marks task index as claimed: it shows the row's marker, disables the row's button, and
    /// appends "index/" to TaskFinish, so "1/" becomes "1/3/".
    /// </summary>
    public void AfterClick(int index)
    {
        TaskAwardPanel.SetActive(false);
        SevenDayManager.Instance.StartCor();
        RaskPanel.transform.GetChild(0).GetChild(index).GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(true);
        RaskPanel.transform.GetChild(0).GetChild(index).GetChild(0).GetChild(2).GetComponent<Button>().interactable = false;
        string s = PlayerPrefs.GetString("TaskFinish");
        PlayerPrefs.SetString("TaskFinish", s + index + "/");
    }
}
