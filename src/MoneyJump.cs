/*
 * Clears the animator's IsBig flag once local scale reaches 1.3 on x or 1.4 on y.
 */
using UnityEngine;
public class MoneyJump : MonoBehaviour 
{
    Animator animator;
    void Start()
    {
        animator = transform.GetComponent<Animator>();
    }

    void Update()
    {
        if (transform.localScale.x >= 1.3f || transform.localScale.y >= 1.4f)
        {
            animator.SetBool("IsBig", false);
        }

    }

}
