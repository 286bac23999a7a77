/*
 * Start seeds the global try count from noOfTurns; RaftTurnOver sets game over.
 */
using UnityEngine;

[System.Serializable]
public class PersonDie : MonoBehaviour 
{
	public int noOfTurns;
	public GameObject player;
	
	public void Start()
	{
		Global.noOfTriesLeft = noOfTurns;
	}
	
	public void RaftTurnOver ()
	{
		if(!Global.gameOver)
		{
			Global.gameOver = true;
		}
	}

}
