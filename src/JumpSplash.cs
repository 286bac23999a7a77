/*
 * Touching a Track object plays one splash and adds drops; Global.isSplash blocks repeats until
 * cleared.
 */
using UnityEngine;

public class JumpSplash : MonoBehaviour {
    public Animation jumpSplashAnimation;
	public DropManager dropManager;
    void OnCollisionEnter(Collision other) {
		if(!Global.isSplash && other.gameObject.CompareTag("Track")){
			Global.isSplash = true;
			jumpSplashAnimation.Play();
			dropManager.AddDrops();
		}
    }
}
