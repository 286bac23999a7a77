/*
 * Sends a Person-tagged collider's parent the waypoints held by the PathFixtures on this trigger's
 * parent.
 */
using UnityEngine;

[System.Serializable]
public class WaypointTrigger : MonoBehaviour
{
	public virtual void OnTriggerEnter( Collider other)
	{
		if(other.CompareTag("Person"))
		{
			other.transform.parent.SendMessage("SetWayPoints", 
			((PathFixtures)
				(transform.parent.GetComponent(typeof(PathFixtures)))).myWaypoints
			);
		}
	}
}
