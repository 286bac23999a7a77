/*
 * Scrolls the renderer's main texture offset at per-axis speeds that default to 0.5.
 */
using UnityEngine;

[System.Serializable]
public class ScrollUV : MonoBehaviour
{
	public float  scrollSpeed_X;

	public float  scrollSpeed_Y;

	public ScrollUV()
	{
		scrollSpeed_X = 0.5f;
		scrollSpeed_Y = 0.5f;
	}

	public virtual void Update()
	{
		// Derived from total time; at 4 seconds with 0.5 the offset is 2.
		float offsetX = Time.time * scrollSpeed_X;
		float offsetY = Time.time * scrollSpeed_Y;
		renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
	}
}
