using UnityEngine;

public class Move : MonoBehaviour {

	public void Start () {
	  	
	}
	
	public void FixedUpdate () {
		// transform.forward already points in world space, and Translate uses local space by
		// default.
		transform.Translate(transform.forward*Time.deltaTime);
	}
}
