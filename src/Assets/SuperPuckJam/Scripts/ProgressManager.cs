/*
 * Collects gameplay statistics into GameCore.core.statistics and reports each change through one
 * static Action<float> delegate per statistic. An Add or Set method first updates the stored value
 * and then invokes the matching delegate, so a listener that reads the statistics already sees the
 * new value. RegisterEvent and UnRegisterEvent attach and detach handlers by a string key equal to
 * the statistic's field name. RegisterGoalEvents walks the unfinished goals for the current game
 * type, plus the active special goals in Classic mode, and hooks each goal's handlers to the
 * statistics it names. UnRegisterGoalEvents walks the same lists to detach them.
 */
using System;
using UnityEngine;
using SuperPuckJamData;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Every member shown is static, so callers go through the type name and no instance of this
/// component has to exist. GameCore.core must be set before any method runs, because each one
/// dereferences it without a check.
/// </summary>
public class ProgressManager : MonoBehaviour
{
	/// <summary>
	/// There is one multicast delegate per statistic, 59 in all, and RegisterEvent and
	/// UnRegisterEvent reach each of them by key. They are public fields rather than events, so
	/// outside code can also assign them directly. An assignment with = drops every handler already
	/// attached, including goal handlers.
	/// </summary>
	public static Action<float> UpdateGamesPlayed;
	public static Action<float> UpdateGoldCollected;
	public static Action<float> UpdateTotalScore;
	public static Action<float> UpdateTotalDistance;
	public static Action<float> UpdateEnemiesKilled;
	public static Action<float> UpdateBottlesKilled;
	public static Action<float> UpdateHitByEnemies;
	public static Action<float> UpdateHitByBottles;
	public static Action<float> UpdateItemsCollected;
	public static Action<float> UpdatePucksThrown;
	public static Action<float> UpdateStickSwung;
	public static Action<float> UpdateCratesKilled;
	public static Action<float> UpdateEnemiesHit;
	/// <summary>
	/// Unlike most fields here, this one receives the new record value from SetMaximumCombo rather
	/// than an increment. RegisterGoalEvents therefore wires it to a goal's Set handler instead of
	/// its Updated handler.
	/// </summary>
	public static Action<float> UpdateMaximumCombo;
	public static Action<float> UpdateDamageDealt;
	public static Action<float> UpdateCratesMissed;
	public static Action<float> UpdateBottlesMissed;
	public static Action<float> UpdatePucksDeflected;
	public static Action<float> UpdateEnemiesMissed;
	public static Action<float> UpdateFaceShots;
	public static Action<float> UpdateGroinShots;
	public static Action<float> UpdateStickHits;
	public static Action<float> UpdateHitByKegs;
	public static Action<float> UpdateKegsKilled;
	public static Action<float> UpdateHitByTires;
	public static Action<float> UpdateHitByGlass;
	public static Action<float> UpdateGoldSpent;
	public static Action<float> UpdateCriticalPuckHits;
	public static Action<float> UpdateCriticalStickHits;
	public static Action<float> UpdateUpgradesPurchased;
	public static Action<float> UpdatePreemptiveStrikes;
	public static Action<float> UpdateCounterAttacks;
	public static Action<float> UpdateTimesEnraged;
	public static Action<float> UpdateDamageNeglected;
	public static Action<float> UpdateSpecialPuckStorm;
	public static Action<float> UpdateSpecialHowitzer;
	public static Action<float> UpdateSpecialEnforcer;
	public static Action<float> UpdateSpecialCheck;
	public static Action<float> UpdateHitByTShirts;
	public static Action<float> UpdateGoaliesKilled;
	public static Action<float> UpdateJambonisKilled;
	public static Action<float> UpdateBlimpBossesKilled;
	public static Action<float> UpdateLightsDestroyed;
	public static Action<float> UpdateRainbowKills;
	public static Action<float> UpdateEnemiesDecapitated;
	public static Action<float> UpdateRageGained;
	public static Action<float> UpdateRageWasted;
	public static Action<float> UpdateRageLost;
	public static Action<float> UpdateRageSpent;
	public static Action<float> UpdateChargedShots;
	public static Action<float> UpdateToiletPaperExplosion;
	public static Action<float> UpdateBlimpsDestroyed;
	public static Action<float> UpdateCasesCollected;
	public static Action<float> UpdateEquipmentFound;
	public static Action<float> UpdateSuperEnemiesKilled;
	/// <summary>
	/// Fired only by SetRingLevel, with the new highest level, so RegisterGoalEvents also pairs it
	/// with Set handlers.
	/// </summary>
	public static Action<float> UpdateRingLevelFound;
	public static Action<float> UpdatePoisonCollected;
	/// <summary>
	/// Fired only by SetPetLevel, with the new highest level. It gets the same Set-handler pairing
	/// as the combo and ring fields.
	/// </summary>
	public static Action<float> UpdatePetLevelFound;
	public static Action<float> UpdatePetsFound;

	private static Dictionary<string,int> counterPrimaryDictionary;
	private static Dictionary<string,int> counterSecondaryDictionary;

	/// <summary>
	/// Adds to the games-played count in two places, the profile and the statistics. Example:
	/// Amount 1 raises both by 1. Amount 2.9 raises the profile by 2 and the statistics by 2.9, and
	/// subscribers receive 2.9.
	/// </summary>
	public static void AddTotalGames(float Amount)
	{
		// The cast truncates toward zero, so any amount below 1 leaves the profile count unchanged
		// while still adding to the statistics on the next line.
		GameCore.core.profile.gamesPlayed += (int)Amount;
		GameCore.core.statistics.gamesPlayed += Amount;
		// Invoking a delegate that has no subscribers would throw NullReferenceException, so every
		// notifier checks for null first. The stored total is updated either way.
		if (UpdateGamesPlayed != null)
		{
			UpdateGamesPlayed (Amount);
		}
	}

