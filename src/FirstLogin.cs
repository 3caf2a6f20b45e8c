/*
 * Runs a first-run guide while PlayerPrefs has no "First" key, switching between three hint
 * objects. Start and Update both hide every hint once the key exists. Update reads
 * IsClickFingerOne and IsOpen, which this class never sets to true, and GameData's CarMaxLv. A car
 * above level 1 marks the merge as done, which ends the second hint's loop and shows FingerStart.
 */
using UnityEngine;

public class FirstLogin : MonoBehaviour
{
    public GameObject fingerOne_Object;
    public GameObject FingerOne_Pre;
    public Transform FingerOne_Pos;

    public GameObject FingerTwo_Object;
    public Vector3 FingerTwo_PosStart;
    public Vector3 FingerTwo_PosEnd = Vector3.zero;

    public GameObject FingerStart;
    public Transform StartGame_Pos;

    public bool IsClickFingerOne;
    public bool IsOpen;
    public bool IsFinishCompound;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one kept.
    /// </summary>
    public static FirstLogin Instance;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (!PlayerPrefs.HasKey("First"))
        {
            fingerOne_Object.SetActive(true);
        }
        else
        {
            FingerTwo_Object.SetActive(false);
            FingerStart.SetActive(false);
            fingerOne_Object.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!PlayerPrefs.HasKey("First"))
        {
            // From CarMaxLv 2 upward this sets the finish flag and clears IsClickFingerOne on
            // every frame, so the branch that moves the second hint stops running.
            if (GameData.Instance.CarMaxLv > 1)
            {
                IsFinishCompound = true;
                IsClickFingerOne = false;//已经合成出了更高级的车子
            }
            if (IsClickFingerOne)
            {
                fingerOne_Object.SetActive(false);
                if (IsOpen)
                {
                    FingerTwo_Object.SetActive(true);
                    // Moves the hint 200 local units per second toward FingerTwo_PosEnd, then
                    // snaps it back to FingerTwo_PosStart on arrival, so a 400-unit path repeats
                    // every 2 seconds.
                    FingerTwo_Object.transform.localPosition = Vector3.MoveTowards(FingerTwo_Object.transform.localPosition, FingerTwo_PosEnd, 200 * Time.deltaTime);
                    if (Vector3.Distance(FingerTwo_Object.transform.localPosition, FingerTwo_PosEnd) <= 0)
                    {
                        FingerTwo_Object.transform.localPosition = FingerTwo_PosStart;
                    }
                }
            }
            if (IsFinishCompound)
            {
                FingerTwo_Object.SetActive(false);
                FingerStart.SetActive(true);
            }
        }
        else
        {
            // Once the key is saved, all hints are hidden again on every frame.
            FingerTwo_Object.SetActive(false);
            FingerStart.SetActive(false);
            fingerOne_Object.SetActive(false);
        }
    }
}
