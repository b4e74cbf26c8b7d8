/*
 * Reads and writes the profile as one JSON file under Application.persistentDataPath.
 * IncludeFields matters because the saved classes keep their data in public fields, which
 * System.Text.Json skips by default.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;
using SuperPuckJamData;

// Saves and loads the profile as JSON in the persistent data folder
public static class ProfileLoader
{
	public static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public static string ProfilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "profile.json"); }
	}

	public static void Save(Profile profile)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(ProfilePath, JsonSerializer.Serialize(profile, options));
	}

	public static Profile Load()
	{
		if (!File.Exists(ProfilePath))
		{
			// With no file there is a new profile; invalid JSON throws here.
			return new Profile();
		}
		return JsonSerializer.Deserialize<Profile>(File.ReadAllText(ProfilePath), options);
	}
}
