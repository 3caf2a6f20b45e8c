using UnityEngine;

public class StartUIMove : MonoBehaviour {
	/// <summary>
	/// Scrolls this element left at 2 units per second.
	/// </summary>
	float speed=2;
	private Vector2 anchorPos;


	// Use this for initialization
	void Start () {
		anchorPos =transform.GetComponent<RectTransform>().anchoredPosition;
	}
	
	// Update is called once per frame
	void Update () {

		transform.Translate(Vector3.left*speed*Time.deltaTime);
		anchorPos = transform.GetComponent<RectTransform>().anchoredPosition;
		// Past the left edge the element wraps round to the right.
		if(anchorPos.x<-725){
			anchorPos = new Vector3(674,anchorPos.y);
			transform.GetComponent<RectTransform>().anchoredPosition = anchorPos;
        }
	}
	
}
