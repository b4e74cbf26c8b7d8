/*
 * Tests of store items, events and goals, mostly driven through the menus by Play's command
 * strings. Each test loads a fresh data folder. Shop tests open the equipment store and press row
 * buttons through Play.Row and Play.Press, because those buttons have no scene names. Goal tests
 * hook one goal into ProgressManager and unhook it in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using SuperPuckJam.Host;
using SuperPuckJamData;
using UnityEngine;
using Xunit;

public class ItemsAndGoalsTests
{
	/// <summary>
	/// Builds one server inbox message around an Event whose primary modifier is the store
	/// discount. The event JSON is base64-encoded into objectData. InvariantCulture keeps the
	/// decimal point a dot, so -0.1 is written the same in any locale.
	/// </summary>
	static string EventMessage(string action, string eventId, float discount)
	{
		string json = "{\"modifierPrimary\":" + discount.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"modifierPrimaryVariable\":\"masterStoreDiscount\",\"modifierSecondary\":0,\"modifierSecondaryVariable\":null,\"modifierTertiary\":0,\"modifierTertiaryVariable\":null,\"active\":true,\"eventId\":\"" + eventId + "\",\"imageUrl\":null,\"linkUrl\":null,\"message\":null,\"name\":\"" + eventId + "\",\"title\":\"Sale\",\"modifierSpecialType\":null,\"modifierSpecialValue\":null,\"iconNumber\":3,\"displayMode\":\"I\",\"startDate\":\"2020-01-01T00:00:00\",\"expirationDate\":\"2099-01-01T00:00:00\"}";
		return "{\"actionType\":\"" + action + "\",\"objectType\":\"Event\",\"objectData\":\"" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)) + "\",\"active\":true,\"maxExecutions\":1,\"expirationDate\":\"2099-01-01T00:00:00\"}";
	}

	[Fact]
	public void AnEventReplaceMessageReplacesTheEventWithItsEventId()
	{
		string data = Play.NewDataFolder();
		Directory.CreateDirectory(Path.Combine(data, "server"));
		// The inbox holds two new events, spring at -0.1 and summer at -0.2, and then a replace
		// for spring at -0.3.
		File.WriteAllText(Path.Combine(data, "server", "inbox.json"), "[" + EventMessage("eventnew", "spring", -0.1f) + "," + EventMessage("eventnew", "summer", -0.2f) + "," + EventMessage("eventreplace", "spring", -0.3f) + "]");
		Play.Load(data);
		// The inbox is read after Start, and the wait gives it a second to be applied.
		Play.Do("click Start", "wait 1");

		List<SuperPuckJamData.Event> events = GameCore.core.profile.events;
		// A replace takes the old event's place rather than adding a third. Spring ends at -0.3
		// and summer is untouched at -0.2.
		Assert.Equal(2, events.Count);
		Assert.Equal(-0.2f, events.Find(e => e.eventId == "summer").modifierPrimary);
		Assert.Equal(-0.3f, events.Find(e => e.eventId == "spring").modifierPrimary);
	}

	[Fact]
	public void ThePlayoffBeardRaisesLuckInARun()
	{
		GameCore core = Play.Load(Play.NewDataFolder());
		core.profile.gold = 25000;
		core.profile.hideTutorial = true;
		// 25000 gold covers the purchase, and hideTutorial lets the run later start without the
		// tutorial.
		Play.Do("click Start", "wait 0.2", "click Upgrades", "wait 0.1", "click EquipmentStore");
		Play.Press(Play.Row("Equipment-PlayoffBeard").buttonBuy);
		Play.Do("click Confirm");
		Play.Press(Play.Row("Equipment-PlayoffBeard").buttonEquip);
		Play.Do("click Back", "wait 0.1", "click Play", "click Classic", "wait 2");

		// The luck value is compared to 3 decimals once the Classic run has had 2 seconds to
		// start.
		Assert.Equal(0.12f, GameController.game.masterLuckPercentage, 3);
	}

	[Fact]
	public void GoalTwentySixCountsCrates()
	{
		Play.Load(Play.NewDataFolder());
		Goal goal = GoalManager.GetGoalById(26);
		Assert.Equal("cratesKilled", goal.counterPrimaryVariable);
		// Only this goal's PrimaryUpdated is hooked. The crate must count and the bottle must not,
		// which leaves 1.
		ProgressManager.RegisterEvent(goal.counterPrimaryVariable, goal.PrimaryUpdated);
		try
		{
			ProgressManager.AddCratesKilled(1);
			ProgressManager.AddBottlesKilled(1);
		}
		finally
		{
			ProgressManager.UnRegisterEvent(goal.counterPrimaryVariable, goal.PrimaryUpdated);
		}
		Assert.Equal(1, goal.counterPrimary);
	}

	/// <summary>
	/// Loads a fresh profile, makes count rings with GenerateNewRing(8), sets the gold and opens
	/// the equipment store. It returns the last ring made, or null when count is 0.
	/// </summary>
	static Ring ShopWithRings(float gold, int count)
	{
		Play.Load(Play.NewDataFolder());
		Ring ring = null;
		for (int i = 0; i < count; i++)
		{
			ring = GameCore.core.GenerateNewRing(8);
		}
		GameCore.core.profile.gold = gold;
		Play.Do("click Start", "wait 0.2", "click Upgrades", "wait 0.1", "click EquipmentStore");
		return ring;
	}

	[Fact]
	public void AnEquipmentUpgradeWithTooFewCoinsSpendsNothing()
	{
		Ring ring = ShopWithRings(0, 1);
		// The gold is three quarters of the ring's cost, for example 300 against a cost of 400, so
		// it falls short.
		GameCore.core.profile.gold = ring.GetCost() * 0.75f;
		float gold = GameCore.core.profile.gold;
		Play.Press(Play.Row("Ring-" + ring.id).buttonUpgrade);
		Assert.Equal("NOT ENOUGH COINS", TitleScreenController.title.confirmTitleText.text);
		Play.Do("click Confirm", "wait 0.1");

		// Confirming the message must leave the gold and the ring's level unchanged.
		Assert.Equal(gold, GameCore.core.profile.gold);
		Assert.Equal(1, ring.level);
	}

	[Fact]
	public void ASecondRenameRenamesOnlyItsOwnItem()
	{
		ShopWithRings(0, 2);
		List<Ring> rings = new List<Ring>(GameCore.core.profile.rings.Values);
		Play.Press(Play.Row("Ring-" + rings[0].id).buttonRename);
		Play.Do("type RenameText Sparkly", "click Rename");
		// The second rename must act on the second row and not on the row that was renamed first.
		Play.Press(Play.Row("Ring-" + rings[1].id).buttonRename);
		Play.Do("type RenameText Shiny", "click Rename");

		Assert.Equal("Sparkly", rings[0].GetTitle());
		Assert.Equal("Shiny", rings[1].GetTitle());
		Play.Do("quit");
		// After quit, ProfileLoader.Load reads the saved profile, so the new name has reached
		// disk.
		Assert.Equal("Shiny", ProfileLoader.Load().rings[rings[1].id].GetTitle());
	}

	[Fact]
	public void APetLevelGoalKeepsTheHighestLevel()
	{
		GameCore core = Play.Load(Play.NewDataFolder());
		core.gameType = GameType.Classic;
		// An id of -1 keeps this goal apart from the goal list. It counts petLevelFound up to 8.
		Goal goal = new Goal { id = -1, name = "Find a Level 8+ Pet", counterPrimaryVariable = "petLevelFound", counterPrimaryGoal = 8 };
		core.profile.currentGoals[(int)GameType.Classic].Add(0, goal);
		ProgressManager.RegisterGoalEvents();
		try
		{
			core.GenerateNewPet(5);
			core.GenerateNewPet(6);
		}
		finally
		{
			ProgressManager.UnRegisterGoalEvents(goal);
		}
		// Pets of level 5 and 6 leave the counter at 6, the highest, not 11. That is still below
		// 8, so the goal is not complete.
		Assert.Equal(6, goal.counterPrimary);
		Assert.False(goal.Complete());
	}
}