	/// <summary>
	/// Subscribers receive the amount just added, not the running total. A listener that needs the
	/// total can read GameCore.core.statistics.goldCollected, which is already updated when the
	/// listener is called.
	/// </summary>
	public static void AddGoldCollected(float Amount)
	{
        GameCore.core.statistics.goldCollected += Amount;
		if (UpdateGoldCollected != null)
		{
			UpdateGoldCollected (Amount);
		}
	}

	/// <summary>
	/// No range check is made. A negative Amount lowers the stored score and is passed on to
	/// subscribers unchanged, and zero still fires the delegate.
	/// </summary>
	public static void AddTotalScore(float Amount)
	{
		GameCore.core.statistics.totalScore += Amount;
		if (UpdateTotalScore != null)
		{
			UpdateTotalScore (Amount);
		}
	}

	/// <summary>
	/// Handlers run synchronously in the order they were attached. If one throws, the later
	/// handlers are skipped and the exception reaches the caller, but the distance has already been
	/// added.
	/// </summary>
	public static void AddTotalDistance(float Amount)
	{
		GameCore.core.statistics.totalDistance += Amount;
		if (UpdateTotalDistance != null)
		{
			UpdateTotalDistance (Amount);
		}
	}

	/// <summary>
	/// Notifies listeners registered under the key "enemiesKilled". The key strings in
	/// RegisterEvent equal the statistics field that each notifier changes.
	/// </summary>
	public static void AddEnemiesKilled(float Amount)
	{
		GameCore.core.statistics.enemiesKilled += Amount;
		if (UpdateEnemiesKilled != null)
		{
			UpdateEnemiesKilled (Amount);
		}
	}
	
	/// <summary>
	/// Bottle statistics are split across bottlesKilled, hitByBottles and bottlesMissed, each with
	/// its own key and delegate, so a goal must name the exact one it watches.
	/// </summary>
	public static void AddBottlesKilled(float Amount)
	{
		GameCore.core.statistics.bottlesKilled += Amount;
		if (UpdateBottlesKilled != null)
		{
			UpdateBottlesKilled (Amount);
		}
	}

	/// <summary>
	/// The hitBy counters (enemies, bottles, kegs, tires, glass, TShirts) each keep their own
	/// total. No method here adds them into a combined count.
	/// </summary>
	public static void AddHitByEnemies(float Amount)
	{
		GameCore.core.statistics.hitByEnemies += Amount;
		if (UpdateHitByEnemies != null)
		{
			UpdateHitByEnemies (Amount);
		}
	}

	public static void AddHitByBottles(float Amount)
	{
		GameCore.core.statistics.hitByBottles += Amount;
		if (UpdateHitByBottles != null)
		{
			UpdateHitByBottles (Amount);
		}
	}

	/// <summary>
	/// itemsCollected is a separate sum from casesCollected, equipmentFound, poisonCollected and
	/// petsFound. Calling this method changes none of those.
	/// </summary>
	public static void AddItemsCollected(float Amount)
	{
		GameCore.core.statistics.itemsCollected += Amount;
		if (UpdateItemsCollected != null)
		{
			UpdateItemsCollected (Amount);
		}
	}

	/// <summary>
	/// Pucks thrown and stick swings are separate counters, so subscribers to "pucksThrown" hear
	/// nothing from AddStickSwung, and the reverse holds too.
	/// </summary>
	public static void AddPucksThrown(float Amount)
	{
		GameCore.core.statistics.pucksThrown += Amount;
		if (UpdatePucksThrown != null)
		{
			UpdatePucksThrown (Amount);
		}
	}

	public static void AddStickSwung(float Amount)
	{
		GameCore.core.statistics.stickSwung += Amount;
		if (UpdateStickSwung != null)
		{
			UpdateStickSwung (Amount);
		}
	}

	/// <summary>
	/// This counter pairs with AddCratesMissed below. Both are kept as independent sums, and no
	/// ratio is derived from them here.
	/// </summary>
	public static void AddCratesKilled(float Amount)
	{
		GameCore.core.statistics.cratesKilled += Amount;
		if (UpdateCratesKilled != null)
		{
			UpdateCratesKilled (Amount);
		}
	}

	/// <summary>
	/// enemiesHit is kept apart from enemiesKilled and enemiesMissed. The caller decides which of
	/// these counters an event adds to.
	/// </summary>
	public static void AddEnemiesHit(float Amount)
	{
		GameCore.core.statistics.enemiesHit += Amount;
		if (UpdateEnemiesHit != null)
		{
			UpdateEnemiesHit (Amount);
		}
	}

	/// <summary>
	/// Keeps only the highest value seen. It overwrites and notifies only when Amount is strictly
	/// greater than the stored maximum. Example with 12 stored: 10 and 12 do nothing and fire no
	/// event, while 15 stores 15 and passes 15 to subscribers.
	/// </summary>
	public static void SetMaximumCombo(float Amount)
	{
		if (GameCore.core.statistics.maximumCombo < Amount)
		{
			GameCore.core.statistics.maximumCombo = Amount;
			if (UpdateMaximumCombo != null)
			{
				UpdateMaximumCombo (Amount);
			}
		}
	}

	/// <summary>
	/// Subscribers receive each individual damage amount. A listener that wants the running total
	/// must add the amounts up itself or read the stored field.
	/// </summary>
	public static void AddDamageDealt(float Amount)
	{
		GameCore.core.statistics.damageDealt += Amount;
		if (UpdateDamageDealt != null)
		{
			UpdateDamageDealt (Amount);
		}
	}

	public static void AddCratesMissed(float Amount)
	{
		GameCore.core.statistics.cratesMissed += Amount;
		if (UpdateCratesMissed != null)
		{
			UpdateCratesMissed (Amount);
		}
	}

	public static void AddBottlesMissed(float Amount)
	{
		GameCore.core.statistics.bottlesMissed += Amount;
		if (UpdateBottlesMissed != null)
		{
			UpdateBottlesMissed (Amount);
		}
	}

	/// <summary>
	/// Notifies listeners under the key "pucksDeflected" with the amount just added.
	/// </summary>
	public static void AddPucksDeflected(float Amount)
	{
		GameCore.core.statistics.pucksDeflected += Amount;
		if (UpdatePucksDeflected != null)
		{
			UpdatePucksDeflected (Amount);
		}
	}

