/*
 * Handles the player touching a letter pickup. It advances or restarts the shared letter sequence,
 * updates the progress highlight, adds 1000 coins when the word is complete, and plays pooled
 * particle effects.
 */
using UnityEngine;
using System.Collections;

public class LetterHit : MonoBehaviour {
	public string letterType;
	void OnTriggerEnter(Collider other) {	
		if (!Global.gameOver){
			if (other.CompareTag("Player")) {
				StartCoroutine(ParticleEffect());
				// Example: with NEXT_LETTER at 0 and letter R, position 0.125 is highlighted and
				// the index becomes 1.
				if (letterType == Global.LETTERS[Global.NEXT_LETTER]){
					StartCoroutine(Global.GAME_MANAGER.LetterHighlight(0.8f, Global.LATTERS_PROGRESS_POS[Global.NEXT_LETTER]));
					Global.NEXT_LETTER++;
				} else {
					// Any wrong letter restarts the sequence from the first entry and resets the
					// highlight to 0.
					Global.NEXT_LETTER = 0;
					StartCoroutine(Global.GAME_MANAGER.LetterHighlight(0.8f, 0));
					Global.NEXT_LETTER_TO_GEN = 0;
				}
				// After the ninth correct letter the index equals LETTERS.Length. Resetting it
				// here keeps the next lookup in range.
				if(Global.NEXT_LETTER == Global.LETTERS.Length){
					StartCoroutine(RRPArticleEffect());
					Global.NEXT_LETTER = 0;
					Global.NEXT_LETTER_TO_GEN = 0;
					Global.coinsCollected += 1000;
					Global.riverRushWordCompleted++;
				}
				transform.position = new Vector3(-10000, -10000, -10000);
			}
		}
	}
	
    /// <summary>
    /// Spawns a pooled particle 0.8 above the pickup, plays it for half a second, then despawns it.
    /// </summary>
    IEnumerator ParticleEffect() {
		GameObject particle = PoolManager.Spawn("PowerUpParticle", new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z), transform.rotation);
		particle.particleSystem.Play();
        yield return new WaitForSeconds(0.5f);
		particle.particleSystem.Stop();
		PoolManager.Despawn(particle);
    }
	
	IEnumerator RRPArticleEffect() {
		GameObject rrParticle = PoolManager.Spawn("RiverRushParticle", new Vector3(-0.004021972f, 0.9220123f, -0.009724306f), Quaternion.Euler(Vector3.right*-90));
		rrParticle.particleSystem.Play();
        yield return new WaitForSeconds(2);
		rrParticle.particleSystem.Stop();
		PoolManager.Despawn(rrParticle);
	}
}
