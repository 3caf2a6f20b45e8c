/*
 * Every frame, copies the object's local scale x and y into its material's texture tiling.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
    private Material mat;
    void Start()
    {
        mat = GetComponent<Renderer>().material;

    }

    void Update()
    {
        mat.mainTextureScale = transform.localScale;
    }
}
