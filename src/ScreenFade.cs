/*
 * Fades this object's GUITexture alpha in or out over a given time, optionally fading a UI panel
 * in step. When the fade ends it sends OnFadeIn or OnFadeOut to a receiver. FadeCallback pairs a
 * receiver with an action name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeCallback
{
	public GameObject  receiver;

	public string  action;

	public FadeCallback(GameObject receiver, string action)
	{
		this.receiver = receiver;
		this.action = action;
	}
}

[System.Serializable]
public class ScreenFade : MonoBehaviour
{
	public UIPanel  crushTheRushPanel;

	public virtual global::System.Collections.IEnumerator  Fade( FadeState state, float time, bool isCrushTheRush, GameObject receiver)
	{
		float  i = 0;
		// The progress i reaches 1 after time seconds; for example, a time of 2 gives 0.5 per
		// second.
		float  rate = 1f/time;

		while (i < 1)
		{
			i += rate * Time.deltaTime;

			if (state == FadeState.IN)
			{
				float alpha = Mathfx.Sinerp(0, 1, i);
				Color color = guiTexture.color;
				color.a = alpha;
				guiTexture.color = color;

				if (isCrushTheRush) crushTheRushPanel.alpha = Mathfx.Sinerp(0, 1, i);
			}
			else
			{
				float alpha = Mathfx.Sinerp(1, 0, i);
				Color color = guiTexture.color;
				color.a = alpha;
				guiTexture.color = color;

			if (isCrushTheRush) crushTheRushPanel.alpha = Mathfx.Sinerp(1, 0, i);
			}

			yield return null;
		}

		// The notice is sent only after the loop, once progress has reached 1.
		if (receiver != null)
		{
			if(state == FadeState.IN)
				receiver.SendMessage("OnFadeIn", SendMessageOptions.DontRequireReceiver);
			else
				receiver.SendMessage("OnFadeOut", SendMessageOptions.DontRequireReceiver);
		}
	}
}
