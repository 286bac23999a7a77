// Stand-in for the Audio Toolkit (the sound manager the game's AudioController prefab comes from):
// the static calls that play sounds and music by id. There is no sound device: nothing is heard,
// but what is playing is kept, for a host to see through Playing and Music.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

[Serializable]
public class AudioSubItem
{
	public float PitchShift;
}

[Serializable]
public class AudioItem
{
	public string Name;
	public AudioSubItem[] subItems = { new AudioSubItem() };
}

/// <summary>
/// The statics work with or without an instance in the level. Sounds started with Play stay in
/// Playing (in order, repeats included) until StopAll, as no clip has a length here; PlayMusic
/// replaces Music; StopAll clears both.
/// </summary>
public class AudioController : MonoBehaviour
{
	static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
	static readonly List<string> playing = new List<string>();
	static readonly ReadOnlyCollection<string> playingView = playing.AsReadOnly();

	public static IList<string> Playing
	{
		get { return playingView; }
	}

	public static string Music { get; private set; }

	public static void Play(string id)
	{
		Play(id, 1);
	}

	public static void Play(string id, float volume)
	{
		playing.Add(id);
	}

	public static void PlayMusic(string id)
	{
		Music = id;
	}

	public static void StopAll(float fadeOut)
	{
		playing.Clear();
		Music = null;
	}

	/// <summary>The same item for the same id every time, made on first ask with one sub item.</summary>
	public static AudioItem GetAudioItem(string id)
	{
		if (!items.TryGetValue(id, out AudioItem item))
			items[id] = item = new AudioItem { Name = id };
		return item;
	}
}
