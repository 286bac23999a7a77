/*
 * Each time the player enters this trigger before game over, one try is spent.
 */
using UnityEngine;

[System.Serializable]
public  class ObstacleHitNew  : MonoBehaviour {
	
	public virtual void OnTriggerEnter ( Collider  other  )   {
		if(!Global.gameOver && other.CompareTag("Player"))
		{
			Global.noOfTriesLeft--;
			if(Global.noOfTriesLeft <= 0)
			{
				// Stamps a time one second from now.
				Global.nxtTime = Time.time+1;
				Global.gameOver = true;
			}
		}
	}

}
