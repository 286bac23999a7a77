/*
 * When an object tagged Player enters, sends OnTurnControll or OffTurnControll, chosen by
 * isTurnControllOn, to its parent; a missing receiver is ignored.
 */
using UnityEngine;

[System.Serializable]
public class ControllOnOffTrigger : MonoBehaviour {
	public bool isTurnControllOn = true ;
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public void OnTriggerEnter(Collider hit) {
		if(hit.CompareTag("Player")) {
			if(isTurnControllOn)
				hit.transform.parent.SendMessage("OnTurnControll",SendMessageOptions.DontRequireReceiver);
			else if(!isTurnControllOn)
				hit.transform.parent.SendMessage("OffTurnControll",SendMessageOptions.DontRequireReceiver);
		}
	}
}
