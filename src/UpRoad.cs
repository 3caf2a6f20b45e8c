/*
 * IsUp is false while a layer-9 collider stays inside this trigger and becomes true when one
 * leaves.
 */
using UnityEngine;

public class UpRoad : MonoBehaviour {
    public bool IsUp;  
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer==9)
        {
            IsUp = false;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            IsUp = true;
        }
    }
}
