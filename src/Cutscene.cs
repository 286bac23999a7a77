/*
 * At start, logs a message and plays the assigned USSequencer sequence.
 */
using UnityEngine;

[System.Serializable]
public class Cutscene : MonoBehaviour {

    public USSequencer sequence;
    
	// Use this for initialization
	public void Start () {
        Debug.Log("called");
        sequence.Play();
	}
}
