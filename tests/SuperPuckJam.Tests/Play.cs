using System.IO;
using SuperPuckJam.Host;
using UnityEngine;

// The game as the host starts it, each test on a data folder of its own
public static class Play
{
	public static string NewDataFolder()
	{
		// A random name under the temp folder keeps each test's saves apart from every other
		// test's.
		string folder = Path.Combine(Path.GetTempPath(), "spj-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		return folder;
	}

	// the title screen with GameCore, on this data folder
	public static GameCore Load(string dataFolder)
	{
		Program.Start(dataFolder, 1);
		return GameCore.core;
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Run(command);
		}
	}

	// a Classic (0) or Casual (1) run, past its "Go", on a new profile that has seen the tutorial
	public static GameController StartRun(int mode = 0, bool hideTutorial = true)
	{
		GameCore core = Load(NewDataFolder());
		core.profile.hideTutorial = hideTutorial;
		Do("click Start", "wait 0.2", "click Play", "click " + (mode == 0 ? "Classic" : "Casual"), "wait 3.5");
		return GameController.game;
	}

	// steps the game until the condition holds, for a few seconds at most
	public static void WaitFor(System.Func<bool> condition, float seconds = 15)
	{
		// Steps 0.1 s at a time. The final assert makes a timeout fail the test instead of
		// returning quietly.
		for (float t = 0; t < seconds && !condition(); t += 0.1f)
		{
			Program.Wait(0.1f);
		}
		Xunit.Assert.True(condition());
	}

	// a peon of the first pool, walking in at a place of the test's choosing
	public static PeonController Peon(Vector3 position)
	{
		// The cast assumes the first enemy pool holds peons.
		PeonController peon = (PeonController)GameController.game.enemyPool.GetObject().GetComponent<EnemyController>();
		peon.myTransform.position = position;
		peon.Enable();
		return peon;
	}

	// a row of the store or Level list, by its code
	public static StoreItem Row(string code)
	{
		return TitleScreenController.title.storeItems.Find(item => item.code == code);
	}

	// a press of a button that has no name of its own in the scene, such as a row's
	public static void Press(UnityEngine.UI.Button button)
	{
		button.onClick.Invoke();
		// Invoking onClick skips the engine's input, so one frame is stepped for the click's
		// effects to show.
		Program.Wait(Program.Frame);
	}
}
