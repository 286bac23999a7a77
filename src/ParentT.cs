/*
 * Only stores a parent Transform reference, set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ParentT  : MonoBehaviour
{

	public Transform myParent;
	
}
