using UnityEngine;

public class Move : MonoBehaviour {

	public void Start () {
	  	
	}
	
	public void FixedUpdate () {
		// Translate uses local space by default, so local forward moves along transform.forward.
		transform.Translate(Vector3.forward*Time.deltaTime);
	}
}
