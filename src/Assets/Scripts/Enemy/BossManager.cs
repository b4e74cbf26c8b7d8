/*
 * Runs the boss schedule from the run's distance. BossCheck alternates Jamboni and blimp fights,
 * starting the first at firstBossDistance and each later one bossDistance beyond where the
 * previous one began, and scales each boss's life by distance. GoalieAppear rolls for a goalie
 * only while no boss is up, with its own level count. BossKilled pays the reward, lowers
 * difficulty and, for the two big bosses, returns the game to normal mode. currentBoss is the
 * shared state that keeps a goalie and a second boss out during a fight.
 */
using UnityEngine;
using System.Collections.Generic;

// Brings on the bosses: the Jamboni and the blimp when their distance is reached, the goalie now and then, and
// pays for each one killed.
public class BossManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so a later manager replaces an earlier one.
	/// </summary>
	public static BossManager bossManager;

	public GoalieController goalie;
	public Boss currentBoss = Boss.None;
	public GameObject currentBossObject;

	public GameObject jamboniPrefab;
	public GameObject blimpPrefab;
	public Vector3 jamboniStart = new Vector3(-12f, -2.5f, 0f);
	public Vector3 blimpStart = new Vector3(12f, 1.5f, 0f);
	public Vector3 goalieStart = new Vector3(10.5f, -2f, 0f);

	public float firstBossDistance = 1500f;
	public float bossDistance = 2000f;
	public float goalieDistance = 400f;
	public float goalieChance = 0.2f;
	public float goalieFightChance = 0.5f;
	public float jamboniLife = 40f;
	public float blimpLife = 60f;
	public float goalieLife = 12f;
	public float goalieGold = 300f;
	public float bossFightTime = 600f;
	public float jamboniGold = 1000f;
	public float blimpGold = 1500f;

	private float nextBossDistance;
	/// <summary>
	/// Starting at Blimp makes the first boss a Jamboni; they alternate from there.
	/// </summary>
	private Boss lastBoss = Boss.Blimp;
	/// <summary>
	/// Fights started so far, per boss kind.
	/// </summary>
	private Dictionary<Boss, int> bossLevels = new Dictionary<Boss, int>();

	void Awake()
	{
		bossManager = this;
		nextBossDistance = firstBossDistance;
	}

	/// <summary>
	/// Returns the count before this fight, so the first Jamboni is level 0 and is announced as
	/// Level 1.
	/// </summary>
	private int NextLevel(Boss boss)
	{
		int level;
		bossLevels.TryGetValue(boss, out level);
		bossLevels[boss] = level + 1;
		return level;
	}

	// a Jamboni or blimp fight starts when the run has gone far enough; answers whether one started
	public bool BossCheck()
	{
		GameController game = GameController.game;
		if (currentBoss != Boss.None || game.distance < nextBossDistance)
		{
			return false;
		}
		// Counted from where this fight starts, so the next gap is bossDistance even if the check
		// ran late.
		nextBossDistance = game.distance + bossDistance;
		Boss boss = lastBoss == Boss.Jamboni ? Boss.Blimp : Boss.Jamboni;
		lastBoss = boss;
		int level = NextLevel(boss);
		// A Jamboni at 1500 with a multiplier of 1 gets 40 × 1.15 = 46 life; a blimp at 3500 gets
		// 60 × 1.35 = 81.
		float life = (boss == Boss.Jamboni ? jamboniLife : blimpLife) * (1f + game.distance / 10000f) * game.masterBossLifeMultiplier;

		currentBoss = boss;
		game.gameMode = GameMode.Boss;
		game.gameModeTimer = bossFightTime;
		if (boss == Boss.Jamboni)
		{
			DisplayController.display.FlashBossAnnounce("The Jamboni", "Level " + (level + 1));
			currentBossObject = Instantiate(jamboniPrefab, jamboniStart, Quaternion.identity) as GameObject;
			JamboniController jamboni = currentBossObject.GetComponent<JamboniController>();
			jamboni.level = level;
			jamboni.startingLife = Mathf.Round(life);
			jamboni.life = jamboni.startingLife;
		}
		else
		{
			DisplayController.display.FlashBossAnnounce("The Blimp", "Level " + (level + 1));
			currentBossObject = Instantiate(blimpPrefab, blimpStart, Quaternion.identity) as GameObject;
			BlimpController blimp = currentBossObject.GetComponent<BlimpController>();
			blimp.level = level;
			blimp.startingLife = Mathf.Round(life);
			blimp.life = blimp.startingLife;
		}
		return true;
	}

	// now and then, once the run is under way, the goalie skates in: a dash through the enemies, or a real fight
	public void GoalieAppear()
	{
		GameController game = GameController.game;
		// a goalie that got past the player and off the screen has gone, as a peon that walks past
		if (goalie.gameObject.activeInHierarchy && !goalie.dying && goalie.myTransform.position.x < game.player.myTransform.position.x && !goalie.rendBody.isVisible)
		{
			goalie.Deactivate();
		}
		// The roll is made on every call that gets this far, so how often a goalie comes depends
		// on how often this is called.
		if (currentBoss != Boss.None || goalie.gameObject.activeInHierarchy || game.distance < goalieDistance || Random.Range(0f, 1f) >= goalieChance)
		{
			return;
		}
		// The level stops at 4, though the count keeps rising.
		goalie.level = Mathf.Min(4, NextLevel(Boss.Goalie));
		// Level 0 gives 12 life, level 2 gives 24 and level 4 gives 36, each times the multiplier.
		goalie.startingLife = Mathf.Round(goalieLife * (1f + goalie.level * 0.5f) * game.masterBossLifeMultiplier);
		// At level 2 the goalie carries 900 gold; BossKilled itself pays nothing for a goalie.
		goalie.gold = goalieGold * (1f + goalie.level);
		goalie.myTransform.position = goalieStart;
		goalie.Enable();
		if (Random.Range(0f, 1f) < goalieFightChance)
		{
			goalie.SetRealMode();
		}
	}

	public void BossKilled(Boss boss)
	{
		GameController game = GameController.game;
		float reward;
		string title;
		switch (boss)
		{
			case Boss.Goalie:
				ProgressManager.AddGoaliesKilled(1);
				reward = 0;
				title = "Goalie Defeated!";
				break;
			case Boss.Jamboni:
				ProgressManager.AddJambonisKilled(1);
				reward = jamboniGold;
				title = "Jamboni Destroyed!";
				break;
			default:
				ProgressManager.AddBlimpBossesKilled(1);
				reward = blimpGold;
				title = "Blimp Destroyed!";
				break;
		}
		// Rounded after the multiplier. A goalie's zero stays zero, so no gold line is shown for
		// it.
		reward = Mathf.Round(reward * game.masterGoldModifierBosses);
		if (reward > 0)
		{
			game.AddGold(reward);
		}
		DisplayController.display.FlashBossReward(reward > 0 ? "+" + reward + " Gold" : "", title);
		// Difficulty 50 with a percentage of 1 drops to 45.
		game.difficulty -= game.difficulty * 0.1f * game.masterBossDifficultySubtrationPercentage;
		// The goalie never set currentBoss or the boss mode, so its death leaves both as they are.
		if (boss != Boss.Goalie)
		{
			currentBoss = Boss.None;
			currentBossObject = null;
			game.gameMode = GameMode.Normal;
			game.gameModeTimer = 10;
		}
	}
}
