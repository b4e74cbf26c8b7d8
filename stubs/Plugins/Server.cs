// Stand-in for the game's server: a folder "server" in the data folder. Profile uploads, backups and exception
// reports are written there; `inbox.json` there holds the messages (ActiveMessages as JSON) waiting for the player,
// which the game takes once.
using System;
using System.IO;
using UnityEngine;

public static class SuperPuckJamServer
{
	public static string Folder
	{
		get
		{
			string folder = Path.Combine(Application.persistentDataPath, "server");
			Directory.CreateDirectory(folder);
			return folder;
		}
	}

	// kind is "profile" (kept once, replaced by each upload), "backup" or "backupmanual" (each kept)
	public static string Upload(string kind, string json)
	{
		string name = kind == "profile" ? "profile.json" : kind + "-" + DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + ".json";
		string path = Path.Combine(Folder, name);
		File.WriteAllText(path, json);
		Engine.Print("Server: " + kind + " uploaded");
		return path;
	}

	public static void Report(string text)
	{
		File.AppendAllText(Path.Combine(Folder, "reports.log"), DateTime.UtcNow.ToString("o") + " " + text + Environment.NewLine);
	}

	// the waiting messages, taken: null when there are none
	public static string TakeInbox()
	{
		string path = Path.Combine(Folder, "inbox.json");
		if (!File.Exists(path)) return null;
		string json = File.ReadAllText(path);
		File.Delete(path);
		return json;
	}
}
