/*
 * Clears Global.isSplash so that JumpSplash can trigger its next splash.
 */
using UnityEngine;

public class JumpSpleshOverCallBack : MonoBehaviour {
	public void JumpSpleshOver(){
		Global.isSplash = false;
	}
}
