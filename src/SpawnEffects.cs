/*
 * Spawns effects: a timed coin rain on the canvas, pooled click effects, and short-lived effects
 * destroyed after fixed delays. SpawnManyGold starts a repeating SpawnGoldDown, and Update stops
 * it when downTime reaches Point, then resets both. Coins and click effects are taken from the
 * front of their pools when those are non-empty and instantiated otherwise. Instance is set in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpawnEffects : MonoBehaviour
{
    public GameObject Gold;
    public GameObject UpGold;
    public GameObject ClickBoxEff;
    public GameObject RemoveEff;
    private Transform EffectPos;
    public Sprite[] allMoney;

    public List<GameObject> GoldPool = new List<GameObject>();
    public List<GameObject> ClickEffectPool = new List<GameObject>();

    public bool IsDownGold;
    public GameObject DropGlodEffect;
    /// <summary>
    /// The stop time of the coin rain in seconds; SpawnManyGold extends it and Update resets it to
    /// 20.
    /// </summary>
    private float Point = 20;
    private float downTime;

    public static SpawnEffects Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Coins are parented to the object named "Canvas", found once here, so SpawnGoldDown needs
        // Start to have run.
        EffectPos = GameObject.Find("Canvas").transform;
    }
    private void Update()
    {
        if (IsDownGold == true)
        {
            downTime += Time.deltaTime;
            // Counts time only while coins fall; reaching Point cancels the repeat and clears the
            // flag, the timer and the extension.
            if (downTime >= Point)
            {
                StopGold();
                IsDownGold = false;
                downTime = 0;
                Point = 20;
            }
        }
    }

    /// <summary>
    /// Calling again while coins are already falling adds 20 seconds to the stop point instead of
    /// starting a second repeat; the stop point goes back to 20 seconds when the rain ends.
    /// </summary>
    public void SpawnManyGold()
    {
        if (IsDownGold == true)
        {
            Point += 20;
            return;
        }
        IsDownGold = true;
        AudioController.Instance.playAudioClick(5);
        // The first coin comes after 0.5 s and then one every 0.07 s, so a 20-second rain spawns
        // roughly 280 coins.
        InvokeRepeating("SpawnGoldDown", 0.5f, 0.07f);
    }

    public void StopGold()//取消下铜钱
    {
        CancelInvoke("SpawnGoldDown");
    }

    private void SpawnGoldDown()
    {
        // Integer Random.Range excludes its maximum, so x falls from -500 to 509; the y of 1066 is
        // local to the canvas.
        Vector2 Rpos = new Vector2(Random.Range(-500, 510), 1066);
        GameObject gold = null;
        if (GoldPool.Count > 0)
        {
            gold = GoldPool[0];
            GoldPool.RemoveAt(0);
            gold.SetActive(true);
        }
        else
        {
            gold = Instantiate(Gold, EffectPos);
        }
        gold.transform.localPosition = Rpos;
        // The integer range can reach every index of allMoney; an empty array would throw here.
        gold.transform.GetComponent<Image>().sprite = allMoney[Random.Range(0, allMoney.Length)];
    }

    /// <summary>
    /// 掘土机效果
    /// </summary>
    public void SpawnClickBoxEffect(Transform pos)
    {
        GameObject effect = null;
        if (ClickEffectPool.Count > 0)
        {
            effect = ClickEffectPool[0];
            ClickEffectPool.RemoveAt(0);
            effect.SetActive(true);
        }
        else
        {
            // Unlike coins, click effects are created without a parent.
            effect = Instantiate(ClickBoxEff);
        }
        effect.transform.position = pos.position;
    }

    /// <summary>
    /// 摆放路障生成
    /// </summary>
    public void SpawnDestoryEffect(Transform pos)
    {
        GameObject effect = Instantiate(RemoveEff);
        effect.transform.position = pos.position;
        // Not pooled: each one is destroyed after 2 seconds.
        Destroy(effect, 2);
    }

    /// <summary>
    /// 购买金币生成
    /// </summary>
    public void SpawnManyGoldCenter()
    {
        GameObject effect = Instantiate(DropGlodEffect, Camera.main.transform);
        // Placed relative to the main camera, 1.5 units ahead and 0.7 up, and destroyed after 8
        // seconds.
        effect.transform.localPosition = new Vector3(0, 0.7f, 1.5f);
        Destroy(effect, 8);
    }
}
