/*
 * At start, multiplies the camera's orthographic size by the current screen height over
 * baseHeight, so 640 against 320 doubles it.
 */
using UnityEngine;

[System.Serializable]
public class AdjustOrthoSizeOnResize : MonoBehaviour
{
	public float baseHeight = 320; //iphone
	float currentHeight;
	
	public void Start()
	{
		currentHeight = camera.GetScreenHeight();
		camera.orthographicSize = (currentHeight/baseHeight) * camera.orthographicSize;
	
	}
	
}
