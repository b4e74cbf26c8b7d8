/*
 * Tests of what a run adds beyond throwing: special attacks, cases, combos, goals and the
 * tutorial. Most tests start a run with Play.StartRun, change GameController or profile values
 * directly, and step time with Program.Wait. After QuitGame or the pause menu's quit, long waits
 * let the end screens pay out and save before the checks.
 */
using System.Collections.Generic;
using SuperPuckJam.Host;
using SuperPuckJamData;
using UnityEngine;
using Xunit;

public class RunExtrasTests
{
	[Fact]
	public void ASpecialAttackWithEnoughRageSpendsItsRage()
	{
		GameController game = Play.StartRun();
		// Rage 1 is a full bar, and the Alpha4 key fires PuckStorm. The rage spent is compared to
		// 2 decimals.
		game.player.rage = 1;
		Program.Wait(0.1f);
		Play.Do("key Alpha4", "wait 1");

		Assert.Equal(1, GameCore.core.statistics.specialPuckStorm);
		Assert.True(game.player.rage < 0.05f);
		Assert.Equal(1, GameCore.core.statistics.rageSpent, 2);
	}

	[Fact]
	public void ACaseCollectedInTheRunOpensAtTheEnd()
	{
		GameController game = Play.StartRun();
		// items[8] is spawned offscreen, and the run must count it as a case it collected.
		Object.Instantiate(game.items[8], game.offscreen, Quaternion.identity);
		Program.Wait(3f);
		Assert.Single(game.casesCollected);

		game.QuitGame();
		// The 20 seconds cover the end screens. The found equipment may be in the run's statistics
		// or already added into the totals, so the sum must be 1.
		Program.Wait(20f);

		Profile profile = GameCore.core.profile;
		Assert.Single(profile.rings);
		Assert.Equal(1, profile.statisticsTotals.equipmentFound + GameCore.core.statistics.equipmentFound);
	}

	[Fact]
	public void QuittingAPausedRunPaysItsOpenComboKeepsItsPetLevelAndGivesBackTheVolume()
	{
		GameController game = Play.StartRun();
		GameCore core = GameCore.core;
		core.profile.settings.soundVolume = 0.9f;
		// Nine combos are left open, and the quit through the pause menu must still pay them into
		// the run's gold.
		for (int i = 0; i < 9; i++)
		{
			game.ApplyCombo();
		}
		ProgressManager.SetPetLevel(5);

		Play.Do("click Pause", "click Quit", "click QuitRun", "wait 15");
		// The sound volume set before the run must come back after the quit.
		Assert.Equal(0.9f, core.soundSource.volume, 3);
		Assert.True(game.gold > 0);
		Assert.Equal(game.gold, core.profile.gold);

		Play.Do("click Done", "wait 1");
		Assert.Equal(5, core.profile.statisticsBest.petLevelFound);
	}

	/// <summary>
	/// Fills the goals for Classic before the run starts, so the run begins with a full goal list.
	/// </summary>
	static GameController RunWithGoals(float gold)
	{
		GameCore core = Play.Load(Play.NewDataFolder());
		core.profile.hideTutorial = true;
		core.profile.gold = gold;
		core.gameType = GameType.Classic;
		GoalManager.FillGoals();
		Play.Do("click Start", "wait 0.2", "click Play", "click Classic", "wait 3.5");
		return GameController.game;
	}

	[Fact]
	public void AGoalCompletedInTheRunPaysAtTheEndAndIsReplaced()
	{
		GameController game = RunWithGoals(0);
		SortedDictionary<int, Goal> goals = GameCore.core.profile.currentGoals[(int)GameType.Classic];
		Goal pucks = goals[1];
		// Goal slot 1 is rewired to one puck throw paying 300. Unregistering and registering again
		// hooks it to its new variable.
		pucks.counterPrimaryVariable = "pucksThrown";
		pucks.counterPrimaryGoal = 1;
		pucks.gold = 300;
		ProgressManager.UnRegisterGoalEvents();
		ProgressManager.RegisterGoalEvents();

		Program.Drag(200, 300, 60, 250, 0.1f);
		Program.Wait(0.5f);
		Assert.True(pucks.Complete());

		game.QuitGame();
		Program.Wait(15f);

		Assert.NotSame(pucks, goals[1]);
		Assert.True(GameCore.core.profile.completedGoals[(int)GameType.Classic].ContainsKey(pucks.id));
		// The run's gold must include at least the goal's 300 times the goal gold modifier.
		Assert.True(game.gold >= 300 * game.masterGoldModifierGoals);
	}

	[Fact]
	public void DismissingARotatingGoalTakesItsCostAndGivesANewGoal()
	{
		GameController game = RunWithGoals(1000);
		SortedDictionary<int, Goal> goals = GameCore.core.profile.currentGoals[(int)GameType.Classic];
		// Slot 2 is replaced with a rotating goal, the kind that can be dismissed for a cost.
		goals.Remove(2);
		Goal rotating = GoalManager.GetRotatingGoal(false);
		rotating.index = 2;
		goals.Add(2, rotating);

		Play.Do("click Pause", "wait 1", "click Goal3", "wait 0.5", "click DismissThisGoal", "click DismissGoal", "wait 2");

		// 1000 minus the dismissal's cost leaves 500. Slot 2 must hold a new goal and its button
		// must show.
		Assert.Equal(500, GameCore.core.profile.gold);
		Assert.Equal(1, GameCore.core.profile.statisticsTotals.goalsDismissed);
		Assert.NotSame(rotating, goals[2]);
		Assert.Equal(3, goals.Count);
		Assert.True(game.panelGoals.goalButtons[2].gameObject.activeInHierarchy);
	}

	/// <summary>
	/// True when a Tutorial is in the scene and its text begins with start.
	/// </summary>
	static bool Says(string start)
	{
		Tutorial tutorial = Object.FindObjectOfType<Tutorial>();
		return tutorial != null && tutorial.tutorialText.text.StartsWith(start);
	}

	[Fact]
	public void ANewProfilesFirstRunGoesThroughTheTutorial()
	{
		GameController game = Play.StartRun(0, false);
		Assert.Equal(GameMode.Tutorial, game.gameMode);
		Play.WaitFor(() => Says("Pull back"));
		Program.Drag(200, 300, 60, 250, 0.1f);
		Play.WaitFor(() => Says("Hit enemies with pucks"));
		// Up to 80 throws are made, stopping at the first kill, which moves the tutorial on.
		for (int i = 0; i < 80 && GameCore.core.statistics.enemiesKilled == 0; i++)
		{
			Program.Drag(200, 300, 60, 250, 0.1f);
			Program.Wait(0.4f);
		}
		Play.WaitFor(() => Says("Hit enemies and build rage") && game.specialButtons[0].button.interactable);
		Play.Do("key Alpha4");
		// After the special attack, the tutorial waits for a full stick meter, which a tap then
		// uses.
		Play.WaitFor(() => Says("When the stick meter is full") && game.player.swing >= 1);
		Play.Do("touch 200 300");
		Play.WaitFor(() => Says("Charge your shot"));
		Program.Drag(200, 300, 60, 250, 3f);
		Play.WaitFor(() => Says("Swipe active arrows"));
		Play.Do("click UpArrow");

		// The finished tutorial sets hideTutorial, saves it, and hands the run back to Normal
		// mode.
		Play.WaitFor(() => GameCore.core.profile.hideTutorial);
		Assert.True(ProfileLoader.Load().hideTutorial);
		Play.WaitFor(() => game.gameMode == GameMode.Normal);
	}
}
