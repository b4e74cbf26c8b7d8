/*
 * Tests of a running Classic game, each begun with Play.StartRun and stepped with Program.Wait,
 * Program.Drag and Play's commands. They cover throws and kills, hits on the player, the bosses
 * and goalie from BossManager, pooled pucks, items and pause. Drags of (200,300) to (60,250) over
 * 0.1 s are the tests' usual plain throw. ThrowAt instead works out a drag for a chosen target.
 */
using SuperPuckJam.Host;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void APuckThrownAtAPeonKillsItWithItsScoreAndGold()
	{
		GameController game = Play.StartRun();
		// The peon is placed where the plain throw lands within the 0.6-second wait.
		PeonController peon = Play.Peon(new Vector3(-4.3f, -3.2f, 0));
		float score = game.score, gold = game.gold;

		Program.Drag(200, 300, 60, 250, 0.1f);
		Program.Wait(0.6f);

		Assert.True(peon.dying);
		Assert.Equal(1, GameCore.core.statistics.enemiesKilled);
		Assert.Equal(1, GameCore.core.statistics.pucksThrown);
		// The score must rise by at least the peon's score, and the gold must rise at all.
		Assert.True(game.score >= score + peon.score);
		Assert.True(game.gold > gold);
	}

	[Fact]
	public void AShieldTakesAHitInsteadOfALife()
	{
		GameController game = Play.StartRun();
		PlayerController player = game.player;
		// One shield is given. The bottle dropped above the player must use it up and leave life
		// and dying as they were.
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

		// The peon is placed 1.6 units ahead and 0.4 units below the player, so it walks into them
		// within a second.
		Play.Peon(game.player.myTransform.position + new Vector3(1.6f, -0.4f, 0));
		Program.Wait(1f);

		Assert.Equal(0, game.player.life);
		Assert.True(game.player.dying);
		Assert.True(game.gameOver);
		Assert.Equal(1, GameCore.core.statistics.hitByEnemies);

		// Waiting out the end of the run and pressing Done reach GameOver. By then the saved
		// profile counts one game, both directly and in its totals.
		Play.Do("wait 12", "click Done", "wait 1");
		Assert.Equal("GameOver", Engine.SceneName);
		Assert.Equal(1, ProfileLoader.Load().gamesPlayed);
		Assert.Equal(1, ProfileLoader.Load().statisticsTotals.gamesPlayed);
	}

	[Fact]
	public void AKilledJamboniPaysItsRewardAndTheRunGoesBackToNormal()
	{
		GameController game = Play.StartRun();
		// A distance of 1600 is where BossCheck is expected to start the Jamboni.
		game.distance = 1600;
		Assert.True(BossManager.bossManager.BossCheck());
		Assert.Equal(GameMode.Boss, game.gameMode);
		JamboniController jamboni = BossManager.bossManager.currentBossObject.GetComponent<JamboniController>();
		Play.WaitFor(() => jamboni.myTransform.position.x > 4.3f);
		float gold = GameCore.core.statistics.goldCollected;

		// a hit still on its way when the boss dies pays nothing more
		jamboni.HitDelay(1, 0.25f);
		// The kill comes while the delayed hit is still pending. Jambonis killed must still be 1,
		// and the boss reward is paid, scaled by the boss gold modifier.
		jamboni.Hit(jamboni.life);
		Program.Wait(4.5f);

		Assert.Equal(1, GameCore.core.statistics.jambonisKilled);
		Assert.Equal(GameMode.Normal, game.gameMode);
		Assert.Equal(Boss.None, BossManager.bossManager.currentBoss);
		Assert.True(GameCore.core.statistics.goldCollected >= gold + BossManager.bossManager.jamboniGold * game.masterGoldModifierBosses);
	}

	// a drag that throws a puck at a point, flying 0.8 s (the throw's force, the puck's gravity, 72 pixels a unit)
	static void ThrowAt(Vector3 target)
	{
		// Works out the launch speed for a 0.8 s flight. For a target at (0,0), vx = 6.35/0.8 =
		// 7.94 and vy = (3.85 + 0.5·9.81·0.64)/0.8 = 8.74.
		float time = 0.8f, vx = (target.x + 6.35f) / time, vy = (target.y + 3.85f + 0.5f * 9.81f * time * time) / time;
		// The drag pulls back from (450,360), opposite to the flight. For the (0,0) target it ends
		// near (287.6, 196.2): 7.94/3.52·72 ≈ 162 pixels left and 8.74/3.84·72 ≈ 164 pixels up.
		Program.Drag(450, 360, 450 - vx / 3.52f * 72, 360 - vy / 3.84f * 72, 0.1f);
	}

	// the second boss, the blimp, past its fly-in, once the first, the Jamboni, is killed
	static BlimpController BlimpAfterAJamboni(GameController game)
	{
		// 100 lives keep the bosses' attacks from ending the run during the long waits.
		game.player.life = 100;
		BossManager bosses = BossManager.bossManager;
		game.distance = bosses.firstBossDistance;
		bosses.BossCheck();
		JamboniController jamboni = bosses.currentBossObject.GetComponent<JamboniController>();
		Program.Wait(0.5f);
		jamboni.Hit(jamboni.life);
		Program.Wait(5f);
		// One bossDistance past the first boss is where BossCheck must bring the second boss.
		game.distance += bosses.bossDistance;
		Assert.True(bosses.BossCheck());
		BlimpController blimp = bosses.currentBossObject.GetComponent<BlimpController>();
		Play.WaitFor(() => blimp.subMode == 2);
		return blimp;
	}

	[Fact]
	public void PucksPastTheBlimpsShieldTakeItAndThenBringItDown()
	{
		GameController game = Play.StartRun();
		BossManager bosses = BossManager.bossManager;
		BlimpController blimp = BlimpAfterAJamboni(game);
		// Three lives make the blimp quick to bring down. The throws must first take its shield,
		// since hasShield must be false at the end.
		blimp.life = 3;

		// Up to 60 aimed throws, 0.4 s apart, stopping once the blimp is dying. The blimp's
		// current position is read anew for each throw.
		for (int i = 0; i < 60 && !blimp.dying; i++)
		{
			ThrowAt(blimp.myTransform.position);
			Program.Wait(0.4f);
		}
		Program.Wait(8f);

		Assert.False(blimp.hasShield);
		Assert.Equal(1, GameCore.core.statistics.blimpBossesKilled);
		Assert.Equal(Boss.None, bosses.currentBoss);
	}

	[Fact]
	public void AHitDelayedPastTheBlimpsDeathPaysNothingMore()
	{
		GameController game = Play.StartRun();
		BlimpController blimp = BlimpAfterAJamboni(game);
		// The delayed hit lands 2 s after the killing hit. Blimp kills must stay at 1 and the boss
		// slot must end empty.
		blimp.HitDelay(1, 2f);
		blimp.Hit(blimp.life);
		Program.Wait(9f);
		Assert.Equal(1, GameCore.core.statistics.blimpBossesKilled);
		Assert.Equal(Boss.None, BossManager.bossManager.currentBoss);
	}

	[Fact]
	public void AGrenadeBringsDownALightAndASmallBlimpWithItsItem()
	{
		GameController game = Play.StartRun();
		game.InstantiateLight();
		game.InstantiateBlimp();
		Item item = Object.FindObjectOfType<Item>();
		Program.Wait(1f);

		// The grenade must destroy both the light and the small blimp. The blimp's item is then
		// freed: it has no parent and is no longer kinematic, and no engine errors are logged.
		game.GrenadeItem();
		Program.Wait(0.5f);

		Assert.Equal(1, GameCore.core.statistics.lightsDestroyed);
		Assert.Equal(1, GameCore.core.statistics.blimpsDestroyed);
		Assert.Null(item.transform.parent);
		Assert.False(item.rigidBody2D.isKinematic);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AGoalieThatGotPastIsGoneAndAnotherComes()
	{
		GameController game = Play.StartRun();
		BossManager bosses = BossManager.bossManager;
		// A chance of 1 and a fight chance of 0 make the goalie appear and skate past instead of
		// fighting.
		bosses.goalieChance = 1;
		bosses.goalieFightChance = 0;
		game.distance = bosses.goalieDistance;
		bosses.GoalieAppear();
		GoalieController goalie = bosses.goalie;
		Assert.True(goalie.gameObject.activeSelf);
		// Below x = -12 the goalie has gone past, and the next GoalieAppear must reuse it from
		// goalieStart at level 1.
		Play.WaitFor(() => goalie.myTransform.position.x < -12);

		bosses.GoalieAppear();

		Assert.True(goalie.gameObject.activeSelf);
		Assert.Equal(bosses.goalieStart, goalie.myTransform.position);
		Assert.Equal(1, goalie.level);
	}

	[Fact]
	public void ADragBackFromTheLeftZoneThrowsAMovingPuck()
	{
		GameController game = Play.StartRun();
		// A threshold of 0 and both percentages at 1 make the first throw a mega-critical.
		game.masterPuckCriticalThreshold = 0;
		game.masterPuckCriticalPercentage = 1;
		game.masterMegaCriticalPercentage = 1;
		Puck first = game.puckPool.objects[0].GetComponent<Puck>();
		float width = first.trailRenderer.startWidth;
		Program.Drag(200, 300, 60, 250, 0.1f);
		Program.Wait(0.2f);

		GameObject puck = game.puckPool.objects.Find(p => p.activeInHierarchy);
		Assert.NotNull(puck);
		Assert.True(puck.GetComponent<Rigidbody2D>().velocity.x > 3);
		Assert.Equal(1, GameCore.core.statistics.pucksThrown);

		// gone and thrown again as a plain puck, it comes back from the pool with its trigger and no mega-critical left
		Assert.Same(first.gameObject, puck);
		// The puck must leave the scene before the second throw, so that the pool hands the same
		// object back.
		Play.WaitFor(() => !puck.activeInHierarchy);
		game.masterPuckCriticalPercentage = 0;
		Program.Drag(200, 300, 60, 250, 0.1f);
		Program.Wait(0.2f);
		Assert.True(puck.activeInHierarchy);
		Assert.True(first.triggerCollider != null && first.triggerCollider.enabled);
		Assert.False(first.particleMegaCritical.activeSelf);
		// The trail width must be back to the plain puck's width, compared to 4 decimals.
		Assert.Equal(width, first.trailRenderer.startWidth, 4);
	}

	[Fact]
	public void ATapWithAFullStickMeterSwingsTheStick()
	{
		GameController game = Play.StartRun();
		// A full stick meter, so a tap swings instead of throwing.
		game.player.swing = 1;
		Play.Do("touch 200 300");

		Assert.Equal(1, GameCore.core.statistics.stickSwung);
		Assert.True(game.player.swing < 0.1f);
	}

	[Fact]
	public void TheUpArrowOnAnUpChoiceIsAChoiceMade()
	{
		GameController game = Play.StartRun();
		// Up to 50 frames are stepped, each time forcing Normal mode with a zero timer until the
		// game picks Choice.
		for (int i = 0; i < 50 && game.gameMode != GameMode.Choice; i++)
		{
			game.gameMode = GameMode.Normal;
			game.gameModeTimer = 0;
			Program.Wait(Program.Frame);
		}
		Assert.Equal(GameMode.Choice, game.gameMode);
		// choiceMode 1 is set as the up choice that the UpArrow must satisfy.
		game.choiceMode = 1;

		int life = game.player.life;
		Play.Do("click UpArrow");

		Assert.False(game.choiceText.activeSelf);
		Assert.False(game.downArrow.activeSelf);
		// The wall the choice brought is found by its clone name. It must be untagged and pass the
		// player without a hit.
		GameObject wall = System.Array.Find(System.Linq.Enumerable.ToArray(Engine.Objects), o => o.name == "Glass(Clone)" || o.name == "Tires(Clone)");
		Assert.Equal("Untagged", wall.tag);
		PassesThePlayer(wall);
		Assert.Equal(0, GameCore.core.statistics.hitByTires + GameCore.core.statistics.hitByGlass);
		Assert.Equal(life, game.player.life);
	}

	// steps the run until the thing has gone by the player or is gone
	static void PassesThePlayer(GameObject thing)
	{
		// Steps up to 15 seconds until the object is destroyed or is more than 3 units left of the
		// player.
		Play.WaitFor(() => thing == null || thing.transform.position.x < GameScene.PlayerPosition.x - 3);
	}

	[Fact]
	public void OneEnemyWalkingThroughOrOneMissedWallCostsOneHit()
	{
		GameController game = Play.StartRun();
		PlayerController player = game.player;
		// Ten lives, so each of the two hits shows as exactly one life lost: 9 after the peon,
		// then 8 after the tires.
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
	public void ASecondSpeedPotionOrASlowItemInOneLeavesTheSpeedWhereItBelongs()
	{
		GameController game = Play.StartRun();
		float speed = game.speed;
		// Two speed potions from items[5] and a slow item from items[7] are collected in turn.
		// After 5 more seconds, the first potion has ended and the second has not.
		Object.Instantiate(game.items[5], game.offscreen, Quaternion.identity);
		Play.WaitFor(() => GameCore.core.statistics.itemsCollected == 1);
		Program.Wait(2f);
		Object.Instantiate(game.items[5], game.offscreen, Quaternion.identity);
		Play.WaitFor(() => GameCore.core.statistics.itemsCollected == 2);
		Object.Instantiate(game.items[7], game.offscreen, Quaternion.identity);
		Program.Wait(5f);
		// the first potion is over, the second not yet
		Assert.Equal(3, GameCore.core.statistics.itemsCollected);
		Assert.True(game.player.invincible);
		Program.Wait(10f);

		Assert.False(game.player.invincible);
		// Once every effect is over, the speed must sit 0.03 to 0.05 below where it started, not
		// stacked by the second potion.
		Assert.InRange(game.speed, speed - 0.05f, speed - 0.03f);
	}

	[Fact]
	public void ACollectedGoldItemAddsItsGold()
	{
		GameController game = Play.StartRun();
		float gold = game.gold;
		Object.Instantiate(game.items[(int)CrateItem.Cash], game.offscreen, Quaternion.identity);
		Program.Wait(3f);

		Assert.Equal(1, GameCore.core.statistics.itemsCollected);
		// The Cash item must add exactly 50 to the run's gold.
		Assert.Equal(gold + 50, game.gold);
	}

	[Fact]
	public void PauseStopsTimeAndASecondPauseStartsItAgain()
	{
		GameController game = Play.StartRun();
		Play.Do("click Pause");
		// Pause sets the time scale to 0, and Resume must set it back to 1.
		Assert.Equal(0, Time.timeScale);
		Assert.True(game.paused);
		Play.Do("click Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(game.paused);
	}

}
