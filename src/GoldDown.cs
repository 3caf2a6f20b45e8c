/*
 * Falling gold sprite. It moves down 0.03 units each frame, and once its local y drops below -1010
 * it hides itself and returns to SpawnEffects' GoldPool.
 */
using UnityEngine;

public class GoldDown : MonoBehaviour {
    private float speed = 0.03f;
    void Start()
    {
        GetComponent<UnityEngine.UI.Image>().SetNativeSize();
    }
    private void AddToPools()
    {
        this.gameObject.SetActive(false);
        SpawnEffects.Instance.GoldPool.Add(this.gameObject);
    }
    void Update () {
        transform.Translate(Vector2.down*speed);
        if (transform.localPosition.y<-1010)
        {
            AddToPools();
        }
	}
}
