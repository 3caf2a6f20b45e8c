/*
 * Each frame sets the material's texture tiling to the object's local x and y scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RoadTexture : MonoBehaviour {
	
	private Material mat;

	private void Start()
	{
		mat = GetComponent<Renderer>().material;
	}

	private void Update()
	{
        mat.mainTextureScale = transform.localScale;
	}
}
