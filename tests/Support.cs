using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a fresh start of the game: the engine reset, the game's statics back to
/// their first values, an empty save folder, a seeded Random, and the example's level builders.
/// </summary>
static class Support
{
	static Dictionary<FieldInfo, object> statics;

	public static void Fresh(int seed = 1)
	{
		Host.Reset();
		string saves = Path.Combine(Path.GetTempPath(), "riverrush-tests");
		if (statics == null)
		{
			if (Directory.Exists(saves))
				Directory.Delete(saves, true);
			statics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(Global).Assembly.GetTypes())
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly)
						statics[f] = f.GetValue(null);
		}
		foreach (var entry in statics)
			entry.Key.SetValue(null, entry.Value is Array a ? a.Clone() : entry.Value);
		AudioController.StopAll(0);
		Application.persistentDataPath = Path.Combine(saves, Guid.NewGuid().ToString("N"));
		Host.Seed(seed);
		Levels.Register();
	}

	/// <summary>A fresh start of the game on its menu.</summary>
	public static void Menu(Action<RiverRushDataTemplate> saved = null)
	{
		Fresh();
		if (saved != null)
			Save(saved);
		Host.Load(0);
		Host.Run(1);
	}

	/// <summary>A fresh start on the game level, as Unity would open it, the cutscene already seen once.</summary>
	public static void Game(Action<RiverRushDataTemplate> saved = null)
	{
		Fresh();
		Save(t =>
		{
			t.PlayCutscene = true;
			if (saved != null)
				saved(t);
		});
		Host.Load(1);
		Host.Run(1);
	}

	/// <summary>Plays the cutscene from 22 s to its end, and the raft's first seconds on the track.</summary>
	public static void Ride(float seconds = 15)
	{
		Host.Wait(seconds);
	}

	public static T Get<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, name + " is not active");
		return go.GetComponent<T>();
	}

	public static string Text(string name)
	{
		return Get<UILabel>(name).text;
	}

	public static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, name + " is not active");
		go.SendMessage("OnClick");
	}

	public static void Send(string name, string message, object value = null)
	{
		GameObject go = GameObject.Find(name);
		if (value == null)
			go.SendMessage(message);
		else
			go.SendMessage(message, value);
	}

	public static RiverRushDataTemplate Saved()
	{
		return new JsonFxRiverRush().ReadJsonData();
	}

	public static void Save(Action<RiverRushDataTemplate> change)
	{
		RiverRushDataTemplate t = Saved();
		change(t);
		new JsonFxRiverRush().WriteJsonData(t);
	}

	public static void NoFaults()
	{
		Assert.Empty(Host.Exceptions);
	}
}

/// <summary>The e-list server stand-in, started once per test run, reached through http_proxy.</summary>
static class ElistServerProcess
{
	static Process server;
	public static int Port;

	public static void Start()
	{
		if (server != null)
			return;
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs")))
			dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar)) ?? throw new DirectoryNotFoundException("stubs/");
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(dir, "stubs", "ElistServer", "bin", "Debug", "net10.0", "ElistServer.dll"));
		info.ArgumentList.Add(Port.ToString());
		info.ArgumentList.Add(Environment.ProcessId.ToString());
		server = Process.Start(info);
		AppDomain.CurrentDomain.ProcessExit += (s, e) =>
		{
			if (!server.HasExited)
				server.Kill();
		};
		string line;
		while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
		{
		}
		if (line == null)
			throw new InvalidOperationException("ElistServer did not start");
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
	}

	/// <summary>Asks the server directly.</summary>
	public static string Ask(string call)
	{
		Start();
		using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
			return client.GetStringAsync("http://127.0.0.1:" + Port + "/RiverRush/user/" + call).Result;
	}
}
