/*
 * Player-tagged colliders entering this trigger make the pool generator allocate two more
 * segments.
 */
using System;

using UnityEngine;

using Runtime = Boo.Lang.Runtime.RuntimeServices;


[Serializable]
public class PoolPathTrigger : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
			Global.POOL_PROCEDURAL_MAP_GENERATOR.SendMessage("AllocatePrePath", 2);
	}
}
