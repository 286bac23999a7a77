using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Reads and writes the saved progress as JSON in a file under Application.persistentDataPath.
/// </summary>
public class JsonFxRiverRush
{
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "RiverRushData.json"); }
	}

	/// <summary>
	/// A new template where nothing is saved yet.
	/// </summary>
	public RiverRushDataTemplate ReadJsonData()
	{
		if (!File.Exists(FilePath))
			return new RiverRushDataTemplate();
		return JsonSerializer.Deserialize<RiverRushDataTemplate>(File.ReadAllText(FilePath), options);
	}

	public void WriteJsonData(RiverRushDataTemplate template)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(template, options));
	}
}
