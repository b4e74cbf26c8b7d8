using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The GameCore object as the title scene holds it, on a data folder of its own
public static class GameCoreScene
{
	public static string NewDataFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "spj-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		return folder;
	}

	public static GameCore Load(string dataFolder)
	{
		Engine.Reset();
		GameCore.core = null;
		Engine.DataFolder = dataFolder;
		Engine.RegisterScene("Core", () =>
		{
			GameObject go = new GameObject("GameCore");
			GameCore core = go.AddComponent<GameCore>();
			core.soundSource = go.AddComponent<AudioSource>();
			core.soundSourcePaused = go.AddComponent<AudioSource>();
			core.sounds = new AudioClip[] { new AudioClip { name = "Coins" }, new AudioClip { name = "Purchase" } };
			core.foreground = new GameObject("Foreground").AddComponent<Image>();
			core.cashStore = go.AddComponent<OpenIABJam>();
		});
		Engine.LoadScene("Core");
		return GameCore.core;
	}
}
