using UnityEngine;
using System.Collections;

/// <summary>
/// Fetches a URL and raises onRequestSuccess with the reply, or onRequestFail. The menu makes one
/// and it is kept across level loads.
/// </summary>
[System.Serializable]
public class WWWRequest : MonoBehaviour
{
	public static WWWRequest instance;

	public delegate void RequestSuccess(string response);
	public delegate void RequestFail();

	public static event RequestSuccess onRequestSuccess;
	public static event RequestFail onRequestFail;

	public void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public IEnumerator Request(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			if (onRequestSuccess != null)
				onRequestSuccess(www.text);
		}
		else
		{
			Debug.Log("WWWRequest error: " + www.error);
			if (onRequestFail != null)
				onRequestFail();
		}
	}
}
