// Stand-in for the Unity engine (UnityEngine): time, input, screen, application, logging, saved
// preferences, audio listener and the WWW web request, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float realtimeSinceStartup;
	}

	public static class Input
	{
		public static Vector3 acceleration
		{
			get { return Host.acceleration; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keysDown.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			return Host.axes.TryGetValue(axisName, out float value) ? value : 0f;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static int sleepTimeout;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		public static int targetFrameRate = -1;
		public static string persistentDataPath = Path.Combine(Environment.CurrentDirectory, "save");

		public static NetworkReachability internetReachability
		{
			get { return Host.network ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		/// <summary>The level is loaded at the end of this frame.</summary>
		public static void LoadLevel(int index)
		{
			Host.pendingLevel = index;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			Host.pendingLevel = index;
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			Host.QuitCalled = true;
			Debug.Log("Application.Quit");
		}
	}

	/// <summary>
	/// Logs to standard output. A message that was also logged in the frame before is counted, not
	/// printed again, as the editor console's Collapse keeps one line for repeats.
	/// </summary>
	public static class Debug
	{
		static HashSet<string> lastFrame = new HashSet<string>();
		static HashSet<string> thisFrame = new HashSet<string>();
		static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Write("Error: " + message);
		}

		static void Write(string text)
		{
			Host.Logs.Add(text);
			thisFrame.Add(text);
			counts[text] = counts.TryGetValue(text, out int n) ? n + 1 : 1;
			if (!lastFrame.Contains(text))
				Console.WriteLine(text);
		}

		internal static void EndFrame()
		{
			lastFrame = thisFrame;
			thisFrame = new HashSet<string>();
		}
	}

	/// <summary>Kept in a JSON file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = null;
		}

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// A real HTTP GET through .NET's HttpClient, which honours the http_proxy setting. A
	/// coroutine that yields it resumes once the reply has come; with the host's network off it
	/// fails at once, as on a device without a connection.
	/// </summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		public readonly string url;
		public string text = string.Empty;
		public string error;

		public WWW(string url)
		{
			this.url = url;
			if (!Host.network)
				error = "Could not resolve host: no network";
			else
				task = Fetch();
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.InnerException?.Message ?? e.Message;
			}
		}

		public bool isDone
		{
			get
			{
				if (task != null && !task.IsCompleted)
					task.Wait(TimeSpan.FromSeconds(15));
				return true;
			}
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
