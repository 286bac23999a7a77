/*
 * Awake collects the direct child transforms as spawn points. PlaceObstacles spawns random pooled
 * obstacle prefabs at those points and records them, so RemoveObstacles can unparent and despawn
 * every one.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class bd  : MonoBehaviour 
{
	
	public int maxObstacles;
	private Array obstacles;
	private Array positions;
	private GameObject obstacle;
	private int randomNumber;
	private int prevRandomNumber;
	
    public void Awake () 
	{
		obstacles = new Array();
		positions = new Array();
		foreach( Transform position in transform)
		{
			positions.Add(position);
		}
    }

	public void PlaceObstacles(int loop) 
	{
		Transform pos = null;
		for (int i = 0; i < loop; i++) {
			randomNumber = Random.Range(0, positions.length) ;
			// Rerolls while the index repeats the last pick. With one position the repeat is kept,
			// since the loop could never end.
			if(prevRandomNumber == randomNumber	&& positions.length > 1)
				while(prevRandomNumber == randomNumber)
					randomNumber = Random.Range(0, positions.length) ;
			prevRandomNumber = randomNumber;
			 pos = (Transform)positions[randomNumber];
			obstacle = PoolManager.Spawn(Global.obstacles[Random.Range(0,Global.obstacles.Length)]);
			obstacle.transform.position = pos.position;
			
			obstacle.transform.parent = pos.parent;
			obstacles.Add (obstacle);
		}
	}

	public void RemoveObstacles() 
	{
		while (obstacles.length > 0) {
			GameObject removed = obstacles.Shift() as GameObject;
			// Unparented first, so the pooled object leaves this hierarchy.
			removed.transform.parent = null;
			PoolManager.Despawn (removed);	
		}
	}
}
