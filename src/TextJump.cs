/*
 * Lets an animation event on its own object remove that object.
 */
using UnityEngine;

public class TextJump : MonoBehaviour {

	public void OnDestroyOwn(){
		Destroy(this.gameObject);
	}
}
