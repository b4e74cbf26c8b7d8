/*
 * The saved player state, whose field initializers define a new player, used when ProfileLoader
 * finds no file and by GameCore.ResetProfile. The other classes here are plain records stored
 * inside it. Owned items sit in dictionaries keyed by code or id. equippedEquipment and
 * equippedSpecialAttacks hold keys into equipment and specialAttacks, while equippedRings and
 * equippedPets hold Ring and Pet objects themselves.
 */
using System;
using System.Collections.Generic;

namespace SuperPuckJamData
{
	// The saved game. A new profile starts at level 1 with the regulation puck equipped and Puck Storm ready.
	[Serializable]
	public class Profile
	{
		/// <summary>
		/// A new GUID per construction, so a reset changes it; loading writes the stored id over
		/// it.
		/// </summary>
		public string id = Guid.NewGuid().ToString();
		public float gold;
		public float level = 1;
		public float experience;
		public float perceivedLevel = 1;
		public float perceivedExperience;
		public int gamesPlayed;
		public int lastGameMode;
		public bool hideTutorial;
		public bool hideAds;
		public Settings settings = new Settings();
		public Upgrades upgrades = new Upgrades();
		public Statistics statisticsTotals = new Statistics();
		public Statistics statisticsBest = new Statistics();
		/// <summary>
		/// Each starts with two empty records, so indexes 0 and 1 are valid on a new profile.
		/// </summary>
		public List<Statistics> statsTotals = new List<Statistics> { new Statistics(), new Statistics() };
		public List<Statistics> statsBest = new List<Statistics> { new Statistics(), new Statistics() };
		/// <summary>
		/// Both game types start with an empty, key-ordered set, so either can be looked up at
		/// once.
		/// </summary>
		public Dictionary<int, SortedDictionary<int, Goal>> currentGoals = new Dictionary<int, SortedDictionary<int, Goal>>
		{
			{ (int)GameType.Classic, new SortedDictionary<int, Goal>() },
			{ (int)GameType.Casual, new SortedDictionary<int, Goal>() }
		};
		public Dictionary<int, Dictionary<int, string>> completedGoals = new Dictionary<int, Dictionary<int, string>>
		{
			{ (int)GameType.Classic, new Dictionary<int, string>() },
			{ (int)GameType.Casual, new Dictionary<int, string>() }
		};
		public Dictionary<int, Goal> activeSpecialGoals = new Dictionary<int, Goal>();
		public List<Event> events = new List<Event>();
		public List<ActiveMessage> activeMessages = new List<ActiveMessage>();
		/// <summary>
		/// The basic puck is owned and equipped from the start; GameCore.AddEquipment replaces an
		/// entry with the same code.
		/// </summary>
		public Dictionary<string, Equipment> equipment = new Dictionary<string, Equipment>
		{
			{ "Equipment-BasicPuck", new Equipment { imageNumber = 0, equipmentSlot = (int)EquipmentSlot.Puck } }
		};
		/// <summary>
		/// Keyed by EquipmentSlot as int; ProcessEquipmentAchievements completes Outfitted once
		/// this has as many entries as EquipmentSlot has values.
		/// </summary>
		public Dictionary<int, string> equippedEquipment = new Dictionary<int, string> { { (int)EquipmentSlot.Puck, "Equipment-BasicPuck" } };
		public Dictionary<int, Ring> rings = new Dictionary<int, Ring>();
		/// <summary>
		/// ProfileLoader's options set no reference handling, so a ring stored both here and in
		/// rings is read back as two separate objects, and later changes to one do not reach the
		/// other.
		/// </summary>
		public Dictionary<int, Ring> equippedRings = new Dictionary<int, Ring>();
		public Dictionary<int, Pet> pets = new Dictionary<int, Pet>();
		public Dictionary<int, Pet> equippedPets = new Dictionary<int, Pet>();
		/// <summary>
		/// PuckStorm is keyed and named the same, and slot 0 of equippedSpecialAttacks refers to it
		/// by that key.
		/// </summary>
		public Dictionary<string, SpecialAttack> specialAttacks = new Dictionary<string, SpecialAttack>
		{
			{ "PuckStorm", new SpecialAttack { name = "PuckStorm", modifierCooldown = 25f, modifierRage = 1f, modifierRageStart = 0.5f, level = 1f, modifierPrimary = 7f, modifierSecondary = 0f, iconNumber = 9 } }
		};
		public Dictionary<int, string> equippedSpecialAttacks = new Dictionary<int, string> { { 0, "PuckStorm" } };
	}

	[Serializable]
	public class Settings
	{
		public float musicVolume = 1f;
		public float soundVolume = 1f;
		public float graphicQuality = 5f;
		public float difficulty;
		public bool invertYAxis;
		public bool hideQuitConfirmation;
		public bool cameraShaking = true;
		public bool rememberGameMode;
	}

	[Serializable]
	public class Upgrades
	{
		public int life;
		public int autoHit;
		public int increasedItems;
		public int increasedRage;
		public int increasedLuck;
		public int criticalAttack;
		public int criticalPuck;
		public int adrenaline;
		public int flamingPunch;
		public int goreDeath;
		public int decapitateDeath;
		public int autoPreempt;
		public int autoEnrage;
		public int autoPrevent;
		public int anyCritical;
		public int quickStick;
		public int quickCharge;
		public int caseBoost;
		public int ringBoost;
		public int petAbilityBoost;
		public int experienceBoost;
		public int delivery;
	}

	[Serializable]
	public class Equipment
	{
		public int imageNumber;
		public int equipmentSlot;
		public float modifierPrimary;
		public float modifierSecondary;
		public float modifierTertiary;
		public string modifierPrimaryVariable;
		public string modifierSecondaryVariable;
		public string modifierTertiaryVariable;
	}

	[Serializable]
	public class SpecialAttack
	{
		public string name;
		public int iconNumber;
		public float level;
		public float modifierCooldown;
		public float modifierRage;
		public float modifierRageStart;
		public float modifierLife;
		public float modifierPrimary;
		public float modifierSecondary;
		public float modifierTertiary;
	}

	/// <summary>
	/// Also filled from the server inbox by GameCore.TakeServerMessages; with ProfileLoader's
	/// options, JSON names must match these field names exactly, case included.
	/// </summary>
	[Serializable]
	public class ActiveMessage
	{
		public string title;
		public string message;
		public string imageUrl;
		public bool preserveAspect;
		public string linkUrl;
		public bool cancelable;
		public string audio;
		public float addGold;
		public string actionType;
		public string actionData;
		public string objectType;
		public string objectData;
		public bool active;
		public int maxExecutions;
		public DateTime expirationDate;
	}
}
