/*
 * Tests of GameCore's own logic, each on a fresh data folder opened through Play. Values set on
 * core.profile reach disk through SaveProfile or AdjustCoins, and a second Play.Load on the same
 * folder reads them back for checking. Goal tests hook a goal into the static ProgressManager and
 * unhook it in a finally block, so the hook does not outlive the test.
 */
using System.Collections.Generic;
using SuperPuckJamData;
using Xunit;

public class GameCoreTests
{
	[Fact]
	public void ASavedProfileLoadsBackWithItsGoldUpgradesGoalsRingsAndPuck()
	{
		string data = Play.NewDataFolder();
		GameCore core = Play.Load(data);
		Profile profile = core.profile;
		profile.gold = 1234;
		profile.upgrades.life = 2;
		// The goal goes in with 4 of 10 counted, so the load must keep partial progress and not
		// just the goal's identity.
		profile.currentGoals[(int)GameType.Casual].Add(0, new Goal { id = 7, index = 0, name = "Throw 10 Pucks", counterPrimaryVariable = "pucksThrown", counterPrimary = 4, counterPrimaryGoal = 10 });
		Ring ring = core.GenerateNewRing(6);
		core.AddEquipment("Equipment-RainbowPuck", 3, "masterPuckRainbowKillPercentage", 0.035f, EquipmentSlot.Puck);
		profile.equippedEquipment[(int)EquipmentSlot.Puck] = "Equipment-RainbowPuck";
		core.SaveProfile();

		Profile loaded = Play.Load(data).profile;

		Assert.Equal(1234, loaded.gold);
		Assert.Equal(2, loaded.upgrades.life);
		Goal goal = loaded.currentGoals[(int)GameType.Casual][0];
		Assert.Equal(7, goal.id);
		Assert.Equal(4, goal.counterPrimary);
		// The completion callback is a delegate, and it is expected not to come back from the
		// saved data.
		Assert.Null(goal.GoalComplete);
		Assert.Equal(ring.GetTitle(), loaded.rings[ring.id].GetTitle());
		Assert.Equal(ring.modifierPrimary, loaded.rings[ring.id].modifierPrimary);
		Assert.Equal("Equipment-RainbowPuck", loaded.equippedEquipment[(int)EquipmentSlot.Puck]);
		Assert.Equal(3, loaded.equipment["Equipment-RainbowPuck"].imageNumber);
		// Nothing here adds PuckStorm, so a saved and reloaded profile is expected to carry it
		// anyway.
		Assert.True(loaded.specialAttacks.ContainsKey("PuckStorm"));
	}

	[Fact]
	public void ProgressCountsIntoARegisteredGoalUntilItCompletesOnce()
	{
		GameCore core = Play.Load(Play.NewDataFolder());
		core.gameType = GameType.Classic;
		Goal goal = new Goal { id = 3, name = "Throw 3 Pucks", counterPrimaryVariable = "pucksThrown", counterPrimaryGoal = 3 };
		List<Goal> completed = new List<Goal>();
		// Using completed.Add as the callback records every completion, so the list's length shows
		// how many times it fired.
		goal.GoalComplete = completed.Add;
		core.profile.currentGoals[(int)GameType.Classic].Add(0, goal);
		// gameType is set to Classic first, matching the dictionary the goal was put into, before
		// the goal's events are hooked.
		ProgressManager.RegisterGoalEvents();
		try
		{
			ProgressManager.AddPucksThrown(1);
			ProgressManager.AddPucksThrown(1);
			Assert.Empty(completed);
			ProgressManager.AddPucksThrown(1);
			// The fourth throw goes past the goal of 3, but completed must still hold the goal
			// once while its counter goes on to 4.
			ProgressManager.AddPucksThrown(1);
		}
		finally
		{
			ProgressManager.UnRegisterGoalEvents(goal);
		}
		Assert.Equal(new[] { goal }, completed);
		Assert.Equal(4, goal.counterPrimary);
		Assert.Equal(4, core.statistics.pucksThrown);
	}

	[Fact]
	public void LevelsNeedMoreExperienceEachLevel()
	{
		GameCore core = Play.Load(Play.NewDataFolder());
		// Each step is the gap between neighbouring levels, for example level 1's threshold minus
		// level 0's threshold of 0. Every step up to level 26 must be strictly larger than the one
		// before.
		Assert.Equal(0, core.GetNextLevelExperience(0));
		float previousStep = 0;
		for (int level = 1; level <= 26; level++)
		{
			float step = core.GetNextLevelExperience(level) - core.GetNextLevelExperience(level - 1);
			Assert.True(step > previousStep);
			previousStep = step;
		}
	}

	[Fact]
	public void AdjustCoinsRaisesCoinsChangedAndSaves()
	{
		string data = Play.NewDataFolder();
		GameCore core = Play.Load(data);
		int raised = 0;
		core.CoinsChanged.AddListener(() => raised++);

		// 300 and then -100 leave 200, and each call raises CoinsChanged once. The reload shows
		// the amount was saved with no SaveProfile call.
		core.AdjustCoins(300);
		core.AdjustCoins(-100);

		Assert.Equal(2, raised);
		Assert.Equal(200, Play.Load(data).profile.gold);
	}

}