	public static void AddEnemiesMissed(float Amount)
	{
		GameCore.core.statistics.enemiesMissed += Amount;
		if (UpdateEnemiesMissed != null)
		{
			UpdateEnemiesMissed (Amount);
		}
	}

	public static void AddFaceShots(float Amount)
	{
		GameCore.core.statistics.faceShots += Amount;
		if (UpdateFaceShots != null)
		{
			UpdateFaceShots (Amount);
		}
	}

	public static void AddGroinShots(float Amount)
	{
		GameCore.core.statistics.groinShots += Amount;
		if (UpdateGroinShots != null)
		{
			UpdateGroinShots (Amount);
		}
	}

	/// <summary>
	/// stickHits, criticalStickHits and stickSwung are three separate sums. A critical stick hit
	/// reported here does not also raise criticalStickHits.
	/// </summary>
	public static void AddStickHits(float Amount)
	{
		GameCore.core.statistics.stickHits += Amount;
		if (UpdateStickHits != null)
		{
			UpdateStickHits (Amount);
		}
	}

	public static void AddHitByKegs(float Amount)
	{
		GameCore.core.statistics.hitByKegs += Amount;
		if (UpdateHitByKegs != null)
		{
			UpdateHitByKegs (Amount);
		}
	}

	public static void AddKegsKilled(float Amount)
	{
		GameCore.core.statistics.kegsKilled += Amount;
		if (UpdateKegsKilled != null)
		{
			UpdateKegsKilled (Amount);
		}
	}

	public static void AddHitByTires(float Amount)
	{
		GameCore.core.statistics.hitByTires += Amount;
		if (UpdateHitByTires != null)
		{
			UpdateHitByTires (Amount);
		}
	}

	public static void AddHitByGlass(float Amount)
	{
		GameCore.core.statistics.hitByGlass += Amount;
		if (UpdateHitByGlass != null)
		{
			UpdateHitByGlass (Amount);
		}
	}

	/// <summary>
	/// Spending is tracked as its own total rather than subtracted from goldCollected. Both totals
	/// therefore only grow when callers pass positive amounts.
	/// </summary>
	public static void AddGoldSpent(float Amount)
	{
		GameCore.core.statistics.goldSpent += Amount;
		if (UpdateGoldSpent != null)
		{
			UpdateGoldSpent (Amount);
		}
	}

	/// <summary>
	/// This method adds the critical puck hit to no other counter. Callers must report it
	/// separately to any other counter it belongs to.
	/// </summary>
	public static void AddCriticalPuckHits(float Amount)
	{
		GameCore.core.statistics.criticalPuckHits += Amount;
		if (UpdateCriticalPuckHits != null)
		{
			UpdateCriticalPuckHits (Amount);
		}
	}

	public static void AddCriticalStickHits(float Amount)
	{
		GameCore.core.statistics.criticalStickHits += Amount;
		if (UpdateCriticalStickHits != null)
		{
			UpdateCriticalStickHits (Amount);
		}
	}

	/// <summary>
	/// Counts purchases and nothing else. The gold total is changed only through AddGoldSpent.
	/// </summary>
	public static void AddUpgradesPurchased(float Amount)
	{
		GameCore.core.statistics.upgradesPurchased += Amount;
		
		if (UpdateUpgradesPurchased != null)
		{
			UpdateUpgradesPurchased (Amount);
		}
	}
	
	public static void AddPreemptiveStrikes(float Amount)
	{
		GameCore.core.statistics.preemptiveStrikes += Amount;
		
		if (UpdatePreemptiveStrikes != null)
		{
			UpdatePreemptiveStrikes (Amount);
		}
	}
	
	public static void AddCounterAttacks(float Amount)
	{
		GameCore.core.statistics.counterAttacks += Amount;
		
		if (UpdateCounterAttacks != null)
		{
			UpdateCounterAttacks (Amount);
		}
	}
	
	public static void AddTimesEnraged(float Amount)
	{
		GameCore.core.statistics.timesEnraged += Amount;
		
		if (UpdateTimesEnraged != null)
		{
			UpdateTimesEnraged (Amount);
		}
	}
	
	public static void AddDamageNeglected(float Amount)
	{
		GameCore.core.statistics.damageNeglected += Amount;
		
		if (UpdateDamageNeglected != null)
		{
			UpdateDamageNeglected (Amount);
		}
	}
	
	/// <summary>
	/// The four special counters (PuckStorm, Howitzer, Enforcer, Check) each have their own key and
	/// delegate. There is no shared total across them.
	/// </summary>
	public static void AddSpecialPuckStorm(float Amount)
	{
		GameCore.core.statistics.specialPuckStorm += Amount;
		
		if (UpdateSpecialPuckStorm != null)
		{
			UpdateSpecialPuckStorm (Amount);
		}
	}
	
	public static void AddSpecialHowitzer(float Amount)
	{
		GameCore.core.statistics.specialHowitzer += Amount;
		
		if (UpdateSpecialHowitzer != null)
		{
			UpdateSpecialHowitzer (Amount);
		}
	}
	
	public static void AddSpecialEnforcer(float Amount)
	{
		GameCore.core.statistics.specialEnforcer += Amount;
		
		if (UpdateSpecialEnforcer != null)
		{
			UpdateSpecialEnforcer (Amount);
		}
	}
	
	public static void AddSpecialCheck(float Amount)
	{
		GameCore.core.statistics.specialCheck += Amount;
		
		if (UpdateSpecialCheck != null)
		{
			UpdateSpecialCheck (Amount);
		}
	}
	
	public static void AddHitByTShirts(float Amount)
	{
		GameCore.core.statistics.hitByTShirts += Amount;
		
		if (UpdateHitByTShirts != null)
		{
			UpdateHitByTShirts (Amount);
		}
	}
	
