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
		// anchorPos is only read at Start and never put back on the RectTransform, so this reset
		// does not move the element.
		if(anchorPos.x<-725){
			anchorPos = new Vector3(674,anchorPos.y);
            
        }
	}
	
}
