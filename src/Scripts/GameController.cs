/*
 * Runs one round of play. Awake folds the profile's upgrades, equipped gear, rings, pets, active
 * events and player level into the master* modifier fields, then starts either the tutorial or the
 * Ready/Go countdown. Each frame, Update reads touch, mouse and keyboard input and counts down
 * gameModeTimer; when it runs out, SetNewMode picks the next phase: routine spawning, a swipe
 * prompt, a scripted storm or a boss check. Hit handlers called from projectiles, enemies and
 * bosses feed score, gold, rage, combo and ProgressManager statistics, and area attacks sweep
 * enemyPools and the projectiles list. GameOver freezes play, then ProcessRewards opens cases and
 * settles goals before depositing the run's gold into the profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SuperPuckJamData;

public class GameController : MonoBehaviour {	

	/// <summary>
	/// Input button polled while aiming. When touch 0 is not the finger that started the aim, the
	/// mouse position is used while this button is held.
	/// </summary>
	public const string stringFire1 = "Fire1";
	// Variable Region
	public Camera myCamera;
	/// <summary>
	/// World-space rectangle seen by the camera. Awake fills it once through OrthographicBounds,
	/// using the screen aspect at that moment.
	/// </summary>
	public Bounds cameraBounds;
	public GoogleAnalyticsV3 googleAnalytics;

	public Transform myTransform;
	/// <summary>
	/// A touch that begins inside TouchZoneLeft starts aiming a puck. TouchZoneChoice is only
	/// checked while a Choice or Tutorial phase is running.
	/// </summary>
	public BoxCollider2D TouchZoneLeft; //Puck
	public BoxCollider2D TouchZoneChoice; //Choice
	/// <summary>
	/// Four special-attack slots. Update maps keys 4, 3, 2 and 1 to indexes 0 to 3, and
	/// InitializeSpecialButtons locks any slot with no equipped attack.
	/// </summary>
	public SpecialAttackButton[] specialButtons;
	public SpecialAttackButton itemButton;
	public AudioSource audioMain;
	public AudioSource audioAux;
	public AudioSource chargeSound;
	public Toggle HideQuitConfirm;

	public GameObject puck;
	public GameObject bottle;
	public GameObject molotov;
	public GameObject crate;
	public GameObject crate2;
	public GameObject keg;
	public GameObject kegBig;
	public GameObject blimpKeg;
	public GameObject blimp;
	public GameObject blimpFast;
	public GameObject lightFixture;
	public GameObject lightFixtureZap;

	public GameObject bottlePiece;
	public Sprite[] bottlePieces;
	public GameObject cratePiece;
	public Sprite[] cratePieces;
	public Sprite[] cratePieces2;
	public GameObject waveAttack;
	public GameObject waveAttackUltra;
	public GameObject kegPiece;
	public Sprite[] kegPieces;
	public GameObject cameraFlash;
	public GameObject[] items;
	public GameObject tire;
	public GameObject tires;
	public GameObject glass;
	public GameObject tShirt;
	public GameObject[] goalieStick;

	public GameObject beerSplash;
	public GameObject beerSplashBig;
	public GameObject swing;
	public GameObject crateBreak;
	public GameObject glassBreak;
	public GameObject glassZap;
	public GameObject glassBreak2;
	public GameObject bloodSplash;

	public GameObject tutorial;
	public GameObject textGameOver;
	public GameObject buttonDone;
	public GameObject panelPause;
	public CasesPanel panelCases;
	public GoalPanel panelGoals;
	public GameObject canvasConfirm;
	public GameObject canvas;
	public SurfaceEffector2D groundEffector;

	public GameObject choiceArrows;
	public GameObject upArrow;
	public GameObject downArrow;
	public GameObject choiceText;
	public GameObject pauseButton;
	public GameObject readyText;
	public GameObject goText;
	public GameObject swirl;
	public ParticleSystem puckChargeParticles;
	public GameObject puckChargeParticlesDone;

	/// <summary>
	/// Single-type pools used by the spawn helpers and EnemyStorm to pick which kind of enemy
	/// appears.
	/// </summary>
	public ObjectPooler enemyPool;
	public ObjectPooler enemyPoolHardPuncher;
	public ObjectPooler enemyPoolHard;
	public ObjectPooler enemyPoolHardSlasher;
	public ObjectPooler enemyPoolFastSlasher;
	/// <summary>
	/// Area attacks such as HarmEnemiesNear and the stick swing walk only this array. An enemy pool
	/// left out of it would still spawn enemies, but sweeps would never reach them.
	/// </summary>
	public ObjectPooler[] enemyPools;

	public ObjectPooler puckPool;
	public PlayerController player;
	public GameObject canvasConfirmDismiss;
	public Text textConfirmDismissTitle;
	public Text textConfirmDismissAmount;
	public Text textConfirmDismissHeader;
	public Image imageCoinDismiss;
	public Button buttonCoinDismiss;

	[HideInInspector]
	public float score;
	[HideInInspector]
	public float gold;
	[HideInInspector]
	public static GameController game;
	[HideInInspector]
	public GameCore core;

	/// <summary>
	/// Both gameOver and paused stop the gameplay branch of Update. AnimateSwirl also raises paused
	/// while time is frozen for a special attack.
	/// </summary>
	public bool gameOver;
	public bool paused;
	/// <summary>
	/// Scales spawn rates, projectile impulses, phase durations and distance. It starts at 0.875 in
	/// Classic or 0.765 otherwise, rises in NormalMode, and is lowered by Slow items.
	/// </summary>
	public float speed;
	public float gameTime;
	/// <summary>
	/// Grows each live frame by speed × masterDistanceMultiplier × delta time, further multiplied
	/// by masterBossSpeedModifier during a boss. Each case pickup records its current value.
	/// </summary>
	public float distance;
	/// <summary>
	/// combo counts hits since the last cash-in. multiplier is the score factor last chosen by
	/// AddScore.
	/// </summary>
	public float combo;
	public float multiplier;

	public GameMode gameMode;
	/// <summary>
	/// Seconds left in the current phase; Update calls SetNewMode once it reaches zero. Storm
	/// coroutines only ever raise it, except BottleStorm, which zeroes it when its volley ends.
	/// </summary>
	public float gameModeTimer;

	/// <summary>
	/// Distance at which each case was picked up. ProcessCases uses every entry to size that case's
	/// pet, ring or gold reward.
	/// </summary>
	public List<float> casesCollected;

	/// <summary>
	/// Weight behind per-frame spawn rolls. NormalMode adds masterDifficultyIncrement per second to
	/// it.
	/// </summary>
	public float difficulty;

	public bool puckStart;
	/// <summary>
	/// Seconds the current aim has been held. ThrowPuck reads it for charge, remaps it into a force
	/// factor, then clears it.
	/// </summary>
	private float puckTime;

	public bool choiceStart;
	/// <summary>
	/// Swipe the current prompt requires: -1 down, 1 up, 0 either. It is drawn in Choice.
	/// </summary>
	public int choiceMode; //0 = any
	/// <summary>
	/// Counts the 0.1-second ticks of PeriodicUpdate since the last ApplyCombo. Once it passes
	/// masterComboTimer, the combo is cashed in and cleared.
	/// </summary>
	private int comboCounter;
	/// <summary>
	/// Cooldown after a throw or stick swing. A new aim may only start once it is at or below zero.
	/// </summary>
	private float attackTimer;

	/// <summary>
	/// Seconds since the last thrown projectile and the last enemy spawn. NormalMode forces a spawn
	/// when either grows past its limit.
	/// </summary>
	private float lastProjectile;
	private float lastEnemy;
	/// <summary>
	/// Drag-back throws since the last player-caused enemy hit or special attack.
	/// puckMissCounterLast lets Update charge the rage penalty only on frames where this count
	/// actually rose.
	/// </summary>
	public int puckMissCounter;
	private int puckMissCounterLast;

	private Vector2 tempPoint;
	private Sprite puckImage;
	public bool attackEnabled;
	public bool tutorialTrigger;
	/// <summary>
	/// Each projectile spawned by the Throw and Instantiate helpers is appended here. Sweeps skip
	/// entries flagged disabled or dying.
	/// </summary>
	public List<Projectile> projectiles = new List<Projectile>();
	public bool puckCharged;
	/// <summary>
	/// Spawn point just right of the view, used for choice walls, tire storms, speed items and
	/// storm drops.
	/// </summary>
	public Vector3 offscreen = new Vector3(10, -0.9f, 1);
	[HideInInspector]
	public Vector2[] fingerStartPosition = new Vector2[10];
	int[] puckFinger = new int[10];
	/// <summary>
	/// One-item reserve slot. saveItem is a one-shot request that sends the next eligible item into
	/// the slot; SaveItem clears the request.
	/// </summary>
	public Item savedItem;
	public bool saveItem;
	/// <summary>
	/// frameRateDeltaTime is a smoothed frame time and frameRate its inverse. The avg, min and max
	/// fields are sampled by PeriodicUpdate and reported by ProcessStatistics.
	/// </summary>
	public float frameRateDeltaTime;
	public float frameRateAvgTotal;
	public float frameRateAvgCount;
	public float frameRateMin;
	public float frameRateMax;
	public float frameRate;
	// Variable Region End
	// Modifiers Region
	public float masterBossSpeedModifier;
	public float masterSpeedIncrement;
	public float masterDifficultyIncrement;
	public float masterDistanceMultiplier;
	public float masterBlimpChanceMultiplier;
	public float masterBlimpJetChance;
	public float masterShieldProtectionAmount;
	public float masterMagicStickTimeMultiplier;
	public float masterWaveAttackDamage;
	public float masterLuckPercentage;

	public float masterGoldModifier;
	public float masterGoldModifierItems;
	public float masterGoldModifierGoals;
	public float masterGoldModifierBosses;
	public float masterRagePuckCount;
	public float masterRageHitLoss;
	public float masterRagePuckLoss;
	public float masterRageGain;
	public float masterRageEnragePercentage;
	public float masterStickRechargeRate;
	public float masterStickCriticalPercentage;
	public float masterStickCounterattackPercentage;
	public float masterStickPreemptivePercentage;
	public float masterStickAutoDamage;
	public float masterStickDamage;
	public float masterStickAttackDelay;
	public float masterPuckCriticalPercentage;
	public float masterPuckCriticalThreshold;
	public float masterPuckChargeModifier;
	public float masterPuckWeakSpotForgivnessPercentage;
	public float masterPuckDecapitationPercentage;
	public float masterPuckFoodModifier;
	public float masterPuckRainbowKillPercentage;
	public float masterPuckAttackDelay;
	public float masterComboTimer;
	public float masterDamageAvoidPercentage;
	public float masterDamageAvoidCriticalPercentage;
	public float masterEnemyMissPercentage;
	public float masterSpecialCooldownModifier;
	public float masterSpecialRageRequirementModifier;
	public float masterSpecialRageCostModifier;
	public float masterToiletPaperExplosionPercentage;
	public float masterComboBaseMultiplier;
	public float masterRingChancePercentage;
	public float masterCaseChanceMultiplier;
	public float masterMoneyDropPercentage;
	public float masterPoisonImmunityPercentage;
	public float masterStickAttackHitScreenPercentage;
	public float masterBottleRageMultiplier;
	public float masterKegDamage;
	public float masterStickAttackFiresWavePercentage;
	public float masterSpecialTimerResetPercentage;
	public float masterLightZapChance;
	public float masterLightChanceMultiplier;
	public float masterLightDamageRadiusMultiplier;
	public float masterLightDamage;
	public float masterEnemyExplosionPercentage;
	public float masterRandomHealingPercentage;
	public float masterMegaCriticalPercentage;
	public float masterMissedCratesReleaseItemPercentage;
	public float masterCaseItemLevelMultiplier;
	public float masterBossDifficultySubtrationPercentage;
	public float masterBossLifeMultiplier;
	public float masterEventDifficultyModifier;
	public bool masterAllowItemGrab;
	public float masterWaveAttackDoubleDamagePercentage;
	public float masterShieldDamage;
	public float masterGoldModifierCases;
	public float masterGrenadeDamage;
	public float masterPoisonEnragePercentage;
	public float masterExperienceMultiplier;
	public float masterSpecialCooldownPercentageModifier;
	public float masterTransmutePercentage;
	public float masterPuckMagicMisslePercentage;
	public float masterChargedShotMultiplier;
	//Modifiers Region End
	
	private void Awake () {
		// Set before anything else, so ApplyEquipment's use of
		// game.masterPuckRainbowKillPercentage and every other game.* access below see this
		// instance.
		game = this;

		// Spins until the shared GameCore instance exists. Everything after this dereferences
		// core.
		while (core == null) {
			core = GameCore.core;
		}

		// Fresh per-run statistics object. ProcessStatistics later stamps it with the time of day
		// and the game length.
		core.statistics = new Statistics ();
		cameraBounds = OrthographicBounds (myCamera);

		// Clears every listener on the coins-changed event, so handlers left from an earlier scene
		// do not fire during this run.
		core.CoinsChanged.RemoveAllListeners ();

		// Graphics quality comes from the saved settings, cast to Unity's quality level index.
		// Frame rate is capped at 60.
		QualitySettings.SetQualityLevel((int)core.profile.settings.graphicQuality);
		Application.targetFrameRate = 60;
		InitializeAudio();

		// Score multiplier starts at 1. The player's swing meter starts at one third, so an early
		// tap cannot swing the stick unless rage is full.
		multiplier = 1;
		player.swing = 0.33f;
		// A debug flag in PlayerPrefs turns on the frame-rate display component attached to the
		// ground effector's object.
		if (PlayerPrefs.GetInt ("DebugMode") == 1) {
			groundEffector.GetComponent<FPSDisplay> ().enabled = true;
		}

		// Order matters here. The player starts first. ApplyEquipment then sets life and every
		// master modifier. InitializeSpecialButtons reads the cooldown and rage modifiers that
		// ApplyEquipment has just produced.
		player.StartUp();
		ApplyEquipment();
		InitializeSpecialButtons ();

		// With the tutorial skipped, a Scripted phase with a 1000-second timer keeps NormalMode
		// from spawning until ReadyGoSub switches to Normal. Goal event tracking is registered
		// only in this branch.
		if (core.profile.hideTutorial == true) {
			gameMode = GameMode.Scripted;
			gameModeTimer = 1000;

			ReadyGo();
			ProgressManager.RegisterGoalEvents ();
			GoalManager.RegisterGoalEvents ();
		}

		else {
			(GameObject.Instantiate (tutorial) as GameObject).GetComponent<Tutorial>().StartTutorial(game, player);
		}

		// The puck sprite comes from the equipment stored under slot key 3. That slot and its
		// equipment entry must both exist in the profile, or the dictionary lookup throws.
		puckImage = core.puckImages[core.profile.equipment[core.profile.equippedEquipment[3]].imageNumber];
		// Starts the 0.1-second tick that handles combo expiry, frame-rate sampling and random
		// healing for as long as this object lives.
		StartCoroutine (PeriodicUpdate());
		googleAnalytics.LogScreen ("Game");
		// Ad preloading is requested once at scene start; PrepareAds skips it when the profile
		// hides ads.
		PrepareAds ();
	}

	/// <summary>
	/// Public entry for the Ready/Go countdown. Awake calls it when the tutorial is skipped.
	/// </summary>
	public void ReadyGo() {
		StartCoroutine(ReadyGoSub());
	}

	/// <summary>
	/// Shows Ready for 1.5 s, then Go: attacks are enabled, gameTime restarts, and the Normal phase
	/// begins with a 10-second timer. About 0.4 s later, lastEnemy and lastProjectile are preset.
	/// At speed 0.875, an enemy is forced once lastEnemy passes 5/0.875 ≈ 5.7, about 2.2 s later,
	/// and a projectile once lastProjectile passes 15/0.875 ≈ 17.1, about 10 s later.
	/// </summary>
	public IEnumerator ReadyGoSub() {
		readyText.SetActive(true);
		readyText.GetComponent<FadeInOut>().FadeIn(1);
		yield return new WaitForSeconds(1.5f);
		readyText.SetActive(false);

		goText.SetActive(true);
		GameCore.core.PlaySound("AirHorn");
		attackEnabled = true;
		gameTime = 0;
		gameMode = GameMode.Normal;
		gameModeTimer = 10;
		yield return new WaitForSeconds(0.2f);
		goText.GetComponent<FadeInOut>().FadeOut(0.2f);
		yield return new WaitForSeconds(0.2f);
		lastEnemy = 3.5f;
		lastProjectile = 7f;
		goText.SetActive(false);
	}
	
	/// <summary>
	/// Rebuilds every master modifier in a fixed order: mode-dependent bases, then additive bonuses
	/// from each equipped slot, each ring, each pet and its special, each event inside its date
	/// window, then level perks, and finally non-Classic scaling. Because scaling comes last, it
	/// also shrinks the bonuses. For example, masterGoldModifier 1 + 0.2 from a ring + 0.05 at
	/// level 7 is 1.25 in Classic but 0.625 otherwise.
	/// </summary>
	private void ApplyEquipment() {
		// Life is 3 plus purchased life upgrades, and the run starts at full life.
		player.maxLife = 3 + core.profile.upgrades.life;
		player.life = player.maxLife;

		// Classic starts faster and ramps faster. Its starting speed is 0.875 against 0.765, its
		// difficulty is the setting + 0.007 against - 0.02, and its per-second increments are
		// larger too.
		if (GameCore.core.gameType == GameType.Classic) {
			speed = 0.875f;
			difficulty = GameCore.core.profile.settings.difficulty + 0.007f;
			masterDifficultyIncrement = 0.00158f;
			masterSpeedIncrement = 0.0011f;
			masterDistanceMultiplier = 6.65f;
			masterBossDifficultySubtrationPercentage = 1f;
		}
		else {
			speed = 0.765f;
			difficulty = GameCore.core.profile.settings.difficulty - 0.02f;
			masterDifficultyIncrement = 0.001225f;
			masterSpeedIncrement = 0.00075f;
			masterDistanceMultiplier = 7.575f;
			masterBossDifficultySubtrationPercentage = 0.75f;
		}
		masterEventDifficultyModifier = 1;

		masterBlimpChanceMultiplier = 1.1f;
		masterBlimpJetChance = 0.285f;

		masterShieldProtectionAmount = 1f;
		masterMagicStickTimeMultiplier = 1f;
		masterWaveAttackDamage = 1f;
		
		masterBossSpeedModifier = 0.75f;
		masterBossLifeMultiplier = 1f;

		masterLuckPercentage = 0;

		masterGoldModifier = 1;
		masterGoldModifierItems = 1;
		masterGoldModifierGoals = 1;
		masterGoldModifierBosses = 1;

		masterTransmutePercentage = 0;
		masterChargedShotMultiplier = 2f;

		masterRagePuckCount = 5f;
		masterRagePuckLoss = 0.04f;
		masterRageHitLoss = 0.5f;
		// Upgrade-driven bases grow linearly with upgrade level. For example, quickStick 2 gives a
		// recharge rate of 0.25 + 0.16 = 0.41 and a stick delay of 0.66 - 0.32 = 0.34 s.
		masterRageGain = 1 + 0.1f * core.profile.upgrades.increasedRage;
		masterRageEnragePercentage = core.profile.upgrades.autoEnrage * 0.05f;
		masterStickRechargeRate = 0.25f + (GameCore.core.profile.upgrades.quickStick * 0.08f);
		masterStickCriticalPercentage = 0.5f * core.profile.upgrades.criticalAttack;
		masterStickCounterattackPercentage = GameCore.core.profile.upgrades.autoHit * 0.15f;		
		masterStickPreemptivePercentage = GameCore.core.profile.upgrades.autoPreempt * 0.05f;
		masterStickAutoDamage = 1 + core.profile.upgrades.adrenaline;
		masterStickDamage = 1;
		masterStickAttackDelay = 0.66f - 0.16f * core.profile.upgrades.quickStick;
		masterPuckCriticalPercentage = core.profile.upgrades.criticalPuck * 0.0225f;
		// Force a throw must exceed before it can roll a critical: 10 without the anyCritical
		// upgrade, 0 with one level of it.
		masterPuckCriticalThreshold = 10 - 10 * core.profile.upgrades.anyCritical;
		masterPuckChargeModifier = 0.35f * core.profile.upgrades.quickCharge;
		masterPuckWeakSpotForgivnessPercentage = 0;
		masterPuckDecapitationPercentage = 0;
		masterPuckFoodModifier = 0;
		masterPuckRainbowKillPercentage = 0;
		masterPuckAttackDelay = 0.125f;
		masterComboTimer = 25;
		masterDamageAvoidPercentage = core.profile.upgrades.autoPrevent * 0.05f;
		masterDamageAvoidCriticalPercentage = 0;
		masterEnemyMissPercentage = 0;
		masterSpecialCooldownModifier = 0;
		masterSpecialRageRequirementModifier = 0;
		masterSpecialRageCostModifier = 0;
		masterToiletPaperExplosionPercentage = 0;
		masterComboBaseMultiplier = 2;
		// Ring chance is 0.37 at ringBoost 0. ProcessCases treats a third of this value as the pet
		// chance, so gold cases become rarer as it rises.
		masterRingChancePercentage = 0.37f + core.profile.upgrades.ringBoost * 0.09f;
		masterCaseChanceMultiplier = 1.135f + core.profile.upgrades.caseBoost * 0.225f;
		masterCaseItemLevelMultiplier = 1;
		masterPuckMagicMisslePercentage = 0;
		masterSpecialCooldownPercentageModifier = 1;
		masterAllowItemGrab = false;
		masterWaveAttackDoubleDamagePercentage = 0;
		masterShieldDamage = 0;
		masterGoldModifierCases = 1;
		masterGrenadeDamage = 3;
		masterPoisonEnragePercentage = 0;
		masterExperienceMultiplier = 1 + 0.25f * core.profile.upgrades.experienceBoost;
		masterMoneyDropPercentage = 0;
		masterPoisonImmunityPercentage = 0;
		masterStickAttackHitScreenPercentage = 0;
		masterBottleRageMultiplier = 1;
		masterKegDamage = 2;
		masterStickAttackFiresWavePercentage = 0;
		masterSpecialTimerResetPercentage = 0;
		masterLightZapChance = 0.225f;
		masterLightChanceMultiplier = 1;
		masterLightDamageRadiusMultiplier = 1;
		masterLightDamage = 3;
		masterEnemyExplosionPercentage = 0;
		masterRandomHealingPercentage = 0;
		masterMegaCriticalPercentage = 0;
		masterMissedCratesReleaseItemPercentage = 0;

		//Apply Equipment Bonuses
		string key;
		string modifyVariable;
		string modifyVariable2;
		string modifyVariable3;
		// Walks every EquipmentSlot value and skips slots with nothing equipped. Each item can
		// name up to three modifier fields; null or empty names are skipped instead of being
		// passed to ModifyMasterVariable.
		foreach (EquipmentSlot slot in Enum.GetValues(typeof(EquipmentSlot))) {
			if (core.profile.equippedEquipment.ContainsKey((int)slot)) {
				key = core.profile.equippedEquipment[(int)slot];
				modifyVariable = core.profile.equipment[key].modifierPrimaryVariable;
				modifyVariable2 = core.profile.equipment[key].modifierSecondaryVariable;
				modifyVariable3 = core.profile.equipment[key].modifierTertiaryVariable;
				if (modifyVariable != null && modifyVariable != string.Empty) {
					ModifyMasterVariable (modifyVariable, core.profile.equipment[key].modifierPrimary);
				}
				if (modifyVariable2 != null && modifyVariable2 != string.Empty) {
					ModifyMasterVariable (modifyVariable2, core.profile.equipment[key].modifierSecondary);
				}
				if (modifyVariable3 != null && modifyVariable3 != string.Empty) {
					ModifyMasterVariable (modifyVariable3, core.profile.equipment[key].modifierTertiary);
				}

				// This one equipment key also grants the fixed bundle in ApplyPuzzleBoxEffect, on
				// top of its named modifiers.
				if (key == "Equipment-PuzzleBox" ) {
					ApplyPuzzleBoxEffect ();
				}
			}
		}

		// Each equipped ring adds its up to three named modifiers the same way as equipment.
		foreach (KeyValuePair<int, Ring> keyValuePair in GameCore.core.profile.equippedRings) {
			modifyVariable = keyValuePair.Value.modifierPrimaryVariable;
			modifyVariable2 = keyValuePair.Value.modifierSecondaryVariable;
			modifyVariable3 = keyValuePair.Value.modifierTertiaryVariable;
			if (modifyVariable != null && modifyVariable != string.Empty){
				ModifyMasterVariable (modifyVariable, keyValuePair.Value.modifierPrimary);
			}
			if (modifyVariable2 != null && modifyVariable2 != string.Empty){
				ModifyMasterVariable (modifyVariable2, keyValuePair.Value.modifierSecondary);
			}
			if (modifyVariable3 != null && modifyVariable3 != string.Empty){
				ModifyMasterVariable (modifyVariable3, keyValuePair.Value.modifierTertiary);
			}
		}

		// Pets also apply their special type. An empty or unknown type matches no case in
		// ModifyMasterVariableSpecial and changes nothing.
		foreach (KeyValuePair<int, Pet> keyValuePair in GameCore.core.profile.equippedPets) {
			modifyVariable = keyValuePair.Value.modifierPrimaryVariable;
			modifyVariable2 = keyValuePair.Value.modifierSecondaryVariable;
			modifyVariable3 = keyValuePair.Value.modifierTertiaryVariable;
			if (modifyVariable != null && modifyVariable != string.Empty){
				ModifyMasterVariable (modifyVariable, keyValuePair.Value.modifierPrimary);
			}
			if (modifyVariable2 != null && modifyVariable2 != string.Empty){
				ModifyMasterVariable (modifyVariable2, keyValuePair.Value.modifierSecondary);
			}
			if (modifyVariable3 != null && modifyVariable3 != string.Empty){
				ModifyMasterVariable (modifyVariable3, keyValuePair.Value.modifierTertiary);
			}
			ModifyMasterVariableSpecial (keyValuePair.Value.modifierSpecialType);
		}

		//apply Event Bonuses

		foreach (SuperPuckJamData.Event thisEvent in GameCore.core.profile.events) {
			// An event counts only while active and while the core time lies between its start and
			// expiration, both ends included. Its special type applies only when non-empty.
			if (thisEvent.active==true && thisEvent.startDate<=GameCore.core.GetTime() && thisEvent.expirationDate>=GameCore.core.GetTime()) {
				modifyVariable = thisEvent.modifierPrimaryVariable;
				modifyVariable2 = thisEvent.modifierSecondaryVariable;
				modifyVariable3 = thisEvent.modifierTertiaryVariable;
				string modifySpecial = thisEvent.modifierSpecialType;
				if (modifyVariable != null && modifyVariable != string.Empty){
					ModifyMasterVariable (modifyVariable, thisEvent.modifierPrimary);
				}
				if (modifyVariable2 != null && modifyVariable2 != string.Empty){
					ModifyMasterVariable (modifyVariable2, thisEvent.modifierSecondary);
				}
				if (modifyVariable3 != null && modifyVariable3 != string.Empty){
					ModifyMasterVariable (modifyVariable3, thisEvent.modifierTertiary);
				}
				if (modifySpecial != null && modifySpecial != string.Empty){
					ModifyMasterVariableSpecial (modifySpecial);
				}
			}
		}
		// The player's rainbow mode turns on as soon as any source has added a positive
		// rainbow-kill chance.
		if (game.masterPuckRainbowKillPercentage > 0) {
			player.rainbowMode = true;
		}

		//Level Bonuses Below
		ApplyLevelModifiers();

		// Non-Classic modes halve the gold, item, goal and boss gold modifiers, cut case gold to
		// three quarters, and lower the combo base by one. They also scale boss life, case chance,
		// case item level, event difficulty and experience down.
		if (GameCore.core.gameType != GameType.Classic) {
			masterGoldModifier *= 0.5f;
			masterGoldModifierItems *= 0.5f;
			masterGoldModifierGoals *= 0.5f;
			masterGoldModifierBosses *= 0.5f;
			masterGoldModifierCases *= 0.75f;
			masterComboBaseMultiplier--;
			masterBossLifeMultiplier *= 0.66f;
			masterCaseChanceMultiplier *= 0.66f;
			masterCaseItemLevelMultiplier *= 0.5f;
			masterEventDifficultyModifier *= 0.75f;
			masterExperienceMultiplier *= 0.67f;
		}
	}	
	
	/// <summary>
	/// Adds Amount to the modifier whose field name matches exactly, which lets gear, rings, pets
	/// and events store targets as data. Names missing from the switch fall through and change
	/// nothing, such as masterComboBaseMultiplier, masterRingChancePercentage,
	/// masterCaseChanceMultiplier, masterBlimpJetChance and masterLightZapChance. A negative Amount
	/// subtracts.
	/// </summary>
	public void ModifyMasterVariable(string VariableName, float Amount) {
		switch (VariableName) {
			case "masterLuckPercentage": masterLuckPercentage += Amount; break;
			case "masterGoldModifier": masterGoldModifier += Amount; break;
			case "masterGoldModifierItems": masterGoldModifierItems += Amount; break;
			case "masterGoldModifierGoals": masterGoldModifierGoals += Amount; break;
			case "masterRagePuckCount": masterRagePuckCount += Amount; break;
			case "masterRagePuckLoss": masterRagePuckLoss += Amount; break;
			case "masterRageHitLoss": masterRageHitLoss += Amount; break;
			case "masterRageGain": masterRageGain += Amount; break;
			case "masterRageEnragePercentage": masterRageEnragePercentage += Amount; break;
			case "masterStickRechargeRate": masterStickRechargeRate += Amount; break;
			case "masterStickCriticalPercentage": masterStickCriticalPercentage += Amount; break;
			case "masterStickCounterattackPercentage": masterStickCounterattackPercentage += Amount; break;
			case "masterStickPreemptivePercentage": masterStickPreemptivePercentage += Amount; break;
			case "masterStickAutoDamage": masterStickAutoDamage += Amount; break;
			case "masterStickDamage": masterStickDamage += Amount; break;
			case "masterStickAttackDelay": masterStickAttackDelay += Amount; break;
			case "masterPuckCriticalPercentage": masterPuckCriticalPercentage += Amount; break;
			case "masterPuckCriticalThreshold": masterPuckCriticalThreshold += Amount; break;
			case "masterPuckChargeModifier": masterPuckChargeModifier += Amount; break;
			case "masterPuckWeakSpotForgivnessPercentage": masterPuckWeakSpotForgivnessPercentage += Amount; break;
			case "masterPuckDecapitationPercentage": masterPuckDecapitationPercentage += Amount; break;
			case "masterPuckFoodModifier": masterPuckFoodModifier += Amount; break;
			case "masterPuckRainbowKillPercentage": masterPuckRainbowKillPercentage += Amount; break;
			case "masterPuckAttackDelay": masterPuckAttackDelay += Amount; break;
			case "masterComboTimer": masterComboTimer += Amount; break;
			case "masterDamageAvoidPercentage": masterDamageAvoidPercentage += Amount; break;
			case "masterDamageAvoidCriticalPercentage": masterDamageAvoidCriticalPercentage += Amount; break;
			case "masterEnemyMissPercentage": masterEnemyMissPercentage += Amount; break;
			case "masterSpecialCooldownModifier": masterSpecialCooldownModifier += Amount; break;
			case "masterSpecialRageRequirementModifier": masterSpecialRageRequirementModifier += Amount; break;
			case "masterSpecialRageCostModifier": masterSpecialRageCostModifier += Amount; break;
			case "masterToiletPaperExplosionPercentage": masterToiletPaperExplosionPercentage += Amount; break;
			case "masterDifficultyIncrement": masterDifficultyIncrement += Amount; break;
			case "masterSpeedIncrement": masterSpeedIncrement += Amount; break;
			case "masterDistanceMultiplier": masterDistanceMultiplier += Amount; break;
			case "masterBlimpChanceMultiplier": masterBlimpChanceMultiplier += Amount; break;
			case "masterMissedCratesReleaseItemPercentage": masterMissedCratesReleaseItemPercentage += Amount; break;

			case "masterMegaCriticalPercentage": masterMegaCriticalPercentage += Amount; break;
			case "masterRandomHealingPercentage": masterRandomHealingPercentage += Amount; break;
			case "masterEnemyExplosionPercentage": masterEnemyExplosionPercentage += Amount; break;
			case "masterLightChanceMultiplier": masterLightChanceMultiplier += Amount; break;
			case "masterLightDamageRadiusMultiplier": masterLightDamageRadiusMultiplier += Amount; break;
			case "masterLightDamage": masterLightDamage += Amount; break;
			case "masterSpecialTimerResetPercentage": masterSpecialTimerResetPercentage += Amount; break;
			case "masterStickAttackFiresWavePercentage": masterStickAttackFiresWavePercentage += Amount; break;
			case "masterBottleRageMultiplier": masterBottleRageMultiplier += Amount; break;
			case "masterKegDamage": masterKegDamage += Amount; break;
			case "masterMoneyDropPercentage": masterMoneyDropPercentage += Amount; break;
			case "masterPoisonImmunityPercentage": masterPoisonImmunityPercentage += Amount; break;
			case "masterStickAttackHitScreenPercentage": masterStickAttackHitScreenPercentage += Amount; break;
			case "masterShieldProtectionAmount": masterShieldProtectionAmount += Amount; break;
			case "masterMagicStickTimeMultiplier": masterMagicStickTimeMultiplier += Amount; break;
			case "masterWaveAttackDamage": masterWaveAttackDamage += Amount; break;
			case "masterBossDifficultySubtrationPercentage":masterBossDifficultySubtrationPercentage += Amount; break;
			case "masterGoldModifierBosses":masterGoldModifierBosses += Amount; break;
			case "masterBossLifeMultiplier":masterBossLifeMultiplier += Amount; break;
			case "masterCaseItemLevelMultiplier":masterCaseItemLevelMultiplier += Amount; break;
			case "masterEventDifficultyModifier":masterEventDifficultyModifier += Amount; break;
			case "masterWaveAttackDoubleDamagePercentage":masterWaveAttackDoubleDamagePercentage += Amount; break;
			case "masterShieldDamage":masterShieldDamage += Amount; break;
			case "masterGoldModifierCases":masterGoldModifierCases += Amount; break;
			case "masterGrenadeDamage":masterGrenadeDamage += Amount; break;
			case "masterPoisonEnragePercentage":masterPoisonEnragePercentage += Amount; break;
			case "masterExperienceMultiplier": masterExperienceMultiplier += Amount; break;
			case "masterSpecialCooldownPercentageModifier" : masterSpecialCooldownPercentageModifier += Amount; break;
			case "masterPuckMagicMisslePercentage": masterPuckMagicMisslePercentage += Amount; break;
		}
	}

	/// <summary>
	/// Applies a named pet or event special. Each bonus grows with the petAbilityBoost upgrade; for
	/// example, specialGambler with boost 2 adds 0.03 + 2 × 0.00375 = 0.0375 to the money drop
	/// chance. Unknown types do nothing.
	/// </summary>
	public void ModifyMasterVariableSpecial(string ModifierType) {
		switch (ModifierType) {
			case "specialGambler" : masterMoneyDropPercentage += 0.03f + core.profile.upgrades.petAbilityBoost * 0.00375f ; break;
			case "specialMedic" : masterPoisonImmunityPercentage += 0.7f + core.profile.upgrades.petAbilityBoost * 0.075f ; break;
			case "specialNinja" : masterStickAttackHitScreenPercentage += .1f + core.profile.upgrades.petAbilityBoost * 0.01f ; break;
			// Bartender raises the bottle rage multiplier and also adds a flat 1 to keg damage, on
			// top of the base of 2.
			case "specialBartender" : masterBottleRageMultiplier += .25f + core.profile.upgrades.petAbilityBoost * 0.0375f ; masterKegDamage += 1; break;
			case "specialTrainer" : masterStickAttackFiresWavePercentage += .175f + core.profile.upgrades.petAbilityBoost * 0.01875f ; break;
			case "specialTimekeeper" : masterSpecialTimerResetPercentage += .115f + core.profile.upgrades.petAbilityBoost * 0.0125f; break;
			// Electrician raises light chance and blast radius, and adds a flat 1 to light damage.
			case "specialElectrician" : masterLightChanceMultiplier += .1f + core.profile.upgrades.petAbilityBoost * 0.01f  ; masterLightDamageRadiusMultiplier += .25f + core.profile.upgrades.petAbilityBoost * 0.0375f  ; masterLightDamage += 1; break;
			case "specialPyro" : masterEnemyExplosionPercentage += .025f + core.profile.upgrades.petAbilityBoost * 0.0025f  ; break;
			case "specialFryCook" : masterRandomHealingPercentage += .000775f + core.profile.upgrades.petAbilityBoost * .3125E-4f  ; break;
			case "specialEquipmentManager" : masterMegaCriticalPercentage += .125f + core.profile.upgrades.petAbilityBoost * 0.0125f  ; break;
			case "specialJanitor" : masterMissedCratesReleaseItemPercentage += .25f + core.profile.upgrades.petAbilityBoost * 0.0375f  ; break;
			// Referee adds at least 1 to the ice-item time multiplier, so the base 2-second magic
			// stick at least doubles, and adds one extra shield hit.
			case "specialReferee": masterMagicStickTimeMultiplier += 1f + core.profile.upgrades.petAbilityBoost * 0.125f;masterShieldProtectionAmount += 1; break;
		}
	}

	/// <summary>
	/// Small fixed chances added after the item's own named modifiers. It only adds, so calling it
	/// twice would stack the bundle.
	/// </summary>
	public void ApplyPuzzleBoxEffect() {
		masterMoneyDropPercentage += 0.005f;
		masterStickAttackHitScreenPercentage += 0.02f;
		masterStickAttackFiresWavePercentage += 0.035f;
		masterSpecialTimerResetPercentage += 0.025f;
		masterEnemyExplosionPercentage += 0.01f;
		masterMegaCriticalPercentage += 0.04f;
		masterMissedCratesReleaseItemPercentage += 0.1f;
		masterToiletPaperExplosionPercentage += 0.01f;
		masterPuckRainbowKillPercentage += 0.01f;
		masterPuckFoodModifier += 0.0075f;
		masterPuckDecapitationPercentage += 0.01f;
	}

	/// <summary>
	/// Perks are cumulative: every threshold at or below the profile level applies, in ascending
	/// order. Some assign rather than add, overriding earlier gear bonuses. Level 16 sets shield
	/// damage to 2, level 18 sets transmute to 0.075, level 19 sets rage puck loss to 0 (replacing
	/// level 11's halving), level 22 sets poison enrage to 1, and level 26 sets the charged-shot
	/// multiplier to 3. Level 25 has no perk.
	/// </summary>
	public void ApplyLevelModifiers () {
		float level = GameCore.core.profile.level;

		if (level>=4f) {
			masterStickRechargeRate += 0.015f;
		}
		if (level>=5f) {
			masterAllowItemGrab=true;
		}
		if (level>=6f) {
			masterRageGain += 0.05f;
		}
		if (level>=7f) {
			masterGoldModifier +=0.05f;
		}
		if (level>=8f) {
			masterStickCounterattackPercentage += 0.15f;
			masterLuckPercentage += 0.02f;
		}
		if (level>=9f) {
			masterSpecialCooldownPercentageModifier -= 0.05f;
		}
		if (level>=10f) {
			masterStickPreemptivePercentage += 0.05f;
		}
		
		if (level>=11f) {
			masterRagePuckLoss *= 0.5f;
		}
		if (level>=12f) {
			masterWaveAttackDoubleDamagePercentage += 0.25f;
		}
		if (level>=13f) {
			masterGoldModifierBosses += 0.15f;
		}
		if (level>=14f) {
			masterRageHitLoss-=0.075f	;
		}
		if (level>=15f) {
			masterStickRechargeRate+= 0.015f;
			masterRageGain += 0.05f;
		}
		
		if (level>=16f) {
			masterShieldDamage=2f	;
		}
		if (level>=17f) {
			masterSpecialCooldownPercentageModifier -= 0.05f;
			masterStickPreemptivePercentage += 0.05f; 
		}
		if (level>=18f) {
			masterGoldModifier+=0.15f;
			masterTransmutePercentage = 0.075f;
		}
		if (level>=19f) {
			masterRagePuckLoss=0f	;
		}
		if (level>=20f) {
			masterComboBaseMultiplier++;
		}
		
		if (level>=21f) {
			masterGrenadeDamage *= 2f;
			masterGoldModifierBosses+=0.1f	;
		}
		if (level>=22f) {
			masterPoisonEnragePercentage=1f	;
		}
		if (level>=23f) {
			masterGoldModifierCases += 0.25f;
		}
		if (level>=24f) {
			masterCaseChanceMultiplier+=0.09f;
		}
		if (level>=26f) {
			masterChargedShotMultiplier  = 3;
		}
		
		// Floors hit rage loss at zero after gear and the level 14 reduction have been applied.
		if (masterRageHitLoss<0) {
			masterRageHitLoss=0;
		}

	}


	/// <summary>
	/// Per-frame loop. Shortcuts, Escape and the repeated-miss penalty are handled even when paused
	/// or over. Aiming, swipes, phase timing, spawning and distance run only while the round is
	/// live. The ground effector speed is refreshed every frame.
	/// </summary>
	private void Update () {

		// Moving average that shifts 10% of the way toward each new delta from the core's
		// time-scale-independent updater.
		frameRateDeltaTime += (GameCore.core.timeScaleIndependentUpdate.deltaTime - frameRateDeltaTime) * 0.1f;
		frameRate = 1.0f / frameRateDeltaTime;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Pause ();
		}

		// Keyboard shortcuts mirror the on-screen buttons: 4, 3, 2 and 1 press slots 0 to 3, and
		// backquote presses the item button, each only while that button is interactable.
		if (Input.GetKeyDown (KeyCode.Alpha4) && specialButtons[0].button.interactable == true) {
			specialButtons[0].ButtonPressed ();
		}
		if (Input.GetKeyDown (KeyCode.Alpha3) && specialButtons[1].button.interactable == true) {
			specialButtons[1].ButtonPressed ();
		}
		if (Input.GetKeyDown (KeyCode.Alpha2) && specialButtons[2].button.interactable == true) {
			specialButtons[2].ButtonPressed ();
		}
		if (Input.GetKeyDown (KeyCode.Alpha1) && specialButtons[3].button.interactable == true) {
			specialButtons[3].ButtonPressed ();
		}
		if (Input.GetKeyDown (KeyCode.BackQuote) && itemButton.button.interactable == true) {
			itemButton.ButtonPressed ();
		}
		// W and S answer a swipe prompt up or down, but only during a Choice phase, not the
		// tutorial.
		if(Input.GetKeyDown(KeyCode.W) && gameMode == GameMode.Choice) {
			UpArrow();
		}
		if(Input.GetKeyDown(KeyCode.S) && gameMode == GameMode.Choice) {
			DownArrow();
		}

		// Applies once the counter exceeds masterRagePuckCount and has risen since last frame.
		// With the default 5, the sixth straight drag-back throw is the first to cost
		// masterRagePuckLoss rage and cash in the combo, and each later miss repeats the penalty.
		if(puckMissCounter > masterRagePuckCount && puckMissCounter > puckMissCounterLast) {
			RemoveRage(masterRagePuckLoss);
			ResetCombo();
		}
		puckMissCounterLast = puckMissCounter;

		if(!gameOver && !player.dying && !paused) {
			if(puckStart) {
				// Charge time accumulates from Unity's smoothed frame delta, only while an aim is
				// in progress.
				puckTime += Time.smoothDeltaTime;
				// The aim point follows the finger that started the aim. Otherwise the mouse is
				// used while Fire1 is held, and failing both the last point stays.
				if(Input.touchCount > 0 && Input.GetTouch(0).fingerId == puckFinger[0]) {
					tempPoint = myCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				}
				else if(Input.GetButton(stringFire1)) {
					tempPoint = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
				}
				

				player.RotateArrow(fingerStartPosition[0], tempPoint);

				// The charge window opens at 0.7 s minus masterPuckChargeModifier, 0.175 s sooner
				// in Enforcer mode, and closes 2 s later. With one quickCharge level it runs from
				// 0.35 to 2.35 s. Particle emission climbs by 30 per second held, reaching 60; at
				// the end puckCharged latches, so the completion effect and sound play once.
				if(puckTime > 0.7f - masterPuckChargeModifier - (player.EnforcerMode>0?0.175f:0)) {
					if(puckTime <= 2.7f - masterPuckChargeModifier - (player.EnforcerMode>0?0.175f:0)) {
						if(!chargeSound.isPlaying) {
							chargeSound.Play();
						}
						puckChargeParticles.emissionRate = (puckTime-(0.7f - masterPuckChargeModifier - (player.EnforcerMode>0?0.175f:0))) * 30.0f;
					}
					else if(!puckCharged && puckTime >= 2.7f - masterPuckChargeModifier  - (player.EnforcerMode>0?0.175f:0)) {
						puckCharged = true;
						puckChargeParticlesDone.SetActive(true);
						GameCore.core.PlaySound("Lazer");
					}
				}
			}
			// A new first touch starts an aim only inside the left zone, with the cooldown expired
			// and attacks enabled. Otherwise, during Choice or Tutorial, a touch inside the choice
			// zone starts a swipe. Either way, the start point and finger id go into slot 0.
			if(Input.touchCount > 0) {
				if(Input.GetTouch(0).phase == TouchPhase.Began) {
					tempPoint = myCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
					if(attackTimer <= 0 && TouchZoneLeft.OverlapPoint(tempPoint) && attackEnabled) {
						puckStart = true;
						
						fingerStartPosition[0] = tempPoint;
						puckFinger[0] = Input.GetTouch(0).fingerId;
						player.animator.SetTrigger("Prone");
					}
					else if(gameMode == GameMode.Choice || gameMode == GameMode.Tutorial) {
						if(TouchZoneChoice.OverlapPoint(tempPoint)) {
							choiceStart = true;
							fingerStartPosition[0] = tempPoint;
							puckFinger[0] = Input.GetTouch(0).fingerId;
						}
					}
				}
				else if(Input.GetTouch(0).phase == TouchPhase.Ended) {
					// A release counts only for the finger that began the action. An aim becomes
					// ThrowPuck toward the release point; a swipe becomes ChoiceMade.
					if(Input.GetTouch(0).fingerId == puckFinger[0]) {
						if(puckStart) {
							ThrowPuck(fingerStartPosition[0], myCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0)),true,false);
						}
						else if(choiceStart) {
							ChoiceMade(fingerStartPosition[0], myCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0)));
						}
					}
				}
			}
			// A second simultaneous finger can only make swipes, tracked in slot 1, so the player
			// can aim and answer a prompt at once.
			if(Input.touchCount > 1) {
				if(Input.GetTouch(1).phase == TouchPhase.Began) {
					tempPoint = myCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 0));
					if(gameMode == GameMode.Choice || gameMode == GameMode.Tutorial) {
						if(TouchZoneChoice.OverlapPoint(tempPoint)) {
							choiceStart = true;
							fingerStartPosition[1] = tempPoint;
							puckFinger[1] = Input.GetTouch(1).fingerId;
						}
					}
				}
				else if(Input.GetTouch(1).phase == TouchPhase.Ended) {
					if(Input.GetTouch(1).fingerId == puckFinger[1] && choiceStart) {
						ChoiceMade(fingerStartPosition[1], myCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 0)));
					}
				}
			}
			if(attackTimer > 0) {
				attackTimer -= Time.deltaTime;
			}
			// The phase timer runs on scaled time and only while play is live. SetNewMode fires on
			// the frame it crosses zero.
			gameModeTimer -= Time.deltaTime;
			if(gameModeTimer <= 0) {
				SetNewMode();
			}
			gameTime += Time.deltaTime;

			// Only the Normal phase runs routine spawning. The other phases rely on their own
			// coroutines or on other managers.
			switch (gameMode) {
				case GameMode.Normal: NormalMode();break;
				case GameMode.Scripted:break;
				case GameMode.Projectiles: break;
				case GameMode.Choice: break;
				case GameMode.Boss: break;
				case GameMode.Tutorial: break;
				case GameMode.Award: break;
			}
			// Lights and blimps appear during Normal, Scripted, Projectiles and Award. Each frame
			// the roll passes with probability about difficulty × speed × delta × multiplier /
			// 15.625. At difficulty 1 and speed 1 that is a light about every 15.6 s, and a blimp
			// (divisor 22.75, multiplier 1.1) about every 20.7 s.
			switch (gameMode) {
				case GameMode.Normal:
				case GameMode.Scripted:
				case GameMode.Projectiles:
				case GameMode.Award:
					if (UnityEngine.Random.Range (0f, 15.625f/masterLightChanceMultiplier) < difficulty * Time.deltaTime * speed) {
						InstantiateLight();
					}
					if (UnityEngine.Random.Range (0f, 22.75f/masterBlimpChanceMultiplier) < difficulty * Time.deltaTime * speed)
						InstantiateBlimp();
					break;
			}

			// Boss phases advance distance more slowly, scaled by masterBossSpeedModifier (0.75 by
			// default).
			if (gameMode == GameMode.Boss) {
				distance += speed * masterDistanceMultiplier * Time.deltaTime * masterBossSpeedModifier;
			}
			else {
				distance += speed * masterDistanceMultiplier * Time.deltaTime;
			}
		}
		// Runs even when paused or after game over, keeping the ground surface moving at -10 ×
		// speed.
		groundEffector.speed = -10 * speed;
	}

	/// <summary>
	/// Ticks every 0.1 s of scaled time, so it stalls while Time.timeScale is 0. Each tick ages the
	/// combo and samples frame rate into the min, max and average totals at normal time scale.
	/// Outside Tutorial and Scripted, it also rolls masterRandomHealingPercentage for a food drop
	/// next to the pet.
	/// </summary>
	public IEnumerator PeriodicUpdate () {
		
		WaitForSeconds wait = new WaitForSeconds (0.1f);

		while (true) {


			// The counter is compared before it increments. After ApplyCombo zeroes it, the 27th
			// tick without a hit (about 2.7 s at the default 25) cashes the combo in. Later ticks
			// call ResetCombo again, which does nothing while combo is 0.
			if (comboCounter++ > masterComboTimer) {
				ResetCombo();
			}

			frameRateDeltaTime += (Time.deltaTime - frameRateDeltaTime) * 0.1f;
			frameRate = 1.0f / frameRateDeltaTime;
			if (Time.timeScale == 1) {
				if (frameRate>frameRateMax) {
					frameRateMax = frameRate;
				}
				if (frameRate<frameRateMin) {
					frameRateMin = frameRate;
				}
				frameRateAvgTotal += frameRate;
				frameRateAvgCount++;
			}

			if (gameMode != GameMode.Tutorial && gameMode != GameMode.Scripted) {
				if (UnityEngine.Random.Range (0f, 1f) < masterRandomHealingPercentage) {
					// Spawns a Pretzel item beside the pet with a fixed impulse of (7, 14) and
					// announces it.
					InstantiateItem(player.pet.transform.position + new Vector3 (0.25f,0.25f,0),CrateItem.Pretzel,7f,14f);
					DisplayController.display.FlashSpecial("Delicious!", 0, 3.5f);
				}
			}

			yield return wait;
		}
	}

	/// <summary>
	/// Picks the next phase when gameModeTimer expires; leaving a Choice counts as an unanswered
	/// prompt. In Normal, BossManager gets first say. Otherwise one draw decides: below 0.4 a
	/// prompt; 0.4–0.53 crates (0.4–0.43 goes negative after subtracting 0.43 and still passes);
	/// 0.53–0.63 bottles; 0.63–0.73 kegs; 0.73–0.83 enemies. Draws from 0.83, and every non-Normal
	/// phase, fall through to 21 s of Normal plus a goalie appearance.
	/// </summary>
	public void SetNewMode() {

		if(gameMode == GameMode.Choice) {
			ChoiceNotMade();
		}

		if(gameMode == GameMode.Normal) {
			float chance = UnityEngine.Random.Range(0f, 1f);

			if (BossManager.bossManager.BossCheck ()) {
				return;
			}
			else if (chance < 0.4f) {
				Choice();
				return;
			}
			else {
				chance -= 0.43f;
				if (chance < 0.10f) {
					StartCoroutine(CrateStorm(3));
					return;
				}
				else {
					chance -= 0.1f;
					if (chance < 0.1f) {
						StartCoroutine(BottleStorm(UnityEngine.Random.Range(5, 9), false));
						return;
					}
					else {
						chance -= 0.1f;
						if (chance < 0.1f) {
							StartCoroutine(KegStorm(6,false));
							return;
						}
						else {
							chance -= 0.1f;
							if (chance < 0.1f) {
								StartCoroutine(EnemyStorm(UnityEngine.Random.Range(4, 8),false));
								return;
							}
							else {
								chance -= 0.1f;
							}
						}
					}
				}
			}
		}
		gameMode = GameMode.Normal;
		gameModeTimer = 21;

		BossManager.bossManager.GoalieAppear ();
	}

	/// <summary>
	/// Spawns the routine stream and ramps the pace. An enemy spawns by chance, at about difficulty
	/// × speed per second, or is forced once 5/speed seconds pass without one. Of these, 27.5% are
	/// slashers (11% hard, then 11% of the rest fast) and the rest punchers (12.5% hard). Bottles,
	/// crates and kegs use the same rate divided by 3, 9.5 and 20.
	/// </summary>
	private void NormalMode() {

		lastProjectile += Time.deltaTime;
		lastEnemy += Time.deltaTime;

		if(UnityEngine.Random.Range(0f, 1f) < difficulty * Time.deltaTime * speed || lastEnemy > 5f/speed) {
			lastEnemy = 0;
			if(UnityEngine.Random.Range(0f, 1f) < 0.275f) {
				if(UnityEngine.Random.Range(0f, 1f) < 0.11f) {
					InstantiateHardSlasher ();
				}
				else {
					if (UnityEngine.Random.Range(0f, 1f) < 0.11f) {
						InstantiateFastSlasher();
					}
					else {
						InstantiateSlasher();
					}
				}
			}
			else if(UnityEngine.Random.Range(0f, 1f) < 0.125f) {
				InstantiateHardPuncher ();
			}
			else {
				InstantiatePuncher ();
			}
		}
		if(UnityEngine.Random.Range(0f, 3f) < difficulty * Time.deltaTime * speed) {
			ThrowBottle();
		}
		if(UnityEngine.Random.Range(0f, 1f) < difficulty * Time.deltaTime * speed * 1/9.5f) {
			ThrowCrate();
		}
		if(UnityEngine.Random.Range(0f, 1f) < difficulty * Time.deltaTime * speed * 1/20) {
			ThrowKeg();
		}
		// After 15/speed seconds without a projectile, one is forced: a crate 20% of the time,
		// otherwise a bottle. Each throw resets lastProjectile.
		if(lastProjectile > 15/speed) {
			if(UnityEngine.Random.Range(0f, 1f) < 0.2f) {
				ThrowCrate();
			}
			else {
				ThrowBottle();
			}
		}

		// Difficulty grows linearly. Below 1, speed grows in proportion to itself; at or above 1,
		// by a fixed step. At Classic's 0.875 and 0.0011, that is about 0.00096 per second.
		if(!gameOver) {
			difficulty += masterDifficultyIncrement * Time.deltaTime;
			if (speed < 1) {
				speed += masterSpeedIncrement * speed * Time.deltaTime;
			}
			else {
				speed += masterSpeedIncrement * Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Starts a swipe prompt lasting 4.75/speed seconds, with a random required direction of -1, 0
	/// or 1; the int Range excludes 2. The disallowed arrow is reset and stopped, so only the valid
	/// arrow keeps animating; with 0 both animate.
	/// </summary>
	private void Choice() {
		gameMode = GameMode.Choice;
		gameModeTimer = 4.75f/speed;
		choiceMode = UnityEngine.Random.Range(-1, 2);
		choiceText.GetComponent<ButtonEffect>().Reset();
		upArrow.GetComponent<ButtonEffect>().Reset();
		downArrow.GetComponent<ButtonEffect>().Reset();

		upArrow.GetComponent<ButtonEffect>().StartAll();
		downArrow.GetComponent<ButtonEffect>().StartAll();

		choiceArrows.SetActive(true);
		if(choiceMode == -1) {
			upArrow.GetComponent<ButtonEffect>().ResetOn();
			upArrow.GetComponent<ButtonEffect>().Stop();
		}
		if(choiceMode == 1) {
			downArrow.GetComponent<ButtonEffect>().ResetOn();
			downArrow.GetComponent<ButtonEffect>().Stop();
		}
	}

	/// <summary>
	/// After 2.75 s, re-enables the text and both arrows a choice may have switched off, then hides
	/// the container, so the next prompt starts from a full set.
	/// </summary>
	private IEnumerator HideChoiceArrows() {
		yield return new WaitForSeconds(2.75f);
		choiceText.SetActive(true);
		upArrow.SetActive(true);
		downArrow.SetActive(true);
		choiceArrows.SetActive(false);
	}

	/// <summary>
	/// Timeout path: both arrows stop in red and fade, a buzzer plays, and a wall spawns as a
	/// failure at the required height. Its direction is 0, since nothing was chosen.
	/// </summary>
	public void ChoiceNotMade() {
		downArrow.GetComponent<ButtonEffect>().Stop(Color.red);
		upArrow.GetComponent<ButtonEffect>().Stop(Color.red);
		upArrow.GetComponent<FadeInOut>().FadeOut(0.25f, 2.5f, true);
		downArrow.GetComponent<FadeInOut>().FadeOut(0.25f, 2.5f, true);
		StartCoroutine(HideChoiceArrows());
		GameCore.core.PlaySound("Buzzer");
		GameCore.core.FlashForeground(0,0.2f,Color.red,0.25f);
		choiceText.SetActive(false);
		ChoiceWall(false, 0, choiceMode);
	}

	public void UpArrow() {
		ChoiceMade(1);
	}

	public void DownArrow() {
		ChoiceMade(-1);
	}

	/// <summary>
	/// Spawns a glass or tire wall, 50/50, at the offscreen point. Its physics collider shifts
	/// vertically by ChoiceMode × 1.15, so a -1 prompt moves it 1.15 units down and a 1 prompt up.
	/// On success it is untagged and moved to layer 9.
	/// </summary>
	private void ChoiceWall(bool Success, float Direction, float ChoiceMode) {
		GameObject newProjectile;
		if (UnityEngine.Random.Range (0f, 1f) < 0.5f) {
			newProjectile = (GameObject.Instantiate (glass) as GameObject);
		}
		else {
			newProjectile = (GameObject.Instantiate (tires) as GameObject);
		}

		newProjectile.transform.position = offscreen;

		Collider2D physicsCollider = newProjectile.GetComponent<Projectile>().physicsCollider;
		physicsCollider.offset = new Vector2(physicsCollider.offset.x, physicsCollider.offset.y + ChoiceMode * 1.15f);

		if(Success) {
			newProjectile.tag = "Untagged";
			newProjectile.layer = 9;
		}
		else {
			googleAnalytics.LogEvent("Attack", "Use", "ChoiceMissed", 1);
		}

		// Sorting order is 100 × Direction for a successful either-way prompt and 100 × mode
		// otherwise, placing the wall in front of or behind other sprites. A failed either-way
		// prompt keeps the prefab's order.
		if(ChoiceMode == 0 && Success) {
			newProjectile.GetComponent<SpriteRenderer>().sortingOrder = 100 * (int)Direction;
		}
		if(ChoiceMode != 0) {
			newProjectile.GetComponent<SpriteRenderer>().sortingOrder = 100 * (int)ChoiceMode;
		}
	}

	/// <summary>
	/// Turns a released swipe into a direction: more than 1 world unit down is -1, more than 1 up
	/// is 1. Shorter swipes are ignored but still clear choiceStart, so the player can swipe again
	/// while the prompt lasts.
	/// </summary>
	public void ChoiceMade(Vector2 Start, Vector2 End) {
		choiceStart = false;
		if(Start.y > End.y && Start.y - End.y > 1) {
			ChoiceMade(-1);
		}
		else if(Start.y < End.y && End.y - Start.y > 1) {
			ChoiceMade(1);
		}
	}

	/// <summary>
	/// Applies a direction once per prompt. choiceText is hidden right after the first accepted
	/// call, and the activeInHierarchy guard rejects later calls until HideChoiceArrows restores
	/// it. Success means matching choiceMode, or any direction on a 0 prompt.
	/// </summary>
	private void ChoiceMade(float Direction) {
		if((gameMode == GameMode.Choice || gameMode == GameMode.Tutorial) && !paused && choiceText.activeInHierarchy) {
			bool success = Direction == choiceMode || choiceMode == 0;
			if(!success) {
				GameCore.core.PlaySound("Buzzer");
				GameCore.core.FlashForeground(0,0.2f,Color.red, 0.3f);
			}
			else {
				GameCore.core.PlaySound("Correct");
				GameCore.core.FlashForeground(0,0.2f,Color.white, 0.3f);
			}
			choiceText.SetActive(false);
			if(Direction == -1) {
				upArrow.SetActive(false);
				if(!success) {
					downArrow.GetComponent<ButtonEffect>().Stop(GameCore.colorLesserRed);
				}
				else {
					downArrow.GetComponent<ButtonEffect>().Stop(GameCore.colorMediumGreen);
				}
				downArrow.GetComponent<Animator>().SetTrigger("Pulse");
				downArrow.GetComponent<FadeInOut>().FadeOut(0.25f, 2.5f, true);
			}
			if(Direction == 1) {
				downArrow.SetActive(false);
				if(!success) {
					upArrow.GetComponent<ButtonEffect>().Stop(GameCore.colorLesserRed);
				}
				else {
					upArrow.GetComponent<ButtonEffect>().Stop(GameCore.colorMediumGreen);
				}
				upArrow.GetComponent<Animator>().SetTrigger("Pulse");
				upArrow.GetComponent<FadeInOut>().FadeOut(0.25f, 2.5f, true);
			}
			StartCoroutine(HideChoiceArrows());
			ChoiceWall(success, Direction, choiceMode);
			// The background turns the corner in the chosen direction whether or not the choice
			// was right.
			BackgroundController.background.TurnCorner(Direction);
			googleAnalytics.LogEvent("Attack", "Use", "ChoiceMade", (long)Direction);
			// In the tutorial the only effect is the trigger flag. A wrong choice during play
			// gives a plain 2-second Scripted pause.
			if(gameMode == GameMode.Tutorial) {
				tutorialTrigger = true;
			}
			else if(success) {

				// Luck trims the top of the draw: Range(luck/2, 1) - luck/2 lies in [0, 1 -
				// luck/2). Bands, in order: crates to 0.11, money to 0.27, life to 0.33, speed to
				// 0.34, speed with kegs to 0.41, with enemies to 0.48, with tires to 0.55, then
				// five hostile waves of 0.09 each up to 1. With luck 0.2 the draw stays below 0.9,
				// so Double Trouble never occurs.
				float yesChance = (UnityEngine.Random.Range(this.masterLuckPercentage*0.5f, 1f)-this.masterLuckPercentage*0.5f);
				if(yesChance < 0.11f) {
					GameCore.core.PlaySound("Clap");
					StartCoroutine(CrateStorm(5));
				}
				else {
					yesChance -= 0.11f;
					if(yesChance < 0.16f) {
						GameCore.core.PlaySound("Clap");
						StartCoroutine(MoneyStorm());
					}
					else {
						yesChance -= 0.16f;
						if(yesChance < 0.06f) {
							GameCore.core.PlaySound("Clap");
							StartCoroutine(LifeStorm(2));
						}
						else {
							yesChance -= 0.06f;
							if(yesChance < 0.01f) {
								StartCoroutine(SpeedStorm());
							}
							else {
								yesChance -= 0.01f;
								if(yesChance < 0.07f) {
									StartCoroutine(SpeedStorm());
									StartCoroutine(KegStorm(8,false));
								}
								else {
									yesChance -= 0.07f;
									if(yesChance < 0.07f) {
										StartCoroutine(SpeedStorm());
										StartCoroutine(EnemyStorm(11,false));
									}
									else {
										yesChance -= 0.07f;
										if(yesChance < 0.07f) {
											StartCoroutine(SpeedStorm());
											StartCoroutine(TireStorm(7));
										}
										else {
											yesChance -= 0.07f;
											if(yesChance < 0.09f) {
												GameCore.core.FlashForeground(0,0.3f,Color.red, 0.3f);
												GameCore.core.PlaySound("Boo");
												DisplayController.display.FlashSpecial("Angry Mob!", 0, 2.5f);
												// Hostile wave counts are scaled by
												// masterEventDifficultyModifier and truncated. For
												// example, 13 × 0.75 outside Classic gives 9
												// enemies.
												StartCoroutine(EnemyStorm((int)(13 * masterEventDifficultyModifier),true));
											}
											else {
												yesChance -= 0.09f;
												if(yesChance < 0.09f) {
													GameCore.core.FlashForeground(0,0.3f,Color.red, 0.3f);
													GameCore.core.PlaySound("Boo");
													DisplayController.display.FlashSpecial("Keg Wave!", 0, 2.5f);
													StartCoroutine(KegStorm((int)(12 * masterEventDifficultyModifier),true));
												}
												else {
													yesChance -= 0.09f;
													if(yesChance < 0.09f) {
														GameCore.core.FlashForeground(0,0.3f,Color.red, 0.3f);
														GameCore.core.PlaySound("Boo");
														DisplayController.display.FlashSpecial("Bottle Storm!", 0, 2.5f);
														StartCoroutine(BottleStorm((int)(13 * masterEventDifficultyModifier),true));
													}
													else {
														yesChance -= 0.09f;
														if(yesChance < 0.09f) {
															GameCore.core.FlashForeground(0,0.3f,Color.red, 0.3f);
															GameCore.core.PlaySound("Boo");
															DisplayController.display.FlashSpecial("Beer Tsunami!", 0, 2.5f);
															StartCoroutine(BottleStorm((int)(8 * masterEventDifficultyModifier),true));
															StartCoroutine(KegStorm((int)(6 * masterEventDifficultyModifier),false));
														}
														else {
															yesChance -= 0.09f;
															if(yesChance < 0.09f) {
																GameCore.core.FlashForeground(0,0.3f,Color.red, 0.3f);
																GameCore.core.PlaySound("Boo");
																DisplayController.display.FlashSpecial("Double Trouble!", 0, 2.5f);
																StartCoroutine(EnemyStorm((int)(7 * masterEventDifficultyModifier),true));
																StartCoroutine(BottleStorm((int)(7 * masterEventDifficultyModifier),true));
															}
															else {
																yesChance -= 0.09f;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			else {
				gameMode = GameMode.Scripted;
				gameModeTimer = 2;
			}
		}
	}

	/// <summary>
	/// Scripted volley of Count bottles, 0.9/speed seconds apart. The phase timer is raised to at
	/// least Count × 0.95/speed, then zeroed at the end, so the next Update calls SetNewMode at
	/// once. With LifeChance, there is also a 40%-plus-luck chance of one life drop.
	/// </summary>
	private IEnumerator BottleStorm(int Count, bool LifeChance) {

		if(LifeChance && UnityEngine.Random.Range(0f, 1f) < 0.4f + masterLuckPercentage) {
			StartCoroutine(LifeStorm(1));
		}

		gameMode = GameMode.Scripted;
		if(gameModeTimer < Count * 0.95f/speed) {
			gameModeTimer = Count*0.95f/speed;
		}

		for(int i = 0; i < Count; i++) {
			ThrowBottle();
			yield return new WaitForSeconds (0.9f/speed);
		}

		gameModeTimer = 0;
	}

	/// <summary>
	/// Same pattern as BottleStorm but with kegs, and the timer is left to run out on its own
	/// rather than zeroed.
	/// </summary>
	private IEnumerator KegStorm(int Count, bool LifeChance) {

		if (LifeChance && UnityEngine.Random.Range(0f, 1f) < 0.4f + masterLuckPercentage) {
			StartCoroutine(LifeStorm(1));
		}

		gameMode = GameMode.Scripted;
		if(gameModeTimer < Count * 0.95f/speed) {
			gameModeTimer = Count*0.95f/speed;
		}

		for(int i = 0; i < Count; i++) {
			ThrowKeg();
			yield return new WaitForSeconds (0.9f/speed);
		}
	}

	/// <summary>
	/// Count crates 1/speed seconds apart, with the phase timer raised to at least Count/speed and
	/// no life chance.
	/// </summary>
	private IEnumerator CrateStorm(int Count) {
		gameMode = GameMode.Scripted;
		if(gameModeTimer < Count/speed) {
			gameModeTimer = Count/speed;
		}

		for(int i = 0; i < Count; i++) {
			ThrowCrate();
			yield return new WaitForSeconds (1f/speed);
		}
	}

	/// <summary>
	/// Spawns Count enemies 0.85/speed seconds apart at points from GameCore.RandomVector3 with
	/// these bounds. 20% come from the hard pool, 12% of the rest from the hard puncher pool, and
	/// the rest from the base pool. lastEnemy is zeroed, so NormalMode's forced spawn counts from
	/// this storm.
	/// </summary>
	private IEnumerator EnemyStorm(int Count, bool LifeChance) {

		if (LifeChance && UnityEngine.Random.Range(0f, 1f) < 0.4f + masterLuckPercentage) {
			StartCoroutine(LifeStorm(1));
		}

		gameMode = GameMode.Scripted;
		if(gameModeTimer < Count * 0.95f/speed) {
			gameModeTimer = Count*0.95f/speed;
		}
		lastEnemy = 0;

		EnemyController enemyController;
		for(int i = 0; i < Count; i++) {


			if(UnityEngine.Random.Range(0f, 1f) < 0.2f) {
				enemyController = enemyPoolHard.GetObject().GetComponent<EnemyController>();
			}
			else if(UnityEngine.Random.Range(0f, 1f) < 0.12f) {
				enemyController = enemyPoolHardPuncher.GetObject().GetComponent<EnemyController>();
			}
			else {
				enemyController = enemyPool.GetObject().GetComponent<EnemyController>();
			}
			enemyController.myTransform.position = GameCore.RandomVector3(9.75f, 11.5f, -2.65f, -3.75f, 0);
			enemyController.Enable();
			yield return new WaitForSeconds (0.85f/speed);
		}
	}

	/// <summary>
	/// Drops Count life-only items 0.5 s apart from the offscreen point with random impulses,
	/// raising the phase timer to at least Count seconds.
	/// </summary>
	private IEnumerator LifeStorm(int Count) {
		gameMode = GameMode.Scripted;
		if(gameModeTimer < Count) {
			gameModeTimer = Count;
		}
		for(int i = 0; i < Count; i++) {
			InstantiateItem(offscreen, true, GameCore.RandomVector2(-18f, -5f, 5f, 28f));
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// After 0.2/speed s, spawns Count walls at random gaps of 0.15 to 1 s divided by speed: 37.5%
	/// glass, the rest tires. Unlike ChoiceWall, their colliders are not shifted.
	/// </summary>
	private IEnumerator TireStorm(int Count) {
		gameMode = GameMode.Scripted;
		if(gameModeTimer < Count * 0.44f/speed) {
			gameModeTimer = Count * 0.44f/speed;
		}
		GameObject newProjectile;
		yield return new WaitForSeconds (0.2f/speed);
		for(int i = 0; i < Count; i++) {
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.15f, 1f)/speed);
			if (UnityEngine.Random.Range (0f, 1f) < 0.375f) {
				newProjectile = GameObject.Instantiate (glass) as GameObject;
			}
			else {
				newProjectile = GameObject.Instantiate (tires) as GameObject;
			}

			newProjectile.transform.position = offscreen;
		}
	}

	/// <summary>
	/// Spawns items[5] once at the offscreen point and holds Scripted for at least 1 s. The
	/// trailing wait has no further effect.
	/// </summary>
	private IEnumerator SpeedStorm() {
		gameMode = GameMode.Scripted;
		if(gameModeTimer < 1) {
			gameModeTimer = 1;
		}
		Instantiate(items[5], offscreen, Quaternion.identity);

		yield return new WaitForSeconds (0.5f);
	}

	/// <summary>
	/// Luck shifts a single draw toward the richer branches. Below 0.4: one or two items[2].
	/// 0.4–0.7: one items[3], then one or two items[2]. 0.7–0.9: one items[4], then one or two
	/// items[2]. From 0.9: one items[4], then one or two items[3]. Range(1, 3) on ints yields 1 or
	/// 2, and each piece waits 0.5/speed s and gets a random impulse.
	/// </summary>
	private IEnumerator MoneyStorm() {
		gameMode = GameMode.Scripted;
		if(gameModeTimer < 4) {
			gameModeTimer = 4;
		}
		float chance = UnityEngine.Random.Range(0f, 1f) + this.masterLuckPercentage*0.5f;
		int Count = 0;
		if(chance < 0.4f) {
			Count = UnityEngine.Random.Range(1, 3);
			for(int i = 0; i < Count; i++) {
				yield return new WaitForSeconds (0.5f/speed);
				GameObject item = (Instantiate(items[2], offscreen, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject);
				Item itemData = item.GetComponent<Item>();
				itemData.rigidBody2D.AddForce(GameCore.RandomVector2(-18f, -5f, 5f, 28f), ForceMode2D.Impulse);
			}
		}
		else {
			chance -= 0.4f;
			if(chance < 0.3f) {
				yield return new WaitForSeconds (0.5f/speed);
				GameObject item = (Instantiate(items[3], offscreen, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject);
				Item itemData = item.GetComponent<Item>();
				itemData.rigidBody2D.AddForce(GameCore.RandomVector2(-18f, -5f, 5f, 28f), ForceMode2D.Impulse);
				Count = UnityEngine.Random.Range(1, 3);
				for(int i = 0; i < Count; i++) {
					yield return new WaitForSeconds (0.5f/speed);
					item = (Instantiate(items[2], offscreen, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject);
					itemData = item.GetComponent<Item>();
					itemData.rigidBody2D.AddForce(GameCore.RandomVector2(-18f, -5f, 5f, 28f), ForceMode2D.Impulse);
				}
			}
			else {
				chance -= 0.3f;
				if(chance < 0.2f) {
					yield return new WaitForSeconds (0.5f/speed);
					GameObject item = (Instantiate(items[4], offscreen, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject);
					Item itemData = item.GetComponent<Item>();
					itemData.rigidBody2D.AddForce(GameCore.RandomVector2(-18f, -5f, 5f, 28f), ForceMode2D.Impulse);
					Count = UnityEngine.Random.Range(1, 3);
					for(int i = 0; i < Count; i++) {
						yield return new WaitForSeconds (0.5f/speed);
						item = (Instantiate(items[2], offscreen, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject);
						itemData = item.GetComponent<Item>();
						itemData.rigidBody2D.AddForce(GameCore.RandomVector2(-18f, -5f, 5f, 28f), ForceMode2D.Impulse);
					}
				}
				else {
					chance -= 0.2f;
					yield return new WaitForSeconds (0.5f/speed);
					GameObject item = (Instantiate(items[4], offscreen, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject);
					Item itemData = item.GetComponent<Item>();
					itemData.rigidBody2D.AddForce(GameCore.RandomVector2(-18f, -5f, 5f, 28f), ForceMode2D.Impulse);
					Count = UnityEngine.Random.Range(1, 3);
					for(int i = 0; i < Count; i++) {
						yield return new WaitForSeconds (0.5f/speed);
						item = (Instantiate(items[3], offscreen, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject);
						itemData = item.GetComponent<Item>();
						itemData.rigidBody2D.AddForce(GameCore.RandomVector2(-18f, -5f, 5f, 28f), ForceMode2D.Impulse);
					}
				}
			}
		}
	}

	/// <summary>
	/// Goal listeners are unregistered and the profile is saved before the scene switch, so this
	/// run's progress is stored when the game-over scene loads.
	/// </summary>
	public void LoadGameOver() {
		ProgressManager.UnRegisterGoalEvents ();
		GoalManager.UnRegisterGoalEvents ();

		GameCore.core.SaveProfile ();
		Application.LoadLevel ("GameOver");
	}

	/// <summary>
	/// Restores time scale and full volume from the paused state, then ends the run like a death,
	/// with the game-over text shown.
	/// </summary>
	public void QuitGame() {
		game.googleAnalytics.LogEvent("Function", "Use", "Quit", 1);
		Time.timeScale = 1;
		SetMusicVolume(1);
		GameOver(true);
	}

	/// <summary>
	/// Closes the dismiss dialog first. If the player opted out of confirmation, it quits
	/// immediately instead of opening the quit dialog.
	/// </summary>
	public void ShowConfirm() {
		HideConfirmDismiss ();

		if (GameCore.core.profile.settings.hideQuitConfirmation) {
			QuitGame ();
		} else {
			canvasConfirm.SetActive (true);
		}
	}

	/// <summary>
	/// Stores the dialog's "don't ask again" toggle into settings when it closes. ShowConfirm reads
	/// that setting next time.
	/// </summary>
	public void HideConfirm() {
		GameCore.core.profile.settings.hideQuitConfirmation = HideQuitConfirm.isOn;
		canvasConfirm.SetActive(false);
	}

	/// <summary>
	/// Dismiss price is 500 plus 500 per goal already dismissed, capped at 4000, which is reached
	/// after seven earlier dismissals. The coin button is enabled only when profile gold covers the
	/// price.
	/// </summary>
	public void ShowConfirmDismiss() {
		Goal goal = panelGoals.GetActiveGoal();

		float cost = 500 + core.profile.statisticsTotals.goalsDismissed * 500;
		if (cost > 4000) {
			cost = 4000;
		}

		if (core.profile.gold >= cost) {
			imageCoinDismiss.enabled = true;
			buttonCoinDismiss.interactable = true;
			textConfirmDismissAmount.text = "DISMISS FOR " + cost.ToString ();
		}
		else {
			imageCoinDismiss.enabled = false;
			buttonCoinDismiss.interactable = false;
			textConfirmDismissAmount.text = "NOT ENOUGH COINS (" + cost.ToString () + ")";
		}
		textConfirmDismissTitle.text = goal.name;
		canvasConfirmDismiss.SetActive (true);
	}

	public void HideConfirmDismiss() {
		canvasConfirmDismiss.SetActive (false);
	}

	/// <summary>
	/// Charges the price shown in the dialog: the cost is computed before goalsDismissed is
	/// incremented, matching ShowConfirmDismiss. Coins come from the profile directly, not from
	/// this run's gold.
	/// </summary>
	public void DismissGoal() {
		Goal goal = panelGoals.GetActiveGoal ();

		HideConfirmDismiss ();
		panelGoals.HideDetails ();
		StartCoroutine (panelGoals.Refresh());

		float cost = 500 + core.profile.statisticsTotals.goalsDismissed * 500;
		if (cost > 4000) {
			cost = 4000;
		}
		game.googleAnalytics.LogEvent("Function", "Use", "DismissGoal", (long)cost);
		GameCore.core.AdjustCoins (-cost);
		GameCore.core.profile.statisticsTotals.goldSpent += cost;
		GameCore.core.PlaySoundPaused ("CoinSmall");
		DisplayController.display.UpdateTotalGold (false);
		GameCore.core.profile.statisticsTotals.goalsDismissed++;

		StartCoroutine (DismissGoalSub (goal));
	}

	/// <summary>
	/// Uses the time-scale-independent wait, so the one-second gap also elapses while
	/// Time.timeScale is 0, as it is when Pause shows the goals panel. The profile is saved after
	/// the panel refreshes.
	/// </summary>
	public IEnumerator DismissGoalSub(Goal goal) {
		//disappear
		panelGoals.AnimateAwayGoal(goal);
		GoalManager.DismissGoal (goal.index);
		yield return StartCoroutine (GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(1));
		yield return StartCoroutine (panelGoals.Refresh());
		GameCore.core.SaveProfile ();
	}

	/// <summary>
	/// Ends the round: hides play UI, cashes in the combo, and sets gameOver, which stops Update's
	/// gameplay branch and makes Pause do nothing. It then records statistics and starts
	/// ProcessRewards. The game-over text stays non-interactable until the rewards finish.
	/// </summary>
	public void GameOver (bool ShowText) {
		HideConfirmDismiss ();
		pauseButton.SetActive(false);
		choiceArrows.SetActive(false);
		textGameOver.SetActive(ShowText);
		if(ShowText) {
			textGameOver.GetComponent<FadeInOut>().FadeIn();
		}


		textGameOver.GetComponent<Button> ().interactable = false;
		buttonDone.SetActive(false);
		panelPause.SetActive(false);
		canvasConfirm.SetActive(false);
		DisplayController.display.FadeInForeground();
		DisplayController.display.ShowTotalGold(true);
		ResetCombo();
		gameOver = true;
		ProgressManager.AddTotalGames (1);
		ProcessStatistics();
		StartCoroutine(ProcessRewards());
	}

	/// <summary>
	/// Preloads an interstitial and a video ad unless the profile has ads turned off.
	/// </summary>
	public void PrepareAds () {
		if (!GameCore.core.profile.hideAds) {
			Heyzap.HZInterstitialAd.Fetch ();
			Heyzap.HZVideoAd.Fetch ();
		}
	}

	/// <summary>
	/// Toggles pause unless the round is over. Resuming restores time scale 1 and full volume and
	/// hides the panels. Pausing dims music to a third, shows the pause panel and, if the current
	/// mode has goals, the goals panel.
	/// </summary>
	public void Pause() {
		if(!gameOver) {
			if(paused) {
				HideConfirmDismiss ();
				panelGoals.HideDetails ();
				
				Time.timeScale = 1;
				panelPause.SetActive(false);
				DisplayController.display.ShowTotalGold(false);
				panelGoals.AnimateAway ();

				SetMusicVolume(1);
				DisplayController.display.FadeOutForeground();
				paused = false;
			}
			else {
				game.googleAnalytics.LogEvent("Function", "Use", "Pause", 1);
				paused = true;
				SetMusicVolume(0.33f);
				DisplayController.display.FadeInForeground();
				panelPause.SetActive(true);
				panelPause.transform.FindChild("Paused").GetComponent<FadeInOut>().FadeIn();
				DisplayController.display.ShowTotalGold(true);

				if (core.profile.currentGoals[(int)core.gameType].Count > 0) {
					panelGoals.gameObject.SetActive (true);
					panelGoals.SetNormalMode ();
					StartCoroutine (panelGoals.Refresh ());
					panelGoals.AnimateIn (true);
				}

				// Time is frozen last, after the panels are set up, which stops physics and every
				// scaled wait, including PeriodicUpdate.
				Time.timeScale = 0;
			}
		}
	}

	/// <summary>
	/// Cashes in a combo of 5 or more, with a per-hit rate that rises one step every five hits: 5–9
	/// pays masterComboBaseMultiplier per hit, 10–14 one more, up to base + 5 at 30 and above. A
	/// combo of 12 with base 2 pays 12 × 3 = 36. Smaller combos just reset.
	/// </summary>
	public void ResetCombo() {
		if(combo > 4 && combo < 10) {
			AddGoldDirect(combo * masterComboBaseMultiplier);
			DisplayController.display.FlashComboSpecial(combo, masterComboBaseMultiplier, 0, 1.5f);
		}
		if(combo > 9 && combo < 15) {
			AddGoldDirect(combo * (masterComboBaseMultiplier+1));
			DisplayController.display.FlashComboSpecial(combo, masterComboBaseMultiplier + 1, 0, 2f);
		}
		if(combo > 14 && combo < 20) {
			AddGoldDirect(combo * (masterComboBaseMultiplier+2));
			DisplayController.display.FlashComboSpecial(combo, masterComboBaseMultiplier + 2, 0, 2.5f);
		}
		if(combo > 19 && combo < 25) {
			AddGoldDirect(combo * (masterComboBaseMultiplier+3));
			DisplayController.display.FlashComboSpecial(combo, masterComboBaseMultiplier + 3, 0, 3f);
		}
		if(combo > 24 && combo < 30) {
			AddGoldDirect(combo * (masterComboBaseMultiplier+4));
			DisplayController.display.FlashComboSpecial(combo, masterComboBaseMultiplier + 4, 0, 3.5f);
		}		
		if(combo > 29) {
			AddGoldDirect(combo * (masterComboBaseMultiplier+5));
			DisplayController.display.FlashComboSpecial(combo, masterComboBaseMultiplier + 5, 0, 4f);
		}
		combo = 0;
	}

	/// <summary>
	/// Amounts under 50 are scaled by masterGoldModifier and by speed as 1 + (speed - 1) × 4, then
	/// rounded: 10 gold at speed 1.1 becomes 14, and at 0.875 becomes 5. Amounts of 50 or more are
	/// only rounded. Experience is credited in both cases.
	/// </summary>
	public void AddGold(float Amount) {
		if(Amount < 50) {
			Amount = Mathf.Round(Amount * masterGoldModifier * (1 + (speed-1)*4));
			gold += Amount;
			ProgressManager.AddGoldCollected (Amount);
			AddExperience(0,Amount,0,0);
		}
		else {
			gold += Mathf.Round(Amount);
			ProgressManager.AddGoldCollected (Mathf.Round(Amount));
			AddExperience(0,Amount,0,0);
		}
	}

	/// <summary>
	/// Adds gold without any modifier or speed scaling. Combo cash-ins and case gold come through
	/// here.
	/// </summary>
	public void AddGoldDirect(float Amount) {
		AddExperience(0,Amount,0,0);
		gold += Mathf.Round(Amount);
		ProgressManager.AddGoldCollected (Amount);
	}

	/// <summary>
	/// Zero or negative amounts are ignored. Rage above 0.5 doubles the gain and full rage triples
	/// it; the multiplied amount also feeds total score and experience.
	/// </summary>
	public void AddScore(float Amount) {
		if(Amount>0) {
			if(player.rage > 0.5f) {
				multiplier = 2;
			}
			else {
				multiplier = 1;	
			}
			if(player.rage == 1) {
				multiplier = 3;
			}
			score += Amount * multiplier;
			ProgressManager.AddTotalScore (Amount * multiplier);
			AddExperience(Amount * multiplier,0,0,0);
		}
	}

	/// <summary>
	/// Gain is scaled by masterRageGain and, in Enforcer mode, also by 1 plus the Enforcer attack's
	/// tertiary modifier. Rage caps at 1 and the overflow is logged as wasted; 0.1 × 1.2 at rage
	/// 0.95 fills to 1 and logs 0.07.
	/// </summary>
	public void AddRage(float Amount) {
		float totalAmount;
		if (player.EnforcerMode > 0) {
			totalAmount = (1 + core.profile.specialAttacks["Enforcer"].modifierTertiary) * Amount * masterRageGain;
		}
		else {
			totalAmount = Amount * masterRageGain;
		}

		ProgressManager.AddRageGained (totalAmount);
		if(totalAmount + player.rage > 1) {
			ProgressManager.AddRageWasted (totalAmount + player.rage - 1);
			player.rage = 1;
		}
		else {
			player.rage += totalAmount;
		}

	}

	/// <summary>
	/// Records only the missing amount as gained, then sets rage to full.
	/// </summary>
	public void FillRage() {
			ProgressManager.AddRageGained (1 - player.rage);
			player.rage = 1;
	}

	/// <summary>
	/// Spending more than is held spends only what is there. Spent rage earns experience at 3 per
	/// point, unlike RemoveRage.
	/// </summary>
	public void SpendRage(float Amount) {
		if (Amount > player.rage) {
			ProgressManager.AddRageSpent (player.rage);
			AddExperience(0,0,player.rage,0);
			player.rage = 0;
		}
		else {
			ProgressManager.AddRageSpent (Amount);
			AddExperience(0,0,Amount,0);
			player.rage -= Amount;
		}
	}

	/// <summary>
	/// Clamps at zero and records only the rage actually lost.
	/// </summary>
	public void RemoveRage(float Amount) {
		if(Amount > player.rage) {
			ProgressManager.AddRageLost (player.rage);
			player.rage = 0;
		}
		else {
			ProgressManager.AddRageLost (Amount);
			player.rage -= Amount;
		}
	}
	
	/// <summary>
	/// Life is truncated to an int and clamped to 1 through maxLife, so a negative amount never
	/// takes life below 1.
	/// </summary>
	public void AddLife(float Amount) {
		player.life += (int)Amount;
		if(player.life > player.maxLife) {
			player.life = player.maxLife;
		}
		if(player.life < 1) {
			player.life = 1;
		}
	}

	/// <summary>
	/// Each hit raises the combo, restarts the expiry count in PeriodicUpdate, flashes the counter
	/// and updates the best-combo record.
	/// </summary>
	public void ApplyCombo() {
		combo++;
		comboCounter = 0;
		DisplayController.display.FlashCombo();
		ProgressManager.SetMaximumCombo (combo);
	}

	/// <summary>
	/// Converts run events into profile experience, except in the tutorial: 0.0005 per score,
	/// 0.0275 per gold, 3 per rage spent and 0.000025 × distance², all times
	/// masterExperienceMultiplier. 100 gold gives 2.75 at multiplier 1. At most one level is gained
	/// per call, and levels stop at 26.
	/// </summary>
	public void AddExperience(float Score, float Gold, float Rage, float Distance) {
		if (gameMode != GameMode.Tutorial) {
			GameCore.core.profile.experience += (
				Score * 0.0005f +
				Gold * 0.0275f +
				Rage * 3f +
				(Distance * (Distance * 0.1f) ) * 0.00025f
			) * masterExperienceMultiplier;
			if (GameCore.core.profile.level < 26 && GameCore.core.profile.experience > GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.level)) {
				GameCore.core.profile.level++;
				DisplayController.display.FlashLevelUp();
			}
		}
	}

	/// <summary>
	/// Bursts 3 or 4 pooled pucks (the int Range excludes 5) from Position with random impulses,
	/// using the equipped puck sprite and rainbow mode when active.
	/// </summary>
	public void InstantiatePuckExplosion(Vector3 Position) {

		int Count = UnityEngine.Random.Range(3,5);
		SpecialEffectController.specialEffects.InstantiateStarburst(Position, 5);

		DisplayController.display.FlashSpecial("Paper Thief!", 0, 3f);

		Vector2 puckForce;
		Puck puckScript;
		for (int i = 0; i < Count; i++) {
			puckForce = GameCore.RandomVector2 (-6f, 6f, 1f, 5.5f);
			puckScript = puckPool.GetObject ().GetComponent<Puck> ();
			puckScript.Reset ();
			puckScript.spriteRenderer.sprite = puckImage;
			if (this.masterPuckRainbowKillPercentage > 0) {
				puckScript.rainbowMode = true;
			}
			puckScript.myTransform.position = Position;
			puckScript.rigidBody2D.AddForce (new Vector2(puckForce.x * 1.1f, puckForce.y * 1.2f), ForceMode2D.Impulse);
			puckScript.rigidBody2D.AddTorque (UnityEngine.Random.Range (-6.5f, 6.5f));
		}
	}

	/// <summary>
	/// A release more than 0.2 units left of the start is a throw; anything else is a tap or a
	/// cancel. A throw counts as a miss until a hit clears the counter, uses one Howitzer charge if
	/// any remain, and starts the attack cooldown.
	/// </summary>
	public void ThrowPuck(Vector2 Start, Vector2 End, bool AllowInvert, bool PuckStormPuck) {
		ResetPlayer();
		puckCharged = false;
		if(End.x < Start.x - 0.2f) { //Drag Back
			puckMissCounter++;
			bool HowitzerMode = false;
			// Charge is judged from the raw hold time, before puckTime is remapped below.
			bool ChargeMode = puckTime >= 2.7f - masterPuckChargeModifier - (player.EnforcerMode>0?0.175f:0);
			if(player.HowitzerMode > 0) {
				HowitzerMode = true;
				player.HowitzerMode--;
			}
			player.animator.SetTrigger("Swing");
			attackTimer = masterPuckAttackDelay;
			// Hold time becomes a force factor between 1.5 and 2: holds over 0.5 s give 2, shorter
			// ones 1.5 plus the hold. A 3-unit drag held 0.3 s gives 3 × 2 × 1.8 = 10.8, just
			// above the default critical threshold of 10.
			if(puckTime > 0.5f) {
				puckTime = 2;
			}
			else {
				puckTime = 1.5f + puckTime;
			}

			Vector2 Force = (Start-End) * 2 * puckTime;
			if (core.profile.settings.invertYAxis && AllowInvert) {
				Force = new Vector2(Force.x, -Force.y);
			}

			// A Howitzer throw may split into three pucks rotated -7, 0 and +7 degrees, each with
			// full force, at the chance in the attack's secondary modifier.
			if (HowitzerMode && UnityEngine.Random.Range(0f,1f) < core.profile.specialAttacks["Howitzer"].modifierSecondary) {

				for (float i = -7; i <= 7; i += 7) {
					StartCoroutine (ThrowPuckSub (Quaternion.Euler (0, 0, i) * Force, HowitzerMode, ChargeMode, PuckStormPuck));
				}
				SpecialEffectController.specialEffects.CameraFlash(0.5f, 0.5f);
			}
			else {
				StartCoroutine (ThrowPuckSub (Force, HowitzerMode, ChargeMode, PuckStormPuck));
			}
		}
		else { //No Drag Back 
			// A tap shorter than 0.25 s swings the stick when the swing meter or rage is full;
			// otherwise the player's animation resets.
			if (puckTime < 0.25f && (player.swing >= 1 || player.rage >= 1)) {
				SwingStick();
			}
			else {
				player.animator.SetTrigger("Reset");
			}
		}
		
		// Cleared for every release, so the next aim starts charging from zero.
		puckTime = 0;
	}

	/// <summary>
	/// Launches one pooled puck 0.08 s after the throw, from just below and ahead of the player,
	/// with force stretched 1.1 horizontally and 1.2 vertically. PuckStorm pucks roll the puck crit
	/// chance plus the attack's secondary modifier. Other pucks need force magnitude above
	/// masterPuckCriticalThreshold before rolling the puck crit chance.
	/// </summary>
	public IEnumerator ThrowPuckSub(Vector2 Force, bool HowitzerMode, bool ChargeMode, bool PuckStormPuck) {

		yield return new WaitForSeconds(.08f);

		GameCore.core.PlaySound("Woosh", player.myTransform.position);

		Puck puck = puckPool.GetObject().GetComponent<Puck>();
		puck.Reset ();
		puck.spriteRenderer.sprite = puckImage;
		if (this.masterPuckRainbowKillPercentage > 0) {
			puck.rainbowMode = true;
		}
		if (this.masterPuckMagicMisslePercentage > 0) {
			puck.SetMissileMode();
		}
		puck.myTransform.position = new Vector3(player.myTransform.position.x + 0.15f, player.myTransform.position.y - 1.25f, player.myTransform.position.z);
		if(PuckStormPuck) {
			if(UnityEngine.Random.Range(0f, 1f) < masterPuckCriticalPercentage + core.profile.specialAttacks["PuckStorm"].modifierSecondary) {
				puck.MakeCritical();
			}
		}
		else if(Force.magnitude > masterPuckCriticalThreshold && UnityEngine.Random.Range(0f, 1f) < masterPuckCriticalPercentage) {
			puck.MakeCritical();
		}
		puck.rigidBody2D.AddForce(new Vector2(Force.x * 1.1f, Force.y * 1.2f), ForceMode2D.Impulse);
		puck.rigidBody2D.AddTorque(-6.5f);
		
		if(HowitzerMode) {
			puck.SetHowitzerMode();
			GameCore.core.PlaySound("Fireball", player.myTransform.position, UnityEngine.Random.Range(0.9f, 1f));
		}
		// Separately from Howitzer charges, each puck rolls masterPuckMagicMisslePercentage for
		// the same fiery Howitzer mode.
		if (UnityEngine.Random.Range(0f, 1f) < masterPuckMagicMisslePercentage) {
			puck.SetHowitzerMode();
			GameCore.core.PlaySound("Fireball", player.myTransform.position, UnityEngine.Random.Range(0.9f, 1f));
		}
		if(ChargeMode) {
			puck.SetChargeMode();
			GameCore.core.PlaySound("ChargeShot", player.myTransform.position);
			ProgressManager.AddChargedShots (1);
			game.googleAnalytics.LogEvent("Attack", "Use", "ChargedShot", 1);
		}

		ProgressManager.AddPucksThrown (1);
	}

	/// <summary>
	/// Throws one bottle, or a molotov at MolotovChance (12.5% by default), from a random point to
	/// the right, with GameCore.RandomVector2 impulse bounds whose horizontal part scales with
	/// speed. It is registered in projectiles and resets lastProjectile.
	/// </summary>
	public void ThrowBottle(float MolotovChance = 0.125f) {
		lastProjectile = 0;
		GameObject newProjectile;
		if(UnityEngine.Random.Range(0f, 1f) < MolotovChance) {
			newProjectile = (GameObject.Instantiate(molotov) as GameObject);
		}
		else {
			newProjectile = (GameObject.Instantiate(bottle) as GameObject);
		}
		Rigidbody2D rigidBody = newProjectile.GetComponent<Rigidbody2D>();

		newProjectile.transform.position = GameCore.RandomVector3(10, 12, 0, -4, 1);
		rigidBody.AddForce(GameCore.RandomVector2(-1.35f * speed, -3.65f * speed, 2.75f, 4.25f), ForceMode2D.Impulse);
		rigidBody.AddTorque(UnityEngine.Random.Range(-10, 10) * 3);

		projectiles.Add(newProjectile.GetComponent<Projectile>());
	}

	/// <summary>
	/// Throws Count bottles from one point, with an 11% molotov default and a slightly wider
	/// horizontal impulse range than the single throw.
	/// </summary>
	public void ThrowBottle(Vector3 Position, int Count, float MolotovChance = 0.11f) {
		lastProjectile = 0;
		GameObject newProjectile;
		for (int i = 0; i < Count; i++) {
			
			if (UnityEngine.Random.Range (0f, 1f) < MolotovChance) {
				newProjectile = (GameObject.Instantiate (molotov) as GameObject);
			}
			else {
				newProjectile = (GameObject.Instantiate (bottle) as GameObject);
			}
			Rigidbody2D rigidBody = newProjectile.GetComponent<Rigidbody2D> ();

			newProjectile.transform.position = Position;
			rigidBody.AddForce (GameCore.RandomVector2 (-1.5f * speed, -4f * speed, 2.75f, 4.25f), ForceMode2D.Impulse);
			rigidBody.AddTorque (UnityEngine.Random.Range (-10, 10) * 3);

			projectiles.Add(newProjectile.GetComponent<Projectile>());
		}
	}

	/// <summary>
	/// One keg in ten is the big kind. It starts at a random rotation with a strong upward impulse
	/// and is registered like other projectiles.
	/// </summary>
	public void ThrowKeg() {
		lastProjectile = 0;

		GameObject newProjectile;
		if(UnityEngine.Random.Range(0f, 1f) < 0.1f) {
			newProjectile = (GameObject.Instantiate(kegBig) as GameObject);
		}
		else {
			newProjectile = (GameObject.Instantiate(keg) as GameObject);
		}
		Rigidbody2D rigidBody = newProjectile.GetComponent<Rigidbody2D>();

		newProjectile.transform.position = GameCore.RandomVector3(9.6f, 9.6f, 0, -4, 1);
		newProjectile.transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
		rigidBody.AddForce(GameCore.RandomVector2(-4.25f * speed, -6.75f * speed, 3.25f, 10.5f), ForceMode2D.Impulse);
		rigidBody.AddTorque(UnityEngine.Random.Range(-10, 10) * 2);

		projectiles.Add(newProjectile.GetComponent<Projectile>());
	}

	/// <summary>
	/// Places a drop from a blimp at location with no impulse: CrateChance gives one of two crate
	/// kinds 50/50, otherwise a blimp keg. lastProjectile is left alone, so these drops do not
	/// delay NormalMode's forced projectile.
	/// </summary>
	public void ThrowBlimpKeg(Vector3 location, float CrateChance) {
		GameObject newProjectile;
		if (UnityEngine.Random.Range(0f, 1f) < CrateChance) {
			if (UnityEngine.Random.Range (0f, 1f) < 0.5f) {
				newProjectile = (GameObject.Instantiate (crate) as GameObject);
			}
			else {
				newProjectile = (GameObject.Instantiate (crate2) as GameObject);
			}
		}
		else {
			newProjectile = (GameObject.Instantiate(blimpKeg) as GameObject);
		}
		newProjectile.transform.position = location;

		projectiles.Add(newProjectile.GetComponent<Projectile>());
	}

	/// <summary>
	/// Throws one of the two crate kinds 50/50, with a stronger impulse than bottles, and resets
	/// lastProjectile.
	/// </summary>
	public void ThrowCrate() {
		lastProjectile = 0;
		GameObject newProjectile;
		if(UnityEngine.Random.Range(0f, 1f) < 0.5f) {
			newProjectile = (GameObject.Instantiate(crate) as GameObject);
		}
		else {
			newProjectile = (GameObject.Instantiate(crate2) as GameObject);
		}
		Rigidbody2D rigidBody = newProjectile.GetComponent<Rigidbody2D>();

		newProjectile.transform.position = GameCore.RandomVector3(10, 12, 0, -4, 1);
		rigidBody.AddForce(GameCore.RandomVector2(-4f * speed, -7.5f * speed, 4.75f, 7f), ForceMode2D.Impulse);
		rigidBody.AddTorque(UnityEngine.Random.Range(-10, 10) * 3);

		projectiles.Add(newProjectile.GetComponent<Projectile>());
	}

	/// <summary>
	/// Tosses a shirt from Position, tilted 67 degrees, with a very small random impulse.
	/// </summary>
	public void ThrowTShirt(Vector3 Position) {
		GameObject newProjectile = (GameObject.Instantiate(tShirt) as GameObject);
		Rigidbody2D rigidBody = newProjectile.GetComponent<Rigidbody2D>();

		newProjectile.transform.position = Position;
		newProjectile.transform.rotation = Quaternion.Euler(0, 0, 67);
		rigidBody.AddForce(GameCore.RandomVector2(-0.045f, -0.15f, 0.05f, 0.19f), ForceMode2D.Impulse);
		rigidBody.AddTorque(UnityEngine.Random.Range(-10, 10) * 0.3f);

		projectiles.Add(newProjectile.GetComponent<Projectile>());
	}

	/// <summary>
	/// A Level past the last prefab index uses the last one. Level must not be negative.
	/// </summary>
	public void ThrowGoalieStick(Vector3 Position, int Level) {

		if (Level >= goalieStick.Length) {
			Level = goalieStick.Length - 1;
		}

		GameObject newProjectile = (GameObject.Instantiate(goalieStick[Level]) as GameObject);
		Rigidbody2D rigidBody = newProjectile.GetComponent<Rigidbody2D>();

		newProjectile.transform.position = Position;
		rigidBody.AddForce(GameCore.RandomVector2(-1.2f, -1.6f, 0.15f, 0.3f), ForceMode2D.Impulse);
		rigidBody.AddTorque(UnityEngine.Random.Range(7, 10) * 25);

		projectiles.Add(newProjectile.GetComponent<Projectile>());
	}

	/// <summary>
	/// Places a light fixture at x 11, y 2.6–3.6. masterLightZapChance (0.225 by default) picks the
	/// zap variant. The Projectile is looked up among children because it is not on the root
	/// object.
	/// </summary>
	public void InstantiateLight() {
		GameObject newProjectile;
		if (UnityEngine.Random.Range(0f, 1f) < masterLightZapChance) {
			newProjectile = (GameObject.Instantiate(lightFixtureZap) as GameObject);
		}
		else {
			newProjectile = (GameObject.Instantiate(lightFixture) as GameObject);
		}
		newProjectile.transform.position = new Vector3(11, 2.6f + UnityEngine.Random.Range(0f, 1f), 0);

		projectiles.Add(newProjectile.GetComponentInChildren<Projectile>());
	}

	/// <summary>
	/// Spawns a blimp at x 11, y 1–3.5, the fast kind at masterBlimpJetChance, and hangs one
	/// carried item under it. The item is parented and kinematic, so it rides along until HitBlimp
	/// releases it.
	/// </summary>
	public void InstantiateBlimp() {
		GameObject newProjectile;
		if (UnityEngine.Random.Range (0f, 1f) < masterBlimpJetChance) {
			newProjectile = (GameObject.Instantiate (blimpFast) as GameObject);
		}
		else {
			newProjectile = (GameObject.Instantiate (blimp) as GameObject);
		}
		newProjectile.transform.position = new Vector3(11, UnityEngine.Random.Range(1f, 3.5f), 0);

		projectiles.Add(newProjectile.GetComponentInChildren<Projectile>());

		Vector3 Position = newProjectile.transform.position + new Vector3(-0.3f, -0.8f, 0);

		Item item=null;

		// Cascading draw whose trailing comments give cumulative bounds. A match sets prob to 1,
		// which stays above every later threshold even after the remaining subtractions (1 - 0.61
		// = 0.39 > 0.25). So a draw below 1 yields exactly one item, and the final 0.75–1 band
		// gives items[7].
		float prob = UnityEngine.Random.Range(0f, 1f);

		if (prob < 0.14f) {
			item = (Instantiate(items[0], Position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject).GetComponent<Item>();
			prob=1; //0.14
		}
		else {
			prob -= 0.14f;
		}
		if (prob < 0.09f) {
			item = (Instantiate(items[1], Position, Quaternion.identity) as GameObject).GetComponent<Item>();
			prob=1; //0.23
		}
		else {
			prob -= 0.09f;
		}
		if (prob < 0.09f) {
			item = (Instantiate(items[2], Position, Quaternion.identity) as GameObject).GetComponent<Item>();
			prob=1; //0.32
		}
		else {
			prob -= 0.09f;
		}
		if (prob < 0.08f) {
			item = (Instantiate(items[3], Position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject).GetComponent<Item>();
			prob=1; //0.4
		}
		else {
			prob -= 0.08f;
		}
		// The items[4] band turns into items[13] at masterTransmutePercentage, which is 0 below
		// level 18.
		if (prob < 0.06f) {
			if (UnityEngine.Random.Range(0f,1f) < masterTransmutePercentage) {
				item = (Instantiate(items[13], Position, Quaternion.identity) as GameObject).GetComponent<Item>();	
			}
			else {
				item = (Instantiate(items[4], Position, Quaternion.identity) as GameObject).GetComponent<Item>();
			}
			prob=1; //0.46
		}
		else {
			prob -= 0.06f;
		}
		if (prob < 0.08f) {
			item = (Instantiate(items[6], Position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject).GetComponent<Item>();
			prob=1; //0.54
		}
		else {
			prob -= 0.08f;
		}
		if (prob < 0.07f) {
			item = (Instantiate(items[9], Position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject).GetComponent<Item>();
			prob=1; //0.61
		}
		else {
			prob -= 0.07f;
		}
		if (prob < 0.07f) {
			item = (Instantiate(items[10], Position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject).GetComponent<Item>();
			prob=1; //0.68
		}
		else {
			prob -= 0.07f;
		}
		if (prob < 0.07f) {
			item = (Instantiate(items[12], Position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))) as GameObject).GetComponent<Item>();
			prob=1; //0.75
		}
		else {
			prob -= 0.07f;
		}
		if(prob < 0.25f) {
			item = (Instantiate(items[7], Position, Quaternion.identity) as GameObject).GetComponent<Item>();
			prob=1;
		}
		else {
			prob -= 0.25f;
		}		
		// The carried item gets a 27-second lifetime and stays kinematic while parented to the
		// blimp.
		item.myTransform.SetParent(newProjectile.transform);
		item.maxAliveTime = 27;
		item.rigidBody2D.isKinematic = true;
	}

	/// <summary>
	/// Drops a random item with the given impulse. Full draws: one items[0] below 0.15, two side by
	/// side to 0.26, items[1] to 0.35, items[2] to 0.47, items[3] to 0.57, items[4] or transmuted
	/// items[13] to 0.64, items[6], [9] and [10] in 0.09 bands to 0.91, items[12] to 0.99, nothing
	/// above. LifeOnly draws from [luck/2, 0.4), so only the first four bands apply and luck cuts
	/// the single items[0] band first.
	/// </summary>
	public void InstantiateItem(Vector3 Position, bool LifeOnly, Vector2 Force) {
		float prob;
		if (LifeOnly == false) {
			prob = UnityEngine.Random.Range (0f, 1f);
		}
		else {
			prob = UnityEngine.Random.Range(0f, 0.4f - masterLuckPercentage*0.5f)+masterLuckPercentage*0.5f;
		}
		Rigidbody2D rigidBody;
		if (prob < 0.15f) {
			rigidBody = (Instantiate (items [0], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
			rigidBody.AddForce (Force, ForceMode2D.Impulse);
		} else {
			prob -= 0.15f;
			if (prob < 0.11f) {
				rigidBody = (Instantiate (items [0], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
				rigidBody.AddForce (Force, ForceMode2D.Impulse);
				rigidBody = (Instantiate (items [0], Position + new Vector3 (0.2f, 0, 0), Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
				rigidBody.AddForce (Force, ForceMode2D.Impulse);
			} else {
				prob -= 0.11f;
				if (prob < 0.09f) {
					rigidBody = (Instantiate (items [1], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
					rigidBody.AddForce (Force, ForceMode2D.Impulse);
				} else {
					prob -= 0.09f;
					if (prob < 0.12f) {
						rigidBody = (Instantiate (items [2], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
						rigidBody.AddForce (Force, ForceMode2D.Impulse);
					} else {
						prob -= 0.12f;
						if (prob < 0.1f) {
							rigidBody = (Instantiate (items [3], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
							rigidBody.AddForce (Force, ForceMode2D.Impulse);
						} else {
							prob -= 0.1f;
							if (prob < 0.07f) {
								if (UnityEngine.Random.Range(0f,1f) < masterTransmutePercentage) {
									rigidBody = (Instantiate (items [13], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;

								}
								else {
									rigidBody = (Instantiate (items [4], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
								}
								rigidBody.AddForce (Force, ForceMode2D.Impulse);
							} else {
								prob -= 0.07f;
								if (prob < 0.09f) {
									rigidBody = (Instantiate (items [6], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
									rigidBody.AddForce (Force, ForceMode2D.Impulse);
								} else {
									prob -= 0.09f;
									if (prob < 0.09f) {
										rigidBody = (Instantiate (items [9], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
										rigidBody.AddForce (Force, ForceMode2D.Impulse);
									} else {
										prob -= 0.09f;
										if (prob < 0.09f) {
											rigidBody = (Instantiate (items [10], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
											rigidBody.AddForce (Force, ForceMode2D.Impulse);
										} else {
											prob -= 0.09f;
											if (prob < 0.08f) {
												rigidBody = (Instantiate (items [12], Position, Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360))) as GameObject).GetComponent<Item> ().rigidBody2D;
												rigidBody.AddForce (Force, ForceMode2D.Impulse);
											} else {
												prob -= 0.08f;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Launches a case item from Position at a random angle, with a strong random upward impulse.
	/// </summary>
	public void InstantiateCase(Vector3 Position) {
		(Instantiate(items[8], Position, Quaternion.Euler(0,0, UnityEngine.Random.Range(0, 360))) as GameObject).GetComponent<Item>().rigidBody2D.AddForce(GameCore.RandomVector2(-11, 11, 6, 20), ForceMode2D.Impulse);
	}

	/// <summary>
	/// Breaks Amount into coin items whose values scale with masterGoldModifierItems. Above 1999, a
	/// 1000 piece always comes first. Above 1000, 500 or 250, or at 100 or more, each tier is tried
	/// at 30% before falling to a 50 piece. At modifier 1, 2100 first takes a 1000 piece, leaving
	/// 1100 to split by chance.
	/// </summary>
	public void InstantiateGold(Vector3 Position, float Amount) {
		Item goldItem = null;

		while (Amount >= 50 * masterGoldModifierItems) {
			if (Amount > 1999 * masterGoldModifierItems) {
				goldItem = GameObject.Instantiate(items[11]).GetComponent<Item>(); //1000
				Amount -= 1000 * masterGoldModifierItems;
			}
			else if (Amount > 1000 * masterGoldModifierItems && UnityEngine.Random.Range(0f,1f) < 0.3f) {
				goldItem = GameObject.Instantiate(items[11]).GetComponent<Item>();
				Amount -= 1000 * masterGoldModifierItems;
			}
			else if (Amount > 500 * masterGoldModifierItems && UnityEngine.Random.Range(0f,1f) < 0.3f) {
				goldItem = GameObject.Instantiate(items[13]).GetComponent<Item>();
				Amount -= 500 * masterGoldModifierItems;
			}
			else if (Amount > 250 * masterGoldModifierItems && UnityEngine.Random.Range(0f,1f) < 0.3f) {
				goldItem = GameObject.Instantiate(items[4]).GetComponent<Item>();
				Amount -= 250 * masterGoldModifierItems;
			}
			else if (Amount >= 100 * masterGoldModifierItems && UnityEngine.Random.Range(0f,1f) < 0.3f) {
				goldItem = GameObject.Instantiate(items[3]).GetComponent<Item>();
				Amount -= 100 * masterGoldModifierItems;
			}
			else if (Amount >= 50 * masterGoldModifierItems){
				goldItem = GameObject.Instantiate(items[2]).GetComponent<Item>();
				Amount -= 50 * masterGoldModifierItems;
			}
			goldItem.myTransform.position = Position + GameCore.RandomVector3(-0.1f, 0.1f, -0.1f, 0.1f, 0);
			goldItem.rigidBody2D.AddForce(GameCore.RandomVector2(-11, 11, 6, 18), ForceMode2D.Impulse);
		}
		// A remainder under one 50 piece is paid directly through AddGold, which scales it again
		// by masterGoldModifier and speed.
		if (Amount>0) {
			AddGold(Amount);
		}
	}

	/// <summary>
	/// Force is applied only when both components are non-zero, so a purely horizontal or vertical
	/// push is skipped.
	/// </summary>
	public void InstantiateItem(Vector3 Position, CrateItem ItemType, float ForceX = 0, float ForceY = 0) {
		GameObject newItem = Instantiate(items[(int)ItemType]);
		newItem.transform.position = Position;
		if(ForceX != 0 && ForceY != 0) {
			newItem.GetComponent<Rigidbody2D>().AddForce(new Vector2(ForceX, ForceY), ForceMode2D.Impulse);
		}
	}

	/// <summary>
	/// Pooled enemies are placed at the shared spawn point (10.5, -3.25) and enabled. This one and
	/// the fast slasher keep whatever scale the pooled object has; the other three get a random
	/// scale.
	/// </summary>
	public void InstantiateHardSlasher() {
		EnemyController enemyController = enemyPoolHardSlasher.GetObject().GetComponent<EnemyController>();
		enemyController.transform.position = new Vector3(10.5f, -3.25f, 0);
		enemyController.Enable();
	}

	public void InstantiateFastSlasher() {
		EnemyController enemyController = enemyPoolFastSlasher.GetObject().GetComponent<EnemyController>();
		enemyController.transform.position = new Vector3(10.5f, -3.25f, 0);
		enemyController.Enable();
	}

	/// <summary>
	/// Takes from enemyPoolHard, the same pool EnemyStorm draws its 20% hard picks from, at a scale
	/// of 0.82 to 0.88.
	/// </summary>
	public void InstantiateSlasher() {
		EnemyController enemyController = enemyPoolHard.GetObject().GetComponent<EnemyController>();
		enemyController.transform.position = new Vector3(10.5f, -3.25f, 0);
		float scale = UnityEngine.Random.Range(0.82f, 0.88f);
		enemyController.transform.localScale = new Vector3(scale, scale, 1);
		enemyController.Enable();
	}

	public void InstantiatePuncher() {
		EnemyController enemyController = enemyPool.GetObject().GetComponent<EnemyController>();
		enemyController.transform.position = new Vector3(10.5f, -3.25f, 0);
		float scale = UnityEngine.Random.Range(0.74f, 0.8f);
		enemyController.transform.localScale = new Vector3(scale, scale, 1);
		enemyController.Enable();
	}

	public void InstantiateHardPuncher() {
		EnemyController enemyController = enemyPoolHardPuncher.GetObject().GetComponent<EnemyController>();
		enemyController.transform.position = new Vector3(10.5f, -3.25f, 0);
		float scale = UnityEngine.Random.Range(0.77f, 0.84f);
		enemyController.transform.localScale = new Vector3(scale, scale, 1);
		enemyController.Enable();
	}

	/// <summary>
	/// Three or more uber stacks pick the ultra wave prefab. LargeMode scales it by 1.4, and it is
	/// launched from the player with a fixed rightward impulse of 35.
	/// </summary>
	public void InstantiateWaveAttack(bool LargeMode = false) {
		GameObject wave;

		if (player.uberCount >= 3) {
			wave = GameObject.Instantiate(waveAttackUltra);
		}
		else {
			wave = GameObject.Instantiate(waveAttack);
		}

		if (LargeMode) {
			wave.transform.localScale *= 1.4f;
		}
		wave.transform.position = player.myTransform.position;
		wave.GetComponent<Rigidbody2D>().AddForce(new Vector2(35, 0), ForceMode2D.Impulse);
	}

	/// <summary>
	/// A swing taken while the meter is below 1 costs a full point of rage through RemoveRage,
	/// counted as lost, not spent. Projectiles in a box from 2 behind to 3.25 ahead and 3.25 up or
	/// down are hit at once; enemies are handled by StickSwingEffect.
	/// </summary>
	public void SwingStick() {
		if (player.swing < 1) {
			RemoveRage(1);
		}
		googleAnalytics.LogEvent("Attack", "Use", "SwingStick", 1);
		player.swing = 0;
		player.animator.SetTrigger("StickAttack");
		GameCore.core.PlaySound("Grunt", UnityEngine.Random.Range(0.95f, 1.2f));
		attackTimer = masterStickAttackDelay;
		ProgressManager.AddStickSwung (1);

		foreach (Projectile projectile in projectiles) {
			if (!projectile.disabled && !projectile.dying) {
				if (NearPlayerVariable(projectile.transform.position, 3.25f, 3.25f, 2.0f)) {
					ProgressManager.AddStickHits (1);
					projectile.Hit(false,false,1);
				}
			}
		}
		
		StartCoroutine (StickSwingEffect());
		StartCoroutine(player.ShowSphere());
	}
	
	/// <summary>
	/// 0.3 s into the swing, masterStickAttackHitScreenPercentage may turn it into a screen-wide
	/// PerformCheck (2 damage on a stick critical). Otherwise, enemies from 2.5 behind to 4.75
	/// ahead and within 4 vertically take masterStickDamage, doubled on a critical, after another
	/// 0.15 s. Live projectiles in a 4.625-by-3-behind box are hit.
	/// </summary>
	public IEnumerator StickSwingEffect() {
		yield return new WaitForSeconds(0.2f);
		GameCore.core.PlaySound("Woosh2");
		yield return new WaitForSeconds(.1f);
		if(UnityEngine.Random.Range(0f, 1f) < masterStickAttackHitScreenPercentage) {
			if(UnityEngine.Random.Range(0f, 1f) < game.masterStickCriticalPercentage) {
				PerformCheck(2);
			}
			else {
				PerformCheck(1);
			}
			GameCore.core.PlaySound("Shotgun");
			SpecialEffectController.specialEffects.ShakeCamera(0.15f, 0.18f, 10, true);
			GameCore.core.FlashForeground(0,0.3f, Color.white, 0.5f);
			DisplayController.display.FlashSpecial("Mega Stick!", 0, 3.5f);
		}
		else {
			int multiplier = 1;
			int hitCount = 0;
			if(UnityEngine.Random.Range(0f, 1f) < game.masterStickCriticalPercentage) {
				multiplier = 2;
			}
			foreach (ObjectPooler pool in enemyPools) {
				foreach (GameObject enemy in pool.objects) {
					if(enemy.activeInHierarchy) {
						EnemyController enemyController = enemy.GetComponent<EnemyController>();
						if(!enemyController.disabled) {

							if (NearPlayerVariable(enemyController.myTransform.position, 4.75f, 4f, 2.5f)) {
								hitCount++;
								StartCoroutine(HitEnemySwing(enemyController, player.myTransform.position + new Vector3(2, 0, 0), masterStickDamage * multiplier));
							}
						}
					}
				}
			}
			foreach(Projectile projectile in projectiles) {
				if(!projectile.disabled && !projectile.dying && projectile.myTransform != null) {
					if(NearPlayerVariable(projectile.myTransform.position, 4.625f, 4.625f, 3f)) {
						hitCount++;
						projectile.Hit(false, false, 1);
					}
				}
			}
			ProgressManager.AddStickHits (hitCount);
		}
		// A wave also fires on a masterStickAttackFiresWavePercentage roll, or whenever magic
		// stick time (WaveMode) is active. Its own roll or three uber stacks double the damage and
		// widen the projectile band from 3 to 3.5 units. Hits are delayed 0.015 s per unit of
		// horizontal distance, so a target 10 units away is hit 0.15 s later.
		if(UnityEngine.Random.Range(0f, 1f) < masterStickAttackFiresWavePercentage || player.WaveMode > 0) {
			bool doubleDamage = UnityEngine.Random.Range(0f, 1f) < masterWaveAttackDoubleDamagePercentage || player.uberCount >= 3;
			float waveDamage = masterWaveAttackDamage;
			if(doubleDamage) {
				waveDamage *= 2;
				DisplayController.display.FlashSpecial("Mega Wave!", 0, 3.5f);
				foreach (Projectile projectile in projectiles) {
					if (!projectile.disabled && !projectile.dying) {
						if (NearPlayerVariable (projectile.myTransform.position, 20, 3.5f, 3.0f)) {
							projectile.HitDelay (false, false, waveDamage, Mathf.Abs (player.myTransform.position.x - projectile.myTransform.position.x) * 0.015f);
						}
					}
				}
			}
			else {
				foreach (Projectile projectile in projectiles) {
					if (!projectile.disabled && !projectile.dying) {
						if (NearPlayerVariable (projectile.myTransform.position, 20, 3f, 3.0f)) {
							projectile.HitDelay (false, false, waveDamage, Mathf.Abs (player.myTransform.position.x - projectile.myTransform.position.x) * 0.015f);
						}
					}
				}
			}
			GameCore.core.PlaySound("Shield");
			GameCore.core.FlashForeground(0,0.3f, Color.white, 0.3f);
			if(player.WaveMode <= 0) {
				DisplayController.display.FlashSpecial("Surprise Wave!", 0, 3.5f);
			}			
			InstantiateWaveAttack (doubleDamage);
			HarmEnemiesNearDelay(player.myTransform.position, 20, waveDamage, 100, true, 0.015f);
		}
	}

	/// <summary>
	/// Damage of exactly 2 is treated as a critical for the flash and the critical-hit count; the
	/// damage itself lands 0.15 s later.
	/// </summary>
	public IEnumerator HitEnemySwing(EnemyController Enemy, Vector3 Location, float Damage) {
		ProgressManager.AddStickHits (1);
		if(Damage == 2) {
			DisplayController.display.FlashSpecial("Critical Hit!",0.15f,1.5f);
			ProgressManager.AddCriticalStickHits (1);
		}
		yield return new WaitForSeconds(0.15f);
		HitEnemy(Enemy, Location, Damage, true);
	}

	/// <summary>
	/// Applies damage. Player-caused hits also raise the combo, add 0.05 rage per damage point and
	/// clear puckMissCounter. Blood count is 1 + 2 × damage, with damage truncated to an int.
	/// </summary>
	public void HitEnemy(EnemyController Enemy, Vector3 Position, float Damage, bool PlayerCaused) {
		Enemy.Hit(Damage);
		if(PlayerCaused) {
			ApplyCombo();
			AddRage(0.05f * Damage);
			ProgressManager.AddEnemiesHit (1);
			puckMissCounter = 0;
		}
		SpecialEffectController.specialEffects.InstantiateStarburst(Position, Damage);
		SpecialEffectController.specialEffects.InstantiateBlood(Position, 1 + ((int)Damage * 2));
	}

	/// <summary>
	/// Waits Delay seconds of scaled time, then applies HitEnemy with the position captured when
	/// the wave started.
	/// </summary>
	private IEnumerator HitEnemyDelay (EnemyController Enemy, Vector3 Position, float Damage, bool PlayerCaused, float Delay) {
		yield return new WaitForSeconds(Delay);
		HitEnemy (Enemy, Position, Damage, PlayerCaused);
	}

	/// <summary>
	/// Deflection feedback only: sound, a small starburst and the deflected-puck count.
	/// </summary>
	public void ShieldHit(Vector3 Position) {
		GameCore.core.PlaySound("ShieldHit", Position, UnityEngine.Random.Range(0.9f, 1.1f));
		SpecialEffectController.specialEffects.InstantiateStarburstSmall(Position);
		ProgressManager.AddPucksDeflected (1);
	}

	/// <summary>
	/// Boss hits always count as player hits for combo and rage, but do not clear puckMissCounter.
	/// </summary>
	public void HitJamboni(JamboniController Enemy, Vector3 Position, float Damage) {
		Enemy.Hit(Damage);
		ApplyCombo();
		AddRage(0.05f * Damage);
		ProgressManager.AddEnemiesHit (1);
		SpecialEffectController.specialEffects.InstantiateStarburst(Position, Damage);
		SpecialEffectController.specialEffects.InstantiateBlood(Position, 1 + ((int)Damage * 2));
	}

	/// <summary>
	/// Same rewards as the other boss hit, with electric sparks in place of blood.
	/// </summary>
	public void HitBlimpBoss(BlimpController Enemy, Vector3 Position, float Damage) {
		Enemy.Hit(Damage);
		ApplyCombo();
		AddRage(0.05f * Damage);
		ProgressManager.AddEnemiesHit (1);
		SpecialEffectController.specialEffects.InstantiateStarburst(Position, Damage);
		SpecialEffectController.specialEffects.InstantiateElectricSparks(Position, 1 + ((int)Damage * 2));
	}

	/// <summary>
	/// A bottle that hit neither the ground nor the player (or hit the player while invincible)
	/// gives 0.1 × masterBottleRageMultiplier rage, combo and a kill count. Otherwise it counts as
	/// missed while the round is running. Three shards use bottlePieces[0] to [2].
	/// </summary>
	public void HitBottle(Projectile Item, Vector3 Location, bool HitGround, bool HitPlayer, bool isMolotov) {
		GameCore.core.PlaySound("BottleBreak" + UnityEngine.Random.Range(1, 3).ToString(), Location, UnityEngine.Random.Range(0.9f, 1.05f));
		if(!HitGround && (!HitPlayer || player.invincible)) {
			
			AddRage(0.1f * masterBottleRageMultiplier);
			ApplyCombo();	
			ProgressManager.AddBottlesKilled (1);
		}
		else if (!gameOver) {
			ProgressManager.AddBottlesMissed (1);
		}
		if(!HitGround) {
			SpecialEffectController.specialEffects.InstantiateStarburst(Location, 1);	
		}
		GameObject item;
		Rigidbody2D rigidBody;
		for(int i = 0; i < 3; i++) {
			item = GameObject.Instantiate(bottlePiece);
			item.transform.position = Location;
			rigidBody = item.GetComponent<Rigidbody2D>();
			item.GetComponent<SpriteRenderer>().sprite = bottlePieces[i];
			rigidBody.AddForce(GameCore.RandomVector2(-2f, 2f, -2f, 2f), ForceMode2D.Impulse);
			rigidBody.AddTorque(UnityEngine.Random.Range(-8, 8));
		}
		// A molotov's fire harms enemies within 3 units on a ground impact or 3.75 in the air. The
		// damage is credited to the player unless the bottle hit the player.
		if(isMolotov) {
			SpecialEffectController.specialEffects.InstantiateFireSplash(Location, 1.1f);
			if(HitGround) {
				HarmEnemiesNear(Location, 3.0f, 1, 100, !HitPlayer);
			}
			else {
				HarmEnemiesNear(Location, 3.75f, 1, 100, !HitPlayer);
			}
			GameCore.core.PlaySound("Fireball", Location, UnityEngine.Random.Range(1.1f, 1.25f));
		}
		else {
			SpecialEffectController.specialEffects.InstantiateBeer(Location, Item.rigidBody2D.velocity, HitGround, 1.0f, 7, 0.75f);
			GameObject.Instantiate(beerSplash, Location, Quaternion.identity);
		}
	}

	/// <summary>
	/// A crate broken in the air gives 0.15 rage, combo and a random item drop. A landed crate
	/// counts as missed and may still drop an item at masterMissedCratesReleaseItemPercentage. Type
	/// 1 uses the first shard set and any other value the second, with one shard per sprite.
	/// </summary>
	public void HitCrate(Projectile Item, Vector3 Location, bool HitGround, int Type) {
		GameCore.core.PlaySound("CrateBreak1", Location, UnityEngine.Random.Range(0.9f, 1.05f));
		if(!HitGround) {
			
			AddRage(0.15f);
			ApplyCombo();
			SpecialEffectController.specialEffects.InstantiateStarburst(Location, 1f);
			ProgressManager.AddCratesKilled (1);
			InstantiateItem(Location, false, Vector2.zero);
		}
		else if(!gameOver) {
			ProgressManager.AddCratesMissed (1);
			if (UnityEngine.Random.Range (0f, 1f) < masterMissedCratesReleaseItemPercentage) {
				DisplayController.display.FlashSpecial("Lucky Break!", 0, 2.5f);
				SpecialEffectController.specialEffects.InstantiateStarburst(Location, 1);
				InstantiateItem (Location, false, Vector2.zero);
			}
		}
		Sprite[] cratePiecesUsed;
		if(Type == 1) {
			cratePiecesUsed = cratePieces;
		}
		else {
			cratePiecesUsed = cratePieces2;
		}
		GameObject item;
		Rigidbody2D rigidBody;
		for(int i = 0; i < cratePiecesUsed.Length; i++) {
			item = GameObject.Instantiate(cratePiece);
			item.transform.position = Location;
			rigidBody = item.GetComponent<Rigidbody2D>();
			item.GetComponent<SpriteRenderer>().sprite = cratePiecesUsed[i];
			rigidBody.AddForce(GameCore.RandomVector2(-2f, 2f, -2f, 2f), ForceMode2D.Impulse);
			rigidBody.AddTorque(UnityEngine.Random.Range(-8, 8));
		}
		GameObject.Instantiate(crateBreak, Location, Quaternion.identity);
		SpecialEffectController.specialEffects.InstantiateBeer(Location, Item.rigidBody2D.velocity, HitGround, 1.0f, 8, 0.85f);
	}

	/// <summary>
	/// Big kegs (type KegL) scale effects by 1.5, including blast reach 4.25 + (size - 1) × 3,
	/// which is 5.75 instead of 4.25. The blast hurts enemies and every live non-keg projectile in
	/// that square, so kegs never set off other kegs here.
	/// </summary>
	public void HitKeg(Projectile Item, Vector3 Location, bool HitGround, bool HitPlayer) {
		float size = 1;
		if (Item.type == "KegL") {
			size = 1.5f;
		}
		GameCore.core.PlaySound("Explosion", Location, UnityEngine.Random.Range(0.85f, 1.05f));
		if(!HitGround) {
			
			if(!HitPlayer || player.invincible) {
				AddRage(0.2f);
				ApplyCombo();
				ProgressManager.AddKegsKilled (1);
				// Shake strength follows keg damage: at masterKegDamage 2, 0.16 × 3 × 0.333 ≈ 0.16
				// on a normal keg.
				SpecialEffectController.specialEffects.ShakeCamera(0.13f * size, 0.16f * ((masterKegDamage + 1) * 0.333f) * size, (int)(9 * size), true);
			}
		}
		if(!HitGround) {
			SpecialEffectController.specialEffects.InstantiateStarburst(Location, 7 * size, new Color(1, 1, 0.5f, 0.7f));
			SpecialEffectController.specialEffects.InstantiateStarburst(Location, 4.5f * size, new Color(1, 1, 1, 0.7f));
			SpecialEffectController.specialEffects.InstantiateBeer(Location, Item.rigidBody2D.velocity, true, 3.0f * size, (int)(18 * size), 0.9f);
			GameObject.Instantiate(beerSplashBig, Location, Quaternion.identity);
		}
		HarmEnemiesNear(Location, 4.25f + (size - 1) * 3, masterKegDamage, 100, !HitPlayer);
		foreach(Projectile projectile in projectiles) {
			if(!projectile.disabled && !projectile.dying && projectile.type != "Keg" && projectile.type != "BKeg" && projectile.type != "KegL") {
				if(Near(projectile.myTransform.position, Location, 4.25f + (size - 1) * 3)) {
					projectile.Hit(false, false, masterKegDamage);
				}
			}
		}
		GameObject item;
		Rigidbody2D rigidBody;
		// Each of six shards appears with 50% chance, so kegPieces needs at least six sprites.
		for(int i = 0; i < 6; i++) {
			if(UnityEngine.Random.Range(0f, 1f) < 0.5f) {
				item = GameObject.Instantiate(kegPiece);
				item.transform.position = Location;
				rigidBody = item.GetComponent<Rigidbody2D>();
				item.GetComponent<SpriteRenderer>().sprite = kegPieces[i];
				item.transform.localScale = item.transform.localScale * size;
				rigidBody.AddForce(GameCore.RandomVector2(-12f, 12f, -12f, 12f), ForceMode2D.Impulse);
				rigidBody.AddTorque(UnityEngine.Random.Range(-25, 25), ForceMode2D.Impulse);
			}
		}
	}

	/// <summary>
	/// Like HitKeg, but with a fixed 4-unit blast that also spares crates (Cra, Cr2). Landing
	/// within 4 units ahead of the player and 10 vertically hurts the player for 2.
	/// </summary>
	public void HitBlimpKeg(Projectile Item, Vector3 Location, bool HitGround, bool HitPlayer) {
		
		GameCore.core.PlaySound("Explosion", Location, UnityEngine.Random.Range(0.85f, 1.05f));
		if(!HitGround) {
			
			if(!HitPlayer || player.invincible) {
				AddRage(0.2f);
				ApplyCombo();
				ProgressManager.AddKegsKilled (1);
				SpecialEffectController.specialEffects.ShakeCamera(0.13f, 0.16f * ((masterKegDamage + 1) * 0.333f), 9, true);
			}
		}
		
		SpecialEffectController.specialEffects.InstantiateStarburst(Location, 7, new Color(1, 1, 0.5f, 0.7f));
		SpecialEffectController.specialEffects.InstantiateStarburst(Location, 4.5f, new Color(1, 1, 1, 0.7f));
		SpecialEffectController.specialEffects.InstantiateBeer(Location, Item.rigidBody2D.velocity, true, 3.0f, 15, 0.85f);
		GameObject.Instantiate(beerSplashBig, Location, Quaternion.identity);
		
		HarmEnemiesNear(Location, 4.0f, masterKegDamage, 100, !HitPlayer);
		foreach(Projectile projectile in projectiles) {
			if(!projectile.disabled && !projectile.dying && projectile.type != "Keg" && projectile.type != "BKeg" && projectile.type != "KegL" && projectile.type != "Cra" && projectile.type != "Cr2") {
				if(Near(projectile.myTransform.position, Location, 4.0f)) {
					projectile.Hit(false, false, masterKegDamage);
				}
			}
		}
		if(HitGround) {
			if(NearPlayerVariable(Location, 4, 10, 0)) {
				player.Hit(2, true, true);
			}
		}
		
		GameObject item;
		Rigidbody2D rigidBody;
		for(int i = 0; i < 6; i++) {
			if(UnityEngine.Random.Range(0f, 1f) < 0.35f) {
				item = GameObject.Instantiate(kegPiece);
				item.transform.position = Location;
				rigidBody = item.GetComponent<Rigidbody2D>();
				item.GetComponent<SpriteRenderer>().sprite = kegPieces[i];
				item.transform.localScale = item.transform.localScale * 0.8f;
				rigidBody.AddForce(GameCore.RandomVector2(-9f, 9f, -9f, 9f), ForceMode2D.Impulse);
				rigidBody.AddTorque(UnityEngine.Random.Range(-15, 15), ForceMode2D.Impulse);
			}
		}
	}

	/// <summary>
	/// Enemy death blast: 2 damage to enemies within 4.25, credited to the player, with a large
	/// shake and sparks.
	/// </summary>
	public void EnemyExplode(Vector3 Location) {
		DisplayController.display.FlashSpecial("Boom!", 0, 3.5f);
		GameCore.core.PlaySound("Explosion", Location, UnityEngine.Random.Range(0.85f, 1f));
		SpecialEffectController.specialEffects.ShakeCamera(0.2f, 0.21f, 12, true);
		SpecialEffectController.specialEffects.InstantiateStarburst(Location, 8, new Color(1, 1, 0.5f, 0.7f));
		SpecialEffectController.specialEffects.InstantiateStarburst(Location, 6, new Color(1, 1, 1, 0.7f));		
		SpecialEffectController.specialEffects.InstantiateElectricSparks(Location, 15);
		HarmEnemiesNear(Location, 4.25f, 2, 100, true);
	}

	/// <summary>
	/// Gives rage and combo only while the player is invincible. Five tires burst from the impact,
	/// stacked 0.5 units apart starting 1 unit below it.
	/// </summary>
	public void HitTires(Projectile Item, Vector3 Location, bool HitGround, bool HitPlayer) {
		if(player.invincible) {
			AddRage(0.05f);
			ApplyCombo();
			SpecialEffectController.specialEffects.ShakeCamera(0.15f, 0.17f, 10, true);
		}
		GameCore.core.PlaySound("EnemyHit1", Location, UnityEngine.Random.Range(0.75f, 0.9f));
		GameCore.core.PlaySound("Thump", Location, UnityEngine.Random.Range(0.85f, 1f));
		SpecialEffectController.specialEffects.InstantiateStarburst(Location, 4.5f, new Color(1, 1, 1, 0.7f));
		for(int i = 0; i < 5; i++) {
			GameObject item = GameObject.Instantiate(tire);
			Rigidbody2D rigidBody = item.GetComponent<Rigidbody2D>();
			item.transform.position = Location + new Vector3(0,-1f + 0.5f * i);
			rigidBody.AddForce(GameCore.RandomVector2(0f, 5f, 0f, 5f), ForceMode2D.Impulse);
			rigidBody.AddTorque(UnityEngine.Random.Range(-10, 10));
		}
	}

	/// <summary>
	/// Breaking glass without being hit, or while invincible, gives 0.05 rage and combo. Hitting
	/// the player adds a shake and an impact sound.
	/// </summary>
	public void HitGlass(Projectile Item, Vector3 Location, bool HitGround, bool HitPlayer) {
		if(player.invincible || !HitPlayer) {
			AddRage(0.05f);
			ApplyCombo();
		}
		if(HitPlayer) {
			SpecialEffectController.specialEffects.ShakeCamera(0.15f, 0.17f, 10, true);
			GameCore.core.PlaySound("EnemyHit1", Location, UnityEngine.Random.Range(0.9f, 1f));
		}
		GameCore.core.PlaySound("GlassSmash", Location, UnityEngine.Random.Range(0.5f, 0.7f));
		SpecialEffectController.specialEffects.InstantiateStarburst(Location, 5f, new Color(1, 1, 1, 0.7f));
		GameObject.Instantiate(glassBreak2, Location + new Vector3(0, 0.25f), Quaternion.identity);
	}

	/// <summary>
	/// Shooting a fixture rewards at once, then frees the Projectile from its parent, hides the
	/// Fixture child and makes the body dynamic with gravity 1.15, so it falls.
	/// </summary>
	public void HitLight(Projectile Item, Vector3 Location, bool HitGround, bool HitPlayer) {
		AddRage(0.2f);
		ApplyCombo();
		ProgressManager.AddLightsDestroyed (1);
		GameCore.core.PlaySound("EnemyHit1", Location);
		GameCore.core.PlaySound("Spark", Location);
		SpecialEffectController.specialEffects.InstantiateStarburst(Location, 2.0f, Color.white);
		SpecialEffectController.specialEffects.InstantiateElectricSparks(Location, 18);
		Item.myTransform.SetParent(null);
		Item.myTransform.FindChild("Fixture").gameObject.SetActive(false);
		Rigidbody2D rigidBody = Item.GetComponent<Rigidbody2D>();
		rigidBody.isKinematic = false;
		rigidBody.AddForce(new Vector2(0.8f, 0), ForceMode2D.Impulse);
		rigidBody.AddTorque(UnityEngine.Random.Range(-30f, 30f));
		rigidBody.gravityScale = 1.15f;
	}

	/// <summary>
	/// The crash harms enemies and live projectiles in a square of half-width 4.75 ×
	/// masterLightDamageRadiusMultiplier, for masterLightDamage. The zap type LigZ also hits every
	/// listed projectile for 1 and every enemy within 20 of the origin, and scores 750 instead of
	/// 500.
	/// </summary>
	public void HitLightGround(Projectile Item, Vector3 Location, bool HitGround, bool HitPlayer) {
		SpecialEffectController.specialEffects.InstantiateElectricSparks(Location, (int)(12 * masterLightDamageRadiusMultiplier));
		GameObject.Instantiate(glassBreak, Location, Quaternion.identity);
		GameCore.core.PlaySound("GlassSmash", Location, UnityEngine.Random.Range(0.9f, 1f));
		HarmEnemiesNear(Location, masterLightDamageRadiusMultiplier * 4.75f, masterLightDamage, 100, true);
		foreach(Projectile projectile in projectiles) {
			if(!projectile.disabled && !projectile.dying && Near(projectile.myTransform.position, Location, masterLightDamageRadiusMultiplier * 4.75f)) {
				projectile.Hit(false, false, masterLightDamage);
			}
		}
		if(Item.type == "LigZ") {
			GameCore.core.PlaySound("Spark", Location, 0.575f);
			GameCore.core.PlaySound("Spark", Location, 0.65f);
			GameCore.core.PlaySound("Spark", Location, 0.5f);
			foreach(Projectile projectile in projectiles) {
				projectile.Hit(false, false, 1);
			}
			HarmEnemiesNear(Vector3.zero, 20, 1, 100, true);
			GameObject.Instantiate(glassZap, Location, Quaternion.identity);
			GameCore.core.FlashForeground(0,0.3f, Color.white, 0.3f);
			SpecialEffectController.specialEffects.ShakeCamera(0.2f, 0.24f * masterLightDamageRadiusMultiplier, 13, true);
			AddScore(750);
		}
		else {
			SpecialEffectController.specialEffects.InstantiateStarburst(Location, 6.0f * masterLightDamageRadiusMultiplier, new Color(1, 1, 0.9f, 0.7f));
			SpecialEffectController.specialEffects.ShakeCamera(0.25f, 0.28f * masterLightDamageRadiusMultiplier, 15, true);
			AddScore(500);
		}
	}

	/// <summary>
	/// Releases the item the blimp carried: it becomes dynamic and unparented, so it falls free.
	/// </summary>
	public void HitBlimp(Projectile Blimp, Vector3 Location) {
		AddRage(0.2f);
		ApplyCombo();
		SpecialEffectController.specialEffects.ShakeCamera(0.17f, 0.19f, 11, true);
		ProgressManager.AddBlimpsDestroyed (1);

		GameCore.core.PlaySound("EnemyHit1", Location);
		GameCore.core.PlaySound("Explosion", Location, UnityEngine.Random.Range(0.8f, 0.95f));
		SpecialEffectController.specialEffects.InstantiateStarburst(Location, 7, GameCore.colorGoldenrod);
		SpecialEffectController.specialEffects.InstantiateElectricSparks(Location, 10);
		Item item = Blimp.myTransform.GetComponentInChildren<Item>();
		item.rigidBody2D.isKinematic = false;
		item.myTransform.SetParent(null);
	}

	/// <summary>
	/// Clears every trace of an aim in progress: charge particles, the charged flag, the arrow and
	/// the charge sound.
	/// </summary>
	public void ResetPlayer() {
		puckChargeParticles.emissionRate = 0;
		puckCharged = false;
		puckStart = false;
		player.HideArrow();
		chargeSound.Stop();
		puckChargeParticlesDone.SetActive(false);
	}

	/// <summary>
	/// Fills rage to maximum; Damage only scales the camera shake.
	/// </summary>
	public void EnragePlayer(int Damage) {		
		GameCore.core.PlaySound("Grunt", 1.25f);
		SpecialEffectController.specialEffects.ShakeCamera(0.16f * Damage, 0.15f * Damage, 11 * Damage, true);
		
		game.FillRage();
		
		GameCore.core.FlashForeground(0,0.2f,Color.red, 0.4f);
		GameCore.core.FlashForeground(0,0.2f,Color.yellow, 0.4f);
		DisplayController.display.FlashSpecial("Enraged!", 0, 2.0f);
		ProgressManager.AddTimesEnraged (1);
	}

	/// <summary>
	/// Decides whether to use or bank an item, in this order. Poison, slow, case, potion and any
	/// gold item are always used. Otherwise, an empty slot takes the item if saveItem was
	/// requested, if it is Ice while magic stick time runs, if it is Shield while shield hits
	/// remain, or if it heals while life is full. Everything else is used.
	/// </summary>
	public void CollectItem(Item item) {
		if (item.type == "Poison" || item.type == "Slow" || item.type == "Case" || item.type == "Potion" || item.gold > 0) {
			UseItem (item);
		} else if ((savedItem == null && saveItem) || 
			(item.type == "Ice" && savedItem == null && player.WaveMode > 0) ||
			(item.type == "Shield" && savedItem == null && player.ShieldMode > 0)) {
			SaveItem (item);
		} else if (savedItem == null && item.life > 0 && player.life == player.maxLife) {
			SaveItem (item);
		} else {
			UseItem (item);
		}
	}
	
	/// <summary>
	/// Plays the pickup effect, fills the slot, consumes the one-shot request and marks the item
	/// collected so the button can show it.
	/// </summary>
	public void SaveItem(Item item) {
		CollectItemEffect (item);
		savedItem = item;
		saveItem = false;
		item.collected = true;
		itemButton.SetToItem (item);
	}

	/// <summary>
	/// A saved item is used from the slot, so fromSaved places the effect below the player instead
	/// of below the item.
	/// </summary>
	public void CollectItemEffect(Item item, bool fromSaved=false) {
		game.player.collectEffectLegs.Pulse ();
		game.player.collectEffectBody.Pulse();
		if (fromSaved) {
			SpecialEffectController.specialEffects.InstantiateCollectEffect(player.myTransform.position - new Vector3(0,1,0));
		}
		else {
			SpecialEffectController.specialEffects.InstantiateCollectEffect(item.myTransform.position - new Vector3(0,1,0));
		}
		GameCore.core.PlaySound("Collect");
		if(item.type == "Case") {
			GameCore.core.PlaySound("Spacey");
		}
	}

	/// <summary>
	/// Gold is scaled by masterGoldModifierItems before AddGold, which scales amounts under 50
	/// again by masterGoldModifier and speed. The message's [] shows the item-scaled amount. An
	/// immune poison skips its message and life change but still gets the poison flash, count and
	/// enrage roll. The object is always destroyed.
	/// </summary>
	public void UseItem(Item item, bool fromSaved=false) {
		
		CollectItemEffect(item, fromSaved);
		game.AddScore(item.score);
		game.AddGold(item.gold * game.masterGoldModifierItems);
		if(item.type == "Poison" && UnityEngine.Random.Range(0f, 1f) < masterPoisonImmunityPercentage) {
			DisplayController.display.FlashSpecial("Immune!", 0, item.messageStrength);
		}
		else {
			DisplayController.display.FlashSpecial(item.message.Replace ("[]",(item.gold * game.masterGoldModifierItems).ToString()), 0, item.messageStrength);
			game.AddLife(item.life);
		}

		if (item.type == "Potion") {
			game.SpeedPotion (6.3f, 2.5f);
		} else if (item.type == "Slow") {
			GameCore.core.FlashForeground (0, 0.5f, new Color (1.0f, 1.0f, 1.0f), 0.4f);
			// A Slow item lowers speed by 0.05 for the rest of the run.
			game.speed -= 0.05f;
		} else if (item.type == "Case") {
			GameCore.core.FlashForeground (0, 0.5f, new Color (1.0f, 1.0f, 0.4f), 0.6f);
			game.casesCollected.Add (game.distance);
			ProgressManager.AddCasesCollected (1);
			game.googleAnalytics.LogEvent("Item", "Collect", "Case", 1);
		}
		else if (item.type == "Poison") {
			GameCore.core.FlashForeground (0, 0.5f, new Color (0.2f, 1.0f, 0.2f), 0.6f);
			if (game.player.life == 1) {
				DisplayController.display.Heartbeat ();
			}
			ProgressManager.AddPoisonCollected (1);
			if (UnityEngine.Random.Range(0f, 1f) < masterPoisonEnragePercentage) {
				EnragePlayer(1);
			}
		}
		else if (item.type == "Ice") {
			game.MagicStick (2 * game.masterMagicStickTimeMultiplier);
		}
		else if (item.type == "Shield") {
			game.ShieldItem(1 * game.masterShieldProtectionAmount);
		}
		else if (item.type == "Grenade") {
			game.GrenadeItem();
		}
		if(fromSaved) {
			savedItem = null;
		}
		Destroy(item.gameObject);
	}

	/// <summary>
	/// Binds the four slots to equipped special attacks, with closures that read attack and player
	/// state at press time. A button is available when rage reaches the attack's start requirement
	/// minus masterSpecialRageRequirementModifier, and life exceeds its life cost or is 1 with the
	/// attack above level 1. Cooldown is (base - flat modifier) × percentage modifier; 30 s at
	/// level 17 becomes 27 s.
	/// </summary>
	public void InitializeSpecialButtons() {
		for (int i = 0; i < 4; i++) {
			if (core.profile.equippedSpecialAttacks.ContainsKey(i)) {
				specialButtons [i].isAvailable = (int attackNumber) => {
					return player.rage >= (GameCore.core.profile.specialAttacks [core.profile.equippedSpecialAttacks [attackNumber]].modifierRageStart - game.masterSpecialRageRequirementModifier) &&
						(player.life > GameCore.core.profile.specialAttacks [core.profile.equippedSpecialAttacks [attackNumber]].modifierLife || (player.life == 1 && GameCore.core.profile.specialAttacks [core.profile.equippedSpecialAttacks [attackNumber]].level > 1));
				};
				specialButtons [i].cooldownTime = (core.profile.specialAttacks [core.profile.equippedSpecialAttacks [i]].modifierCooldown - masterSpecialCooldownModifier) * masterSpecialCooldownPercentageModifier;
				specialButtons [i].isLocked = false;
				specialButtons [i].onPress = (int attackNumber) => {
					SpecialAttack (GameCore.core.profile.equippedSpecialAttacks [attackNumber]);
				};
				specialButtons [i].attackNumber = i;
				specialButtons [i].image.sprite = GameCore.core.storeIcons [core.profile.specialAttacks [core.profile.equippedSpecialAttacks [i]].iconNumber];
			}
			else {
				specialButtons[i].isLocked = true;
			}
		}
	}
	
	/// <summary>
	/// Sets WaveMode to the given seconds, replacing any time left.
	/// </summary>
	public void MagicStick(float Time) {
		player.WaveMode = Time;
		GameCore.core.PlaySound("Shield");
		GameCore.core.FlashForeground(0, 0.25f, Color.cyan, 0.6f);
	}
	
	/// <summary>
	/// Sets ShieldMode to the given hit count, replacing any remaining hits.
	/// </summary>
	public void ShieldItem(float Hits) {
		player.ShieldMode = Hits;
		GameCore.core.PlaySound("Shield");
		GameCore.core.FlashForeground(0, 0.25f, Color.blue, 0.6f);
	}
	
	/// <summary>
	/// Blast centered on the world origin with reach 20, plus 999 damage to every live projectile.
	/// </summary>
	public void GrenadeItem() {
		GameCore.core.PlaySound("Shotgun");
		GameCore.core.PlaySound("Fireball");
		GameCore.core.FlashForeground(0, 0.5f, new Color(1,0.5f,0), 0.5f);
		SpecialEffectController.specialEffects.InstantiateFireSplash(Vector3.zero, 4.5f);
		HarmEnemiesNear(Vector3.zero, 20, masterGrenadeDamage, 100, true);
		foreach(Projectile projectile in projectiles) {
			if(!projectile.disabled && !projectile.dying) {
				projectile.Hit(false, false, 999);
			}
		}
	}
	
	/// <summary>
	/// Starts the boost coroutine, so several potions can overlap, each removing only its own
	/// boost.
	/// </summary>
	public void SpeedPotion(float Time, float Factor) {
		StartCoroutine(SpeedPotionSub(Time, Factor));
	}
	
	/// <summary>
	/// Adds originalSpeed × (Factor - 1) to speed and divides the phase timer by Factor. In the
	/// last second the boost tapers linearly: speed 1 and Factor 2.5 give +1.5, then +0.75 at half
	/// a second left. Only the boost is removed, so speed gained in NormalMode meanwhile is kept.
	/// Time here is the float parameter, hiding UnityEngine.Time.
	/// </summary>
	public IEnumerator SpeedPotionSub(float Time, float Factor) {
		WaitForSeconds wait = new WaitForSeconds(0.1f);
		GameCore.core.PlaySound("SpeedUp");
		GameCore.core.PlaySound("Clap");
		GameCore.core.PlaySound("Shield");
		GameCore.core.PlaySound("Shotgun");
		GameCore.core.FlashForeground(0, 0.25f, Color.cyan, 0.6f);
		SpecialEffectController.specialEffects.CameraFlash(2, Time);
		gameModeTimer = gameModeTimer / Factor;
		StartCoroutine(player.SpeedPotion(Time, Factor));
		float originalSpeed = speed;
		float boost = originalSpeed * (Factor - 1);
		speed += boost;
		while(Time >= 0) {
			if(Time < 1) {
				speed -= boost;
				boost = originalSpeed * ((Factor - 1) * Time);
				speed += boost;
			}
			yield return wait;
			Time -= 0.1f;
		}
		speed -= boost;
	}
	
	/// <summary>
	/// Ignored while dying or after game over. Otherwise it clears the miss counter and hands off
	/// to AnimateSwirl, which applies the cost and effect.
	/// </summary>
	public void SpecialAttack(string Name) {
		if(!player.dying && !gameOver) {
			game.googleAnalytics.LogEvent("Attack", "Use", Name, 1);
			StartCoroutine(AnimateSwirl(Name));
			puckMissCounter = 0;
		}
	}

	/// <summary>
	/// Damages every enemy within 20 of the origin by Damage and destroys every live projectile
	/// with 999 damage.
	/// </summary>
	public void PerformCheck(float Damage) {
		SpecialEffectController.specialEffects.InstantiateCheckFlash(player.myTransform.position - new Vector3(0.5f, 0, 0), 1);
		HarmEnemiesNear(Vector3.zero, 20, Damage, 100, true);
		foreach(Projectile projectile in projectiles) {
			if(!projectile.disabled && !projectile.dying) {
				projectile.Hit(false, false, 999);
			}
		}
	}

	/// <summary>
	/// Enforcer blast: 2 damage to enemies within 7 units of the player.
	/// </summary>
	public void PerformEnforcerBoom() {
		GameCore.core.PlaySound("Shotgun");
		SpecialEffectController.specialEffects.CameraFlash(1, 1);
		SpecialEffectController.specialEffects.ShakeCamera(0.15f, 0.18f, 10, true);
		GameCore.core.FlashForeground(0,0.3f, Color.white, 0.7f);
		DisplayController.display.FlashSpecial("Enforced!", 0, 3.5f);
		SpecialEffectController.specialEffects.InstantiateStarburst(player.myTransform.position, 12, new Color(0.5f, 1, 0.5f, 0.8f));
		HarmEnemiesNear(player.myTransform.position, 7, 2, 100, true);
	}

	/// <summary>
	/// Damage is masterShieldDamage, which is 0 by default; level 16 sets it to 2, and gear can add
	/// more.
	/// </summary>
	public void PerformShieldBoom() {
		GameCore.core.PlaySound("Explosion");
		SpecialEffectController.specialEffects.CameraFlash(1, 1);
		SpecialEffectController.specialEffects.ShakeCamera(0.15f, 0.18f, 10, true);
		GameCore.core.FlashForeground(0,0.3f, Color.white, 0.5f);
		SpecialEffectController.specialEffects.InstantiateStarburst(player.myTransform.position, 8, new Color(1, 1, 1, 0.7f));
		HarmEnemiesNear(player.myTransform.position, 5, masterShieldDamage, 100, true);
	}
	
	/// <summary>
	/// Hits up to MaxTargets active, non-dying pooled enemies inside the axis-aligned square of
	/// half-width Distance around Position (see Near), stopping once the count reaches zero. The
	/// goalie and bosses are not included; every caller here passes 100.
	/// </summary>
	public void HarmEnemiesNear(Vector3 Position, float Distance, float Damage, int MaxTargets, bool PlayerCaused) {

		foreach(ObjectPooler pool in enemyPools) {
			foreach(GameObject enemy in pool.objects) {
				if(enemy.activeInHierarchy) {
					EnemyController enemyController = enemy.GetComponent<EnemyController>();
					if(!enemyController.dying && Near(enemyController.myTransform.position, Position, Distance)) {
						HitEnemy(enemyController, enemyController.myTransform.position, Damage, PlayerCaused);
						MaxTargets--;
						if(MaxTargets == 0) {
							return;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Delayed variant used by waves: each hit waits the horizontal distance times delayMultiplier.
	/// It also reaches the goalie and a current Jamboni or Blimp boss, the boss only while its
	/// position is below y 0.
	/// </summary>
	public void HarmEnemiesNearDelay(Vector3 Position, float Distance, float Damage, int MaxTargets, bool PlayerCaused, float delayMultiplier) {
		
		foreach(ObjectPooler pool in enemyPools) {
			foreach(GameObject enemy in pool.objects) {
				if(enemy.activeInHierarchy) {
					EnemyController enemyController = enemy.GetComponent<EnemyController>();
					if(!enemyController.dying && Near(enemyController.myTransform.position, Position, Distance)) {
						StartCoroutine(HitEnemyDelay(enemyController, enemyController.myTransform.position, Damage, PlayerCaused, Mathf.Abs (enemyController.myTransform.position.x-Position.x) * delayMultiplier));
						MaxTargets--;
						if(MaxTargets == 0) {
							break;
						}
					}
				}
			}
		}

		if (BossManager.bossManager.goalie.gameObject.activeInHierarchy && Near(BossManager.bossManager.goalie.myTransform.position, Position, Distance)) {
			BossManager.bossManager.goalie.HitDelay (Damage, Mathf.Abs (BossManager.bossManager.goalie.myTransform.position.x-Position.x) * delayMultiplier);
		}
		
		if (BossManager.bossManager.currentBoss != Boss.None && BossManager.bossManager.currentBossObject != null) {
			if (BossManager.bossManager.currentBossObject.transform.position.y < 0 && Near(BossManager.bossManager.currentBossObject.transform.position, Position, Distance)) {
				switch (BossManager.bossManager.currentBoss) {
					case Boss.Jamboni: BossManager.bossManager.currentBossObject.GetComponent<JamboniController>().HitDelay(Damage, Mathf.Abs (BossManager.bossManager.currentBossObject.transform.position.x-Position.x) * delayMultiplier); break;
					case Boss.Blimp: BossManager.bossManager.currentBossObject.GetComponent<BlimpController>().HitDelay(Damage, Mathf.Abs (BossManager.bossManager.currentBossObject.transform.position.x-Position.x) * delayMultiplier); break;
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the special-attack swirl with the game frozen (time scale 0, paused true) for the
	/// first 0.275 s of real time, measured with realtimeSinceStartup. Sprites fade in (t × 3.636
	/// reaches 1 at 0.275) and particles are stepped by hand. Time then resumes, the cost is paid
	/// and the named effect fires, while the swirl fades out over about 0.33 s.
	/// </summary>
	private IEnumerator AnimateSwirl(string Name) {
		swirl.SetActive(true);
		
		float angle = 0;
		float t = 0;
		
		SpriteRenderer[] sprites = swirl.GetComponentsInChildren<SpriteRenderer>();
		ParticleSystem particle = swirl.GetComponent<ParticleSystem>();
		Color originalColor = sprites[0].color;
		float lastTime = Time.realtimeSinceStartup;
		
		float scale = 2.5f;
		swirl.transform.position = player.myTransform.position + new Vector3(-0.4f, 0f, 0f);
		Time.timeScale = 0;
		paused = true;
		
		while(t < 0.275f) {

			angle -= 20f;
			scale += 0.04f;
			Color newColor = Color.Lerp(Color.clear, originalColor, t * 3.636f);
			foreach(SpriteRenderer sp in sprites) {
				sp.color = newColor;
			}
			particle.Simulate(Time.realtimeSinceStartup - lastTime, false, false);
			swirl.transform.localRotation = Quaternion.Euler(0, 0, angle);
			swirl.transform.localScale = new Vector3(scale, scale, 1);
			t += Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			StartCoroutine (core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.015f));
			yield return 0;
		}
		Time.timeScale = 1;
		paused = false;
		t = 0;
		// Rage cost is reduced by masterSpecialRageCostModifier. A positive life cost is skipped
		// at 1 life, and a negative one heals instead.
		SpendRage(core.profile.specialAttacks[Name].modifierRage * (1-masterSpecialRageCostModifier));
		if(core.profile.specialAttacks[Name].modifierLife > 0 && player.life != 1) {
			player.Hit((int)core.profile.specialAttacks[Name].modifierLife, false, false);
		}
		else if(core.profile.specialAttacks[Name].modifierLife < 0) {
			AddLife((int)-core.profile.specialAttacks[Name].modifierLife);
		}

		GameCore.core.PlaySound("Shotgun");
		GameCore.core.FlashForeground(0,0.3f, Color.white, 0.7f);
		SpecialEffectController.specialEffects.ShakeCamera(0.21f, 0.26f, 13, true);
		if(Name == "PuckStorm") {			
			ProgressManager.AddSpecialPuckStorm (1);
			DisplayController.display.FlashSpecialAnnounce("PuckStorm!");
			SpecialEffectController.specialEffects.CameraFlash(2, 1);
			// PuckStorm throws modifierPrimary pucks, each a fake drag from the origin to a random
			// point on the left, so every one counts as a throw; y inversion is not applied.
			for(int i = 0; i < core.profile.specialAttacks[Name].modifierPrimary; i++) {
				ThrowPuck(Vector2.zero, GameCore.RandomVector2(-2.5f, -1f, -0.1f, -1.4f), false, true);
			}
		}
		else if(Name == "Howitzer") {
			ProgressManager.AddSpecialHowitzer (1);
			DisplayController.display.FlashSpecialAnnounce("The Howitzer!");
			// Grants three Howitzer charges, used one per throw in ThrowPuck.
			player.HowitzerMode = 3;
		}
		else if(Name == "Enforcer") {
			ProgressManager.AddSpecialEnforcer (1);
			DisplayController.display.FlashSpecialAnnounce("Enforcer Stance!");
			player.EnforcerMode = core.profile.specialAttacks[Name].modifierPrimary;
		}
		else if(Name == "Check") {
			ProgressManager.AddSpecialCheck (1);
			DisplayController.display.FlashSpecialAnnounce("Better Check Yo'Self!");
			SpecialEffectController.specialEffects.CameraFlash(2, 1);
			PerformCheck(core.profile.specialAttacks[Name].modifierPrimary);
		}

		while(t < 0.33f) {
			angle -= 8f;
			scale += 0.28f;
			Color newColor = Color.Lerp(Color.clear, originalColor, 1-(t*3));
			foreach(SpriteRenderer sp in sprites) {
				sp.color = newColor;
			}

			swirl.transform.localRotation = Quaternion.Euler(0, 0, angle);
			swirl.transform.localScale = new Vector3(scale, scale, 1);
			particle.Simulate(Time.realtimeSinceStartup - lastTime, false, false);
			t += Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			StartCoroutine (core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.015f));
			yield return 0;
		}
		foreach(SpriteRenderer sp in sprites) {
			sp.color = originalColor;
		}	
		swirl.SetActive(false);
		yield return 0;
	}

	/// <summary>
	/// Sets every audio source to its full configured level.
	/// </summary>
	public void InitializeAudio() {
		SetMusicVolume (1);
	}

	//checks if the position is near and in front of player
	public bool NearPlayer(Vector2 Position) {
		if(Position.x < player.myTransform.position.x) {
			return false;
		}
		if(Position.x - player.myTransform.position.x > 4) {
			return false;
		}
		if(Position.y > player.myTransform.position.y) {
			if(Position.y - player.myTransform.position.y > 1.25f) {
				return false;
			}
		}
		if(Position.y < player.myTransform.position.y) {
			if(player.myTransform.position.y - Position.y > 1.25f) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Box test around the player, from BackwardDistance behind to ForwardDistance ahead and
	/// VerticalDistance up or down, edges included. A BackwardDistance of 0 gives the front-only
	/// form.
	/// </summary>
	public bool NearPlayerVariable(Vector2 Position, float ForwardDistance, float VerticalDistance, float BackwardDistance) {
		if(Position.x < player.myTransform.position.x - BackwardDistance) {
			return false;
		}
		if(Position.x - player.myTransform.position.x > ForwardDistance) {
			return false;
		}
		if(Position.y > player.myTransform.position.y) {
			if(Position.y - player.myTransform.position.y > VerticalDistance) {
				return false;
			}
		}
		if(Position.y < player.myTransform.position.y) {
			if(player.myTransform.position.y - Position.y > VerticalDistance) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Square test, not a circle: true when both |dx| and |dy| are at most Distance. With Distance
	/// 3, a point at (3, 3) counts as near although it is about 4.24 away.
	/// </summary>
	public static bool Near(Vector2 Position, Vector2 Position2, float Distance) {
		if(Position.x > Position2.x && Position.x - Position2.x > Distance) {
			return false;
		}
		if(Position.x < Position2.x && Position2.x - Position.x > Distance) {
			return false;
		}
		if(Position.y > Position2.y && Position.y - Position2.y > Distance) {
			return false;
		}
		if(Position.y < Position2.y && Position2.y - Position.y > Distance) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Distance and game time are sent times 10, truncated to whole numbers, keeping one decimal
	/// place. Average frame rate is the sampled total divided by the sample count.
	/// </summary>
	public void ProcessStatistics () {
		core.statistics.timeStamp = System.DateTime.Now;
		core.statistics.gameTime = gameTime;
		googleAnalytics.LogEvent ("Statistics", "Update", "GamesPlayed", (long)GameCore.core.profile.gamesPlayed);
		googleAnalytics.LogEvent ("Statistics", "Update", "Distance", (long)(distance*10));
		googleAnalytics.LogEvent ("Statistics", "Update", "FrameRateAverage", (long)(frameRateAvgTotal / frameRateAvgCount));
		googleAnalytics.LogEvent ("Statistics", "Update", "FrameRateMin", (long)frameRateMin);
		googleAnalytics.LogEvent ("Statistics", "Update", "FrameRateMax", (long)frameRateMax);
		googleAnalytics.LogTiming ("Statistics", (long)(gameTime*10), "Game", "GameTime");

		ProgressManager.AddTotalDistance (distance);
	}

	/// <summary>
	/// Post-run sequence: open cases, refill goals when none are active, settle goals, and only
	/// then deposit the run's gold, which by then includes case and goal payouts. The Done button
	/// and the game-over text become usable only after this.
	/// </summary>
	private IEnumerator ProcessRewards() {
		if (casesCollected.Count > 0) {
			panelGoals.AnimateAway ();
			yield return StartCoroutine(ProcessCases());
			yield return new WaitForSeconds (0.25f);
		}
		if (core.profile.currentGoals[(int)core.gameType].Count == 0) {
			GoalManager.FillGoals ();
		}
		if (core.profile.currentGoals[(int)core.gameType].Count > 0) {
			yield return StartCoroutine(ProcessGoals());
		}
		else {
			panelGoals.gameObject.SetActive (false);
		}
		core.AdjustCoins (gold);
		DisplayController.display.UpdateTotalGold (true);
		buttonDone.SetActive(true);

		textGameOver.GetComponent<Button> ().interactable = true;
	}

	/// <summary>
	/// Opens one case per recorded distance; the loop's distance and the local gold hide the fields
	/// of the same names. With ring chance 0.37, a draw below about 0.122 gives a pet, below 0.37 a
	/// ring, and the rest gold. A profile that has never found equipment gets a ring unless the pet
	/// band hits.
	/// </summary>
	public IEnumerator ProcessCases() {
		panelCases.gameObject.SetActive(true);
		panelCases.AnimateIn ();
		int casesLeft = casesCollected.Count;
		panelCases.Refresh (casesLeft);
		yield return new WaitForSeconds(0.3f);

		foreach (float distance in casesCollected) {

			yield return new WaitForSeconds(0.75f);
			casesLeft--;
			panelCases.Refresh(casesLeft);
			panelCases.AnimateCaseIn (casesLeft == 0);
			yield return new WaitForSeconds(1f);

			float chance = UnityEngine.Random.Range (0f, 1f);

			if (chance < masterRingChancePercentage * 0.33f) {
				//Pet
				panelCases.OpenCase (true);
				yield return new WaitForSeconds(2.3f);

				// Item level grows with pickup distance, capped at 10000 after the multiplier. At
				// 5000, a pet rolls 6 to 8.2 and a ring 10 to 12.75, each rounded.
				float actualDistance = distance * masterCaseItemLevelMultiplier;
				if (actualDistance > 10000) {
					actualDistance = 10000;
				}
				panelCases.ShowPet (GameCore.core.GenerateNewPet (Mathf.Round (UnityEngine.Random.Range (actualDistance * 0.0012f, actualDistance * 0.00164f))));
				ProgressManager.AddPetsFound (1);
				yield return StartCoroutine(CaseItemEffect ());
			}
			else if (chance < masterRingChancePercentage || GameCore.core.profile.statisticsTotals.equipmentFound == 0) {
				//Ring
				panelCases.OpenCase (true);
				yield return new WaitForSeconds(2.3f);

				float actualDistance = distance * masterCaseItemLevelMultiplier;
				if (actualDistance > 10000) {
					actualDistance = 10000;
				}
				panelCases.ShowRing (GameCore.core.GenerateNewRing (Mathf.Round(UnityEngine.Random.Range (actualDistance * 0.002f, actualDistance * 0.00255f))));
				ProgressManager.AddEquipmentFound (1);
				yield return StartCoroutine(CaseItemEffect ());
			}
			else {
				//Gold
				if (UnityEngine.Random.Range (0f, 1f) < 0.33f) {
					//big
					panelCases.OpenCase (true);
					yield return new WaitForSeconds(2.3f);
				} else {
					//small
					panelCases.OpenCase (false);
					yield return new WaitForSeconds(1.25f);
				}


				// Gold is 10 to 190 in steps of 10 (int Range 1 to 19), plus ten times a rounded
				// draw from distance/85 to (distance + 2500)/85. At distance 850 that second part
				// is 100 to 390. The total is then scaled by masterGoldModifierCases and rounded.
				float gold = UnityEngine.Random.Range (1, 20) * 10 + Mathf.Round(UnityEngine.Random.Range (distance / 85f, (distance + 2500) / 85f))*10;
				gold = Mathf.Round (gold * masterGoldModifierCases);
				panelCases.ShowGold (gold);
				GameCore.core.PlaySound ("Success2");
				yield return new WaitForSeconds(2.5f);
				panelCases.HideGold ();
				AddGoldDirect (gold);
			}
		}

		yield return new WaitForSeconds(0.1f);

		panelCases.AnimateAway ();
	}

	/// <summary>
	/// Celebration for a pet or ring: sounds, flash and starburst, then 5.5 s before the item is
	/// hidden.
	/// </summary>
	public IEnumerator CaseItemEffect() {
		GameCore.core.PlaySound("Success");
		GameCore.core.PlaySound("OrchestraStab");
		GameCore.core.PlaySound("Clap");
		SpecialEffectController.specialEffects.CameraFlash(4f, 4.5f);
		SpecialEffectController.specialEffects.InstantiateStarburst (panelCases.caseLarge.transform.position, 12);

		yield return new WaitForSeconds(5.5f);

		panelCases.HideCaseItem ();
		DisplayController.display.FadeInForeground ();
	}

	/// <summary>
	/// Walks the current mode's goals. Each complete one bumps the total and per-mode counters,
	/// animates away and pays its gold × masterGoldModifierGoals through AddGold. Completed goals
	/// are replaced after the loop has finished enumerating, then the panel refreshes.
	/// </summary>
	public IEnumerator ProcessGoals() {
		panelGoals.gameObject.SetActive(true);
		panelGoals.SetNormalMode ();
		panelGoals.AnimateIn (false);

		panelGoals.processMode = true;
		bool any = false;
		yield return new WaitForSeconds(0.8f);
		foreach (KeyValuePair<int,Goal> goal in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType]) {
			if (goal.Value.Complete ()) {
				GameCore.core.profile.statisticsTotals.goalsCompleted++;
				GameCore.core.profile.statsTotals [(int)GameCore.core.gameType].goalsCompleted++;
				any = true;
				yield return new WaitForSeconds (0.5f);

				GameCore.core.PlaySound("Success");
				panelGoals.AnimateAwayGoal (goal.Value);

				yield return new WaitForSeconds(1f);
				AddGold (goal.Value.gold * masterGoldModifierGoals);
			}
		}

		if (any) {
			yield return new WaitForSeconds (0.4f);
		}
		GoalManager.ReplaceCompletedGoals ();
		yield return StartCoroutine (panelGoals.Refresh());
		// In Classic, the weekly goal stored under key -10000 is settled the same way when
		// complete. That key must exist whenever activeSpecialGoals is non-empty, or the lookup
		// throws.
		if (GameCore.core.gameType == GameType.Classic && GameCore.core.profile.activeSpecialGoals.Count > 0 && GameCore.core.profile.activeSpecialGoals[-10000].Complete()) {
			if (any) {
				yield return new WaitForSeconds(0.8f);
			}
			panelGoals.SwitchModesOverride (1);

			yield return new WaitForSeconds(0.8f);
			GameCore.core.profile.statisticsTotals.weeklyGoalsCompleted++;
			GameCore.core.profile.statsTotals [(int)GameCore.core.gameType].weeklyGoalsCompleted++;
			core.PlaySound ("Success");
			panelGoals.AnimateAwayWeeklyGoal (GameCore.core.profile.activeSpecialGoals [-10000]);
			
			yield return new WaitForSeconds(1f);
			AddGold (GameCore.core.profile.activeSpecialGoals [-10000].gold * masterGoldModifierGoals);
			
			yield return new WaitForSeconds (0.5f);
			panelGoals.AnimateInWeeklyGoal ();

			GoalManager.RemoveCompletedWeeklyGoal ();
		}
		panelGoals.processMode = false;
	}

	/// <summary>
	/// Scale multiplies every level: auxiliary music plays at half the music volume, and the
	/// player's main source at 0.6 of sound volume. Pause passes 0.33 and resume passes 1.
	/// </summary>
	public void SetMusicVolume(float Scale) {
		audioMain.volume = core.profile.settings.musicVolume * Scale;
		audioAux.volume = core.profile.settings.musicVolume * 0.5f * Scale;
		player.audioSource.volume = core.profile.settings.soundVolume * 0.6f * Scale;
		player.enforcerAudioSource.volume = core.profile.settings.soundVolume * Scale;
		chargeSound.volume = core.profile.settings.soundVolume * Scale;
		GameCore.core.SetAudioVolume(Scale);
	}

	/// <summary>
	/// Orthographic view size: height is twice orthographicSize and width is height × screen
	/// aspect. Size 5 on a 1920 × 1080 screen gives 17.78 × 10, centred on the camera, with a fixed
	/// depth of 50.
	/// </summary>
	public static Bounds OrthographicBounds (Camera camera) {
		float screenAspect = (float)Screen.width / (float)Screen.height;
		float cameraHeight = camera.orthographicSize * 2;
		Bounds bounds = new Bounds(
			camera.transform.position,
			new Vector3(cameraHeight * screenAspect, cameraHeight, 50));
		return bounds;
	}
}