	/// <summary>
	/// The named kill counters (goalies, jambonis, blimp bosses, super enemies) do not feed
	/// enemiesKilled. A caller that wants both totals has to call both methods.
	/// </summary>
	public static void AddGoaliesKilled(float Amount)
	{
		GameCore.core.statistics.goaliesKilled += Amount;
		
		if (UpdateGoaliesKilled != null)
		{
			UpdateGoaliesKilled (Amount);
		}
	}
	
	public static void AddJambonisKilled(float Amount)
	{
		GameCore.core.statistics.jambonisKilled += Amount;
		
		if (UpdateJambonisKilled != null)
		{
			UpdateJambonisKilled (Amount);
		}
	}
	
	public static void AddBlimpBossesKilled(float Amount)
	{
		GameCore.core.statistics.blimpBossesKilled += Amount;
		
		if (UpdateBlimpBossesKilled != null)
		{
			UpdateBlimpBossesKilled (Amount);
		}
	}
	
	public static void AddLightsDestroyed(float Amount)
	{
		GameCore.core.statistics.lightsDestroyed += Amount;
		
		if (UpdateLightsDestroyed != null)
		{
			UpdateLightsDestroyed (Amount);
		}
	}
	
	public static void AddRainbowKills(float Amount)
	{
		GameCore.core.statistics.rainbowKills += Amount;
		
		if (UpdateRainbowKills != null)
		{
			UpdateRainbowKills (Amount);
		}
	}
	
	public static void AddEnemiesDecapitated(float Amount)
	{
		GameCore.core.statistics.enemiesDecapitated += Amount;
		
		if (UpdateEnemiesDecapitated != null)
		{
			UpdateEnemiesDecapitated (Amount);
		}
	}
	
	/// <summary>
	/// The four rage counters (gained, wasted, lost, spent) are independent sums. None of these
	/// methods adjusts another, so a caller reports each change to every counter it concerns.
	/// </summary>
	public static void AddRageGained(float Amount)
	{
		GameCore.core.statistics.rageGained += Amount;

		if (UpdateRageGained != null)
		{
			UpdateRageGained (Amount);
		}
	}
	
	public static void AddRageWasted(float Amount)
	{
		GameCore.core.statistics.rageWasted += Amount;
		
		if (UpdateRageWasted != null)
		{
			UpdateRageWasted (Amount);
		}
	}

	public static void AddRageLost(float Amount)
	{
		GameCore.core.statistics.rageLost += Amount;
		
		if (UpdateRageLost != null)
		{
			UpdateRageLost (Amount);
		}
	}

	public static void AddRageSpent(float Amount)
	{
		GameCore.core.statistics.rageSpent += Amount;
		if (UpdateRageSpent != null)
		{
			UpdateRageSpent (Amount);
		}
	}
	
	public static void AddChargedShots(float Amount)
	{
		GameCore.core.statistics.chargedShots += Amount;
		
		if (UpdateChargedShots != null)
		{
			UpdateChargedShots (Amount);
		}
	}
	
	public static void AddToiletPaperExplosion(float Amount)
	{
		GameCore.core.statistics.toiletPaperExplosion += Amount;
		
		if (UpdateToiletPaperExplosion != null)
		{
			UpdateToiletPaperExplosion (Amount);
		}
	}
	
	/// <summary>
	/// Kept separate from blimpBossesKilled, with its own key "blimpsDestroyed", so goals on one
	/// are not advanced by the other.
	/// </summary>
	public static void AddBlimpsDestroyed(float Amount)
	{
		GameCore.core.statistics.blimpsDestroyed += Amount;
		
		if (UpdateBlimpsDestroyed != null)
		{
			UpdateBlimpsDestroyed (Amount);
		}
	}
	
	public static void AddCasesCollected(float Amount)
	{
		GameCore.core.statistics.casesCollected += Amount;
		
		if (UpdateCasesCollected != null)
		{
			UpdateCasesCollected (Amount);
		}
	}
	
	public static void AddEquipmentFound(float Amount)
	{
		GameCore.core.statistics.equipmentFound += Amount;
		
		if (UpdateEquipmentFound != null)
		{
			UpdateEquipmentFound (Amount);
		}
	}
	
	public static void AddSuperEnemiesKilled(float Amount)
	{
		GameCore.core.statistics.superEnemiesKilled += Amount;
		
		if (UpdateSuperEnemiesKilled != null)
		{
			UpdateSuperEnemiesKilled (Amount);
		}
	}
	
	/// <summary>
	/// Same maximum-only rule as SetMaximumCombo, applied to ringLevelFound. Example with level 3
	/// stored: 2 and 3 fire nothing, while 5 stores 5 and passes 5 to subscribers.
	/// </summary>
	public static void SetRingLevel(float Amount)
	{
		if (GameCore.core.statistics.ringLevelFound < Amount)
		{
			GameCore.core.statistics.ringLevelFound = Amount;
			if (UpdateRingLevelFound != null)
			{
				UpdateRingLevelFound (Amount);
			}
		}
	}
	
	/// <summary>
	/// Notifies listeners under "poisonCollected" with the amount just added.
	/// </summary>
	public static void AddPoisonCollected(float Amount)
	{
		GameCore.core.statistics.poisonCollected += Amount;
		
		if (UpdatePoisonCollected != null)
		{
			UpdatePoisonCollected (Amount);
		}
	}
	
	/// <summary>
	/// Same maximum-only rule, applied to petLevelFound. A call with the value already stored
	/// changes nothing and fires no event.
	/// </summary>
	public static void SetPetLevel(float Amount)
	{
		if (GameCore.core.statistics.petLevelFound < Amount)
		{
			GameCore.core.statistics.petLevelFound = Amount;
			if (UpdatePetLevelFound != null)
			{
				UpdatePetLevelFound (Amount);
			}
		}
	}

	/// <summary>
	/// Counts pets as a sum, while SetPetLevel above keeps a maximum. The two use different keys
	/// and reach different goal handlers.
	/// </summary>
	public static void AddPetsFound(float Amount)
	{
		GameCore.core.statistics.petsFound += Amount;
		
		if (UpdatePetsFound != null)
		{
			UpdatePetsFound (Amount);
		}
	}

