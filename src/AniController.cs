using UnityEngine;
using UnityEngine.SceneManagement;

/**********************
  * 类名：Player动画控制类
  * 功能：控制人物动画

*********************/
public class AniController : MonoBehaviour
{
    Animator animator;
    float idleTime;
    // Start is called before the first frame update
    void Start()
    {
        animator = transform.GetComponent<Animator>();

        if (SceneManager.GetActiveScene().name == "Game")
        {
            ChangeWhichSceneAni(true);

        }
        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            ChangeWhichSceneAni(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        idleTime += Time.deltaTime;
        // Every 10 s the idle change is triggered; test() clears it.
        if (idleTime > 10)
        {
            Idle1ToIdle(true);
            idleTime = 0;
        }
    }
    /// <summary>
    /// 控制车是在主场景还是 默认选车界面2
    /// </summary>
    /// <param name="whichSceen">true 在游戏场景  false 在主场景</param>
    public void ChangeWhichSceneAni(bool whichSceen)
    {
        // true selects the race animations, false the main-scene ones.
        animator.SetBool("WhichScene", whichSceen);
    }
    /// <summary>
    /// 往左传
    /// </summary>
    /// <param name="IsLeft"></param>
    public void DriveIdleToLeft(bool IsLeft)
    {
        animator.SetBool("IsTurnL", IsLeft);
    }

    public void DriveIdleToRight(bool IsRight)
    {
        animator.SetBool("IsTurnR", IsRight);
    }
    /// <summary>
    /// 两边转
    /// </summary>
    /// <param name="RightToLeft"></param>
    public void DriveRightToLeft(bool RightToLeft)
    {
        animator.SetBool("IsRToL", RightToLeft);
    }
    /// <summary>
    /// 点击后时间过去
    /// </summary>
    /// <param name="I1ToI2"></param>
    public void Idle1ToIdle(bool I1ToI2)
    {
        animator.SetBool("IsId1ToId2", I1ToI2);
    }

    public void ChangeWinAni()
    {
        animator.SetBool("IsWin", true);
    }

    public void test()
    {

        Idle1ToIdle(false);
    }
}
