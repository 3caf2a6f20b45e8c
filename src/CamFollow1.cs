/*
 * Follows Target at a fixed offset with a per-frame lerp. Once the win road's GameWin reports game
 * over, it turns and drifts to a closer viewpoint instead. Awake publishes the instance, Start
 * places the camera, and LateUpdate moves it after the targets have moved.
 */
using UnityEngine;

public class CamFollow1 : MonoBehaviour {
    public static CamFollow1 Instance;
    public Transform Target;
    private Vector3 Offset = Vector3.zero;

    //记录镜头跟随的速度
	[Range(0.0f, 1f)]	//限制功能（超出也做限制）
	public float time;
    public GameObject winRoad;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        winRoad = GameController.Instance.WinRoad.gameObject;
        if (Target != null) //如果目标值不等于空
        {
            Offset = transform.position - Target.position;//计算跟随摄像头的偏移值等于摄像机的位置减去目标物体的位置
        }
        // This fixed offset is the one used from here on, and the camera is placed on it at once.
        Offset = new Vector3(-8,12.8f,-7.1f);
        transform.position = Offset + Target.position;//重新计算摄像机应该偏移的量=偏移量+目标物体的位置
    }
    private void LateUpdate()
    {      
        // Checked every frame. Once IsGameOver is true, the follow below is skipped and the camera
        // eases toward Target + (3, 4, -13).
        if (winRoad.GetComponent<GameWin>().IsGameOver)
        {           
            //改变相机的旋转
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(5, -10, 0), time);
            //慢慢移动到指定位置
            transform.position = Vector3.Slerp(transform.position, new Vector3(3,4,-13) + Target.position, Time.deltaTime);
            return;
        }
        //保证镜头跟随平滑跟随角色的位置差值赋值
        transform.position = Vector3.Lerp(transform.position, Offset + Target.position, time);
       
    }
}