    /// <summary>
    /// Adds Method to the delegate whose key matches Variable. Keys are case-sensitive and must
    /// equal the field name exactly, and an unknown or null key matches no case, so the call does
    /// nothing and raises no error. Attaching the same method twice makes it run twice per update,
    /// and each attach then needs its own UnRegisterEvent call.
    /// </summary>
    public static void RegisterEvent(string Variable, Action<float> Method)
    {        
		switch (Variable)
		{
			// Three keys do not match their notifier's name: gamesPlayed is fed by AddTotalGames,
			// ringLevelFound by SetRingLevel and petLevelFound by SetPetLevel.
			case "gamesPlayed":
			UpdateGamesPlayed += Method;
			break;
		    case "goldCollected":
			UpdateGoldCollected += Method;
			break;
		    case "totalScore":
			UpdateTotalScore += Method;
			break;
		    case "totalDistance":
			UpdateTotalDistance += Method;
			break;
		    case "enemiesKilled":
			UpdateEnemiesKilled += Method;
			break;
		    case "bottlesKilled":
			UpdateBottlesKilled += Method;
			break;
		    case "hitByEnemies":
			UpdateHitByEnemies += Method;
			break;
		    case "hitByBottles":
			UpdateHitByBottles += Method;
			break;
		    case "itemsCollected":
			UpdateItemsCollected += Method;
			break;
		    case "pucksThrown":
			UpdatePucksThrown += Method;
			break;
		    case "stickSwung":
			UpdateStickSwung += Method;
			break;
		    case "cratesKilled":
			UpdateCratesKilled += Method;
			break;
		    case "enemiesHit":
			UpdateEnemiesHit += Method;
			break;
		    // maximumCombo, ringLevelFound and petLevelFound carry absolute values from Set
		    // methods. RegisterGoalEvents relies on this set of three keys when it chooses Set
		    // handlers.
		    case "maximumCombo":
			UpdateMaximumCombo += Method;
			break;
		    case "damageDealt":
			UpdateDamageDealt += Method;
			break;
		    case "cratesMissed":
			UpdateCratesMissed += Method;
			break;
		    case "bottlesMissed":
			UpdateBottlesMissed += Method;
			break;
		    case "pucksDeflected":
			UpdatePucksDeflected += Method;
			break;
		    case "enemiesMissed":
			UpdateEnemiesMissed += Method;
			break;
		    case "faceShots":
			UpdateFaceShots += Method;
			break;
		    case "groinShots":
			UpdateGroinShots += Method;
			break;
		    case "stickHits":
			UpdateStickHits += Method;
			break;
		    case "hitByKegs":
			UpdateHitByKegs += Method;
			break;
		    case "kegsKilled":
			UpdateKegsKilled += Method;
			break;
		    case "hitByTires":
			UpdateHitByTires += Method;
			break;
		    case "hitByGlass":
			UpdateHitByGlass += Method;
			break;
		    case "goldSpent":
			UpdateGoldSpent += Method;
			break;
		    case "criticalPuckHits":
			UpdateCriticalPuckHits += Method;
			break;
		    case "criticalStickHits":
			UpdateCriticalStickHits += Method;
			break;
		    case "upgradesPurchased":
			UpdateUpgradesPurchased += Method;
			break;
		    case "preemptiveStrikes":
			UpdatePreemptiveStrikes += Method;
			break;
		    case "counterAttacks":
			UpdateCounterAttacks += Method;
			break;
		    case "timesEnraged":
			UpdateTimesEnraged += Method;
			break;
		    case "damageNeglected":
			UpdateDamageNeglected += Method;
			break;
		    case "specialPuckStorm":
			UpdateSpecialPuckStorm += Method;
			break;
		    case "specialHowitzer":
			UpdateSpecialHowitzer += Method;
			break;
		    case "specialEnforcer":
			UpdateSpecialEnforcer += Method;
			break;
		    case "specialCheck":
			UpdateSpecialCheck += Method;
			break;
		    case "hitByTShirts":
			UpdateHitByTShirts += Method;
			break;
		    case "goaliesKilled":
			UpdateGoaliesKilled += Method;
			break;
		    case "jambonisKilled":
			UpdateJambonisKilled += Method;
			break;
		    case "blimpBossesKilled":
			UpdateBlimpBossesKilled += Method;
			break;
		    case "lightsDestroyed":
			UpdateLightsDestroyed += Method;
			break;
		    case "rainbowKills":
			UpdateRainbowKills += Method;
			break;
		    case "enemiesDecapitated":
			UpdateEnemiesDecapitated += Method;
			break;
		    case "rageGained":
			UpdateRageGained += Method;
			break;
		    case "rageWasted":
			UpdateRageWasted += Method;
			break;
		    case "rageLost":
			UpdateRageLost += Method;
			break;
		    case "rageSpent":
			UpdateRageSpent += Method;
			break;
		    case "chargedShots":
			UpdateChargedShots += Method;
			break;
		    case "toiletPaperExplosion":
			UpdateToiletPaperExplosion += Method;
			break;
		    case "blimpsDestroyed":
			UpdateBlimpsDestroyed += Method;
			break;
		    case "casesCollected":
			UpdateCasesCollected += Method;
			break;
		    case "equipmentFound":
			UpdateEquipmentFound += Method;
			break;
		    case "superEnemiesKilled":
			UpdateSuperEnemiesKilled += Method;
			break;
		    case "ringLevelFound":
			UpdateRingLevelFound += Method;
			break;
		    case "poisonCollected":
			UpdatePoisonCollected += Method;
			break;
		    case "petLevelFound":
			UpdatePetLevelFound += Method;
			break;
		    case "petsFound":
			UpdatePetsFound += Method;
			break;
		}
    }

