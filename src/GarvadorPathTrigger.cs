/*
 * Whenever a Player-tagged collider enters this trigger and the game is not over, the Garvador
 * generator gets asked to allocate preAllocation more segments.
 */
using System;

using UnityEngine;

using Runtime = Boo.Lang.Runtime.RuntimeServices;


[Serializable]
public class GarvadorPathTrigger : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if (!Global.gameOver)
		{
			if (other.CompareTag("Player"))
				Global.garvadorProceduralMapGenerator.SendMessage("AllocatePrePath", preAllocation);
		}
	}
	
	public int preAllocation;
}
