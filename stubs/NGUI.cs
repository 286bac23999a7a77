// Stand-in for NGUI (the UI library): the widgets, tweens and helpers the game's menus call, as
// plain MonoBehaviours holding the state the scripts read and write. Nothing is drawn; the grid,
// the tweens, the spring and ActiveAnimation really move what they drive, frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

/// <summary>A widget that sends functionName with its new value to eventReceiver when that value changes.</summary>
public abstract class UIChangeMessage : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;

	protected void Changed(object value)
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Sends its message when sliderValue changes.</summary>
public class UISlider : UIChangeMessage
{
	float value;

	public float sliderValue
	{
		get { return value; }
		set
		{
			if (this.value == value)
				return;
			this.value = value;
			Changed(value);
		}
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}

public class UIInput : MonoBehaviour
{
	public string text = "";
	public Color activeColor = Color.white;
	public bool selected;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIAtlas : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}

/// <summary>Sends its message when selection changes.</summary>
public class UIPopupList : UIChangeMessage
{
	public List<string> items = new List<string>();
	string chosen = "";

	public string selection
	{
		get { return chosen; }
		set
		{
			if (chosen == value)
				return;
			chosen = value;
			Changed(value);
		}
	}
}

/// <summary>
/// Lays the active children out in a column, child i at (0, -i * cellHeight, 0), in the first Update
/// after it is enabled (at its start too) and whenever repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 200;

	void OnEnable()
	{
		repositionNow = true;
	}

	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(0, -i++ * cellHeight, 0);
	}
}

/// <summary>Sends functionName to target (its own object when target is null) with the clicked object, when clicked.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(functionName))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Runs its factor between 0 and 1 over duration while enabled (as in NGUI, an enabled tween plays), then disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	[NonSerialized]
	float factor;
	[NonSerialized]
	bool forward = true;

	/// <summary>Gets or adds the tween on go and plays it from the start over duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.factor = 0;
		tween.forward = true;
		tween.enabled = true;
		return tween;
	}

	public void Play(bool forward)
	{
		this.forward = forward;
		if (forward && factor >= 1)
			factor = 0;
		else if (!forward && factor <= 0)
			factor = 1;
		enabled = true;
	}

	void Update()
	{
		float step = duration > 0 ? Time.deltaTime / duration : 1;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Sample(factor);
		if (forward ? factor >= 1 : factor <= 0)
			enabled = false;
	}

	protected abstract void Sample(float t);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public static TweenScale Begin(GameObject go, float duration, Vector3 to)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = to;
		return tween;
	}

	protected override void Sample(float t)
	{
		transform.localScale = Vector3.Lerp(from, to, t);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 to)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = to;
		return tween;
	}

	protected override void Sample(float t)
	{
		transform.localPosition = Vector3.Lerp(from, to, t);
	}
}

/// <summary>Tweens the alpha of the UIPanel on its object; Play(false) runs it back from to to from.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 0;

	protected override void Sample(float t)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = Mathf.Lerp(from, to, t);
	}
}

/// <summary>While enabled, moves localPosition toward target exponentially; snaps and disables itself within 0.01 of it.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 8;

	void Update()
	{
		float t = 1 - (float)Math.Exp(-strength * Time.deltaTime);
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, t);
		if ((transform.localPosition - target).magnitude < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
		}
	}
}

public static class NGUITools
{
	/// <summary>Sets the object active or inactive; the active state nests, so the objects under it keep their own.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

public static class ActiveAnimation
{
	/// <summary>
	/// Plays the clip forward or in reverse (Toggle turns its last direction round). An inactive object is
	/// activated first with EnableThenPlay, played anyway with IgnoreDisabledState, and left alone with
	/// DoNothing. The disable condition is not acted on (every caller passes DoNotDisable).
	/// </summary>
	public static void Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
	{
		if (anim == null)
			return;
		if (!anim.gameObject.activeInHierarchy)
		{
			if (enableBeforePlay == AnimationOrTween.EnableCondition.DoNothing)
				return;
			if (enableBeforePlay == AnimationOrTween.EnableCondition.EnableThenPlay)
				NGUITools.SetActive(anim.gameObject, true);
		}
		AnimationState state = anim[clipName];
		if (state == null)
		{
			anim.Play(clipName);
			return;
		}
		bool forward = playDirection == AnimationOrTween.Direction.Toggle ? state.speed < 0 : playDirection == AnimationOrTween.Direction.Forward;
		state.speed = forward ? Mathf.Abs(state.speed) : -Mathf.Abs(state.speed);
		if (!forward && state.time <= 0)
			state.time = state.length;
		else if (forward && state.time >= state.length)
			state.time = 0;
		anim.Play(clipName);
	}
}

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
		IgnoreDisabledState
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}
}
