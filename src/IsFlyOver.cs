/*
 * Moves this object toward Target every frame at a speed fixed in Start from difference, and
 * destroys it on arrival.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IsFlyOver : MonoBehaviour
{

    public int index;
    public Transform Target;
    public int difference;//0赢1输
    public float speed;



    /// <summary>
    /// A difference of 0 gives 2 units per second; any other value gives 3.5.
    /// </summary>
    private void Start()
    {
        if (difference == 0)
        {
            speed = 2f;
        }
        else
        {
            speed = 3.5f;
        }
    }

    public void Isover()
    {
        StartUI.Instance.OnBackMainClick();
    }

    private void Update()
    {
        // MoveTowards never overshoots, so the object ends up within the 0.1 arrival distance.
        transform.position = Vector3.MoveTowards(transform.position, Target.position, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position,Target.position)<= 0.1f)
        {
            // Only index 4 with difference 0 returns to the main menu, and every arriving object
            // is destroyed.
            if(difference == 0 && index == 4)
            {
                Isover();
            }
            Destroy(gameObject);
        }
    }
}
