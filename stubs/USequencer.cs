// Stand-in for uSequencer (the cutscene timeline library): a sequence that plays over Duration
// seconds of game time and, as its running time passes each message event of its timeline, sends
// that event's message to the event's receiver. Nothing else of a timeline (cameras, curves) is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class USMessageEvent
{
	public float time;
	public GameObject receiver;
	public string message;

	public USMessageEvent()
	{
	}

	public USMessageEvent(float time, GameObject receiver, string message)
	{
		this.time = time;
		this.receiver = receiver;
		this.message = message;
	}
}

/// <summary>
/// Play runs from RunningTime (from 0 again once it has reached Duration), so events before a
/// RunningTime set beforehand are skipped. Each Update advances by Time.deltaTime and sends, in time
/// order, the events passed (those at the point playing began included); at Duration it stops there.
/// </summary>
public class USSequencer : MonoBehaviour
{
	public float Duration = 35;
	public List<USMessageEvent> events = new List<USMessageEvent>();
	[NonSerialized]
	float runningTime;
	[NonSerialized]
	bool playing;
	[NonSerialized]
	bool fromStart;

	public float RunningTime
	{
		get { return runningTime; }
		set { runningTime = Mathf.Clamp(value, 0, Duration); }
	}

	public bool IsPlaying
	{
		get { return playing; }
	}

	public void Play()
	{
		if (playing)
			return;
		if (runningTime >= Duration)
			runningTime = 0;
		playing = true;
		fromStart = true;
	}

	/// <summary>Stops and rewinds to 0.</summary>
	public void Stop()
	{
		playing = false;
		runningTime = 0;
	}

	void Update()
	{
		if (!playing)
			return;
		float previous = runningTime;
		bool first = fromStart;
		fromStart = false;
		runningTime = Mathf.Min(previous + Time.deltaTime, Duration);
		List<USMessageEvent> due = events.Where(e => e != null && (first ? e.time >= previous : e.time > previous) && e.time <= runningTime).OrderBy(e => e.time).ToList();
		foreach (USMessageEvent e in due)
			if (e.receiver != null && !string.IsNullOrEmpty(e.message))
				e.receiver.SendMessage(e.message, SendMessageOptions.DontRequireReceiver);
		if (runningTime >= Duration)
			playing = false;
	}
}
