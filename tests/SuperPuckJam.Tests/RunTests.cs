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
}
