/*
 * Ends the game when it collides with a Player-tagged object and sets nxtTime one second ahead.
 */
using UnityEngine;

[System.Serializable]
public class Testing : MonoBehaviour
{
	public virtual void OnCollisionEnter( Collision collision)
	{

		if(collision.gameObject.CompareTag("Player"))
		{
			Global.nxtTime = Time.time + 1;
			Global.gameOver = true;
		}
	}
}
