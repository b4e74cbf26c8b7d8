using SuperPuckJam.Host;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void APuckThrownAtAPeonKillsItWithItsScoreAndGold()
	{
		GameController game = Play.StartRun();
		PeonController peon = Play.Peon(new Vector3(-4.3f, -3.2f, 0));
		float score = game.score, gold = game.gold;

		Program.Drag(200, 300, 60, 250, 0.1f);
		Program.Wait(0.6f);

		Assert.True(peon.dying);
		Assert.Equal(1, GameCore.core.statistics.enemiesKilled);
		Assert.Equal(1, GameCore.core.statistics.pucksThrown);
		Assert.True(game.score >= score + peon.score);
		Assert.True(game.gold > gold);
	}

	[Fact]
	public void AShieldTakesAHitInsteadOfALife()
	{
		GameController game = Play.StartRun();
		PlayerController player = game.player;
		game.ShieldItem(1);
		int life = player.life;

		Object.Instantiate(game.bottle, player.myTransform.position + new Vector3(0.2f, 1.6f, 0), Quaternion.identity);
		Program.Wait(0.6f);

		Assert.Equal(0, player.ShieldMode);
		Assert.Equal(life, player.life);
		Assert.False(player.dying);
	}

	[Fact]
	public void APlayerAtOneLifeWhoIsHitDiesAndTheRunEnds()
	{
		GameController game = Play.StartRun();
		game.player.life = 1;

		Play.Peon(game.player.myTransform.position + new Vector3(1.6f, -0.4f, 0));
		Program.Wait(1f);

		Assert.Equal(0, game.player.life);
		Assert.True(game.player.dying);
		Assert.True(game.gameOver);
		Assert.Equal(1, GameCore.core.statistics.hitByEnemies);

		Play.Do("wait 12", "click Done", "wait 1");
		Assert.Equal("GameOver", Engine.SceneName);
		Assert.Equal(1, ProfileLoader.Load().gamesPlayed);
		Assert.Equal(1, ProfileLoader.Load().statisticsTotals.gamesPlayed);
	}

	[Fact]
	public void AKilledJamboniPaysItsRewardAndTheRunGoesBackToNormal()
	{
		GameController game = Play.StartRun();
		game.distance = 1600;
		Assert.True(BossManager.bossManager.BossCheck());
		Assert.Equal(GameMode.Boss, game.gameMode);
		JamboniController jamboni = BossManager.bossManager.currentBossObject.GetComponent<JamboniController>();
		Program.Wait(0.5f);
		float gold = GameCore.core.statistics.goldCollected;

		jamboni.Hit(jamboni.life);
		Program.Wait(4.5f);

		Assert.Equal(1, GameCore.core.statistics.jambonisKilled);
		Assert.Equal(GameMode.Normal, game.gameMode);
		Assert.Equal(Boss.None, BossManager.bossManager.currentBoss);
		Assert.True(GameCore.core.statistics.goldCollected >= gold + BossManager.bossManager.jamboniGold * game.masterGoldModifierBosses);
	}

	[Fact]
	public void ADragBackFromTheLeftZoneThrowsAMovingPuck()
	{
		GameController game = Play.StartRun();
		Program.Drag(200, 300, 60, 250, 0.1f);
		Program.Wait(0.2f);

		GameObject puck = game.puckPool.objects.Find(p => p.activeInHierarchy);
		Assert.NotNull(puck);
		Assert.True(puck.GetComponent<Rigidbody2D>().velocity.x > 3);
		Assert.Equal(1, GameCore.core.statistics.pucksThrown);
	}

	[Fact]
	public void ATapWithAFullStickMeterSwingsTheStick()
	{
		GameController game = Play.StartRun();
		game.player.swing = 1;
		Play.Do("touch 200 300");

		Assert.Equal(1, GameCore.core.statistics.stickSwung);
		Assert.True(game.player.swing < 0.1f);
	}

	[Fact]
	public void TheUpArrowOnAnUpChoiceIsAChoiceMade()
	{
		GameController game = Play.StartRun();
		for (int i = 0; i < 50 && game.gameMode != GameMode.Choice; i++)
		{
			game.gameMode = GameMode.Normal;
			game.gameModeTimer = 0;
			Program.Wait(Program.Frame);
		}
		Assert.Equal(GameMode.Choice, game.gameMode);
		game.choiceMode = 1;

		int life = game.player.life;
		Play.Do("click UpArrow");

		Assert.False(game.choiceText.activeSelf);
		Assert.False(game.downArrow.activeSelf);
		GameObject wall = System.Array.Find(System.Linq.Enumerable.ToArray(Engine.Objects), o => o.name == "Glass(Clone)" || o.name == "Tires(Clone)");
		Assert.Equal("Untagged", wall.tag);
		PassesThePlayer(wall);
		Assert.Equal(0, GameCore.core.statistics.hitByTires + GameCore.core.statistics.hitByGlass);
		Assert.Equal(life, game.player.life);
	}

	// steps the run until the thing has gone by the player or is gone
	static void PassesThePlayer(GameObject thing)
	{
		for (int i = 0; i < 100 && thing != null && thing.transform.position.x > GameScene.PlayerPosition.x - 3; i++)
		{
			Program.Wait(0.1f);
		}
	}

	[Fact]
	public void OneEnemyWalkingThroughOrOneMissedWallCostsOneHit()
	{
		GameController game = Play.StartRun();
		PlayerController player = game.player;
		player.life = 10;
		PeonController peon = Play.Peon(player.myTransform.position + new Vector3(1.6f, -0.4f, 0));
		PassesThePlayer(peon.gameObject);
		Assert.Equal(1, GameCore.core.statistics.hitByEnemies);
		Assert.Equal(9, player.life);

		PassesThePlayer(Object.Instantiate(game.tires, game.offscreen, Quaternion.identity) as GameObject);
		Assert.Equal(1, GameCore.core.statistics.hitByTires);
		Assert.Equal(8, player.life);
	}

	[Fact]
	public void ACollectedGoldItemAddsItsGold()
	{
		GameController game = Play.StartRun();
		float gold = game.gold;
		Object.Instantiate(game.items[(int)CrateItem.Cash], game.offscreen, Quaternion.identity);
		Program.Wait(3f);

		Assert.Equal(1, GameCore.core.statistics.itemsCollected);
		Assert.Equal(gold + 50, game.gold);
	}

	[Fact]
	public void PauseStopsTimeAndASecondPauseStartsItAgain()
	{
		GameController game = Play.StartRun();
		Play.Do("click Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(game.paused);
		Play.Do("click Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(game.paused);
	}

}
