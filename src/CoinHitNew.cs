/*
 * Handles coin pickup by adding score or a try, playing a pitched sound, spawning a pooled
 * particle and parking the coin far away instead of destroying it. Without the magnet,
 * OnTriggerEnter collects on CoinSensor contact. With the magnet on, OnTriggerStay collects simple
 * coins on Magnet contact and pulls them in with coinMagnet, while mega coins still need the
 * sensor. toggle lets the magnet path fire only once per coin, and all shared counters live in
 * Global.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CoinHitNew : MonoBehaviour {
	
	public CoinType coinType;
	
	bool toggle;
	Transform target;
	public void Start()
	{
		toggle = true;
	}
	
	
	public void OnTriggerEnter(Collider other)
	{
		
		if(!Global.gameOver && !Global.isMagnetOn)
		{
			
			if(other.CompareTag("CoinSensor")){
				
				PlayAudio();
				StartCoroutine(ParticleEffect());
				
				if(coinType == CoinType.SIMPLE_COIN)
				{
						Global.score= Global.score + 10;
						Global.coinsCollected++;
				}
				else if(coinType == CoinType.MEGA_COIN)
				{
						Global.noOfTriesLeft++;
				}
				
				transform.position = new Vector3(-10000,-10000,-10000);
				
			}
		}
		
		
	}
	
	public IEnumerator ParticleEffect()
	{
		GameObject Temp = PoolManager.Spawn("CoinParticle",transform.position, transform.rotation);
		
		Temp.particleSystem.Play();
		
		yield return new WaitForSeconds(0.5f);
		
		Temp.particleSystem.Stop();
		PoolManager.Despawn(Temp);	
	}
	
	public void OnTriggerStay(Collider other)
	{
		
		if(!Global.gameOver && Global.isMagnetOn && toggle)
		{
			// Expiry is checked here, yet this coin is still collected on this same call.
			if(Time.time > Global.MagnetPowerUpTime)
			{
				Global.isMagnetOn = false;
			}
			if(coinType == CoinType.SIMPLE_COIN)
			{
				if(other.CompareTag("Magnet"))
				{
						PlayAudio();
						Global.score = Global.score + 10;
						Global.coinsCollected++;
					target = other.transform;
					
					StartCoroutine(coinMagnet());			
					toggle = false;
				}
			}
			else if(coinType == CoinType.MEGA_COIN)
			{
				if(other.CompareTag("CoinSensor"))
				{
				
					Global.noOfTriesLeft++;
					transform.position = new Vector3(-10000,-10000,-10000);
				
					toggle = false;
				}
			}
		}
		
	}
	
	
	public IEnumerator coinMagnet()
	{
		var i = 0.0f;
		var rate = 2.0f;
		while(i< 1.0f)
		{
			i +=rate * Time.deltaTime;
			 transform.position = Vector3.Lerp(transform.position , target.position , i);
			 
			 // Once i reaches 0.5, a new particle coroutine starts on every remaining frame of the
			 // pull.
			 if(i >= 0.5f)
			 {
				StartCoroutine(ParticleEffect());
			 }
			 
			yield return null;
		}
		
		transform.position = new Vector3(-10000,-10000,-10000);
		
	}
	
	public void PlayAudio()
	{
		// A pickup at or after COIN_COLLECT_TIME opens a 0.2 s window and raises the pitch by 0.5,
		// wrapping to -1 above 6; a pickup inside the window resets the pitch to -1.
		if(Time.time >= Global.COIN_COLLECT_TIME)
		{
			Global.COIN_COLLECT_TIME = Time.time + 0.2f;
			Global.COIN_COLLECT_PITCH =  Global.COIN_COLLECT_PITCH+ 0.5f;
			if(Global.COIN_COLLECT_PITCH > 6)
			{
				Global.COIN_COLLECT_PITCH = -1;
			}
		}
		else
		{
			Global.COIN_COLLECT_PITCH = -1;
		}
		
		AudioController.GetAudioItem("Coin").subItems[0].PitchShift = Global.COIN_COLLECT_PITCH;
		AudioController.Play("Coin");

	}
}
