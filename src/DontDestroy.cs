using UnityEngine;

[System.Serializable]
public class DontDestroy : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
		// Keeps this object across scene loads, so reloading its scene adds another copy.
		Object.DontDestroyOnLoad(gameObject);	
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
