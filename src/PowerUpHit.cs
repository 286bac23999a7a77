/*
 * When the player touches a power-up during play, it plays a pooled particle burst for half a
 * second and turns on its effect in Global with an expiry time. It also counts the use and moves
 * itself far out of play. Boost also makes the player invisible for the same time and raises
 * gravity to -20; Playertest ends both and restores gravity.
 */
using System;
using System.Collections;

using UnityEngine;

using Runtime = Boo.Lang.Runtime.RuntimeServices;


[Serializable]
public class PowerUpHit : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if (!Global.gameOver)
		{
			if (other.CompareTag("Player"))
			{
				StartCoroutine_Auto(ParticleEffect());
				if (powerUpType == PowerUpType.MAGNET)
				{
					Global.isMagnetOn = true;
					Global.MagnetPowerUpTime = Time.time + Global.MAGNET_POWER_UP_TIME;
				}
				else if (powerUpType == PowerUpType.BOOST)
				{
					Global.isInvisibleOn = true;
					Global.isBoostOn = true;
					Global.BoostPowerUpTime = Time.time + Global.BOOST_POWER_UP_TIME;
					Global.InvisiblePowerUpTime = Time.time + Global.BOOST_POWER_UP_TIME;
					Vector3 gravity = Physics.gravity;
					gravity.y = -20.0f;
					Physics.gravity = gravity;
				}
				else if (powerUpType == PowerUpType.INVISIBLE)
				{
					Global.isInvisibleOn = true;
					Global.InvisiblePowerUpTime = Time.time + Global.INVISIBLE_POWER_UP_TIME;
				}
				Global.powerUpsUsed++;
				// The object is moved instead of destroyed, so the running particle coroutine can
				// still finish.
				transform.position = new Vector3 {x = -10000.0f, y = -10000.0f, z = -10000.0f};
			}
		}
	}
	
	public virtual IEnumerator ParticleEffect()
	{
		// The burst appears 0.8 units above the power-up and is returned to the pool after 0.5
		// seconds.
		GameObject particle = PoolManager.Spawn("PowerUpParticle", new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z), transform.rotation);
		particle.particleSystem.Play();
		yield return new WaitForSeconds(0.5f);
		particle.particleSystem.Stop();
		PoolManager.Despawn(particle);
	}
	
	public PowerUpType powerUpType;
}
