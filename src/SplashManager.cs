/*
 * Switches this object's particle emission on and off, and turns it off again each time the object
 * is enabled.
 */
using UnityEngine;

[System.Serializable]
public class SplashManager : MonoBehaviour
{
	private ParticleSystem  particle;

	public virtual void OnEnable()
	{
		particle = ((ParticleSystem)(GetComponent(typeof(ParticleSystem))));
		particle.enableEmission = false;
	}

	public virtual void StartSplash()
	{
		particle.enableEmission = true;
	}

	public virtual void StopSplash()
	{
		particle.enableEmission = false;
	}
}
