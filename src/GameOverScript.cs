/*
 * Colliding with a World-tagged object sets the global game-over flag and a time one second ahead.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour {
    public Transform camTransform;
    void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.CompareTag("World")) {
			Global.nxtTime = Time.time + 1;
			Global.gameOver = true;
		}
    }
    void Update() {
    }
}
