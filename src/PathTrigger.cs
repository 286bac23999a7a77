/*
 * On player entry, sends AllocatePrePath with 2 to Global.PROCEDURAL_MAP_GENERATOR.
 */
using UnityEngine;

[System.Serializable]
public class PathTrigger  : MonoBehaviour {

     public void  OnTriggerEnter ( Collider  other  )   {
		if(other.CompareTag("Player"))
			Global.PROCEDURAL_MAP_GENERATOR.SendMessage ("AllocatePrePath",  2);
     }
}
