using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
		// Destroys itself on the first frame with no children, even one spawned empty.
		if(transform.childCount == 0){
			GameObject.Destroy(this.gameObject);
		}
		
	}
}
