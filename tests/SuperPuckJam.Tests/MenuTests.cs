/*
 * Tests of the title screen and its menus. Each test starts from a fresh data folder and reaches
 * the main menu through Start. After each command, the tests check Engine.SceneName,
 * TitleScreenController.title's controls, or the saved profile.
 */
using SuperPuckJam.Host;
using SuperPuckJamData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Fresh profile, Start, and a short wait so the main menu is the current scene.
	/// </summary>
	static void MainMenu()
	{
		Play.Load(Play.NewDataFolder());
		Play.Do("click Start", "wait 0.2");
	}

	[Fact]
	public void EachMenuButtonLoadsItsScene()
	{
		MainMenu();
		Assert.Equal("MainMenu", Engine.SceneName);
		// Each pair is a button name and the scene it must load. Back must return to MainMenu
		// every time, so each button is tried from the same place.
		foreach (string[] pair in new[] { new[] { "Upgrades", "UpgradeShop" }, new[] { "Coins", "CoinShop" }, new[] { "Help", "Help" }, new[] { "HowToPlay", "HowToPlay" },
			new[] { "Credits", "Credits" }, new[] { "Feedback", "Feedback" }, new[] { "Leaderboards", "Leaderboards" }, new[] { "Statistics", "Statistics" } })
		{
			Play.Do("click " + pair[0], "wait 0.1");
			Assert.Equal(pair[1], Engine.SceneName);
			Play.Do("click Back", "wait 0.1");
			Assert.Equal("MainMenu", Engine.SceneName);
		}
		// The Website button opens the studio's address, which Engine.OpenedUrls records.
		Play.Do("click Website");
		Assert.Contains("http://studio.example/", Engine.OpenedUrls);
	}

	[Fact]
	public void AProfileResetShowsItsGoldAtOnce()
	{
		Play.Load(Play.NewDataFolder()).profile.gold = 5000;
		Play.Do("click Start", "wait 0.2", "click Settings");
		// Twelve ResetProfile presses are sent. Afterwards, both the saved profile and the gold
		// label must read 0 without the screen being left.
		for (int i = 0; i < 12; i++)
		{
			Play.Do("click ResetProfile");
		}

		Assert.Equal(0, ProfileLoader.Load().gold);
		Assert.Equal("0", TitleScreenController.title.textGold.text);
	}

	[Fact]
	public void SavedSettingsComeBackWithTheProfile()
	{
		string data = Play.NewDataFolder();
		Play.Load(data);
		// The settings are changed through their controls and saved. A second load of the same
		// folder then checks both the profile values and what the controls show.
		Play.Do("click Start", "wait 0.2", "click Settings", "slide MusicVolume 0.25", "toggle InvertAxis on", "toggle CameraShake off", "click Save");

		Play.Load(data);
		Play.Do("click Start", "wait 0.2");
		Settings settings = GameCore.core.profile.settings;
		Assert.Equal(0.25f, settings.musicVolume);
		Assert.True(settings.invertYAxis);
		Assert.False(settings.cameraShaking);
		Assert.Equal(0.25f, TitleScreenController.title.MusicVolume.value);
		Assert.True(TitleScreenController.title.InvertAxis.isOn);
	}

	[Fact]
	public void CasualFromTheModePickerStartsACasualRun()
	{
		MainMenu();
		Play.Do("click Play");
		// Play shows the mode picker canvas instead of loading a scene.
		Assert.True(TitleScreenController.title.ModeCanvas.gameObject.activeSelf);
		Play.Do("click Casual", "wait 2");

		Assert.Equal("Game", Engine.SceneName);
		Assert.Equal(GameType.Casual, GameCore.core.gameType);
		// lastGameMode stores the mode as its int value.
		Assert.Equal((int)GameType.Casual, GameCore.core.profile.lastGameMode);
		Assert.NotNull(GameController.game);
	}

	[Fact]
	public void TheStatisticsButtonCyclesItsSixViews()
	{
		MainMenu();
		Play.Do("click Statistics", "wait 0.1");
		Text title = TitleScreenController.title.statScore;
		// Seven entries cover six views and then the first again, so the sixth click must wrap
		// back to Bests (Classic).
		string[] views = { "Bests (Classic)", "Totals (Classic)", "Bests (Casual)", "Totals (Casual)", "Bests (All)", "Totals (All)", "Bests (Classic)" };
		Assert.Equal(views[0], title.text);
		for (int i = 1; i < views.Length; i++)
		{
			Play.Do("click SwitchStatistics");
			Assert.Equal(views[i], title.text);
		}
		Assert.NotEmpty(TitleScreenController.title.statisticItems);
	}

	[Fact]
	public void HelpPagesStopAtTheirEnds()
	{
		MainMenu();
		Play.Do("click Help", "wait 0.1", "click Next", "click Next");
		TitleScreenController title = TitleScreenController.title;
		// Two Next presses from page 1 reach the last page and disable Next. A third press leaves
		// currentPage at 2, the zero-based index of page 3.
		Assert.Equal("Page 3 of 3", title.pageLabel.text);
		Assert.False(title.nextPage.interactable);
		Play.Do("click Next");
		Assert.Equal(2, title.currentPage);
		Play.Do("click Previous", "click Previous");
		Assert.Equal("Page 1 of 3", title.pageLabel.text);
		Assert.False(title.previousPage.interactable);
	}

	[Fact]
	public void TheLevelScreenAppliesTheLevelTwoRewardOnce()
	{
		MainMenu();
		Profile profile = GameCore.core.profile;
		// Level 2 with 50 experience past the level 1 threshold, while perceivedLevel still trails
		// it.
		profile.level = 2;
		profile.experience = GameCore.core.GetNextLevelExperience(1) + 50;
		Play.Do("click Level", "wait 0.1");
		Assert.Equal("Level", Engine.SceneName);
		// Back stays disabled while the level screen plays, and is enabled again after the
		// 8-second wait.
		Assert.False(GameObject.Find("Back").GetComponent<Button>().interactable);

		Play.Do("wait 8");

		Assert.Equal(2, profile.perceivedLevel);
		// The level 2 reward raises the gold from 0 to 500. A second visit to the screen must
		// leave it at 500.
		Assert.Equal(500, profile.gold);
		Assert.True(GameObject.Find("Back").GetComponent<Button>().interactable);
		Play.Do("click Back", "wait 0.1", "click Level", "wait 8");
		Assert.Equal(500, profile.gold);
	}
}
