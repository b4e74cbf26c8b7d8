/*
 * Hands out and tracks the player's goals: up to three regular goals per game type in the profile,
 * plus a weekly goal kept under the key -10000. Fixed goals with ids 1 to 56 are issued in id
 * order by GetNewGoal. Once those run out, AddNewGoal falls back to randomly generated rotating
 * goals with negative ids; weekly goals are always rotating. A rotating goal is built in three
 * steps: GetRotatingGoal draws a weighted category, GetRotatingGoalSub joins one or two parts
 * under a verb, and GetRotatingGoalPart scales a base target and reward by a random multiplier
 * that grows with the player's completed goal count. All state lives in GameCore.core.profile:
 * currentGoals maps slots 0–2 to goals, completedGoals records finished fixed ids with their
 * names, and activeSpecialGoals holds the weekly goal. A goal's completion event runs
 * GoalComplete, which detaches the goal and shows it; ReplaceCompletedGoals later moves finished
 * goals out and calls FillGoals to restore three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SuperPuckJamData;

/// <summary>
/// All goal logic is static and reads or writes GameCore.core.profile; the component itself keeps
/// no fields, and Start does nothing.
/// </summary>
public class GoalManager : MonoBehaviour {

	void Start () {
	
	}

	/// <summary>
	/// Groups of rotating goals; GetRotatingGoal draws one with fixed weights, and
	/// GetRotatingGoalSub maps each to the verb that starts the goal's name and description.
	/// </summary>
	private enum GoalCategory
	{
		Destroy,
		Bosses,
		Defeat,
		Accumulate,
		HitBy,
		Shots,
		Perform
	}

	/// <summary>
	/// Returns a new fixed goal for ID 1 to 56, filled with its title, description, gold reward and
	/// one or two counters, or null for any other ID. Each counter is a display name, the statistic
	/// variable it watches and a target. GetNewGoal calls this with the next id after the highest
	/// one seen, so the null result for 57 and above is what makes AddNewGoal switch to rotating
	/// goals.
	/// </summary>
	public static Goal GetGoalById(int ID)
	{
		Goal returnGoal = new Goal();
		// Every case sets a primary counter; only the combined goals 19, 26, 27, 52, 53 and 55
		// also set a secondary counter on a second statistic. Several goals reuse one statistic
		// with a rising target, such as gamesPlayed for 1, 7 and 24, or enemiesKilled for 2 and
		// 21.
		switch (ID) {
			case 1:
				returnGoal.name = "Complete First Game";
				returnGoal.description = "Complete one play through of Super Puck Jam";
				returnGoal.gold = 200;
				returnGoal.counterPrimaryName = "Games Played";
				returnGoal.counterPrimaryVariable = "gamesPlayed";
				returnGoal.counterPrimaryGoal = 1;
				returnGoal.iconNumber = 1;
				break;
			case 2:
				returnGoal.name = "Defeat 10 Enemies";
				returnGoal.description = "Defeat any 10 enemies";
				returnGoal.gold = 200;
				returnGoal.counterPrimaryName = "Enemies Defeated";
				returnGoal.counterPrimaryVariable = "enemiesKilled";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;
			case 3:
				returnGoal.name = "Destroy 10 Bottles";
				returnGoal.description = "Destroy 10 bottles with your pucks";
				returnGoal.gold = 250;
				returnGoal.counterPrimaryName = "Bottles Destroyed";
				returnGoal.counterPrimaryVariable = "bottlesKilled";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;
			case 4:
				returnGoal.name = "Destroy 3 Crates";
				returnGoal.description = "Destroy 3 crates with your pucks";
				returnGoal.gold = 200;
				returnGoal.counterPrimaryName = "Crates Destroyed";
				returnGoal.counterPrimaryVariable = "cratesKilled";
				returnGoal.counterPrimaryGoal = 3;
				returnGoal.iconNumber = 1;
				break;
			case 5:
				returnGoal.name = "Destroy 5 Kegs";
				returnGoal.description = "Destroy 5 kegs with your pucks";
				returnGoal.gold = 200;
				returnGoal.counterPrimaryName = "Kegs Destroyed";
				returnGoal.counterPrimaryVariable = "kegsKilled";
				returnGoal.counterPrimaryGoal = 5;
				returnGoal.iconNumber = 1;
				break;
			case 6:
				returnGoal.name = "Perform 10 Stick Hits";
				returnGoal.description = "Perform 10 stick hits against enemies";
				returnGoal.gold = 300;
				returnGoal.counterPrimaryName = "Stick Hits";
				returnGoal.counterPrimaryVariable = "stickHits";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;		
			case 7:
				// Same statistic as goal 1 with a target of 3, so progress counted toward goal 1
				// is the same gamesPlayed value this goal reads.
				returnGoal.name = "Complete Three Games";
				returnGoal.description = "Complete three play throughs of Super Puck Jam";
				returnGoal.gold = 250;
				returnGoal.counterPrimaryName = "Games Played";
				returnGoal.counterPrimaryVariable = "gamesPlayed";
				returnGoal.counterPrimaryGoal = 3;
				returnGoal.iconNumber = 1;
				break;	
			case 8:
				returnGoal.name = "Accumulate 500 Gold";
				returnGoal.description = "Accumulate 500 gold during game play";
				returnGoal.gold = 250;
				returnGoal.counterPrimaryName = "Gold Collected";
				returnGoal.counterPrimaryVariable = "goldCollected";
				returnGoal.counterPrimaryGoal = 500;
				returnGoal.iconNumber = 1;
				break;	
			case 9:
				returnGoal.name = "Perform 5 PuckStorm Attacks";
				returnGoal.description = "Perform 5 PuckStorm attacks during gameplay";
				returnGoal.gold = 250;
				returnGoal.counterPrimaryName = "PuckStorm Used";
				returnGoal.counterPrimaryVariable = "specialPuckStorm";
				returnGoal.counterPrimaryGoal = 5;
				returnGoal.iconNumber = 1;
				break;	
			case 10:
				returnGoal.name = "Travel 1000 Meters";
				returnGoal.description = "Travel 1000 meters during game play";
				returnGoal.gold = 275;
				returnGoal.counterPrimaryName = "Meters Traveled";
				returnGoal.counterPrimaryVariable = "totalDistance";
				returnGoal.counterPrimaryGoal = 1000;
				returnGoal.iconNumber = 1;
				break;	
			case 11:
				returnGoal.name = "25 Groin Shots";
				returnGoal.description = "Perform 25 groin shots";
				returnGoal.gold = 350;
				returnGoal.counterPrimaryName = "Groin Shots";
				returnGoal.counterPrimaryVariable = "groinShots";
				returnGoal.counterPrimaryGoal = 25;
				returnGoal.iconNumber = 1;
				break;
			case 12:
				returnGoal.name = "20 Pucks Deflected";
				returnGoal.description = "Have 20 pucks deflect off of enemy helmets";
				returnGoal.gold = 275;
				returnGoal.counterPrimaryName = "Pucks Deflected";
				returnGoal.counterPrimaryVariable = "pucksDeflected";
				returnGoal.counterPrimaryGoal = 20;
				returnGoal.iconNumber = 1;
				break;
			case 13:
				returnGoal.name = "Get Hit By 6 Bottles";
				returnGoal.description = "Allow 6 bottles to hit you";
				returnGoal.gold = 400;
				returnGoal.counterPrimaryName = "Hit By Bottles";
				returnGoal.counterPrimaryVariable = "hitByBottles";
				returnGoal.counterPrimaryGoal = 6;
				returnGoal.iconNumber = 1;
				break;
			case 14:
				returnGoal.name = "Shoot 250 Pucks";
				returnGoal.description = "Shoot 250 pucks during game play";
				returnGoal.gold = 400;
				returnGoal.counterPrimaryName = "Pucks Shot";
				returnGoal.counterPrimaryVariable = "pucksThrown";
				returnGoal.counterPrimaryGoal = 250;
				returnGoal.iconNumber = 1;
				break;
			case 15:
				returnGoal.name = "Collect 10 Items";
				returnGoal.description = "Collect 10 items during game play";
				returnGoal.gold = 400;
				returnGoal.counterPrimaryName = "Items Collected";
				returnGoal.counterPrimaryVariable = "itemsCollected";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;
			case 16:
				returnGoal.name = "Land 100 Hits";
				returnGoal.description = "Hit enemies 100 times";
				returnGoal.gold = 400;
				returnGoal.counterPrimaryName = "Enemies Hit";
				returnGoal.counterPrimaryVariable = "enemiesHit";
				returnGoal.counterPrimaryGoal = 100;
				returnGoal.iconNumber = 1;
				break;
			case 17:
				returnGoal.name = "50 Face Shots";
				returnGoal.description = "Perform 50 face shots";
				returnGoal.gold = 600;
				returnGoal.counterPrimaryName = "Face Shots";
				returnGoal.counterPrimaryVariable = "faceShots";
				returnGoal.counterPrimaryGoal = 50;
				returnGoal.iconNumber = 1;
				break;
			case 18:
				// The target is a point total, not a count of events; 100000 is the full score
				// value compared against totalScore.
				returnGoal.name = "Get 100,000 Points";
				returnGoal.description = "Get 100,000 points during game play";
				returnGoal.gold = 500;
				returnGoal.counterPrimaryName = "Total Points";
				returnGoal.counterPrimaryVariable = "totalScore";
				returnGoal.counterPrimaryGoal = 100000;
				returnGoal.iconNumber = 1;
				break;
			case 19:
				// A two-condition goal: hitByKegs is the primary counter with target 5, and
				// hitByBottles, the statistic goal 13 also uses, is the secondary with target 10.
				returnGoal.name = "Get Hit by 5 Kegs & 10 Bottles";
				returnGoal.description = "Get hit by 5 kegs and 10 bottles during game play";
				returnGoal.gold = 750;
				returnGoal.counterPrimaryName = "Hit By Kegs";
				returnGoal.counterPrimaryVariable = "hitByKegs";
				returnGoal.counterPrimaryGoal = 5;
				returnGoal.counterSecondaryName = "Hit By Bottles";
				returnGoal.counterSecondaryVariable = "hitByBottles";
				returnGoal.counterSecondaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;
			case 20:
				returnGoal.name = "Achieve a 25x Combo";
				returnGoal.description = "Achieve a combo of 25 during gameplay";
				returnGoal.gold = 500;
				returnGoal.counterPrimaryName = "Maximum Combo";
				returnGoal.counterPrimaryVariable = "maximumCombo";
				returnGoal.counterPrimaryGoal = 25;
				returnGoal.iconNumber = 1;
				break;
			case 21:
				returnGoal.name = "Defeat 150 Enemies";
				returnGoal.description = "Defeat any 150 enemies";
				returnGoal.gold = 500;
				returnGoal.counterPrimaryName = "Enemies Defeated";
				returnGoal.counterPrimaryVariable = "enemiesKilled";
				returnGoal.counterPrimaryGoal = 150;
				returnGoal.iconNumber = 1;
				break;
			case 22:
				returnGoal.name = "Travel 2500 Meters";
				returnGoal.description = "Travel 2500 meters during game play";
				returnGoal.gold = 650;
				returnGoal.counterPrimaryName = "Meters Traveled";
				returnGoal.counterPrimaryVariable = "totalDistance";
				returnGoal.counterPrimaryGoal = 2500;
				returnGoal.iconNumber = 1;
				break;
			case 23:
				returnGoal.name = "Perform 5 Critical Puck Shots";
				returnGoal.description = "Hit enemies with 5 critical puck shots";
				returnGoal.gold = 600;
				returnGoal.counterPrimaryName = "Critical Puck Hits";
				returnGoal.counterPrimaryVariable = "criticalPuckHits";
				returnGoal.counterPrimaryGoal = 5;
				returnGoal.iconNumber = 1;
				returnGoal.id = ID;
				break;			
			case 24:
				returnGoal.name = "Complete Ten Games";
				returnGoal.description = "Complete ten play throughs of Super Puck Jam";
				returnGoal.gold = 650;
				returnGoal.counterPrimaryName = "Games Played";
				returnGoal.counterPrimaryVariable = "gamesPlayed";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;
			case 25:
				returnGoal.name = "Get Hit 50 Times By Enemies";
				returnGoal.description = "Get hit 50 times by enemies during game play";
				returnGoal.gold = 800;
				returnGoal.counterPrimaryName = "Hit By Enemies";
				returnGoal.counterPrimaryVariable = "hitByEnemies";
				returnGoal.counterPrimaryGoal = 50;
				returnGoal.iconNumber = 1;
				break;	
			case 26:
				returnGoal.name = "Destroy 20 Crates & 20 Kegs";
				returnGoal.description = "Destroy 20 crates and 20 kegs with your pucks";
				returnGoal.gold = 600;
				returnGoal.counterPrimaryName = "Crates Destroyed";
				returnGoal.counterPrimaryVariable = "cratesKilled";
				returnGoal.counterPrimaryGoal = 20;
				returnGoal.counterSecondaryName = "Kegs Destroyed";
				returnGoal.counterSecondaryVariable = "kegsKilled";
				returnGoal.counterSecondaryGoal = 20;
				returnGoal.iconNumber = 1;
				break;
			case 27:
				returnGoal.name = "Accumulate 2500 Gold & 25 Items";
				returnGoal.description = "Accumulate 2500 gold & 25 items during game play";
				returnGoal.gold = 750;
				returnGoal.counterPrimaryName = "Gold Collected";
				returnGoal.counterPrimaryVariable = "goldCollected";
				returnGoal.counterPrimaryGoal = 2500;
				returnGoal.counterSecondaryName = "Items Collected";
				returnGoal.counterSecondaryVariable = "itemsCollected";
				returnGoal.counterSecondaryGoal = 25;
				returnGoal.iconNumber = 1;
				break;	
			case 28:
				returnGoal.name = "Gain 100 Rage";
				returnGoal.description = "Gain 100 rage during gameplay";
				returnGoal.gold = 1000;
				returnGoal.counterPrimaryName = "Rage Gained";
				returnGoal.counterPrimaryVariable = "rageGained";
				returnGoal.counterPrimaryGoal = 100;
				returnGoal.iconNumber = 1;
				break;
			case 29:
				returnGoal.name = "Destroy 100 Bottles";
				returnGoal.description = "Destroy 100 bottles with your pucks";
				returnGoal.gold = 1250;
				returnGoal.counterPrimaryName = "Bottles Destroyed";
				returnGoal.counterPrimaryVariable = "bottlesKilled";
				returnGoal.counterPrimaryGoal = 100;
				returnGoal.iconNumber = 1;
				break;
			case 30:
				returnGoal.name = "Perform 50 Stick Hits";
				returnGoal.description = "Perform 50 stick hits against enemies";
				returnGoal.gold = 1250;
				returnGoal.counterPrimaryName = "Stick Hits";
				returnGoal.counterPrimaryVariable = "stickHits";
				returnGoal.counterPrimaryGoal = 50;
				returnGoal.iconNumber = 1;
				break;		
			case 31:
				returnGoal.name = "Use 'The Howitzer' 12 Times";
				returnGoal.description = "Use 'The Howitzer' attack 12 times";
				returnGoal.gold = 1250;
				returnGoal.counterPrimaryName = "Howitzers Used";
				returnGoal.counterPrimaryVariable = "specialHowitzer";
				returnGoal.counterPrimaryGoal = 12;
				returnGoal.iconNumber = 1;
				break;	
			case 32:
				returnGoal.name = "Spend 100 Rage";
				returnGoal.description = "Spend 100 rage during gameplay";
				returnGoal.gold = 1500;
				returnGoal.counterPrimaryName = "Rage Spent";
				returnGoal.counterPrimaryVariable = "rageSpent";
				returnGoal.counterPrimaryGoal = 100;
				returnGoal.iconNumber = 1;
				break;	
			case 33:
				returnGoal.name = "Defeat 10 Goalies";
				returnGoal.description = "Defeat 10 Goalies";
				returnGoal.gold = 1750;
				returnGoal.counterPrimaryName = "Goalies Defeated";
				returnGoal.counterPrimaryVariable = "goaliesKilled";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;
			case 34:
				returnGoal.name = "Get Hit By 10 T-Shirts";
				returnGoal.description = "Get hit by 10 T-Shirts";
				returnGoal.gold = 1000;
				returnGoal.counterPrimaryName = "Hit By T-Shirts";
				returnGoal.counterPrimaryVariable = "hitByTShirts";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;
			case 35:
				returnGoal.name = "Destroy 50 Lights";
				returnGoal.description = "Destroy 50 lights during gameplay";
				returnGoal.gold = 2000;
				returnGoal.counterPrimaryName = "Lights Destroyed";
				returnGoal.counterPrimaryVariable = "lightsDestroyed";
				returnGoal.counterPrimaryGoal = 50;
				returnGoal.iconNumber = 1;
				break;
			case 36:
				returnGoal.name = "Destroy 3 Jambonis";
				returnGoal.description = "Destroy 3 Jambonis";
				returnGoal.gold = 2500;
				returnGoal.counterPrimaryName = "Jambonis Destroyed";
				returnGoal.counterPrimaryVariable = "jambonisKilled";
				returnGoal.counterPrimaryGoal = 3;
				returnGoal.iconNumber = 1;
				break;
			case 37:
				returnGoal.name = "Use Enforcer Stance 15 Times";
				returnGoal.description = "Use Enforcer Stance 15 times";
				returnGoal.gold = 1500;
				returnGoal.counterPrimaryName = "Enforcer Stance Used";
				returnGoal.counterPrimaryVariable = "specialEnforcer";
				returnGoal.counterPrimaryGoal = 15;
				returnGoal.iconNumber = 1;
				break;
			case 38:
				returnGoal.name = "Attack With 50 Charged Shots";
				returnGoal.description = "Attack with 50 charged shots";
				returnGoal.gold = 1500;
				returnGoal.counterPrimaryName = "Charged Shots";
				returnGoal.counterPrimaryVariable = "chargedShots";
				returnGoal.counterPrimaryGoal = 50;
				returnGoal.iconNumber = 1;
				break;
			case 39:
				returnGoal.name = "Perform 100 Counterattacks";
				returnGoal.description = "Perform 100 counterattacks against enemies";
				returnGoal.gold = 1750;
				returnGoal.counterPrimaryName = "Counterattacks";
				returnGoal.counterPrimaryVariable = "counterAttacks";
				returnGoal.counterPrimaryGoal = 100;
				returnGoal.iconNumber = 1;
				break;	
			case 40:
				returnGoal.name = "Achieve a 30x Combo";
				returnGoal.description = "Achieve a combo of 30 during gameplay";
				returnGoal.gold = 1000;
				returnGoal.counterPrimaryName = "Maximum Combo";
				returnGoal.counterPrimaryVariable = "maximumCombo";
				returnGoal.counterPrimaryGoal = 30;
				returnGoal.iconNumber = 1;
				break;
			case 41:
				returnGoal.name = "Use Go Check Yo'Self 20 Times";
				returnGoal.description = "Use Go Check Yo'Self 20 Times";
				returnGoal.gold = 1750;
				returnGoal.counterPrimaryName = "Go Check Yo'Self Used";
				returnGoal.counterPrimaryVariable = "specialCheck";
				returnGoal.counterPrimaryGoal = 20;
				returnGoal.iconNumber = 1;
				break;
			case 42:
				returnGoal.name = "Perform 100 Preemptive Strikes";
				returnGoal.description = "Perform 100 Preemptive Strikes against enemies";
				returnGoal.gold = 2250;
				returnGoal.counterPrimaryName = "Preemptive Strikes";
				returnGoal.counterPrimaryVariable = "preemptiveStrikes";
				returnGoal.counterPrimaryGoal = 100;
				returnGoal.iconNumber = 1;
				break;	
			case 43:
				returnGoal.name = "Collect 10 Cases";
				returnGoal.description = "Collect 10 cases from enemies in game";
				returnGoal.gold = 1000;
				returnGoal.counterPrimaryName = "Cases Collected";
				returnGoal.counterPrimaryVariable = "casesCollected";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;	
			case 44:
				returnGoal.name = "Find 3 Rings";
				returnGoal.description = "Find 3 rings from cases collected in game";
				returnGoal.gold = 1000;
				returnGoal.counterPrimaryName = "Rings Found";
				returnGoal.counterPrimaryVariable = "equipmentFound";
				returnGoal.counterPrimaryGoal = 3;
				returnGoal.iconNumber = 1;
				break;	
			case 45:
				returnGoal.name = "Destroy 25 Blimps";
				returnGoal.description = "Destroy 25 blimps in game";
				returnGoal.gold = 1500;
				returnGoal.counterPrimaryName = "Blimps Destroyed";
				returnGoal.counterPrimaryVariable = "blimpsDestroyed";
				returnGoal.counterPrimaryGoal = 25;
				returnGoal.iconNumber = 1;
				break;	
			case 46:
				returnGoal.name = "Defeat 10 Mutant Enemies";
				returnGoal.description = "Defeat 10 mutant enemies in game";
				returnGoal.gold = 1500;
				returnGoal.counterPrimaryName = "Mutant Enemies Defeated";
				returnGoal.counterPrimaryVariable = "superEnemiesKilled";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;
			case 47:
				// The target here is a level rather than a count: the counter ringLevelFound is
				// compared with 5, matching the description's "level 5 or higher".
				returnGoal.name = "Find a Level 5+ Ring";
				returnGoal.description = "Find a ring of level 5 or higher";
				returnGoal.gold = 2000;
				returnGoal.counterPrimaryName = "Ring Level Found";
				returnGoal.counterPrimaryVariable = "ringLevelFound";
				returnGoal.counterPrimaryGoal = 5;
				returnGoal.iconNumber = 1;
				break;
			case 48:
				returnGoal.name = "Get 2,500,000 Points";
				returnGoal.description = "Get 2,500,000 points during game play";
				returnGoal.gold = 3000;
				returnGoal.counterPrimaryName = "Total Points";
				returnGoal.counterPrimaryVariable = "totalScore";
				returnGoal.counterPrimaryGoal = 2500000;
				returnGoal.iconNumber = 1;
				break;		
			case 49:
				returnGoal.name = "Shoot 5000 Pucks";
				returnGoal.description = "Shoot 5000 pucks during game play";
				returnGoal.gold = 2000;
				returnGoal.counterPrimaryName = "Pucks Shot";
				returnGoal.counterPrimaryVariable = "pucksThrown";
				returnGoal.counterPrimaryGoal = 5000;
				returnGoal.iconNumber = 1;
				break;
			case 50:
				returnGoal.name = "Collect 20 Poison Bottles";
				returnGoal.description = "Collect 20 poison bottles during game play";
				returnGoal.gold = 2000;
				returnGoal.counterPrimaryName = "Poison Collected";
				returnGoal.counterPrimaryVariable = "poisonCollected";
				returnGoal.counterPrimaryGoal = 20;
				returnGoal.iconNumber = 1;
				break;
			case 51:
				returnGoal.name = "250 Pucks Deflected";
				returnGoal.description = "Have 250 pucks deflect off of enemy helmets";
				returnGoal.gold = 1500;
				returnGoal.counterPrimaryName = "Pucks Deflected";
				returnGoal.counterPrimaryVariable = "pucksDeflected";
				returnGoal.counterPrimaryGoal = 250;
				returnGoal.iconNumber = 1;
				break;	
			case 52:
				returnGoal.name = "Get Hit by 25 Kegs & 150 Enemies";
				returnGoal.description = "Get hit by 25 kegs and 150 enemies during game play";
				returnGoal.gold = 3000;
				returnGoal.counterPrimaryName = "Hit By Kegs";
				returnGoal.counterPrimaryVariable = "hitByKegs";
				returnGoal.counterPrimaryGoal = 25;
				returnGoal.counterSecondaryName = "Hit By Enemies";
				returnGoal.counterSecondaryVariable = "hitByEnemies";
				returnGoal.counterSecondaryGoal = 150;
				returnGoal.iconNumber = 1;
				break;	
			case 53:
				returnGoal.name = "Perform 250 Groin and Face Shots";
				returnGoal.description = "Perform 250 groin shots and 250 face shots";
				returnGoal.gold = 2500;
				returnGoal.counterPrimaryName = "Groin Shots";
				returnGoal.counterPrimaryVariable = "groinShots";
				returnGoal.counterPrimaryGoal = 250;
				returnGoal.counterSecondaryName = "Face Shots";
				returnGoal.counterSecondaryVariable = "faceShots";
				returnGoal.counterSecondaryGoal = 250;
				returnGoal.iconNumber = 1;
				break;
			case 54:
				returnGoal.name = "Find a Level 10+ Ring";
				returnGoal.description = "Find a ring of level 10 or higher";
				returnGoal.gold = 3000;
				returnGoal.counterPrimaryName = "Ring Level Found";
				returnGoal.counterPrimaryVariable = "ringLevelFound";
				returnGoal.counterPrimaryGoal = 10;
				returnGoal.iconNumber = 1;
				break;	
			case 55:
				returnGoal.name = "Defeat 15 Goalies & 5 Jambonis";
				returnGoal.description = "Defeat 15 goalies and 5 Jambonis";
				returnGoal.gold = 3500;
				returnGoal.counterPrimaryName = "Goalies Defeated";
				returnGoal.counterPrimaryVariable = "goaliesKilled";
				returnGoal.counterPrimaryGoal = 15;
				returnGoal.counterSecondaryName = "Jambonis Destroyed";
				returnGoal.counterSecondaryVariable = "jambonisKilled";
				returnGoal.counterSecondaryGoal = 5;
				returnGoal.iconNumber = 1;
				break;	
			case 56:
				returnGoal.name = "Gain 500 Rage";
				returnGoal.description = "Gain 500 rage during gameplay";
				returnGoal.gold = 3000;
				returnGoal.counterPrimaryName = "Rage Gained";
				returnGoal.counterPrimaryVariable = "rageGained";
				returnGoal.counterPrimaryGoal = 500;
				returnGoal.iconNumber = 1;
				break;
			// Any id outside 1 to 56, including 0 and negatives, yields null instead of a goal.
			default:
				returnGoal = null;
				break;
		}
        // The id is written here for every goal found, so the cases need not set it themselves;
        // the null check keeps the default case from being dereferenced.
        if (returnGoal != null)
        {
            returnGoal.id = ID;
        }
		return returnGoal;
	}

	/// <summary>
	/// Builds one randomly chosen sub-goal of the given category, with its target and gold scaled
	/// by a random multiplier. The returned name and description hold only the amount and noun,
	/// such as "120 Bottles", with no verb; GetRotatingGoalSub adds the wording, the id and an
	/// optional second part.
	/// </summary>
	private static Goal GetRotatingGoalPart(GoalCategory Category,bool WeeklyMode)
	{
		Goal returnGoal = new Goal();
		// Random.Range with int arguments excludes the maximum, so mult starts as a whole number
		// from 1 to 4, stored as a float.
		float mult = UnityEngine.Random.Range(1,5);
		int specNum;

		float goalsCompleted;
		// Division binds tighter than subtraction, so this is all completed goals minus one third
		// of those completed in Casual; for 30 in total with 12 in Casual it is 30 - 4 = 26.
		goalsCompleted = GameCore.core.profile.statisticsTotals.goalsCompleted - GameCore.core.profile.statsTotals[(int)GameType.Casual].goalsCompleted / 3f;

		// Weekly goals scale up for experienced players: above 25 the multiplier gains 1, and
		// above 50 it gains 3 in total. This gives mult ranges of 1–4, 2–5 and 4–7.
		if (WeeklyMode)
		{
			if (goalsCompleted > 25)
			{
				++mult;
			}
			if (goalsCompleted > 50)
			{
				mult = mult + 2;
			}
		}

		// Each case sets counterPrimaryGoal to its unscaled base and puts base × mult into the
		// text; the shared code after the switch then multiplies the target, so the shown number
		// and the real target agree.
		switch (Category)
		{
			case GoalCategory.Destroy:
				// specNum is 1 to 5, one per case below, each equally likely.
				specNum = UnityEngine.Random.Range(0,5) + 1;
				switch (specNum)
				{
					case 1:
						// mult is a float, so the amount is printed by float.ToString; whole
						// values such as 120 print without decimals.
						returnGoal.name = (40 * mult).ToString() + " Bottles";
						returnGoal.description = (40 * mult).ToString() + " bottles";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Bottles Destroyed";
						returnGoal.counterPrimaryVariable = "bottlesKilled";
						returnGoal.counterPrimaryGoal = 40;
						break;
					case 2:
						returnGoal.name = (20 * mult).ToString() + " Crates";
						returnGoal.description = (20 * mult).ToString() + " crates";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Crates Destroyed";
						returnGoal.counterPrimaryVariable = "cratesKilled";
						returnGoal.counterPrimaryGoal = 20;
					break;
					case 3:
						returnGoal.name = (35 * mult).ToString() + " Kegs";
						returnGoal.description = (35 * mult).ToString() + " kegs";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Kegs Destroyed";
						returnGoal.counterPrimaryVariable = "kegsKilled";
						returnGoal.counterPrimaryGoal = 35;
					break;
					case 4:
						returnGoal.name = (15 * mult).ToString() + " Lights";
						returnGoal.description = (15 * mult).ToString() + " lights";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Lights Destroyed";
						returnGoal.counterPrimaryVariable = "lightsDestroyed";
						returnGoal.counterPrimaryGoal = 15;
					break;
					case 5:
						returnGoal.name = (10 * mult).ToString() + " Blimps";
						returnGoal.description = (10 * mult).ToString() + " blimps";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Blimps Destroyed";
						returnGoal.counterPrimaryVariable = "blimpsDestroyed";
						returnGoal.counterPrimaryGoal = 10;
					break;
				}
				break;
			case GoalCategory.Defeat:
				// Only two options here and in Bosses, so a double goal in either category always
				// pairs both of them, since the second part must watch a different statistic.
				specNum = UnityEngine.Random.Range(0,2) + 1;
				switch (specNum)
				{
					case 1:
						returnGoal.name = (100*mult).ToString() + " Enemies";
						returnGoal.description = (100*mult).ToString() + " enemies";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Enemies Defeated";
						returnGoal.counterPrimaryVariable = "enemiesKilled";
						returnGoal.counterPrimaryGoal = 100;
						break;
					case 2:
						returnGoal.name = (5*mult).ToString() + " Mutant Enemies";
						returnGoal.description = (5*mult).ToString() + " mutant enemies";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Mutant Enemies Defeated";
						returnGoal.counterPrimaryVariable = "superEnemiesKilled";
						returnGoal.counterPrimaryGoal = 5;
						break;
				}
				break;
			case GoalCategory.Bosses:
				// 1 or 2: Goalies or Jambonis, each with an even chance.
				specNum = UnityEngine.Random.Range(0,2) + 1;
				switch (specNum)
				{
					case 1:
						returnGoal.name = (3 * mult).ToString() + " Goalies";
						returnGoal.description = (3 * mult).ToString() + " Goalies";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Goalies Defeated";
						returnGoal.counterPrimaryVariable = "goaliesKilled";
						returnGoal.counterPrimaryGoal = 3;
					break;
					case 2:
						returnGoal.name = (1 * mult).ToString() + " Jambonis";
						returnGoal.description = (1 * mult).ToString() + " Jambonis";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Jambonis Destroyed";
						returnGoal.counterPrimaryVariable = "jambonisKilled";
						returnGoal.counterPrimaryGoal = 1;
					break;
				}
				break;
			case GoalCategory.HitBy:
				// specNum is 1 to 4, covering bottles, kegs, enemies and T-shirts.
				specNum = UnityEngine.Random.Range(0,4) + 1;
				switch (specNum)
				{
					case 1:
						returnGoal.name = (8 * mult).ToString() + " Bottles";
						returnGoal.description = (8 * mult).ToString() + " bottles";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Hit By Bottles";
						returnGoal.counterPrimaryVariable = "hitByBottles";
						returnGoal.counterPrimaryGoal = 8;
						break;
					case 2:
						returnGoal.name = (6*mult).ToString() + " Kegs";
						returnGoal.description = (6*mult).ToString() + " kegs";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Hit By Kegs";
						returnGoal.counterPrimaryVariable = "hitByKegs";
						returnGoal.counterPrimaryGoal = 6;
						break;
					case 3:
						returnGoal.name = (35 * mult).ToString() + " Enemies";
						returnGoal.description = (35 * mult).ToString() + " enemies";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Hit By Enemies";
						returnGoal.counterPrimaryVariable = "hitByEnemies";
						returnGoal.counterPrimaryGoal = 35;
						break;
					case 4:
						returnGoal.name = (5 * mult).ToString() + " T-Shirts";
						returnGoal.description = (5 * mult).ToString() + " T-Shirts";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Hit By T-Shirts";
						returnGoal.counterPrimaryVariable = "hitByTShirts";
						returnGoal.counterPrimaryGoal = 5;
					break;
				}
				break;
			case GoalCategory.Shots:
				//Random Number:
				specNum = UnityEngine.Random.Range(0,4) + 1;
				// specNum is 1 to 4 here: groin shots, face shots, deflections or hits.
				switch (specNum)
				{
					case 1:
						returnGoal.name = (100 * mult).ToString() + " Groin Shots";
						returnGoal.description = (100 * mult).ToString() + " groin shots";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Groin Shots";
						returnGoal.counterPrimaryVariable = "groinShots";
						returnGoal.counterPrimaryGoal = 100;
						break;
					case 2:
						returnGoal.name = (100*mult).ToString() + " Face Shots";
						returnGoal.description = (100*mult).ToString() + " face shots";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Face Shots";
						returnGoal.counterPrimaryVariable = "faceShots";
						returnGoal.counterPrimaryGoal = 100;
						break;
					case 3:
						returnGoal.name = (50 * mult).ToString() + " Deflected Shots";
						returnGoal.description = (50 * mult).ToString() + " deflected shots";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Pucks Deflected";
						returnGoal.counterPrimaryVariable = "pucksDeflected";
						returnGoal.counterPrimaryGoal = 50;
						break;
					case 4:
						returnGoal.name = (150 * mult).ToString() + " Hits";
						returnGoal.description = (150 * mult).ToString() + " hits";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Enemies Hit";
						returnGoal.counterPrimaryVariable = "enemiesHit";
						returnGoal.counterPrimaryGoal = 150;
					break;
				}
				break;
			case GoalCategory.Perform:
				//Random Number:
				specNum = UnityEngine.Random.Range(0,10) + 1;
				// Ten Perform options, chosen by specNum from 1 to 10 with equal odds.
				switch (specNum)
				{
					case 1:
						returnGoal.name = (25 * mult).ToString() + " Stick Hits";
						returnGoal.description = (25 * mult).ToString() + " stick hits";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Stick Hits";
						returnGoal.counterPrimaryVariable = "stickHits";
						returnGoal.counterPrimaryGoal = 25;
						break;
					case 2:
						returnGoal.name = (12*mult).ToString() + " PuckStorm Attacks";
						returnGoal.description = (12*mult).ToString() + " PuckStorm attacks";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "PuckStorm Used";
						returnGoal.counterPrimaryVariable = "specialPuckStorm";
						returnGoal.counterPrimaryGoal = 12;
						break;
					case 3:
						returnGoal.name = (8 * mult).ToString() + " 'The Howitzer'";
						returnGoal.description = (8 * mult).ToString() + " 'The Howitzer'";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Howitzers Used";
						returnGoal.counterPrimaryVariable = "specialHowitzer";
						returnGoal.counterPrimaryGoal = 8;
						break;
					case 4:
						returnGoal.name = (7 * mult).ToString() + " Enforcer Stance";
						returnGoal.description = (7 * mult).ToString() + " Enforcer Stance";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Enforcer Stance Used";
						returnGoal.counterPrimaryVariable = "specialEnforcer";
						returnGoal.counterPrimaryGoal = 7;
						break;
					case 5:
						returnGoal.name = (8 * mult).ToString() + " Go Check Yo'Self";
						returnGoal.description = (8 * mult).ToString() + " Go Check Yo'Self";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Go Check Yo'Self Used";
						returnGoal.counterPrimaryVariable = "specialCheck";
						returnGoal.counterPrimaryGoal = 8;
						break;
					case 6:
						returnGoal.name = (1000 * mult).ToString() + " Puck Shots";
						returnGoal.description = (1000 * mult).ToString() + " puck shots";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Pucks Shot";
						returnGoal.counterPrimaryVariable = "pucksThrown";
						returnGoal.counterPrimaryGoal = 1000;
						break;
					case 7:
						returnGoal.name = (50 * mult).ToString() + " Critical Shots";
						returnGoal.description = (50 * mult).ToString() + " critical shots";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Critical Puck Hits";
						returnGoal.counterPrimaryVariable = "criticalPuckHits";
						returnGoal.counterPrimaryGoal = 50;
						break;
					case 8:
						returnGoal.name = (25 * mult).ToString() + " Charged Shots";
						returnGoal.description = (25 * mult).ToString() + " charged shots";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Charged Shots";
						returnGoal.counterPrimaryVariable = "chargedShots";
						returnGoal.counterPrimaryGoal = 25;
						break;
					case 9:
						// For mult 2 the text is "a 20x Combo", so the final name reads "Perform a
						// 20x Combo"; the target becomes the combo size 10 × mult after the
						// switch.
						returnGoal.name = "a " + (10*mult).ToString() + "x Combo";
						returnGoal.description = " a " + (10*mult).ToString() + "x Combo";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Maximum Combo";
						returnGoal.counterPrimaryVariable = "maximumCombo";
						returnGoal.counterPrimaryGoal = 10;
						break;
					case 10:
						returnGoal.name = (40 * mult).ToString() + " Rage In Attacks";
						returnGoal.description = (40 * mult).ToString() + " rage in attacks";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Rage Spent";
						returnGoal.counterPrimaryVariable = "rageSpent";
						returnGoal.counterPrimaryGoal = 40;
						break;
				}
				break;
			case GoalCategory.Accumulate:
				// specNum is 1 to 11; cases 8, 10 and 11 pay a base of 600 instead of 500.
				specNum = UnityEngine.Random.Range(0,11) + 1;
				switch (specNum)
				{
					case 1:
						returnGoal.name = (4000 * mult).ToString() + " Gold";
						returnGoal.description = (4000 * mult).ToString() + " gold";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Gold Collected";
						returnGoal.counterPrimaryVariable = "goldCollected";
						returnGoal.counterPrimaryGoal = 4000;
						break;
					case 2:
						returnGoal.name = (25 * mult).ToString() + " Items";
						returnGoal.description = (25 * mult).ToString() + " items";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Items Collected";
						returnGoal.counterPrimaryVariable = "itemsCollected";
						returnGoal.counterPrimaryGoal = 25;
					break;
					case 3:
						returnGoal.name = (500000 * mult).ToString() + " Points";
						returnGoal.description = (500000 * mult).ToString() + " points";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Total Points";
						returnGoal.counterPrimaryVariable = "totalScore";
						returnGoal.counterPrimaryGoal = 500000;
					break;
					case 4:
						returnGoal.name = (3500 * mult).ToString() + " Meters";
						returnGoal.description = (3500 * mult).ToString() + " meters of travel";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Meters Traveled";
						returnGoal.counterPrimaryVariable = "totalDistance";
						returnGoal.counterPrimaryGoal = 3500;
					break;
					case 5:
						returnGoal.name = (75 * mult).ToString() + " Rage";
						returnGoal.description = (75 * mult).ToString() + " rage";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Rage Gained";
						returnGoal.counterPrimaryVariable = "rageGained";
						returnGoal.counterPrimaryGoal = 75;
					break;
					case 6:
						returnGoal.name = (5 * mult).ToString() + " Cases";
						returnGoal.description = (5 * mult).ToString() + " cases";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Cases Collected";
						returnGoal.counterPrimaryVariable = "casesCollected";
						returnGoal.counterPrimaryGoal = 5;
					break;
					case 7:
						returnGoal.name = (2 * mult).ToString() + " Rings";
						returnGoal.description = (2 * mult).ToString() + " rings";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Rings Found";
						returnGoal.counterPrimaryVariable = "equipmentFound";
						returnGoal.counterPrimaryGoal = 2;
					break;
					case 8:
						// The target is a minimum level: with mult 2 the text asks for a level 6+
						// ring, and counterPrimaryGoal becomes 3 × 2 = 6.
						returnGoal.name = " a Level " + (3 * mult).ToString() + "+ Ring";
						returnGoal.description = " a Level " + (3 * mult).ToString() + "+ ring";
						returnGoal.gold = 600;
						returnGoal.counterPrimaryName = "Ring Level Found";
						returnGoal.counterPrimaryVariable = "ringLevelFound";
						returnGoal.counterPrimaryGoal = 3;
					break;
					case 9:
						returnGoal.name = (8 * mult).ToString() + " Poison Bottles";
						returnGoal.description = (8 * mult).ToString() + " poison bottles";
						returnGoal.gold = 500;
						returnGoal.counterPrimaryName = "Poison Collected";
						returnGoal.counterPrimaryVariable = "poisonCollected";
						returnGoal.counterPrimaryGoal = 8;
					break;
					case 10:
						returnGoal.name = " a Level " + (2 * mult).ToString() + "+ Pet";
						returnGoal.description = " a Level " + (2 * mult).ToString() + "+ pet";
						returnGoal.gold = 600;
						returnGoal.counterPrimaryName = "Pet Level Found";
						returnGoal.counterPrimaryVariable = "petLevelFound";
						returnGoal.counterPrimaryGoal = 2;
					break;
				case 11:
						returnGoal.name = (1 * mult).ToString() + " Pets";
						returnGoal.description = (1 * mult).ToString() + " pets";
						returnGoal.gold = 600;
						returnGoal.counterPrimaryName = "Pets Found";
						returnGoal.counterPrimaryVariable = "petsFound";
						returnGoal.counterPrimaryGoal = 1;
					break;
				}
				break;
		}
		// Scales target and reward together. Destroy bottles with mult 3 gives a target of 40 × 3
		// = 120 and gold of 500 × 3 + 250 = 1750.
		returnGoal.counterPrimaryGoal *= mult;
		returnGoal.gold *= mult;
		// The flat 250 is added after scaling, so it is never multiplied.
		returnGoal.gold += 250f;
		// Weekly bonuses stack: above 25 adds 500, and above 50 adds a further 750. With
		// goalsCompleted at 60 and a drawn 2, mult is 5, so bottles need 200 and pay 500 × 5 + 250
		// + 500 + 750 = 4000.
		if (WeeklyMode)
		{
			if(goalsCompleted > 25)
			{
				returnGoal.gold += 500f;
			}
			if(goalsCompleted > 50)
			{
				returnGoal.gold += 750f;
			}
		}
		return returnGoal;
	}

	/// <summary>
	/// Turns one part, or two when isDouble, into a finished rotating goal. The second part's
	/// counter becomes the secondary counter and the two rewards are summed. The category verb is
	/// put in front, and the goal gets an id that keeps rotating goals apart from fixed ones.
	/// </summary>
	private static Goal GetRotatingGoalSub(GoalCategory Category,bool isDouble,bool WeeklyMode)
	{
		Goal tempGoalOne = null;
		Goal tempGoalTwo = null;
		tempGoalOne = GetRotatingGoalPart(Category,WeeklyMode);
		// Placeholder id and icon; the id is replaced at the end of this method once the goal's
		// kind is known.
		tempGoalOne.id = -1;	
		tempGoalOne.iconNumber = 1;

		if (isDouble)
		{
			// Redraws until the second part watches a different statistic. Each category has at
			// least two options, so a distinct draw is always possible, though the number of tries
			// is random. Each draw rolls its own multiplier, so the two parts can be scaled
			// differently.
			do{
				tempGoalTwo = GetRotatingGoalPart(Category,WeeklyMode);
			}while(tempGoalOne.counterPrimaryVariable == tempGoalTwo.counterPrimaryVariable);
			
			tempGoalOne.counterSecondaryGoal = tempGoalTwo.counterPrimaryGoal;
			tempGoalOne.counterSecondaryName = tempGoalTwo.counterPrimaryName;
			tempGoalOne.counterSecondaryVariable = tempGoalTwo.counterPrimaryVariable;
			// Both parts already include the flat 250 and any weekly bonuses, so a double goal
			// pays them twice; two mult-1 parts at base 500 give 750 + 750 = 1500.
			tempGoalOne.gold += tempGoalTwo.gold;
		}

		string preNameString = string.Empty;
		string postNameString = string.Empty;
		string preDescriptionString = string.Empty;
		string postDescriptionString = string.Empty;

		// Only the verb differs per category; postNameString stays empty for all of them, and
		// every description ends with " during game play."
		switch (Category)
		{
			case GoalCategory.Accumulate:
				preNameString = "Aquire ";
				preDescriptionString = "Accumulate ";
				postDescriptionString = " during game play.";
				
				break;
			case GoalCategory.Bosses:
				preNameString = "Defeat ";
				preDescriptionString = "Defeat ";
				postDescriptionString = " during game play.";
				break;
			case GoalCategory.Defeat:
				preNameString = "Defeat ";
				preDescriptionString = "Defeat ";
				postDescriptionString = " during game play.";
				break;
			case GoalCategory.Destroy:
				preNameString = "Destroy ";
				preDescriptionString = "Destroy ";
				postDescriptionString = " during game play.";
				break;
			case GoalCategory.HitBy:
				preNameString = "Get Hit By ";
				preDescriptionString = "Get hit by ";
				postDescriptionString = " during game play.";
				break;
			case GoalCategory.Perform:
				preNameString = "Perform ";
				preDescriptionString = "Perform ";
				postDescriptionString = " during game play.";
				break;
			case GoalCategory.Shots:
				preNameString = "Achieve ";
				preDescriptionString = "Achieve ";
				postDescriptionString = " during game play.";
				break;
		}

		
		// With isDouble, 120 bottles and 40 crates, the name becomes "Destroy 120 Bottles & 40
		// Crates" and the description "Destroy 120 bottles & 40 crates during game play."
		tempGoalOne.name = preNameString + tempGoalOne.name;

		if (isDouble)
		{
			tempGoalOne.name += " & " + tempGoalTwo.name;

		}
		tempGoalOne.name += postNameString;




		tempGoalOne.description = preDescriptionString + tempGoalOne.description;

		if (isDouble)
		{
			tempGoalOne.description += " & " + tempGoalTwo.description;
		}
		tempGoalOne.description += postDescriptionString;

		// A regular rotating goal gets an id one below the lowest id among current goals, so the
		// id is negative and differs from the other current goals and from the fixed ids 1–56.
		// Current ids 12, -1 and -3 give -4, and only positive ids give -1.
		int highestID = 0;
		if (!WeeklyMode)
		{
			// Reads currentGoals for the current game type, so that entry must already exist;
			// FillGoals creates it before it calls AddNewGoal.
			foreach (var instance in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
			{
				if (instance.Value.id < highestID)
				{
					highestID = instance.Value.id;
				}
			}
            tempGoalOne.id = highestID - 1;
		}
		else
		{
			// Every weekly goal uses the key -10000, which AddNewWeeklyGoal, DismissGoal and
			// RemoveCompletedWeeklyGoal rely on to find the weekly entry.
			tempGoalOne.id = -10000;
		}
		return tempGoalOne;
	}

	/// <summary>
	/// Draws a weighted category and returns a finished rotating goal from GetRotatingGoalSub. rand
	/// 0–9 gives Accumulate, Perform and Shots 2 chances in 10 each, and Bosses, Defeat, Destroy
	/// and HitBy 1 in 10 each.
	/// </summary>
	public static Goal GetRotatingGoal(bool WeeklyMode)
	{
		int rand = UnityEngine.Random.Range(0,10);
		Goal returnGoal = null;
		float goalsCompleted;
		// Same weighting as in GetRotatingGoalPart: total completed goals minus a third of those
		// completed in Casual.
		goalsCompleted = GameCore.core.profile.statisticsTotals.goalsCompleted - GameCore.core.profile.statsTotals[(int)GameType.Casual].goalsCompleted / 3f;
		// A weekly goal for a player above 25 is always double. Otherwise Range(0,5) gives 0–4,
		// and 0 or 1 makes it double, a 2 in 5 chance; the || short-circuits, so no number is
		// drawn in the first case.
		bool isDouble =  (WeeklyMode && goalsCompleted > 25) || UnityEngine.Random.Range(0,5) < 2;

		switch (rand)
		{
			case 0:
			case 1:
				returnGoal = GetRotatingGoalSub(GoalCategory.Accumulate,isDouble,WeeklyMode);
				break;
			case 2:
				returnGoal = GetRotatingGoalSub(GoalCategory.Bosses,isDouble,WeeklyMode);
				break;
			case 3:
				returnGoal = GetRotatingGoalSub(GoalCategory.Defeat,isDouble,WeeklyMode);
				break;
			case 4:
				returnGoal = GetRotatingGoalSub(GoalCategory.Destroy,isDouble,WeeklyMode);
				break;
			case 5:
				returnGoal = GetRotatingGoalSub(GoalCategory.HitBy,isDouble,WeeklyMode);
				break;
			case 6:
			case 7:
				returnGoal = GetRotatingGoalSub(GoalCategory.Perform,isDouble,WeeklyMode);
				break;
			case 8:
			case 9:
			// default shares the Shots branch, so returnGoal is set for every rand value.
			default:
				returnGoal = GetRotatingGoalSub(GoalCategory.Shots,isDouble,WeeklyMode);
				break;
		}
		return returnGoal;
		
	}
	/// <summary>
	/// Returns the fixed goal after the highest fixed id either completed or currently held for
	/// this game type, or null once all 56 have been used. Negative rotating ids never exceed the
	/// starting 0, so they don't affect the result. Completed ids 1–3 and current ids 4, 5 and -2
	/// give GetGoalById(6).
	/// </summary>
	public static Goal GetNewGoal()
	{
		int ID = 0;
        // completedGoals must already hold an entry for the current game type; nothing in this
        // method creates it.
        foreach (var completeGoal in GameCore.core.profile.completedGoals[(int)GameCore.core.gameType])
        {
            if (completeGoal.Key > ID)
            {
                ID = completeGoal.Key;
            }
        }
        // Current goals count too, so a fixed goal still in progress is not handed out a second
        // time.
        foreach (var currentGoal in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
        {
            if (currentGoal.Value.id > ID)
            {
                ID = currentGoal.Value.id;
            }
        }
		return GetGoalById(ID+1);
	}

	/// <summary>
	/// Adds one goal to the first free slot among 0, 1 and 2 for the current game type and returns
	/// it. Fixed goals come first; rotating ones follow once GetNewGoal returns null.
	/// </summary>
	public static Goal AddNewGoal()
	{
		Goal newGoal = GetNewGoal();

		if (newGoal == null)
		{
			newGoal = GetRotatingGoal(false);
		}

		// GoalComplete is attached before the slot search. If all three slots are taken, the loop
		// stores nothing, but the goal is still returned with the handler attached.
		newGoal.GoalComplete += GoalComplete;
        for (int i = 0; i < 3; i++)
        {
            if (!GameCore.core.profile.currentGoals[(int)GameCore.core.gameType].ContainsKey(i))
            {
                // index records the slot key, the same key DismissGoal takes to find and remove
                // this goal.
                newGoal.index = i;
                GameCore.core.profile.currentGoals[(int)GameCore.core.gameType].Add(i, newGoal);
                break;
            }
        }
		return newGoal;
	}

	/// <summary>
	/// Creates a new weekly rotating goal under the key -10000, first dismissing any special goal
	/// that is present.
	/// </summary>
	public static Goal AddNewWeeklyGoal()
	{
		Goal newGoal = GetRotatingGoal(true);
		// The old entry is detached and removed first so the key is free when the new goal is
		// added under the same id.
		if (GameCore.core.profile.activeSpecialGoals.Count > 0)
		{
			DismissGoal(-10000);
		}
		GameCore.core.profile.activeSpecialGoals.Add(newGoal.id,newGoal);
		return newGoal;
	}


	/// <summary>
	/// Creates the slot dictionary for the current game type on first use, then adds goals until
	/// there are three.
	/// </summary>
	public static void FillGoals()
{
    if (!GameCore.core.profile.currentGoals.ContainsKey((int)GameCore.core.gameType))
    {
        GameCore.core.profile.currentGoals.Add((int)GameCore.core.gameType, new SortedDictionary<int, Goal>());
    }

        // The count is read once, so the loop runs exactly 3 - count times even as AddNewGoal
        // grows the dictionary; with one goal held, two are added.
        int currentGoalCount = GameCore.core.profile.currentGoals[(int)GameCore.core.gameType].Count;

        if (currentGoalCount < 3)
        {
            for (int i = 0; i < 3 - currentGoalCount;i++)
            {
                AddNewGoal();
            }
        }
    }

	/// <summary>
	/// Removes a goal without completing it. Index is a slot key 0–2 in currentGoals, or -10000 for
	/// the weekly goal. Both paths detach GoalComplete and the goal's ProgressManager events before
	/// removing it; only the regular path refills the slots.
	/// </summary>
	public static void DismissGoal(int Index)
	{
		Goal goal;
		if (Index != -10000)
		{
			goal = GameCore.core.profile.currentGoals[(int)GameCore.core.gameType][Index];
			goal.GoalComplete -= GoalComplete;
            ProgressManager.UnRegisterGoalEvents(goal);
			GameCore.core.profile.currentGoals[(int)GameCore.core.gameType].Remove(Index);
			// Refilling right away brings the regular goals back to three; the replacement may be
			// fixed or rotating, depending on what GetNewGoal finds.
			FillGoals();
		}
		else
		{
			goal = GameCore.core.profile.activeSpecialGoals[Index];
			goal.GoalComplete -= GoalComplete;
            ProgressManager.UnRegisterGoalEvents(goal);
			GameCore.core.profile.activeSpecialGoals.Remove(Index);
		}
	}	

	/// <summary>
	/// Handler for a goal's completion event. It detaches itself and the goal's progress events,
	/// then shows the completed goal. The goal stays in its slot until ReplaceCompletedGoals moves
	/// it out.
	/// </summary>
	public static void GoalComplete(Goal CompletedGoal)
	{
		CompletedGoal.GoalComplete -= GoalComplete;
        ProgressManager.UnRegisterGoalEvents(CompletedGoal);
		DisplayController.display.FlashGoalComplete(CompletedGoal);
	}

	/// <summary>
	/// Moves every complete goal out of currentGoals, records finished fixed goals in
	/// completedGoals and refills the slots.
	/// </summary>
	public static void ReplaceCompletedGoals()
	{
		// Complete goals are gathered first and removed in a second loop, because changing a
		// collection while a foreach is enumerating it throws.
		Dictionary<int, Goal> goalsToRemove = new Dictionary<int, Goal>();
		
		foreach (var goal in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
		{
			if (goal.Value.Complete())
			{
				goalsToRemove.Add(goal.Key, goal.Value);
			}
		}
		
		foreach (var completedGoal in goalsToRemove)
		{
			GameCore.core.profile.currentGoals[(int)GameCore.core.gameType].Remove(completedGoal.Key);
            // Only positive ids are recorded, so rotating goals never enter completedGoals, and
            // GetNewGoal's highest id comes only from fixed goals. The ContainsKey check keeps a
            // repeated id from making Add fail.
            if (!GameCore.core.profile.completedGoals[(int)GameCore.core.gameType].ContainsKey(completedGoal.Value.id)
                && completedGoal.Value.id > 0)
            {
                GameCore.core.profile.completedGoals[(int)GameCore.core.gameType].Add(completedGoal.Value.id, completedGoal.Value.name);
            }
		}
		// Refilling after removal fills the freed slots. Since completed ids are already recorded,
		// GetNewGoal moves on to the next fixed id.
		FillGoals();
	}

    /// <summary>
    /// Removes the weekly goal only when it is complete; an incomplete one stays. The -10000 entry
    /// must exist when this is called.
    /// </summary>
    public static void RemoveCompletedWeeklyGoal() 
	{
		Goal weeklyGoal = GameCore.core.profile.activeSpecialGoals[-10000];

		if (weeklyGoal.Complete())
		{
            GameCore.core.profile.activeSpecialGoals.Remove(-10000);
		}
	}

	/// <summary>
	/// Attaches GoalComplete to each incomplete regular goal that has no handler yet, and in
	/// Classic also to the special goals. The null check skips a goal that already has any handler,
	/// so repeated calls don't attach it twice. Complete goals are left detached.
	/// </summary>
	public static void RegisterGoalEvents()
	{
		foreach(var goal in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
		{
			if (!goal.Value.Complete() && goal.Value.GoalComplete == null)
			{
				goal.Value.GoalComplete += GoalComplete;
			}
		}
        // Special goals are only hooked up in Classic; in other game types they stay without a
        // handler here.
        if (GameCore.core.gameType == GameType.Classic)
        {
            foreach (var goal in GameCore.core.profile.activeSpecialGoals)
            {
                if (!goal.Value.Complete() && goal.Value.GoalComplete == null)
                {
                    goal.Value.GoalComplete += GoalComplete;
                }
            }
        }
	    }
		
	/// <summary>
	/// Reverses RegisterGoalEvents for incomplete goals that have a handler attached. Complete
	/// goals are skipped, since GoalComplete detaches a goal when it finishes.
	/// </summary>
	public static void UnRegisterGoalEvents()
	{
		foreach(var goal in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
		{
			if (!goal.Value.Complete() && goal.Value.GoalComplete != null)
			{
				goal.Value.GoalComplete -= GoalComplete;
			}
		}
        // Matches RegisterGoalEvents: special goals are only touched in Classic, the one game type
        // where they were attached.
        if (GameCore.core.gameType == GameType.Classic)
        {
            foreach (var goal in GameCore.core.profile.activeSpecialGoals)
            {
                if (!goal.Value.Complete() && goal.Value.GoalComplete != null)
                {
                    goal.Value.GoalComplete -= GoalComplete;
                }
            }
        }
	}
}
