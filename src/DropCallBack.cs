/*
 * Animates a pooled drop in two stages. StartTween grows it to the given scale over a random 0.1
 * to 0.8 s. TweenScaleFinished then stretches it 50 units taller while sliding it 150 units down
 * over 1 to 2 s, removes both tweens, unparents it and returns it to PoolManager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DropCallBack : MonoBehaviour {
	
	public TweenScale tweenScale;
	public TweenAlpha tweenAlpha;
	
	Vector3 newScale;
	
	float randomSpeed;
	
	public IEnumerator StartTween(Vector3 scale)
	{
		randomSpeed = Random.Range(0.1f,0.8f);
		newScale = scale;
		TweenScale.Begin(this.gameObject,randomSpeed,scale);
		
		// Waits 0.1 s beyond the tween duration so the growth is complete before the second stage
		// starts.
		yield return new WaitForSeconds(randomSpeed + 0.1f);
		StartCoroutine(TweenScaleFinished());
	}
	
	public IEnumerator TweenScaleFinished()
	{
		randomSpeed = Random.Range(1,2.0f);
		
		 Destroy((TweenScale)GetComponent(typeof(TweenScale)));
		
		yield return new WaitForSeconds(0.2f);
		
		TweenScale.Begin(this.gameObject,randomSpeed,newScale + Vector3.up*50);
		TweenPosition.Begin(this.gameObject,randomSpeed, transform.localPosition - Vector3.up* 150);
		
		yield return new WaitForSeconds(randomSpeed);
		
		Destroy((TweenScale)GetComponent(typeof(TweenScale)));
		Destroy((TweenPosition)GetComponent(typeof(TweenPosition)));
		
		this.gameObject.transform.parent = null;
		
		PoolManager.Despawn(this.gameObject);
	
	}
}
