/*
 * Counters for one record of play, all floats, plus a time stamp and a game time. The profile
 * keeps one record of totals and one of bests, plus two-element lists of each, and GameCore keeps
 * one more of its own. The achievement checks read a few of these fields.
 */
using System;

namespace SuperPuckJamData
{
	[Serializable]
	public class Statistics
	{
		public float gamesPlayed;
		public float goldCollected;
		public float totalScore;
		public float totalDistance;
		public float enemiesKilled;
		public float bottlesKilled;
		public float hitByEnemies;
		public float hitByBottles;
		public float itemsCollected;
		public float pucksThrown;
		public float stickSwung;
		public float cratesKilled;
		public float enemiesHit;
		/// <summary>
		/// ProcessComboAchievements reads this from statisticsBest and completes ComboKing at 25 or
		/// more.
		/// </summary>
		public float maximumCombo;
		public float damageDealt;
		public float cratesMissed;
		public float bottlesMissed;
		public float pucksDeflected;
		public float enemiesMissed;
		public float faceShots;
		public float groinShots;
		public float stickHits;
		public float hitByKegs;
		public float kegsKilled;
		public float hitByTires;
		public float hitByGlass;
		public float goldSpent;
		public float criticalPuckHits;
		public float criticalStickHits;
		/// <summary>
		/// Read from statisticsTotals; Shopper is completed at 10 or more.
		/// </summary>
		public float upgradesPurchased;
		public float preemptiveStrikes;
		public float counterAttacks;
		public float timesEnraged;
		public float damageNeglected;
		public float specialPuckStorm;
		public float specialHowitzer;
		public float specialEnforcer;
		public float specialCheck;
		public float hitByTShirts;
		public float goaliesKilled;
		public float jambonisKilled;
		public float blimpBossesKilled;
		public float lightsDestroyed;
		public float rainbowKills;
		public float enemiesDecapitated;
		public float rageGained;
		public float rageWasted;
		public float rageLost;
		public float rageSpent;
		public float chargedShots;
		public float toiletPaperExplosion;
		public float blimpsDestroyed;
		public float casesCollected;
		public float equipmentFound;
		public float superEnemiesKilled;
		public float ringLevelFound;
		public float poisonCollected;
		public float petLevelFound;
		public float petsFound;

		/// <summary>
		/// Read from statisticsTotals; GoalGetter is completed at 10 or more.
		/// </summary>
		public float goalsCompleted;
		public float goalsDismissed;
		public float weeklyGoalsCompleted;
		public float dailyRewardGold;
		public float equipmentSold;
		public float goldFromSales;
		public float equipmentUpgrades;

		/// <summary>
		/// DateTime.MinValue until set.
		/// </summary>
		public DateTime timeStamp;
		public float gameTime;
	}
}
