using UnityEngine;

/// <summary>
/// 引导
/// </summary>
public class LeftGuide : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            StartUI.Instance.LeftGuide.SetActive(true);
            // Stops the player until the guide is handled.
            other.GetComponent<PlayerMove>().CarSpeed = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
