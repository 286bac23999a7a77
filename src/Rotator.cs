/*
 * Spins the object about a chosen local axis, ramping from zero up to Speed over half a second
 * each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Rotator : MonoBehaviour
{
	public Axis  axis;

	public float  Speed;

	private Transform  thisTransform;

	private Vector3  rotateAround;

	private float  actualSpeed;

	public Rotator()
	{
		Speed = 2;
	}

	public virtual void Start()
	{
		thisTransform = transform;

		switch (axis)
		{
			case Axis.X: { rotateAround = Vector3.right; break; }
			case Axis.Y: { rotateAround = Vector3.up; break; }
			case Axis.Z: { rotateAround = Vector3.forward; break; }
		}
	}

	public virtual void Update()
	{
		transform.Rotate(rotateAround * actualSpeed * Time.deltaTime);
	}

	public virtual global::System.Collections.IEnumerator  speedIncrease( float to, float time)
	{
		float  i = 0f;
		// With a time of 0.5 the rate is 2, so i reaches 1 after about half a second.
		float  rate = 1.0f / time;

		while (i < 1.0f)
		{
			i += rate * Time.deltaTime;
			actualSpeed = Mathf.Lerp(0, to, i);
			yield return null;
		}
	}

	public virtual void OnEnable()
	{
		StartCoroutine(speedIncrease(Speed, 0.5f));
	}

	public virtual void OnDisable()
	{
		// The speed is zeroed so that re-enabling starts the ramp from rest.
		actualSpeed = 0f;
	}
}