	/// <summary>
	/// Mirrors RegisterEvent with the same keys. Removing a method that is not attached leaves the
	/// delegate unchanged. Removing the last handler sets the field back to null, which is why the
	/// notifiers test for null. If a method was attached twice, one call removes only one copy.
	/// </summary>
	public static void UnRegisterEvent(string Variable, Action<float> Method)
	{
	    switch (Variable)
	    {
		    case "gamesPlayed":
			    UpdateGamesPlayed -= Method;
			    break;
		    case "goldCollected":
			    UpdateGoldCollected -= Method;
			    break;
		    case "totalScore":
			    UpdateTotalScore -= Method;
			    break;
		    case "totalDistance":
			    UpdateTotalDistance -= Method;
			    break;
		    case "enemiesKilled":
			    UpdateEnemiesKilled -= Method;
			    break;
		    case "bottlesKilled":
			    UpdateBottlesKilled -= Method;
			    break;
		    case "hitByEnemies":
			    UpdateHitByEnemies -= Method;
			    break;
		    case "hitByBottles":
			    UpdateHitByBottles -= Method;
			    break;
		    case "itemsCollected":
			    UpdateItemsCollected -= Method;
			    break;
		    case "pucksThrown":
			    UpdatePucksThrown -= Method;
			    break;
		    case "stickSwung":
			    UpdateStickSwung -= Method;
			    break;
		    case "cratesKilled":
			    UpdateCratesKilled -= Method;
			    break;
		    case "enemiesHit":
			    UpdateEnemiesHit -= Method;
			    break;
		    case "maximumCombo":
			    UpdateMaximumCombo -= Method;
			    break;
		    case "damageDealt":
			    UpdateDamageDealt -= Method;
			    break;
		    case "cratesMissed":
			    UpdateCratesMissed -= Method;
			    break;
		    case "bottlesMissed":
			    UpdateBottlesMissed -= Method;
			    break;
		    case "pucksDeflected":
			    UpdatePucksDeflected -= Method;
			    break;
		    case "enemiesMissed":
			    UpdateEnemiesMissed -= Method;
			    break;
		    case "faceShots":
			    UpdateFaceShots -= Method;
			    break;
		    case "groinShots":
			    UpdateGroinShots -= Method;
			    break;
		    case "stickHits":
			    UpdateStickHits -= Method;
			    break;
		    case "hitByKegs":
			    UpdateHitByKegs -= Method;
			    break;
		    case "kegsKilled":
			    UpdateKegsKilled -= Method;
			    break;
		    case "hitByTires":
			    UpdateHitByTires -= Method;
			    break;
		    case "hitByGlass":
			    UpdateHitByGlass -= Method;
			    break;
		    case "goldSpent":
			    UpdateGoldSpent -= Method;
			    break;
		    case "criticalPuckHits":
			    UpdateCriticalPuckHits -= Method;
			    break;
		    case "criticalStickHits":
			    UpdateCriticalStickHits -= Method;
			    break;
		    case "upgradesPurchased":
			    UpdateUpgradesPurchased -= Method;
			    break;
		    case "preemptiveStrikes":
			    UpdatePreemptiveStrikes -= Method;
			    break;
		    case "counterAttacks":
			    UpdateCounterAttacks -= Method;
			    break;
		    case "timesEnraged":
			    UpdateTimesEnraged -= Method;
			    break;
		    case "damageNeglected":
			    UpdateDamageNeglected -= Method;
			    break;
		    case "specialPuckStorm":
			    UpdateSpecialPuckStorm -= Method;
			    break;
		    case "specialHowitzer":
			    UpdateSpecialHowitzer -= Method;
			    break;
		    case "specialEnforcer":
			    UpdateSpecialEnforcer -= Method;
			    break;
		    case "specialCheck":
			    UpdateSpecialCheck -= Method;
			    break;
		    case "hitByTShirts":
			    UpdateHitByTShirts -= Method;
			    break;
		    case "goaliesKilled":
			    UpdateGoaliesKilled -= Method;
			    break;
		    case "jambonisKilled":
			    UpdateJambonisKilled -= Method;
			    break;
		    case "blimpBossesKilled":
			    UpdateBlimpBossesKilled -= Method;
			    break;
		    case "lightsDestroyed":
			    UpdateLightsDestroyed -= Method;
			    break;
		    case "rainbowKills":
			    UpdateRainbowKills -= Method;
			    break;
		    case "enemiesDecapitated":
			    UpdateEnemiesDecapitated -= Method;
			    break;
		    case "rageGained":
			    UpdateRageGained -= Method;
			    break;
		    case "rageWasted":
			    UpdateRageWasted -= Method;
			    break;
		    case "rageLost":
			    UpdateRageLost -= Method;
			    break;
		    case "rageSpent":
			    UpdateRageSpent -= Method;
			    break;
		    case "chargedShots":
			    UpdateChargedShots -= Method;
			    break;
		    case "toiletPaperExplosion":
			    UpdateToiletPaperExplosion -= Method;
			    break;
		    case "blimpsDestroyed":
			    UpdateBlimpsDestroyed -= Method;
			    break;
		    case "casesCollected":
			    UpdateCasesCollected -= Method;
			    break;
		    case "equipmentFound":
			    UpdateEquipmentFound -= Method;
			    break;
		    case "superEnemiesKilled":
			    UpdateSuperEnemiesKilled -= Method;
			    break;
		    case "ringLevelFound":
			    UpdateRingLevelFound -= Method;
			    break;
		    case "poisonCollected":
			    UpdatePoisonCollected -= Method;
			    break;
		    case "petLevelFound":
			    UpdatePetLevelFound -= Method;
			    break;
		    case "petsFound":
			    UpdatePetsFound -= Method;
			    break;
		    // Unknown keys are ignored silently here, the same as in RegisterEvent, which has no
		    // default case.
		    default:
			break;
	    }
	}

