// Stand-in for Mathfx (the interpolation helpers from the Unity community wiki): only Sinerp,
// which the screen fade calls.
using UnityEngine;

public static class Mathfx
{
	/// <summary>Lerps with the value eased out along a quarter sine wave.</summary>
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
}
