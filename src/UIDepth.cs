/*
 * Sets draw order: UI objects get an override-sorting Canvas at order, and other objects set every
 * child Renderer to it.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {	

	public int order=0;
	public bool isUI=true;//是否是主UI界面,如果不是，那么save过场动画、对话等显示的order 


	
	// Use this for initialization
	void Start () {
		
		if(isUI){
			Canvas c=GetComponent<Canvas>();
			if(c==null){
				c= gameObject.AddComponent<Canvas>();	
	 		}        
			c.overrideSorting=true;
			c.sortingOrder=order;        
		}
		else{
			Renderer[] rs=GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs){
				r.sortingOrder=order;
			}			
		}
	}
	
	
}
