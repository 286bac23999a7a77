/*
 * Swaps to the replacement sprite when enabled on a display wider than 3:2; for example 1920x1080
 * gives 1.78.
 */
using UnityEngine;

public class HDSpriteReplacer : MonoBehaviour
{
	public UISprite mySprite;
	
	public string replaceSpriteName;

	public void OnEnable()
	{
		if(!(Screen.currentResolution.width*1.0f/Screen.currentResolution.height <= 1.5f))
			mySprite.spriteName = replaceSpriteName;
	}
}
