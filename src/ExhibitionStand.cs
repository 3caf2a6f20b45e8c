/*
 * Display stand that builds a motionless copy of the car saved under "ChoseCarLv" and lets the
 * player spin it with horizontal swipes near the top of the screen. Start builds the car once, and
 * Update polls the first touch every frame.
 */
using UnityEngine;

public class ExhibitionStand : MonoBehaviour {
    private Vector3 startFingerPos;
    private Vector3 nowFingerPos;
    private float xMoveDistance, yMoveDistance;

    /// <summary>
    /// Last horizontal swipe direction: -1 for right, 1 for left, and 0 until the first swipe. It
    /// is kept across touches.
    /// </summary>
    private int backValue;

	// Use this for initialization
	void Start () {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so with nothing saved the level-0
        // prefab is loaded.
        GameObject car = Instantiate(Resources.Load("Prefabs/GameCar/m3_Sled"+PlayerPrefs.GetInt("ChoseCarLv")) as GameObject);
        car.GetComponent<PlayerMove>().enabled = false;
        car.GetComponent<Rigidbody>().useGravity = false;
        //关掉刹车灯和轮胎
        for (int i = 0; i < car.transform.childCount; i++)
        {
            car.transform.GetChild(i).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ChoseCarLv")==27|| PlayerPrefs.GetInt("ChoseCarLv") ==28 )
        {
            car.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
        else
        {
            car.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
        }       
        car.transform.SetParent(this.transform);
        car.transform.localPosition = new Vector3(0, 0.3f, 0);
        car.transform.rotation = Quaternion.Euler(0, 26, 0);
        this.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
    void Update()
    {
        JudgeFinger();
    }
    /// <summary>
    /// 判断手指的动作  手指是上还是下  然后相应的旋转赛车
    /// </summary>
    public void JudgeFinger()
    {
        if (Input.touchCount > 0)
        {
            // Touch y counts from the bottom, so only touches in the top 30% of the screen rotate
            // the stand. For example, on a 1920-high screen y must be at least 1344.
            if (Input.GetTouch(0).position.y / Screen.height >= 0.7f)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began) //开始触摸
                {
                    startFingerPos = Input.GetTouch(0).position;
                }
                nowFingerPos = Input.GetTouch(0).position;
                // A still or canceled finger re-anchors the start point and rotates nothing this
                // frame.
                if (Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Canceled)        //静止
                {
                    startFingerPos = nowFingerPos;
                }
                else
                {
                    if (startFingerPos == nowFingerPos)
                        return;

                    //求和计算，判断x轴，y轴的偏差大小
                    xMoveDistance = Mathf.Abs(nowFingerPos.x - startFingerPos.x);
                    yMoveDistance = Mathf.Abs(nowFingerPos.y - startFingerPos.y);
                    // Distance is measured from the anchored start, not from the previous frame. A
                    // mostly vertical drag leaves backValue unchanged, so the last direction keeps
                    // spinning.
                    if (xMoveDistance > yMoveDistance)
                    {
                        if (nowFingerPos.x - startFingerPos.x > 0)    //右滑
                        {
                            backValue = -1;
                        }
                        else    //左滑
                        {
                            backValue = 1;
                        }
                    }
                    //相应的进行移动
                    if (backValue == -1)
                    {
                        // 300 degrees per second about the up axis, which is 5 degrees per frame
                        // at 60 fps.
                        this.transform.Rotate(Vector3.up * -1 * Time.deltaTime * 300);
                    }
                    else if (backValue == 1)
                    {
                        this.transform.Rotate(Vector3.up * Time.deltaTime * 300);
                    }
                }
            }          
        }
    }
}
