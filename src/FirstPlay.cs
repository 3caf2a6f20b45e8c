using UnityEngine;

/// <summary>
/// 第一次游戏引导
/// </summary>
public class FirstPlay : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The car stops at this trigger and the right-side guide is shown.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            StartUI.Instance.RightGuide.SetActive(true);
            other.GetComponent<PlayerMove>().CarSpeed = 0;
        }
    }
}
