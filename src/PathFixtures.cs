/*
 * Groups trigger, obstacle, coin, letter, waypoint, wall, power-up and end transform references;
 * Awake gives content a fresh, empty UnityScript Array.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PathFixtures  : MonoBehaviour 
{
	public Transform myParent;
	public Transform pathTrigger;
	public Transform[] Obstacle;
	
	public Transform[] Coin;
	public Transform[] mCoin;
	public Transform[] letters;
	
	public Transform[] myWaypoints;
	
	public  Transform[] wall;
	public  Transform[] powerUp;
	
	public  Transform  end ;
	public  Transform  end2 ;
	
	public  Array  content ;
	
	public  void  Awake (){content = new Array ();}
}
