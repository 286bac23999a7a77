/*
 * Forwards a RaftTurnOver message to any Person-tagged collider that enters this trigger.
 */
using UnityEngine;

[System.Serializable]
public class RaftTurnOver : MonoBehaviour
{
	public virtual void OnTriggerEnter( Collider other)
	{
		if (other.CompareTag("Person"))
			other.SendMessage("RaftTurnOver", SendMessageOptions.DontRequireReceiver);
	}
}
