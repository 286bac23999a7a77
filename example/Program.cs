/*
 * Drives the game from standard input. Main sets the save folder, registers and loads the menu,
 * then passes each trimmed line to Command. Command dispatches on the first word, either to Host
 * or to objects found by name. Input, Show, Objects, RootObjects and Collect serve the input and
 * show commands; the last three walk the active objects under UI Root, MenuManager and
 * GameManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: loads the menu and reads one command a line, as a person would play the game. The
/// first argument, where given, is the folder the game saves its progress in.
/// </summary>
public static class Program
{
	const string Help = "run N | wait SECONDS | key KEY | tilt X | axis NAME VALUE | input OBJECT VALUE | click OBJECT | send OBJECT MESSAGE [ARG] | pause true|false | net on|off | show [OBJECT] | quit";

	public static void Main(string[] args)
	{
		// This is set before any level loads, so the save file goes under this folder from the
		// start.
		if (args.Length > 0)
			Application.persistentDataPath = args[0];
		Levels.Register();
		Host.Load(0);
		Host.Run(1);
		Console.WriteLine(Help);
		string line;
		// The loop ends at end of input or on a line reading quit. A command that throws, such as
		// one missing a word or naming an unknown object, prints ? with the message, and the loop
		// goes on.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			try
			{
				Command(line.Trim());
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + e.Message);
			}
		}
	}

	static float Number(string text)
	{
		// Invariant culture, so 0.5 parses the same in every locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new ArgumentException("no active object named " + name);
		return go;
	}

	/// <summary>A friends list when every pair is name=number (name=score,name=score); anything else as text, which the message's parameter takes in.</summary>
	static object Argument(string text)
	{
		// Example: Ann=10,Bob=7 gives {Ann: 10, Bob: 7}, while Ann=10,Bob and an empty string come
		// back as text unchanged. A repeated name keeps its last score.
		Dictionary<string, int> friends = new Dictionary<string, int>();
		foreach (string pair in text.Split(','))
		{
			string[] parts = pair.Split('=');
			if (parts.Length != 2 || !int.TryParse(parts[1], out int score))
				return text;
			friends[parts[0].Trim()] = score;
		}
		return friends;
	}

	public static void Command(string line)
	{
		// At most four words, so send's argument keeps its spaces: "send GameManager OnSend a b"
		// gives "a b" as words[3].
		string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0])
		{
			case "run": Host.Run(int.Parse(words[1])); break;
			case "wait": Host.Wait(Number(words[1])); break;
			case "key": Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Host.Run(1); break;
			case "tilt": Host.Tilt(Number(words[1])); break;
			case "axis": Host.Axis(words[1], Number(words[2])); break;
			// A separate three-way split keeps the value's inner spaces: input ActiveControl
			// followed by three spaces and Touch Button yields "  Touch Button", with the two
			// leading spaces the popup's items have.
			case "input": Input(Find(words[1]), words.Length > 2 ? line.Split(' ', 3)[2] : ""); break;
			case "click": Find(words[1]).SendMessage("OnClick"); break;
			case "send":
				if (words.Length > 3)
					Find(words[1]).SendMessage(words[2], Argument(words[3]));
				else
					Find(words[1]).SendMessage(words[2]);
				break;
			case "pause": Host.Pause(bool.Parse(words[1])); break;
			case "net": Host.SetNetwork(words[1] == "on"); break;
			case "show": Show(words.Length > 1 ? Find(words[1]) : null); break;
			default: Console.WriteLine(Help); break;
		}
	}

	static void Input(GameObject go, string value)
	{
		// Tries UIInput, then UISlider, then UIPopupList; an object with none of them throws, and
		// Main prints the error.
		if (go.GetComponent<UIInput>() != null)
			go.GetComponent<UIInput>().text = value;
		else if (go.GetComponent<UISlider>() != null)
			go.GetComponent<UISlider>().sliderValue = Number(value);
		else
			go.GetComponent<UIPopupList>().selection = value;
	}

	static void Show(GameObject under)
	{
		foreach (GameObject go in Objects(under))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
				Console.WriteLine("label " + go.name + ": " + label.text);
			if (go.GetComponent<UIPanel>() != null)
				Console.WriteLine("panel " + go.name + " alpha " + go.GetComponent<UIPanel>().alpha.ToString(CultureInfo.InvariantCulture));
		}
		// With an object given, only its subtree is listed and the status lines are skipped.
		if (under != null)
			return;
		Console.WriteLine("level " + Application.loadedLevel + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		Console.WriteLine("score " + Global.score + ", coins " + Global.coinsCollected + ", distance " + Global.distance + ", time " + Global.time
			+ ", tries " + Global.noOfTriesLeft + ", speed " + Global.currentSpeed.ToString("0.0", CultureInfo.InvariantCulture)
			+ ", next letter " + Global.NEXT_LETTER + ", words " + Global.riverRushWordCompleted + ", power-ups " + Global.powerUpsUsed
			+ ", magnet " + Global.isMagnetOn + ", boost " + Global.isBoostOn + ", invisible " + Global.isInvisibleOn + ", game over " + Global.gameOver);
	}

	static IEnumerable<GameObject> Objects(GameObject under)
	{
		List<GameObject> found = new List<GameObject>();
		// With under given, only the root that holds it is walked, starting at under; an object
		// under any other root lists nothing.
		foreach (GameObject root in RootObjects())
			if (under == null || root == under.transform.root.gameObject)
				Collect(under == null ? root.transform : under.transform, found);
		return found;
	}

	static IEnumerable<GameObject> RootObjects()
	{
		List<GameObject> roots = new List<GameObject>();
		foreach (string name in new[] { "UI Root", "MenuManager", "GameManager" })
		{
			GameObject go = GameObject.Find(name);
			if (go != null)
				roots.Add(go);
		}
		return roots;
	}

	static void Collect(Transform t, List<GameObject> found)
	{
		// An inactive object is skipped along with its whole subtree; the rest are listed depth
		// first, parent before children.
		if (!t.gameObject.activeInHierarchy)
			return;
		found.Add(t.gameObject);
		foreach (Transform child in t)
			Collect(child, found);
	}
}