    /// <summary>
    /// Subscribes goal handlers for the current game type and skips goals that are already
    /// complete. Each goal can watch up to three statistics, named by its primary, secondary and
    /// tertiary counter variables, and a null or empty name leaves that slot out. Calling this
    /// twice without UnRegisterGoalEvents in between attaches every handler twice, so each update
    /// then reaches the goal twice.
    /// </summary>
    public static void RegisterGoalEvents()
    {
        // currentGoals is indexed by the numeric value of gameType, so every game type must map to
        // a valid index. Each entry's Value is the goal object whose handlers are attached.
        foreach (var goal in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
        {
            if (!goal.Value.Complete())
            {
                if (goal.Value.counterPrimaryVariable != null && goal.Value.counterPrimaryVariable!=string.Empty)
                {
                    // Record-style statistics get the Set handler because their delegates deliver
                    // the new maximum. Every other statistic delivers an increment and gets the
                    // Updated handler. Example: a goal on maximumCombo receives 15 when the record
                    // rises from 12 to 15, whereas a goal on enemiesKilled receives whatever
                    // amount AddEnemiesKilled was given, such as 1.
                    if (goal.Value.counterPrimaryVariable != "maximumCombo" && goal.Value.counterPrimaryVariable != "ringLevelFound" && goal.Value.counterPrimaryVariable != "petLevelFound")
                    {
                        ProgressManager.RegisterEvent(goal.Value.counterPrimaryVariable, goal.Value.PrimaryUpdated);
                    }
                    else
                    {
                        ProgressManager.RegisterEvent(goal.Value.counterPrimaryVariable, goal.Value.PrimarySet);
                    }
                }
                // The secondary slot uses the same null-or-empty test and the same Set-or-Updated
                // choice as the primary slot.
                if (goal.Value.counterSecondaryVariable != null && goal.Value.counterSecondaryVariable != string.Empty)
                {
                    if (goal.Value.counterSecondaryVariable != "maximumCombo" && goal.Value.counterSecondaryVariable != "ringLevelFound" && goal.Value.counterSecondaryVariable != "petLevelFound")
                    {
                        ProgressManager.RegisterEvent(goal.Value.counterSecondaryVariable, goal.Value.SecondaryUpdated);
                    }
                    else
                    {
                        ProgressManager.RegisterEvent(goal.Value.counterSecondaryVariable, goal.Value.SecondarySet);
                    }
                }
                if (goal.Value.counterTertiaryVariable != null && goal.Value.counterTertiaryVariable != string.Empty)
                {
                    if (goal.Value.counterTertiaryVariable != "maximumCombo" && goal.Value.counterTertiaryVariable != "ringLevelFound" && goal.Value.counterTertiaryVariable != "petLevelFound")
                    {
                        ProgressManager.RegisterEvent(goal.Value.counterTertiaryVariable, goal.Value.TertiaryUpdated);
                    }
                    else
                    {
                        ProgressManager.RegisterEvent(goal.Value.counterTertiaryVariable, goal.Value.TertiarySet);
                    }
                }
            }
        }
        // Special goals are hooked only in Classic mode. In every other mode activeSpecialGoals is
        // not read at all.
        if (GameCore.core.gameType == GameType.Classic)
        {           
            foreach (var goal in GameCore.core.profile.activeSpecialGoals)
            {
                // Completed special goals are skipped just like regular ones, so this pass
                // attaches nothing for a finished goal.
                if (!goal.Value.Complete())
                {
                    if (goal.Value.counterPrimaryVariable != null && goal.Value.counterPrimaryVariable != string.Empty)
                    {
                        if (goal.Value.counterPrimaryVariable != "maximumCombo" && goal.Value.counterPrimaryVariable != "ringLevelFound" && goal.Value.counterPrimaryVariable != "petLevelFound")
                        {
                            ProgressManager.RegisterEvent(goal.Value.counterPrimaryVariable, goal.Value.PrimaryUpdated);
                        }
                        else
                        {
                            ProgressManager.RegisterEvent(goal.Value.counterPrimaryVariable, goal.Value.PrimarySet);
                        }
                    }
                    if (goal.Value.counterSecondaryVariable != null && goal.Value.counterSecondaryVariable != string.Empty)
                    {
                        if (goal.Value.counterSecondaryVariable != "maximumCombo" && goal.Value.counterSecondaryVariable != "ringLevelFound" && goal.Value.counterSecondaryVariable != "petLevelFound")
                        {
                            ProgressManager.RegisterEvent(goal.Value.counterSecondaryVariable, goal.Value.SecondaryUpdated);
                        }
                        else
                        {
                            ProgressManager.RegisterEvent(goal.Value.counterSecondaryVariable, goal.Value.SecondarySet);
                        }
                    }
                    if (goal.Value.counterTertiaryVariable != null && goal.Value.counterTertiaryVariable != string.Empty)
                    {
                        if (goal.Value.counterTertiaryVariable != "maximumCombo" && goal.Value.counterTertiaryVariable != "ringLevelFound" && goal.Value.counterTertiaryVariable != "petLevelFound")
                        {
                            ProgressManager.RegisterEvent(goal.Value.counterTertiaryVariable, goal.Value.TertiaryUpdated);
                        }
                        else
                        {
                            ProgressManager.RegisterEvent(goal.Value.counterTertiaryVariable, goal.Value.TertiarySet);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Detaches what RegisterGoalEvents attached by walking the same lists with the same tests, so
    /// it must run while gameType and the goal lists still match their state at registration. It
    /// re-checks Complete() at call time, so a goal that finished after registration is passed over
    /// here. That goal's handlers stay attached unless they are removed through the single-goal
    /// overload below.
    /// </summary>
    public static void UnRegisterGoalEvents()
    {
        // Indexes by the current gameType. If gameType changed after registration, this walks a
        // different goal list and leaves the earlier handlers attached.
        foreach (var goal in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
        {
            if (!goal.Value.Complete())
            {
                if (goal.Value.counterPrimaryVariable != null && goal.Value.counterPrimaryVariable != string.Empty)
                {
                    if (goal.Value.counterPrimaryVariable != "maximumCombo" && goal.Value.counterPrimaryVariable != "ringLevelFound" && goal.Value.counterPrimaryVariable != "petLevelFound")
                    {
                        ProgressManager.UnRegisterEvent(goal.Value.counterPrimaryVariable, goal.Value.PrimaryUpdated);
                    }
                    else
                    {
                        ProgressManager.UnRegisterEvent(goal.Value.counterPrimaryVariable, goal.Value.PrimarySet);
                    }
                }
                if (goal.Value.counterSecondaryVariable != null && goal.Value.counterSecondaryVariable != string.Empty)
                {
                    if (goal.Value.counterSecondaryVariable != "maximumCombo" && goal.Value.counterSecondaryVariable != "ringLevelFound" && goal.Value.counterSecondaryVariable != "petLevelFound")
                    {
                        ProgressManager.UnRegisterEvent(goal.Value.counterSecondaryVariable, goal.Value.SecondaryUpdated);
                    }
                    else
                    {
                        ProgressManager.UnRegisterEvent(goal.Value.counterSecondaryVariable, goal.Value.SecondarySet);
                    }
                }
                if (goal.Value.counterTertiaryVariable != null && goal.Value.counterTertiaryVariable != string.Empty)
                {
                    if (goal.Value.counterTertiaryVariable != "maximumCombo" && goal.Value.counterTertiaryVariable != "ringLevelFound" && goal.Value.counterTertiaryVariable != "petLevelFound")
                    {
                        ProgressManager.UnRegisterEvent(goal.Value.counterTertiaryVariable, goal.Value.TertiaryUpdated);
                    }
                    else
                    {
                        ProgressManager.UnRegisterEvent(goal.Value.counterTertiaryVariable, goal.Value.TertiarySet);
                    }
                }
            }
        }

        // Mirrors the check in registration, so special-goal handlers are removed only while
        // gameType is still Classic.
        if (GameCore.core.gameType == GameType.Classic)
        {
            foreach (var goal in GameCore.core.profile.activeSpecialGoals)
            {
                if (!goal.Value.Complete())
                {
                    if (goal.Value.counterPrimaryVariable != null && goal.Value.counterPrimaryVariable != string.Empty)
                    {
                        if (goal.Value.counterPrimaryVariable != "maximumCombo" && goal.Value.counterPrimaryVariable != "ringLevelFound" && goal.Value.counterPrimaryVariable != "petLevelFound")
                        {
                            ProgressManager.UnRegisterEvent(goal.Value.counterPrimaryVariable, goal.Value.PrimaryUpdated);
                        }
                        else
                        {
                            ProgressManager.UnRegisterEvent(goal.Value.counterPrimaryVariable, goal.Value.PrimarySet);
                        }
                    }
                    if (goal.Value.counterSecondaryVariable != null && goal.Value.counterSecondaryVariable != string.Empty)
                    {
                        if (goal.Value.counterSecondaryVariable != "maximumCombo" && goal.Value.counterSecondaryVariable != "ringLevelFound" && goal.Value.counterSecondaryVariable != "petLevelFound")
                        {
                            ProgressManager.UnRegisterEvent(goal.Value.counterSecondaryVariable, goal.Value.SecondaryUpdated);
                        }
                        else
                        {
                            ProgressManager.UnRegisterEvent(goal.Value.counterSecondaryVariable, goal.Value.SecondarySet);
                        }
                    }
                    if (goal.Value.counterTertiaryVariable != null && goal.Value.counterTertiaryVariable != string.Empty)
                    {
                        if (goal.Value.counterTertiaryVariable != "maximumCombo" && goal.Value.counterTertiaryVariable != "ringLevelFound" && goal.Value.counterTertiaryVariable != "petLevelFound")
                        {
                            ProgressManager.UnRegisterEvent(goal.Value.counterTertiaryVariable, goal.Value.TertiaryUpdated);
                        }
                        else
                        {
                            ProgressManager.UnRegisterEvent(goal.Value.counterTertiaryVariable, goal.Value.TertiarySet);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Detaches one goal's handlers using the same key tests and Set-or-Updated choice as the bulk
    /// methods, but without checking Complete(), so it acts on a goal in any state. Removing a
    /// handler that was never attached changes nothing, so a repeat call or a call for an
    /// unregistered goal has no effect.
    /// </summary>
    public static void UnRegisterGoalEvents(Goal goal)
    {
        if (goal.counterPrimaryVariable != null && goal.counterPrimaryVariable != string.Empty)
        {
            // These three record keys must match the ones used in RegisterGoalEvents. If they
            // differed, removal would target the other handler and leave the attached one in
            // place.
            if (goal.counterPrimaryVariable != "maximumCombo" && goal.counterPrimaryVariable != "ringLevelFound" && goal.counterPrimaryVariable != "petLevelFound")
            {
                ProgressManager.UnRegisterEvent(goal.counterPrimaryVariable, goal.PrimaryUpdated);
            }
            else
            {
                ProgressManager.UnRegisterEvent(goal.counterPrimaryVariable, goal.PrimarySet);
            }
        }
        if (goal.counterSecondaryVariable != null && goal.counterSecondaryVariable != string.Empty)
        {
            if (goal.counterSecondaryVariable != "maximumCombo" && goal.counterSecondaryVariable != "ringLevelFound" && goal.counterSecondaryVariable != "petLevelFound")
            {
                ProgressManager.UnRegisterEvent(goal.counterSecondaryVariable, goal.SecondaryUpdated);
            }
            else
            {
                ProgressManager.UnRegisterEvent(goal.counterSecondaryVariable, goal.SecondarySet);
            }
        }
        // The tertiary slot follows the same rules as the primary and secondary slots above.
        if (goal.counterTertiaryVariable != null && goal.counterTertiaryVariable != string.Empty)
        {
            if (goal.counterTertiaryVariable != "maximumCombo" && goal.counterTertiaryVariable != "ringLevelFound" && goal.counterTertiaryVariable != "petLevelFound")
            {
                ProgressManager.UnRegisterEvent(goal.counterTertiaryVariable, goal.TertiaryUpdated);
            }
            else
            {
                ProgressManager.UnRegisterEvent(goal.counterTertiaryVariable, goal.TertiarySet);
            }
        }
    }
}
