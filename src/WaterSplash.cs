/*
 * Sends StartSplash to Splash-tagged colliders while they stay in this trigger and StopSplash when
 * they leave.
 */
using UnityEngine;

[System.Serializable]
public class WaterSplash : MonoBehaviour
{
	private bool  splashStart;

	public virtual void OnTriggerStay( Collider other)
	{
		if(other.CompareTag("Splash"))
		{
			other.SendMessage("StartSplash", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void OnTriggerExit( Collider other)
	{
		if(other.CompareTag("Splash"))
		{
			other.SendMessage("StopSplash", SendMessageOptions.DontRequireReceiver);
		}
	}
}
