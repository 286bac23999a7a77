/*
 * Only holds an array of waypoint transforms, set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class MyWayPoints  : MonoBehaviour
{
	public Transform[] wayPoints;
} 
