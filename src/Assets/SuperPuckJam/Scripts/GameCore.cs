/*
 * Awake keeps only the first instance, loads the profile before anything here reads it, sets the
 * reward-ad listener and merges the server's inbox into the saved messages. Gold changes through
 * AdjustCoins are saved at once and announced through CoinsChanged. Generating, upgrading and
 * adding items only change the profile and leave the save to a later SaveProfile or to quitting.
 * Rings and pets are rolled from the static tables: one to three modifiers scaled by item level,
 * names picked at random and a metal chosen by level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SuperPuckJamData;
using OnePF;
using Heyzap;

// The app's singleton, kept across scenes: the profile, sounds, the foreground flash, items, ads, the cash store,
// sign-in and the game's server.
public class GameCore : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later GameCore destroys its own object, so this keeps pointing
	/// at the first.
	/// </summary>
	public static GameCore core;

	public static Color colorGoldenrod = new Color(0.855f, 0.647f, 0.125f, 1f);
	public static Color colorGoalGreen = new Color(0.2f, 0.7f, 0.3f, 1f);
	public static Color colorGoalGrey = new Color(0.5f, 0.5f, 0.5f, 1f);
	public static Color colorLesserRed = new Color(0.85f, 0.25f, 0.25f, 1f);
	public static Color colorMediumGreen = new Color(0.25f, 0.75f, 0.35f, 1f);

	public Profile profile;
	public Statistics statistics = new Statistics();
	public GameType gameType;
	public GameType lastGameType;
	public int adsShown;
	public int gamesPlayedSinceBackup;

	public Sprite[] storeIcons;
	public Sprite[] puckImages;
	public AudioClip[] sounds;
	public AudioSource soundSource;
	public AudioSource soundSourcePaused;
	public Image foreground;
	public OpenIABJam cashStore;
	public TimeScaleIndependentUpdate timeScaleIndependentUpdate;
	/// <summary>
	/// Gold added by RewardAdListener each time a reward ad reports completion.
	/// </summary>
	public float rewardAdCoins = 250f;

	public UnityEvent CoinsChanged = new UnityEvent();

	/// <summary>
	/// Key of the running flash, 0 when none; a newer flash writes its own key, and the older
	/// coroutine sees the change and stops.
	/// </summary>
	private float flashKey;
	/// <summary>
	/// JSON of SendProfile's last upload, null until then, so the first call sends and later ones
	/// send only on change.
	/// </summary>
	private string lastSentProfile;

	// the master variables a generated ring or pet may raise, with their amount at item level 0
	private static readonly Dictionary<string, float> itemModifiers = new Dictionary<string, float>
	{
		{ "masterLuckPercentage", 0.01f }, { "masterGoldModifier", 0.02f }, { "masterGoldModifierItems", 0.03f },
		{ "masterGoldModifierGoals", 0.03f }, { "masterGoldModifierBosses", 0.02f }, { "masterRageGain", 0.03f },
		{ "masterStickRechargeRate", 0.03f }, { "masterStickCriticalPercentage", 0.01f }, { "masterPuckCriticalPercentage", 0.005f },
		{ "masterPuckChargeModifier", 0.02f }, { "masterComboTimer", 0.05f }, { "masterDamageAvoidPercentage", 0.005f },
		{ "masterEnemyMissPercentage", 0.005f }, { "masterSpecialCooldownModifier", 0.02f }, { "masterExperienceMultiplier", 0.02f },
		{ "masterMoneyDropPercentage", 0.002f }
	};
	private static readonly string[] petSpecials = { "specialGambler", "specialMedic", "specialNinja", "specialBartender", "specialTrainer", "specialTimekeeper", "specialElectrician", "specialPyro", "specialFryCook", "specialEquipmentManager", "specialJanitor", "specialReferee" };
	private static readonly string[] petTypes = { "Rat", "Cat", "Dog", "Eagle", "Ferret", "Owl", "Turtle" };
	private static readonly string[] petNames = { "Mustard", "Relish", "Pickles", "Nacho", "Biscuit", "Slapshot", "Zamboni", "Toothless" };
	private static readonly string[] prefixes = { "Mighty", "Lucky", "Angry", "Frozen", "Golden", "Rowdy" };
	private static readonly string[] secondaryPrefixes = { "Hairy", "Tiny", "Loud", "Sneaky" };
	private static readonly string[] suffixes = { "of the North", "of Fury", "of the Rink", "of Beer", "of Glory" };
	/// <summary>
	/// Chosen by item level in steps of five, not at random: 0 to 4 gives Iron, 5 to 9 Bronze, 20
	/// and above Platinum.
	/// </summary>
	private static readonly string[] metals = { "Iron", "Bronze", "Silver", "Gold", "Platinum" };
	private static readonly string[] gems = { "Onyx", "Ruby", "Sapphire", "Emerald", "Diamond" };
	private static readonly string[] ringTypes = { "Ring", "Band", "Signet" };

	void Awake()
	{
		// A duplicate removes itself before touching any state, so the first instance's profile is
		// never replaced.
		if (core != null && core != this)
		{
			Destroy(gameObject);
			return;
		}
		core = this;
		DontDestroyOnLoad(gameObject);
		if (timeScaleIndependentUpdate == null)
		{
			timeScaleIndependentUpdate = gameObject.AddComponent<TimeScaleIndependentUpdate>();
		}
		// Must come before SetAudioVolume and TakeServerMessages, which both read profile.
		profile = ProfileLoader.Load();
		HZIncentivizedAd.SetDisplayListener(RewardAdListener);
		HZIncentivizedAd.Fetch();
		HZInterstitialAd.Fetch();
		SetAudioVolume(1f);
		TakeServerMessages();
	}

	// the messages the server holds for this player join the inbox
	private void TakeServerMessages()
	{
		// A null inbox adds nothing and saves nothing.
		string json = SuperPuckJamServer.TakeInbox();
		if (json == null)
		{
			return;
		}
		try
		{
			// Appended to the messages already held and saved only when parsing succeeds; a parse
			// failure is reported with the profile id and leaves activeMessages as it was.
			profile.activeMessages.AddRange(JsonSerializer.Deserialize<List<ActiveMessage>>(json, ProfileLoader.options));
			SaveProfile();
		}
		catch (Exception e)
		{
			LogException(e, true);
		}
	}

	public static Vector2 RandomVector2(float minX, float maxX, float minY, float maxY)
	{
		return new Vector2(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
	}

	public static Vector3 RandomVector3(float minX, float maxX, float minY, float maxY, float z)
	{
		return new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), z);
	}

	// Sounds

	private AudioClip FindSound(string clip)
	{
		// A linear search by name that skips empty slots; with no match it logs a warning and
		// returns null, which the callers pass straight to PlayOneShot.
		foreach (AudioClip sound in sounds)
		{
			if (sound != null && sound.name == clip)
			{
				return sound;
			}
		}
		Debug.LogWarning("No sound named " + clip);
		return null;
	}

	public void PlaySound(string clip, float pitch = 1f)
	{
		soundSource.pitch = pitch;
		// Pan goes back to centre because the positional overload leaves its pan on the shared
		// source.
		soundSource.panStereo = 0;
		soundSource.PlayOneShot(FindSound(clip), 1f);
	}

	// heard from where it happens: panned by its place across the screen
	public void PlaySound(string clip, Vector3 position, float pitch = 1f)
	{
		soundSource.pitch = pitch;
		// World x from -10 to 10 maps onto pan -1 to 1: x = 5 gives t = 0.75 and pan 0.5. Lerp
		// clamps t, so anything past ±10 pans fully to one side.
		soundSource.panStereo = Mathf.Lerp(-1f, 1f, (position.x + 10f) / 20f);
		soundSource.PlayOneShot(FindSound(clip), 1f);
	}

	public void PlaySoundPaused(string clip)
	{
		soundSourcePaused.PlayOneShot(FindSound(clip), 1f);
	}

	public void SetAudioVolume(float scale)
	{
		soundSource.volume = profile.settings.soundVolume * scale;
		soundSourcePaused.volume = profile.settings.soundVolume * scale;
	}

	// a colour flash over the whole screen in real time: up to alpha in rise seconds, then gone in fall seconds;
	// a flash that does not override leaves a running one alone
	public void FlashForeground(float rise, float fall, Color color, float alpha, bool overrideFlash = false)
	{
		if (flashKey != 0 && !overrideFlash)
		{
			return;
		}
		StartCoroutine(FlashForegroundSub(rise, fall, color, alpha));
	}

	private IEnumerator FlashForegroundSub(float rise, float fall, Color color, float alpha)
	{
		float key = UnityEngine.Random.Range(1f, 10000f);
		flashKey = key;
		Color target = new Color(color.r, color.g, color.b, alpha);
		Color clear = new Color(color.r, color.g, color.b, 0);
		foreground.enabled = true;
		float start = Time.realtimeSinceStartup;
		// Real time, so the flash runs while Time.timeScale is 0; a rise of 0 skips straight to
		// fading, and a fall of 0 straight to clearing.
		while (flashKey == key && Time.realtimeSinceStartup < start + rise)
		{
			foreground.color = Color.Lerp(clear, target, (Time.realtimeSinceStartup - start) / rise);
			yield return null;
		}
		start = Time.realtimeSinceStartup;
		while (flashKey == key && Time.realtimeSinceStartup < start + fall)
		{
			foreground.color = Color.Lerp(target, clear, (Time.realtimeSinceStartup - start) / fall);
			yield return null;
		}
		// Only the flash that still holds the key hides the image and resets the key.
		if (flashKey == key)
		{
			foreground.color = clear;
			foreground.enabled = false;
			flashKey = 0;
		}
	}

	// Coins and profile

	public void AdjustCoins(float amount)
	{
		// Added as given, negative to spend; CoinsChanged listeners run before the save.
		profile.gold += amount;
		CoinsChanged.Invoke();
		SaveProfile();
	}

	public void SaveProfile()
	{
		ProfileLoader.Save(profile);
	}

	public void ResetProfile()
	{
		// The new profile has a new id and the starting items; listeners see its gold of 0.
		profile = new Profile();
		SaveProfile();
		CoinsChanged.Invoke();
	}

	// as a Unity app does on quitting: what was left for a later save is kept
	void OnApplicationQuit()
	{
		SaveProfile();
	}

	public DateTime GetTime()
	{
		return DateTime.Now;
	}

	public string ApplicationVersion()
	{
		return typeof(GameCore).Assembly.GetName().Version.ToString(3);
	}

	// the experience that finishes a level, counted from the start: 200 for level 1, 600 for level 2, ...
	public float GetNextLevelExperience(int level)
	{
		if (level <= 0)
		{
			return 0;
		}
		// Level 3 gives 100 × 3 × 4 = 1200; a level of 0 or less gives 0.
		return 100f * level * (level + 1);
	}

	// Rings, pets and equipment

	public int GenerateNewPetID()
	{
		return NextID(profile.pets.Keys);
	}

	public int GenerateNewRingID()
	{
		return NextID(profile.rings.Keys);
	}

	public int GenerateNewEventID()
	{
		List<int> ids = new List<int>();
		foreach (SuperPuckJamData.Event e in profile.events)
		{
			ids.Add(e.id);
		}
		return NextID(ids);
	}

	private int NextID(IEnumerable<int> ids)
	{
		// One more than the largest id, or 1 when there are none, so ids freed below the largest
		// are not reused: ids 1 and 4 give 5.
		int next = 1;
		foreach (int id in ids)
		{
			next = Math.Max(next, id + 1);
		}
		return next;
	}

	private static string Pick(string[] choices)
	{
		// Each entry has equal odds, since the int overload of Random.Range excludes its maximum.
		return choices[UnityEngine.Random.Range(0, choices.Length)];
	}

	// one to three different master variables, stronger with the item level
	private List<KeyValuePair<string, float>> RollModifiers(float itemLevel)
	{
		List<string> names = new List<string>(itemModifiers.Keys);
		List<KeyValuePair<string, float>> rolled = new List<KeyValuePair<string, float>>();
		// One modifier, two above item level 5 and three above 10: item level 8 gets two.
		int count = 1 + (itemLevel > 5 ? 1 : 0) + (itemLevel > 10 ? 1 : 0);
		for (int i = 0; i < count; i++)
		{
			string name = names[UnityEngine.Random.Range(0, names.Count)];
			names.Remove(name);
			// The amount is base × (1 + itemLevel / 4) × a random 0.8 to 1.2. At item level 8,
			// masterGoldModifier's 0.02 becomes 0.048 to 0.072, rounded to four decimals.
			float amount = itemModifiers[name] * (1f + itemLevel * 0.25f) * UnityEngine.Random.Range(0.8f, 1.2f);
			rolled.Add(new KeyValuePair<string, float>(name, (float)Math.Round(amount, 4)));
		}
		while (rolled.Count < 3)
		{
			rolled.Add(new KeyValuePair<string, float>(null, 0));
		}
		return rolled;
	}

	// the level, power, looks and modifiers of a new ring or pet of this item level
	private void Roll(FoundItem item, float itemLevel, int iconNumber)
	{
		List<KeyValuePair<string, float>> modifiers = RollModifiers(itemLevel);
		item.itemLevel = itemLevel;
		item.level = 1;
		// Item level 0 allows no upgrade, 1 to 4 allow one and 5 to 8 allow two; item level 6
		// gives 1 + ceil(1.5) = 3 levels in all.
		item.maxLevel = 1 + Mathf.Ceil(itemLevel / 4f);
		item.iconNumber = iconNumber;
		item.imageNumber = UnityEngine.Random.Range(0, 5);
		item.modifierPrimaryVariable = modifiers[0].Key;
		item.modifierPrimary = modifiers[0].Value;
		item.modifierSecondaryVariable = modifiers[1].Key;
		item.modifierSecondary = modifiers[1].Value;
		item.modifierTertiaryVariable = modifiers[2].Key;
		item.modifierTertiary = modifiers[2].Value;
	}

	public Pet GenerateNewPet(float itemLevel)
	{
		Pet pet = new Pet();
		pet.id = GenerateNewPetID();
		Roll(pet, itemLevel, 42);
		pet.nameType = Pick(petTypes);
		pet.movementType = pet.nameType == "Eagle" || pet.nameType == "Owl" ? "fl" : "wa";
		pet.nameName = Pick(petNames);
		pet.namePrefix = Pick(prefixes);
		pet.namePrefixSecondary = itemLevel > 8 ? Pick(secondaryPrefixes) : null;
		pet.nameSuffix = itemLevel > 4 ? Pick(suffixes) : null;
		pet.modifierSpecialType = Pick(petSpecials);
		// Neither saved nor equipped here; the id is one past every existing key, so Add cannot
		// hit a duplicate.
		profile.pets.Add(pet.id, pet);
		ProgressManager.SetPetLevel(itemLevel);
		if (pet.nameType == "Rat")
		{
			CompleteAchievement(SocialAchievement.Rat);
		}
		return pet;
	}

	public Ring GenerateNewRing(float itemLevel)
	{
		Ring ring = new Ring();
		ring.id = GenerateNewRingID();
		Roll(ring, itemLevel, 43);
		ring.nameMetal = metals[Math.Min(metals.Length - 1, (int)(itemLevel / 5f))];
		ring.nameGem = Pick(gems);
		ring.nameType = Pick(ringTypes);
		ring.namePrefix = Pick(prefixes);
		ring.nameSuffix = itemLevel > 4 ? Pick(suffixes) : null;
		profile.rings.Add(ring.id, ring);
		ProgressManager.SetRingLevel(itemLevel);
		return ring;
	}

	// a level up to its maximum, each raising its modifiers by a tenth
	private static void Upgrade(FoundItem item)
	{
		// At maxLevel nothing changes; below it the raises compound, so 0.05 becomes 0.0605 after
		// two upgrades, and GetCost rises with the level.
		if (item.level < item.maxLevel)
		{
			item.level++;
			item.modifierPrimary *= 1.1f;
			item.modifierSecondary *= 1.1f;
			item.modifierTertiary *= 1.1f;
		}
	}

	public void UpgradeRing(int id)
	{
		// An unknown id throws KeyNotFoundException.
		Upgrade(profile.rings[id]);
	}

	public void UpgradePet(int id)
	{
		Upgrade(profile.pets[id]);
	}

	public void AddEquipment(string code, int imageNumber, string variable1, float modifier1, EquipmentSlot slot)
	{
		// The shorter overloads fill unused slots with a null name and 0.
		AddEquipment(code, imageNumber, variable1, modifier1, null, 0, null, 0, slot);
	}

	public void AddEquipment(string code, int imageNumber, string variable1, float modifier1, string variable2, float modifier2, EquipmentSlot slot)
	{
		AddEquipment(code, imageNumber, variable1, modifier1, variable2, modifier2, null, 0, slot);
	}

	public void AddEquipment(string code, int imageNumber, string variable1, float modifier1, string variable2, float modifier2, string variable3, float modifier3, EquipmentSlot slot)
	{
		Equipment item = new Equipment();
		item.imageNumber = imageNumber;
		item.equipmentSlot = (int)slot;
		item.modifierPrimaryVariable = variable1;
		item.modifierPrimary = modifier1;
		item.modifierSecondaryVariable = variable2;
		item.modifierSecondary = modifier2;
		item.modifierTertiaryVariable = variable3;
		item.modifierTertiary = modifier3;
		// Replaces an item with the same code instead of throwing; nothing is equipped or saved
		// here.
		profile.equipment[code] = item;
	}

	// Ads

	public void LoadBannerAd()
	{
		// Skipped when the player has hideAds; a banner already up is left alone.
		if (!profile.hideAds)
		{
			HZBannerAd.Show("bottom");
		}
	}

	public void HideBannerAds()
	{
		HZBannerAd.Hide();
	}

	public bool RewardAdAvailable()
	{
		return HZIncentivizedAd.IsAvailable();
	}

	// -1 when no reward ad is ready, 0 when it failed to show, 1 when shown
	public int ShowRewardAd()
	{
		if (!HZIncentivizedAd.IsAvailable())
		{
			return -1;
		}
		try
		{
			// A result of 1 only means Show did not throw; the coins come from RewardAdListener
			// when the SDK reports the ad watched to the end.
			HZIncentivizedAd.Show();
			return 1;
		}
		catch (Exception e)
		{
			LogException(e, false);
			return 0;
		}
	}

	private void RewardAdListener(string state, string tag)
	{
		// Other states are ignored; a new ad is fetched only after a completed one.
		if (state == "incentivized_result_complete")
		{
			AdjustCoins(rewardAdCoins);
			HZIncentivizedAd.Fetch();
		}
	}

	// Cash store

	public bool InitializeCashStore()
	{
		cashStore.Initialize();
		return cashStore.IsInitialized();
	}

	public void DisableCashStore()
	{
		OpenIAB.unbindService();
	}

	// Sign-in, leaderboards and achievements

	public bool SocialAuthentication
	{
		get { return Social.localUser.authenticated; }
	}

	public void SocialAuthenticate(bool showErrors)
	{
		Social.localUser.Authenticate(success =>
		{
			if (!success && showErrors)
			{
				Engine.Print("Sign-in failed");
			}
		});
	}

	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void UpdateLeaderboard(SocialLeaderboard board, float value)
	{
		// The score is truncated to a whole number, and the leaderboard id is the enum member's
		// name.
		Social.ReportScore((long)value, board.ToString(), success => { });
	}

	public void CompleteAchievement(SocialAchievement achievement)
	{
		Social.ReportProgress(achievement.ToString(), 100.0, success => { });
	}

	public void ProcessLevelAchievements()
	{
		if (profile.level >= 10)
		{
			CompleteAchievement(SocialAchievement.Veteran);
		}
	}

	public void ProcessPurchaseAchievements()
	{
		if (profile.statisticsTotals.upgradesPurchased >= 10)
		{
			CompleteAchievement(SocialAchievement.Shopper);
		}
	}

	public void ProcessGoalAchievements()
	{
		if (profile.statisticsTotals.goalsCompleted >= 10)
		{
			CompleteAchievement(SocialAchievement.GoalGetter);
		}
	}

	public void ProcessEquipmentAchievements()
	{
		if (profile.equippedEquipment.Count >= Enum.GetValues(typeof(EquipmentSlot)).Length)
		{
			CompleteAchievement(SocialAchievement.Outfitted);
		}
	}

	public void ProcessComboAchievements()
	{
		if (profile.statisticsBest.maximumCombo >= 25)
		{
			CompleteAchievement(SocialAchievement.ComboKing);
		}
	}

	// The game's server

	// uploads the profile; unless forced, only when it changed since the last upload
	public IEnumerator SendProfile(bool force)
	{
		// Serialized on every call for the comparison; the upload runs before the single yield, so
		// it happens as soon as the coroutine starts.
		string json = JsonSerializer.Serialize(profile, ProfileLoader.options);
		if (force || json != lastSentProfile)
		{
			SuperPuckJamServer.Upload("profile", json);
			lastSentProfile = json;
		}
		yield return null;
	}

	public IEnumerator SendProfileBackup()
	{
		// Always uploads and leaves lastSentProfile unchanged.
		SuperPuckJamServer.Upload("backup", JsonSerializer.Serialize(profile, ProfileLoader.options));
		yield return null;
	}

	public IEnumerator SendProfileBackupManual()
	{
		SuperPuckJamServer.Upload("backupmanual", JsonSerializer.Serialize(profile, ProfileLoader.options));
		yield return null;
	}

	// a report to the server; with the profile's id when asked
	public void LogException(Exception e, bool withProfile)
	{
		SuperPuckJamServer.Report(e.GetType().Name + ": " + e.Message + (withProfile ? " (profile " + profile.id + ")" : ""));
	}
}
