/*
 * Moves a car by setting its Rigidbody velocity to a*CarSpeed on x and b*CarSpeed on z. While the
 * mouse button is held, FixedUpdate shifts weight from b to a and turns the car toward 90° yaw; on
 * release it shifts the weight back and turns toward identity. Update casts rays down from child
 * points to pick the global gravity and to record the road under the car in GameController. While
 * upRoad.IsUp is set and win is not, velocity is left alone and the child effects are switched
 * off. Trigger hits on Snow1 and Snow2 objects destroy them, show effects, and take impact effects
 * from GameController pools, returning them after one second.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class PlayerMove : MonoBehaviour
{
    Rigidbody rig;
    /// <summary>
    /// Weight of CarSpeed on world x; Start resets it to 0, and the steering clamps set it to
    /// exactly 0 or 1 at the ends of a turn.
    /// </summary>
    public float a;
    /// <summary>
    /// Weight of CarSpeed on world z; Start resets it to 1, so the car first moves straight along
    /// z.
    /// </summary>
    public float b;

    public float Index;
    public GameObject mine;

    /// <summary>
    /// Set in Awake, so the most recently awakened PlayerMove wins.
    /// </summary>
    public static PlayerMove Instance;

    public LayerMask Mask;
    public int rayDes;
    [Tooltip("车辆移动速度")]
    public float CarSpeed;
    [Tooltip("转弯时的减速度")]
    public float Deceleration;
    [Tooltip("转弯时的加速度")]
    public float SpeedUp;
    [Tooltip("车辆垂直重力")]
    public float Y_Gravity;
    [Tooltip("车辆向前重力")]
    public float X_Gravity;

    /// <summary>
    /// Once the growing factor reaches this value, the shrinking factor loses 2*Deceleration per
    /// step instead of Deceleration.
    /// </summary>
    [Tooltip("开始成倍减速点")]
    [Range(0.0f, 1.0f)]
    public float SpeedPoint;

    /// <summary>
    /// When the shrinking factor is at or below this value, the other factor also grows by SpeedUp
    /// each step.
    /// </summary>
    [Tooltip("开始加速点")]
    [Range(0.0f, 1.0f)]
    public float AddSpeedPoint;

    GameObject hitPos;
    GameObject hitpos2;
    Transform rayPos;
    public bool win;

    AniController aniController;
    UpRoad upRoad;

    GameObject SnowEffect;
    GameObject SnowManEffect;
    GameObject SnowFort;
    GameObject SnowManFort;

    Transform SnowFortParent;

    private void Awake()
    {
        Instance = this;
        mine = this.gameObject;
    }

    void Start()
    {
        SnowEffect = Resources.Load<GameObject>("Prefabs/EfffectsPrefab/Effect_Impact_Ground");
        SnowManEffect = Resources.Load<GameObject>("Prefabs/EfffectsPrefab/Effect_Diam");
        SnowFort = Resources.Load<GameObject>("Prefabs/EfffectsPrefab/Good_Effect");
        SnowManFort = Resources.Load<GameObject>("Prefabs/EfffectsPrefab/Pre_Effect");

        SnowFortParent = Camera.main.transform;

        // Child order is fixed: 0 holds AniController, 1 and 7 are ground probes, 2 to 6 are
        // effects, 9 is the road ray origin. Reordering children in the prefab breaks all of these
        // lookups.
        rayPos = transform.GetChild(9);
        rig = GetComponent<Rigidbody>();
        hitPos = transform.GetChild(1).gameObject;
        hitpos2 = transform.GetChild(7).gameObject;
        a = 0;
        b = 1;
        // Starts with effect children 2 to 6 turned off.
        ControEffect();
        aniController = transform.GetChild(0).GetComponent<AniController>();
        upRoad = hitPos.GetComponent<UpRoad>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 direction = hitPos.transform.TransformDirection(Vector3.down);
        Vector3 direction2 = hitpos2.transform.TransformDirection(Vector3.down);
        RaycastHit hit;
        RaycastHit hit2;
        // Because of ||, the second probe is cast only when the first misses; either hit counts as
        // grounded.
        if (Physics.Raycast(hitPos.transform.position, direction, out hit, rayDes, Mask) ||
            Physics.Raycast(hitpos2.transform.position, direction2, out hit2, rayDes, Mask))
        {
            // Physics.gravity is global, so this changes gravity for every Rigidbody in the scene,
            // not just the car.
            Physics.gravity = new Vector3(-X_Gravity, -Y_Gravity, 0);
        }
        else
        {
            // With neither probe hitting, gravity falls back to a fixed 3 units downward and no x
            // pull.
            Physics.gravity = new Vector3(0, -3f, 0);
        }
        RaycastHit roadHit;
        Vector3 roadDirection = rayPos.TransformDirection(Vector3.down);
        if (Physics.Raycast(rayPos.position, roadDirection, out roadHit, rayDes, Mask))
        {
            // The road is recorded only while not in the IsUp state, so GameController keeps the
            // last road seen before it.
            if (!upRoad.IsUp)
            {
                GameController.Instance.CarPos_Road = roadHit.collider.gameObject;
            }
        }
    }

    void FixedUpdate()
    {
        if (!upRoad.IsUp)
        {
            // Turned back on every physics step while not IsUp, which undoes ControEffect from an
            // earlier step.
            OpenEndGasEffect();
        }
        if (win)
        {
            // Keeping rig.velocity.y lets gravity still act while x and z are forced each step.
            rig.velocity = new Vector3(a * CarSpeed, rig.velocity.y, b * CarSpeed);
        }
        else
        {
            if (!upRoad.IsUp)
            {
                rig.velocity = new Vector3(a * CarSpeed, rig.velocity.y, b * CarSpeed);
            }
        }
        // After a win, no steering runs, so a and b stay frozen and the car keeps its last
        // direction.
        if (!win)
        {
            if (Input.GetMouseButton(0))
            {
                // Turns at most 5 degrees per physics step toward facing 90° yaw, independent of
                // how far a has moved.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 90, 0), 5f);
                if (!upRoad.IsUp)
                {
                    // Example with Deceleration 0.05, SpeedUp 0.05, SpeedPoint 0.5, AddSpeedPoint
                    // 0.5: from b = 1 the else branch first lowers b to about 0.5 in ten steps;
                    // then each step lowers b and raises a by 0.05, and once a passes 0.5, b drops
                    // by 0.1 per step until the clamps leave a = 1, b = 0.
                    if (b <= AddSpeedPoint)
                    {
                        if (a < SpeedPoint)
                        {
                            b -= Deceleration;
                        }
                        else
                        {
                            b -= Deceleration * 2;
                            if (b <= 0)
                            {
                                // If b runs out first, a jumps straight to 1; the a += SpeedUp
                                // below then overshoots and the clamp pins a = 1, b = 0 again.
                                b = 0;
                                a = 1;
                            }
                        }
                        a += SpeedUp;
                        // Clamp ends the turn with pure x motion; zeroing b keeps the pair from
                        // summing above 1.
                        if (a >= 1)
                        {
                            a = 1;
                            b = 0;
                        }
                    }
                    else
                    {
                        // Since b is above AddSpeedPoint here, this only fires when AddSpeedPoint
                        // is below 0.1.
                        if (b <= 0.1f)
                        {
                            a += SpeedUp;
                        }
                        b -= Deceleration;
                        // The drift sound is restarted only when it has stopped, and the StartUI
                        // source is turned down to 0.17 at the same time.
                        if(!CarPiaoAudio.Instance.CarAudioSource.isPlaying)
                        {
                            CarPiaoAudio.Instance.playAudio();
                            StartUI.Instance.Source.volume = 0.17f;
                        }
                    }
                    // Exact float comparison: a equals 1 only after one of the clamps above sets
                    // it exactly.
                    if (a == 1)
                    {
                        ClosePiaoEffect();
                        aniController.DriveIdleToRight(false);
                        aniController.DriveIdleToLeft(false);
                    }
                    else
                    {
                        // Side 0 lights child 3.
                        OpenOneSideEffect(0);
                        if (b == 1)
                        {
                            aniController.DriveIdleToRight(true);
                            aniController.DriveIdleToLeft(true);
                        }
                        else
                        {
                            aniController.DriveIdleToRight(true);
                            aniController.DriveRightToLeft(false);
                        }
                    }
                }
                else
                {
                    ControEffect();
                }
            }
            else
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.identity, 5f);
                if (!upRoad.IsUp)
                {
                    // Mirror of the held-button branch with a and b swapped; a full release ends
                    // at a = 0, b = 1.
                    if (a <= AddSpeedPoint)
                    {
                        if (b < SpeedPoint)
                        {
                            a -= Deceleration;
                        }
                        else
                        {
                            a -= Deceleration * 2;
                            if (a <= 0)
                            {
                                a = 0;
                                b = 1;
                            }
                        }
                        b += SpeedUp;
                        if (b >= 1)
                        {
                            b = 1;
                            a = 0;
                        }
                    }
                    else
                    {
                        // Unlike the held branch, the factor is lowered before the 0.1 test, so b
                        // can start growing one step earlier.
                        a -= Deceleration;
                        if (a <= 0.1f)
                        {
                            b += SpeedUp;
                        }
                        if (!CarPiaoAudio.Instance.CarAudioSource.isPlaying)
                        {
                            CarPiaoAudio.Instance.playAudio();
                            StartUI.Instance.Source.volume = 0.17f;
                        }
                    }
                    // Exact comparison again; a is exactly 0 only after a clamp or the reset in
                    // Start.
                    if (a == 0)
                    {
                        ClosePiaoEffect();
                        aniController.DriveIdleToLeft(false);
                        aniController.DriveIdleToRight(false);
                    }
                    else
                    {
                        // Side 1 lights child 2.
                        OpenOneSideEffect(1);
                        if (b == 1)
                        {
                            aniController.DriveIdleToLeft(false);
                            aniController.DriveIdleToRight(false);
                        }
                        else
                        {
                            aniController.DriveRightToLeft(true);
                            aniController.DriveIdleToLeft(true);
                        }
                    }
                }
                else
                {
                    ControEffect();
                }
            }
        }
    }

    /// <summary>
    /// Maps an angle in [0, 360) into (-180, 180]: 270 gives 90 - 180 = -90, 90 gives -90 + 180 =
    /// 90, 0 gives -180 + 180 = 0, 180 gives 0 + 180 = 180.
    /// </summary>
    public float CheckAngle(float value)
    {
        float angle = value - 180;
        if (angle > 0)
        {
            return angle - 180;
        }
        else
        {
            return angle + 180;
        }
    }
    /// <summary>
    /// 禁用全部喷漆
    /// </summary>
    public void ControEffect()
    {
        // Covers the five children 2, 3, 4, 5 and 6, so both the side effects and the rear ones.
        for (int i = 2; i < 7; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Children 4, 5 and 6 are the rear subset of the range ControEffect turns off.
    /// </summary>
    public void OpenEndGasEffect()
    {
        this.transform.GetChild(4).gameObject.SetActive(true);
        this.transform.GetChild(5).gameObject.SetActive(true);
        this.transform.GetChild(6).gameObject.SetActive(true);
    }

    /// <summary>
    /// Side 1 turns on child 2; any other value turns on child 3.
    /// </summary>
    public void OpenOneSideEffect(int side)
    {
        if (side == 1)
        {
            this.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            this.transform.GetChild(3).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns off only the two side effects, leaving the rear ones from OpenEndGasEffect on.
    /// </summary>
    public void ClosePiaoEffect()
    {
        this.transform.GetChild(2).gameObject.SetActive(false);
        this.transform.GetChild(3).gameObject.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        // Snow1 and Snow2 run the same steps with different prefabs and pools; only Snow1 adds to
        // BreakSnowManCount.
        GameObject effect = null;
        //雪人堆
        if (other.CompareTag("Snow1"))
        {
            //销毁当前雪盖、开启盖雪人的动效
            Destroy(other.gameObject);
            //开启扔雪球动效
            GameObject obj = Instantiate(SnowManFort, SnowFortParent);
            // Local pose under the main camera, so this effect sits at a fixed spot in view and
            // moves with the camera.
            obj.transform.localPosition = new Vector3(0.05f, 1.45f, 5.17f);
            obj.transform.localRotation = Quaternion.Euler(-20.81f, -56.86f, 36.23f);
            // Pool take: reuse and activate the first pooled effect, else make a new one, so the
            // pool grows only when all are in use.
            if (GameController.Instance.effect_DiamList.Count>0)
            {
                effect = GameController.Instance.effect_DiamList[0];
                effect.SetActive(true);
                // Remove finds the first match, which is the element at index 0 just read.
                GameController.Instance.effect_DiamList.Remove(GameController.Instance.effect_DiamList[0]);
            }
            else
            {
                effect = Instantiate(SnowManEffect);
            }
            effect.transform.position = other.transform.position;
            // The coroutine runs on this component, so if the car's GameObject is deactivated
            // within the second, the effect is not returned to the pool.
            StartCoroutine(BackGetEffectDiam(effect));
            GameController.Instance.BreakSnowManCount += 1;
        }
        else if(other.CompareTag("Snow2"))
        {
            //销毁当前雪盖、开启盖雪人的动效
            Destroy(other.gameObject);
            //开启扔雪球动效
            GameObject obj = Instantiate(SnowFort, SnowFortParent);
            obj.transform.localPosition = new Vector3(0.05f, 1.45f, 5.17f);
            obj.transform.localRotation = Quaternion.Euler(-20.81f, -56.86f, 36.23f);
            if (GameController.Instance.effectList.Count>0)
            {
                effect = GameController.Instance.effectList[0];
                effect.SetActive(true);
                GameController.Instance.effectList.Remove(GameController.Instance.effectList[0]);
            }
            else
            {
                effect = Instantiate(SnowEffect);
            }
            effect.transform.position = other.transform.position;
            StartCoroutine(BackGetEffect(effect));
        }
    }

    /// <summary>
    /// The parameter hides the component's own gameObject property; here it is the pooled effect.
    /// </summary>
    IEnumerator BackGetEffect(GameObject gameObject)
    {
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
        // Returned after one second, inactive, to the end of the list, so the oldest returned
        // effect is reused first.
        GameController.Instance.effectList.Add(gameObject);
    }

    IEnumerator BackGetEffectDiam(GameObject gameObject)
    {
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
        GameController.Instance.effect_DiamList.Add(gameObject);
    }
}
