/*
 * Gives the object a random starting rotation, filtered per axis by rotation, then moves it along
 * axis in world space at speed units per second.
 */
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour {


	public float speed = 30.0f;
	
	public Vector3 rotation = Vector3.forward;
	
	public bool gravity = false;
	
	Vector3 dir;
	
	public Vector3 axis = Vector3.forward;

	// Use this for initialization
	void Start () {
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
		// Component-wise multiply: the default (0,0,1) keeps only a random z angle.
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	// Update is called once per frame
	void Update () {
		
			transform.Translate(axis * speed * Time.deltaTime, Space.World);

	}
}
