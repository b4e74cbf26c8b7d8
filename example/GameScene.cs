/*
 * Builds the whole run scene in code and wires its references into one GameController: a camera, a
 * HUD canvas, the ground, touch zones, the player, projectile and item prefabs, enemy and puck
 * pools, HUD panels, effects, background layers and bosses. Each step sets the controller's fields
 * or the fields of a component it creates, reading the static hud and, for the HUD step,
 * game.player. Build runs the steps in a fixed order. Fill.In runs last on the controller, so
 * placeholders go only into fields no step already set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SuperPuckJam.Host
{
	// The run. World units: the camera sees x -8.9..8.9 and y -5..5. The player stands at x -6.5 on the ice, whose top
	// is at y -4.3 and which carries what rests on it to the left; enemies enter at x 10.5 and walk left.
	// Screen areas for touch and drag (1280 x 720 pixels): x 0..500 is the left touch zone (drag back to throw, tap to
	// swing the stick), x 500..1280 is the choice zone (swipe up or down).
	public static class GameScene
	{
		/// <summary>
		/// The ground box is one unit tall and centred half a unit lower, at -4.8, so its top edge
		/// lands exactly on -4.3.
		/// </summary>
		public const float GroundTop = -4.3f;
		/// <summary>
		/// The player's 2.4-unit box, centred here, reaches down to y -3.8. The pets' spawn point
		/// is also measured from this position.
		/// </summary>
		public static readonly Vector3 PlayerPosition = new Vector3(-6.5f, -2.6f, 0);

		/// <summary>
		/// Set by Build before any step that parents UI under it. SpecialButton, Hud, Goals, Cases
		/// and Display all read it.
		/// </summary>
		static Transform hud;

		public static void Build()
		{
			// Turns off 2D collisions between layer 9 and layer 8, the layer that Peon and Goalie
			// give to enemies.
			Physics2D.IgnoreLayerCollision(9, 8);
			GameObject cameraObject = Host.Build.Obj("Main Camera", null, new Vector3(0, 0, -10));
			// The MainCamera tag is what Camera.main looks up.
			cameraObject.tag = "MainCamera";
			Camera camera = cameraObject.AddComponent<Camera>();
			// The HUD canvas is made before the steps that parent under hud.
			hud = Host.Build.Canvas("HUD").transform;

			GameObject gameObject = Host.Build.Obj("GameController");
			GameController game = gameObject.AddComponent<GameController>();
			game.myTransform = gameObject.transform;
			game.myCamera = camera;
			game.canvas = hud.gameObject;
			game.googleAnalytics = Host.Build.Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
			game.audioMain = Host.Build.Obj("Music").AddComponent<AudioSource>();
			game.audioAux = Host.Build.Obj("MusicAux").AddComponent<AudioSource>();
			game.chargeSound = Host.Build.Obj("ChargeSound").AddComponent<AudioSource>();
			game.casesCollected = new System.Collections.Generic.List<float>();

			// Order matters here. Player runs before Hud, because Hud parents the puck charge
			// objects under game.player's transform.
			Ground(game);
			TouchZones(game);
			game.player = Player();
			Projectiles(game);
			Items(game);
			Pools(game);
			Hud(game);
			Effects(camera);
			Background();
			Bosses(game);
			// Any GameController field still null after the steps above gets a placeholder under
			// the HUD.
			Fill.In(game, hud);
		}

		static void Ground(GameController game)
		{
			GameObject ground = Host.Build.Obj("Ground", null, new Vector3(0, GroundTop - 0.5f, 0));
			ground.tag = "Gro";
			// The box is 60 units wide, spanning x -30 to 30, and is a solid (non-trigger)
			// collider.
			Host.Build.Box(ground, 60, 1, false);
			ground.AddComponent<Ground>();
			game.groundEffector = ground.AddComponent<SurfaceEffector2D>();
			// The FPS display component is present but starts disabled.
			ground.AddComponent<FPSDisplay>().enabled = false;
		}

		static void TouchZones(GameController game)
		{
			// 500 of 1280 pixels across the 17.8-unit view is about 6.95 units. The left zone,
			// centred at -5.45 and 6.9 wide, spans x -8.9 to -2.0. The choice zone, centred at
			// 3.45 and 10.9 wide, spans -2.0 to 8.9. Both are 10 tall, covering y -5 to 5.
			game.TouchZoneLeft = Host.Build.Box(Host.Build.Obj("TouchZoneLeft", null, new Vector3(-5.45f, 0, 0)), 6.9f, 10, true);
			game.TouchZoneChoice = Host.Build.Box(Host.Build.Obj("TouchZoneChoice", null, new Vector3(3.45f, 0, 0)), 10.9f, 10, true);
		}

		static PlayerController Player()
		{
			GameObject go = Host.Build.Obj("Player", null, PlayerPosition);
			Host.Build.SpriteRenderer(go, "Player", 1, 2.4f);
			// A kinematic body with zero gravity moves only when code moves it. Its box is a
			// trigger, so it detects contacts without pushing anything.
			Host.Build.Body(go, true, 0);
			Host.Build.Box(go, 1, 2.4f, true);
			PlayerController player = go.AddComponent<PlayerController>();
			player.animator = go.AddComponent<Animator>();
			player.audioSource = go.AddComponent<AudioSource>();
			player.enforcerAudioSource = go.AddComponent<AudioSource>();
			GameObject collector = Host.Build.Obj("Collector", go.transform);
			// The collector sits at world y -2.6 - 1.5 = -4.1. With a height of 1.4 its box spans
			// y -4.8 to -3.4, straddling the ice top at -4.3.
			collector.transform.localPosition = new Vector3(0.2f, -1.5f, 0);
			collector.tag = "Collector";
			Host.Build.Box(collector, 1.6f, 1.4f, true);
			// The aim arrow and stick sphere are children of the player, built inactive.
			player.arrow = Host.Build.Obj("AimArrow", go.transform, false);
			Host.Build.SpriteRenderer(player.arrow, "AimArrow");
			player.sphere = Host.Build.Obj("StickSphere", go.transform, false);
			Host.Build.SpriteRenderer(player.sphere, "StickSphere");
			player.collectEffectLegs = Effect(go.transform, "Legs");
			player.collectEffectBody = Effect(go.transform, "Body");
			// Five pets are made unparented and inactive. Each has a LightMover flagged as a pet,
			// at movement scale 0.5.
			player.petFollowers = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				// All pets start at PlayerPosition plus (-1.2, 1.5), which is (-7.7, -1.1).
				GameObject pet = Host.Build.Obj("Pet" + i, null, PlayerPosition + new Vector3(-1.2f, 1.5f, 0));
				LightMover mover = pet.AddComponent<LightMover>();
				mover.pet = true;
				mover.myTransform = pet.transform;
				mover.myRenderer = Host.Build.SpriteRenderer(pet, "Pet" + i, 0.6f, 0.6f);
				mover.movementScale = 0.5f;
				pet.SetActive(false);
				player.petFollowers[i] = pet;
			}
			return player;
		}

		static ButtonEffect Effect(Transform parent, string name)
		{
			GameObject go = Host.Build.Obj(name, parent);
			Host.Build.SpriteRenderer(go, name);
			ButtonEffect effect = go.AddComponent<ButtonEffect>();
			// spriteMode is set on the effect that shares this object with the sprite renderer
			// made just above.
			effect.spriteMode = true;
			return effect;
		}

		// a thing thrown at the player: it falls, breaks on pucks, the stick or the ice
		static GameObject Projectile(string name, string type, float life, float score, float gold, float size, bool groundImmune = false, float gravity = 1)
		{
			// Parameters run life, score, gold, then size. Item takes gold, life and score in a
			// different order.
			GameObject go = Engine.Prefab(name);
			Projectile projectile = go.AddComponent<Projectile>();
			projectile.type = type;
			projectile.life = life;
			projectile.score = score;
			projectile.gold = gold;
			projectile.groundImmune = groundImmune;
			projectile.myTransform = go.transform;
			projectile.rigidBody2D = Host.Build.Body(go, false, gravity);
			// The trigger is a size×size square. The solid circle has radius 0.4×size, so its
			// diameter of 0.8×size fits inside the trigger. For a 0.8 crate that is a 0.8 square
			// around a circle of radius 0.32.
			projectile.triggerCollider = Host.Build.Box(go, size, size, true);
			projectile.physicsCollider = Host.Build.Circle(go, size * 0.4f, false);
			Host.Build.SpriteRenderer(go, name, size, size);
			return go;
		}

		// a thing the player collects when it reaches the collector
		static GameObject Item(string name, string type, float gold, float life, float score, string message)
		{
			// Parameters run gold, life, then score. Projectile and Peon take them in a different
			// order.
			GameObject go = Engine.Prefab(name);
			Item item = go.AddComponent<Item>();
			item.type = type;
			item.gold = gold;
			item.life = life;
			item.score = score;
			item.message = message;
			// Every item gets the same message strength, 2.
			item.messageStrength = 2;
			item.myTransform = go.transform;
			item.rigidBody2D = Host.Build.Body(go, false);
			item.triggerCollider = Host.Build.Circle(go, 0.35f, true);
			item.physicsCollider = Host.Build.Box(go, 0.4f, 0.4f, false);
			item.spriteRenderer = Host.Build.SpriteRenderer(go, name, 0.4f, 0.4f);
			// The collect sprite is the same object as the renderer's own sprite.
			item.collectSprite = item.spriteRenderer.sprite;
			return go;
		}

		// a small blimp is itself the projectile and carries its item, which its one hit lets fall (HitBlimp); a light's
		// projectile hangs from its mover and holds the lamp, "Fixture": a first hit puts it out and drops it (HitLight),
		// and it smashes on the ice (HitLightGround)
		static GameObject Flyer(string name, string type, float life, float score, float gold, float speed)
		{
			// Only type "Bli" makes a blimp. Every other type builds the light layout.
			bool blimp = type == "Bli";
			// A blimp's projectile keeps the given name and is ground-immune. A light's projectile
			// is named with a "Body" suffix and is not ground-immune. Both use size 0.9 and zero
			// gravity.
			GameObject go = Projectile(blimp ? name : name + "Body", type, life, score, gold, 0.9f, blimp, 0);
			// Projectile made the body dynamic; it is switched to kinematic here so only the mover
			// moves it.
			go.GetComponent<Rigidbody2D>().isKinematic = true;
			if (!blimp)
			{
				Host.Build.SpriteRenderer(Host.Build.Obj("Fixture", go.transform), "Fixture");
				GameObject part = go;
				// For lights, a new outer prefab takes the given name, and the projectile body
				// becomes its child. The method returns that outer object.
				go = Engine.Prefab(name);
				part.transform.SetParent(go.transform, false);
			}
			LightMover mover = go.AddComponent<LightMover>();
			mover.myTransform = go.transform;
			// A blimp reuses its projectile's renderer. A light gets its own 1.5×0.8 sprite on the
			// outer object.
			mover.myRenderer = blimp ? go.GetComponent<SpriteRenderer>() : Host.Build.SpriteRenderer(go, name, 1.5f, 0.8f);
			mover.movementScale = speed;
			mover.blimp = blimp;
			return go;
		}

		static GameObject Visual(string name, float ttl, float gravity = 1)
		{
			GameObject go = Engine.Prefab(name);
			Host.Build.SpriteRenderer(go, name, 0.3f, 0.3f);
			Host.Build.Body(go, false, gravity);
			// The piece removes itself after ttl seconds through QuickDestroy.
			go.AddComponent<QuickDestroy>().timeToLive = ttl;
			return go;
		}

		static void Projectiles(GameController game)
		{
			// For example, the crate has life 1, score 100, gold 5 and size 0.8. Crate2 has life
			// 2, score 150 and gold 10.
			game.bottle = Projectile("Bottle", "Bot", 1, 50, 0, 0.4f);
			game.molotov = Projectile("Molotov", "Mol", 1, 75, 0, 0.4f);
			game.crate = Projectile("Crate", "Cra", 1, 100, 5, 0.8f);
			game.crate2 = Projectile("Crate2", "Cr2", 2, 150, 10, 0.9f);
			game.keg = Projectile("Keg", "Keg", 1, 100, 5, 0.8f);
			game.kegBig = Projectile("KegBig", "KegL", 3, 250, 15, 1.2f);
			game.blimpKeg = Projectile("BlimpKeg", "BKeg", 1, 100, 5, 0.8f);
			// Only tires and glass are made ground-immune among these projectiles.
			game.tires = Projectile("Tires", "Tir", 3, 150, 0, 1.2f, true);
			game.glass = Projectile("Glass", "Gla", 1, 100, 0, 1.2f, true);
			game.tShirt = Projectile("TShirt", "TSh", 1, 50, 0, 0.5f, false, 0.3f);
			// light: ThrowTShirt's impulses of about 0.1 carry it to the player
			game.tShirt.GetComponent<Rigidbody2D>().mass = 0.03f;
			game.tShirt.AddComponent<Animator>();
			game.goalieStick = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				// Stick i gets life 1 + i, so the five sticks have lives 1 to 5.
				game.goalieStick[i] = Projectile("GoalieStick" + i, "Sti", 1 + i, 50, 0, 0.8f);
			}
			// A normal blimp moves at 1.2 and a fast blimp at 2.4, worth 300 and 400 score. The
			// two lights have life 2 and speed 1.
			game.blimp = Flyer("Blimp", "Bli", 1, 300, 25, 1.2f);
			game.blimpFast = Flyer("BlimpFast", "Bli", 1, 400, 35, 2.4f);
			game.lightFixture = Flyer("Light", "Lig", 2, 150, 5, 1f);
			game.lightFixtureZap = Flyer("LightZap", "LigZ", 2, 200, 10, 1f);
			game.bottlePiece = Visual("BottlePiece", 2);
			game.cratePiece = Visual("CratePiece", 2);
			game.kegPiece = Visual("KegPiece", 2);
			game.tire = Visual("Tire", 2);
			game.waveAttack = Visual("WaveAttack", 1.5f, 0);
			game.waveAttackUltra = Visual("WaveAttackUltra", 1.5f, 0);
			// Piece sprite counts are 3 for bottles and 6 for crates, crate B and kegs, named from
			// 0.
			game.bottlePieces = Host.Build.Sprites("BottlePiece", 3);
			game.cratePieces = Host.Build.Sprites("CratePiece", 6);
			game.cratePieces2 = Host.Build.Sprites("CratePieceB", 6);
			game.kegPieces = Host.Build.Sprites("KegPiece", 6);
			foreach (string name in new[] { "beerSplash", "beerSplashBig", "swing", "crateBreak", "glassBreak", "glassZap", "glassBreak2", "bloodSplash", "cameraFlash" })
			{
				// Each string must match a public instance field of GameController exactly.
				// Otherwise GetField returns null and the SetValue call throws. Every one becomes
				// a Visual that lives 1 second with no gravity.
				typeof(GameController).GetField(name).SetValue(game, Visual(name, 1, 0));
			}
		}

		// items[] as CrateItem and the drop tables index them
		static void Items(GameController game)
		{
			// Poison is the one item with negative life, -1. Gold items give no score, and every
			// other item gives some.
			game.items = new GameObject[]
			{
				Item("Pretzel", "Food", 0, 1, 50, "+1 Life!"),
				Item("Hoagie", "Food", 0, 3, 100, "+3 Lives!"),
				Item("Coins50", "Gold", 50, 0, 0, "+[] Gold!"),
				Item("Coins100", "Gold", 100, 0, 0, "+[] Gold!"),
				Item("GoldBar", "Gold", 250, 0, 0, "+[] Gold!"),
				Item("SpeedPotion", "Potion", 0, 0, 100, "Speed!"),
				Item("Poison", "Poison", 0, -1, 0, "Poisoned!"),
				Item("Slow", "Slow", 0, 0, 50, "Slow Down!"),
				Item("Case", "Case", 0, 0, 500, "A Case!"),
				Item("IceStick", "Ice", 0, 0, 100, "Magic Stick!"),
				Item("Shield", "Shield", 0, 0, 100, "Shield!"),
				Item("Coins1000", "Gold", 1000, 0, 0, "+[] Gold!"),
				Item("Grenade", "Grenade", 0, 0, 100, "Grenade!"),
				Item("Emerald", "Gold", 500, 0, 0, "+[] Gold!")
			};
		}

		static GameObject Peon(string name, float life, float score, float gold, float mass, bool shield, bool stick)
		{
			GameObject go = Engine.Prefab(name);
			// Enemies go on layer 8, the layer that Build stops from colliding with layer 9.
			go.layer = 8;
			PeonController peon = go.AddComponent<PeonController>();
			peon.myTransform = go.transform;
			peon.rigidBody2D = Host.Build.Body(go, true, 0);
			peon.rigidBody2D.mass = mass;
			peon.animator = go.AddComponent<Animator>();
			peon.rendBody = Host.Build.SpriteRenderer(Host.Build.Obj("Body", go.transform), name + "Body", 0.9f, 1.2f);
			peon.rendLegs = Host.Build.SpriteRenderer(Host.Build.Obj("Legs", go.transform), name + "Legs", 0.8f, 0.7f);
			// The legs sit 0.85 units below the body's origin.
			peon.rendLegs.transform.localPosition = new Vector3(0, -0.85f, 0);
			// The body box is offset down by 0.2. The attack box sits 0.75 units to the left, the
			// side the enemy faces as it walks left.
			peon.bodyCollider = Host.Build.Box(go, 0.8f, 1.8f, true, 0, -0.2f);
			peon.footRoller = Host.Build.Circle(go, 0.35f, false);
			peon.footRoller.offset = new Vector2(0, -0.75f);
			// The solid foot circle sits at the feet but starts disabled, so a fresh enemy has
			// only trigger colliders.
			peon.footRoller.enabled = false;
			peon.crotchCollider = Host.Build.Box(go, 0.4f, 0.3f, true, 0, -0.4f);
			peon.faceCollider = Host.Build.Box(go, 0.45f, 0.35f, true, -0.1f, 0.45f);
			peon.attackCollider = Host.Build.Box(go, 0.7f, 0.9f, true, -0.75f, 0);
			// only the armoured ones carry a real shield in front; the others' is a strap on the back
			peon.shieldCollider = shield ? Host.Build.Box(go, 0.25f, 1.3f, true, -0.55f, -0.1f) : Host.Build.Box(go, 0.05f, 0.05f, true, 0.42f, 0.6f);
			// Life starts equal to startingLife.
			peon.startingLife = life;
			peon.life = life;
			peon.score = score;
			peon.gold = gold;
			peon.hasStick = stick;
			peon.killTime = 15;
			return go;
		}

		static ObjectPooler Pool(string name, GameObject prefab, int size)
		{
			ObjectPooler pool = Host.Build.Obj(name).AddComponent<ObjectPooler>();
			// Each pool holds exactly one prefab, and initialSize sets how many copies it starts
			// with.
			pool.pooledObjects = new[] { prefab };
			pool.initialSize = size;
			return pool;
		}

		static GameObject Puck()
		{
			GameObject go = Engine.Prefab("Puck");
			go.tag = "Puc";
			Puck puck = go.AddComponent<Puck>();
			puck.myTransform = go.transform;
			puck.rigidBody2D = Host.Build.Body(go, false);
			puck.spriteRenderer = Host.Build.SpriteRenderer(go, "Puck", 0.3f, 0.15f);
			puck.trailRenderer = go.AddComponent<TrailRenderer>();
			puck.triggerCollider = Host.Build.Box(go, 0.35f, 0.25f, true);
			// The solid circle (radius 0.12, 0.24 across) fits inside the 0.35×0.25 trigger box.
			Host.Build.Circle(go, 0.12f, false);
			// The particle holders are children, built inactive. Only Charge gets a ParticleSystem
			// here.
			puck.particleHowitzer = Host.Build.Obj("Howitzer", go.transform, false);
			puck.particleCharge = Host.Build.Obj("Charge", go.transform, false);
			puck.particleCharge.AddComponent<ParticleSystem>();
			puck.particleCritical = Host.Build.Obj("Critical", go.transform, false);
			puck.particleMegaCritical = Host.Build.Obj("MegaCritical", go.transform, false);
			puck.particleMissile = Host.Build.Obj("Missile", go.transform, false);
			return go;
		}

		static void Pools(GameController game)
		{
			// For example, a Slasher has life 2, score 200, gold 20 and mass 1, carries a real
			// shield and a stick, and has a pool of 4.
			game.enemyPool = Pool("Punchers", Peon("Puncher", 1, 100, 10, 1, false, false), 6);
			game.enemyPoolHardPuncher = Pool("HardPunchers", Peon("HardPuncher", 2, 150, 15, 1.1f, false, false), 4);
			game.enemyPoolHard = Pool("Slashers", Peon("Slasher", 2, 200, 20, 1, true, true), 4);
			game.enemyPoolHardSlasher = Pool("HardSlashers", Peon("HardSlasher", 3, 250, 25, 1.2f, true, true), 3);
			game.enemyPoolFastSlasher = Pool("FastSlashers", Peon("FastSlasher", 2, 250, 25, 0.8f, false, true), 3);
			// The order is Punchers, HardPunchers, Slashers, HardSlashers, then FastSlashers.
			game.enemyPools = new[] { game.enemyPool, game.enemyPoolHardPuncher, game.enemyPoolHard, game.enemyPoolHardSlasher, game.enemyPoolFastSlasher };
			game.puckPool = Pool("Pucks", Puck(), 10);
			// This holds the pool's prefab itself, not a pooled copy.
			game.puck = game.puckPool.pooledObjects[0];
		}

		static SpecialAttackButton SpecialButton(string name, bool item)
		{
			Button button = Host.Build.Button(name, hud);
			SpecialAttackButton special = button.gameObject.AddComponent<SpecialAttackButton>();
			special.button = button;
			special.buttonImage = button.GetComponent<Image>();
			special.background = Host.Build.Image(name + "Cooldown", button.transform);
			special.image = Host.Build.Image(name + "Icon", button.transform);
			special.spriteLock = Host.Build.Sprite("Lock");
			special.isItemButton = item;
			// The four special buttons start locked, and the item button starts unlocked.
			special.isLocked = !item;
			special.cooldownTime = 1;
			special.backgroundPulseSpeed = 0.02f;
			special.buttonPulseSpeed = 0.02f;
			// The click calls ButtonPressed on the SpecialAttackButton that sits on the same
			// object.
			button.onClick.AddPersistentListener(special.ButtonPressed);
			return special;
		}

		static GameObject Faded(string name, Transform parent, string text, bool active = false)
		{
			GameObject go = Host.Build.UI(name, parent, active);
			Host.Build.Text(name + "Text", go.transform, text);
			// Faded objects start inactive by default. "Paused" passes true because its panel is
			// inactive already.
			go.AddComponent<FadeInOut>().fadeText = true;
			return go;
		}

		static GameObject UIPrefab<T>(string name) where T : Component, new()
		{
			GameObject prefab = Engine.Prefab(name);
			prefab.AddComponent<RectTransform>();
			Component main = prefab.AddComponent<T>();
			prefab.AddComponent<FadeInOut>().fadeText = true;
			if (main is MonoBehaviour)
			{
				// Array fields in these prefabs get a single placeholder. ArrayLength is set back
				// to 3 afterwards, because it is shared with every later Fill call.
				Fill.ArrayLength = 1;
				Fill.In(main, prefab.transform);
				Fill.ArrayLength = 3;
			}
			return prefab;
		}

		static void Hud(GameController game)
		{
			game.specialButtons = new[] { SpecialButton("Special1", false), SpecialButton("Special2", false), SpecialButton("Special3", false), SpecialButton("Special4", false) };
			game.itemButton = SpecialButton("ItemButton", true);
			// Both Pause and Resume call game.Pause.
			game.pauseButton = Host.Build.Button("Pause", hud, game.Pause).gameObject;
			game.readyText = Faded("Ready", hud, "Ready");
			game.goText = Faded("Go", hud, "Go!");
			game.textGameOver = Faded("GameOver", hud, "Game Over");
			// Clicking the Game Over text calls the same LoadGameOver as the Done button.
			game.textGameOver.AddComponent<Button>().onClick.AddPersistentListener(game.LoadGameOver);
			game.buttonDone = Host.Build.Button("Done", hud, game.LoadGameOver, false).gameObject;

			// The arrows and the "Choose!" text are children of this inactive container, so they
			// are hidden until it is turned on.
			game.choiceArrows = Host.Build.UI("ChoiceArrows", hud, false);
			game.choiceText = Host.Build.Text("ChoiceText", game.choiceArrows.transform, "Choose!").gameObject;
			game.choiceText.AddComponent<ButtonEffect>();
			game.upArrow = Host.Build.Button("UpArrow", game.choiceArrows.transform, game.UpArrow).gameObject;
			game.downArrow = Host.Build.Button("DownArrow", game.choiceArrows.transform, game.DownArrow).gameObject;
			foreach (GameObject arrow in new[] { game.upArrow, game.downArrow })
			{
				arrow.AddComponent<ButtonEffect>();
				arrow.AddComponent<FadeInOut>().fadeImages = true;
				arrow.AddComponent<Animator>();
			}

			game.panelPause = Host.Build.UI("PausePanel", hud, false);
			Faded("Paused", game.panelPause.transform, "Paused", true);
			Host.Build.Button("Resume", game.panelPause.transform, game.Pause);
			Host.Build.Button("Quit", game.panelPause.transform, game.ShowConfirm);
			game.canvasConfirm = Host.Build.UI("ConfirmQuit", hud, false);
			Host.Build.Text("ConfirmQuitText", game.canvasConfirm.transform, "Quit this run?");
			Host.Build.Button("QuitRun", game.canvasConfirm.transform, game.QuitGame);
			Host.Build.Button("KeepPlaying", game.canvasConfirm.transform, game.HideConfirm);
			// The "don't ask again" toggle lives inside the confirm panel.
			game.HideQuitConfirm = Host.Build.Toggle("DontAskAgain", game.canvasConfirm.transform);

			game.canvasConfirmDismiss = Host.Build.UI("ConfirmDismiss", hud, false);
			Transform dismiss = game.canvasConfirmDismiss.transform;
			game.textConfirmDismissHeader = Host.Build.Text("DismissHeader", dismiss);
			game.textConfirmDismissTitle = Host.Build.Text("DismissTitle", dismiss);
			game.textConfirmDismissAmount = Host.Build.Text("DismissCost", dismiss);
			game.imageCoinDismiss = Host.Build.Image("DismissCoin", dismiss);
			game.buttonCoinDismiss = Host.Build.Button("DismissGoal", dismiss, game.DismissGoal);
			Host.Build.Button("KeepGoal", dismiss, game.HideConfirmDismiss);

			game.swirl = Host.Build.Obj("Swirl", null, false);
			game.swirl.AddComponent<ParticleSystem>();
			Host.Build.SpriteRenderer(Host.Build.Obj("SwirlSprite", game.swirl.transform), "Swirl");
			// These objects hang under the player, which Build creates before Hud.
			game.puckChargeParticles = Host.Build.Obj("PuckCharge", game.player.transform).AddComponent<ParticleSystem>();
			game.puckChargeParticlesDone = Host.Build.Obj("PuckChargeDone", game.player.transform, false);

			game.panelGoals = Goals(game);
			game.panelCases = Cases();
			game.tutorial = Tutorial();
			Display(game);
		}

		static GoalPanel Goals(GameController game)
		{
			GameObject go = Host.Build.UI("GoalPanel", hud, false);
			GoalPanel panel = go.AddComponent<GoalPanel>();
			panel.myTransform = go.GetComponent<RectTransform>();
			panel.goalPanel = Host.Build.UI("Goals", go.transform).GetComponent<RectTransform>();
			panel.goalButtons = new Button[3];
			for (int i = 0; i < 3; i++)
			{
				// The three goal buttons are named Goal1 to Goal3 and parented under the inner
				// Goals rect.
				panel.goalButtons[i] = Host.Build.Button("Goal" + (i + 1), panel.goalPanel);
				panel.goalButtons[i].gameObject.AddComponent<ButtonEffect>();
			}
			// Clicking the detail view hides it. Its dismiss button is a child of the detail view,
			// so it shows only while the detail view does.
			panel.goalDetail = Host.Build.Button("GoalDetail", go.transform, panel.HideDetails, false);
			panel.goalDetail.gameObject.AddComponent<ButtonEffect>();
			panel.goalDismiss = Host.Build.Button("DismissThisGoal", panel.goalDetail.transform, game.ShowConfirmDismiss);
			// The lambdas capture panel and step the mode by +1 or -1.
			Host.Build.Button("NextGoals", go.transform, () => panel.SwitchModes(1));
			Host.Build.Button("PreviousGoals", go.transform, () => panel.SwitchModes(-1));
			// In returns the panel it filled, so its placeholders sit inside the goal panel.
			return Fill.In(panel, go.transform);
		}

		static CasesPanel Cases()
		{
			GameObject go = Host.Build.UI("CasesPanel", hud, false);
			CasesPanel cases = go.AddComponent<CasesPanel>();
			cases.animator = go.AddComponent<Animator>();
			// The item and gold panels start inactive.
			cases.itemPanel = Host.Build.UI("CaseItem", go.transform, false);
			cases.itemImage = Host.Build.Image("CaseItemIcon", cases.itemPanel.transform);
			cases.itemTitle = Host.Build.Text("CaseItemTitle", cases.itemPanel.transform);
			cases.itemText = Host.Build.Text("CaseItemText", cases.itemPanel.transform);
			cases.goldPanel = Host.Build.UI("CaseGold", go.transform, false);
			cases.goldText = Host.Build.Text("CaseGoldText", cases.goldPanel.transform);
			return Fill.In(cases, go.transform);
		}

		static GameObject Tutorial()
		{
			GameObject prefab = Engine.Prefab("Tutorial");
			Tutorial tutorial = prefab.AddComponent<Tutorial>();
			tutorial.tutorialSpeed = 1;
			tutorial.finger = Host.Build.Obj("Finger", prefab.transform);
			tutorial.fingerAnimator = tutorial.finger.AddComponent<Animator>();
			tutorial.fingerAnimatorTransform = tutorial.finger.transform;
			tutorial.dot = Host.Build.SpriteRenderer(Host.Build.Obj("Dot", prefab.transform), "Dot");
			tutorial.dotTransform = tutorial.dot.transform;
			// The tutorial's UI placeholders go under a canvas inside the prefab, not under the
			// HUD.
			Fill.In(tutorial, Host.Build.Canvas("TutorialCanvas", prefab.transform).transform);
			return prefab;
		}

		static void Display(GameController game)
		{
			DisplayController display = Host.Build.Obj("DisplayController").AddComponent<DisplayController>();
			display.textScore = Host.Build.Text("Score", hud, "0");
			display.textGold = Host.Build.Text("Gold", hud, "0");
			display.textGold.gameObject.AddComponent<Animator>();
			display.goldTotalPanel = Host.Build.UI("TotalGoldPanel", hud, false);
			display.textGoldTotal = Host.Build.Text("TotalGold", display.goldTotalPanel.transform);
			display.textGoldTotal.gameObject.AddComponent<Animator>();
			display.coin = Host.Build.Image("Coin", hud).gameObject;
			display.coin.AddComponent<Animator>();
			display.coinTotal = Host.Build.Image("CoinTotal", display.goldTotalPanel.transform).gameObject;
			display.coinTotal.AddComponent<Animator>();
			display.textDistance = Host.Build.Text("Distance", hud, "0.0");
			display.livesDisplay = Host.Build.UI("Lives", hud);
			// The life icon array holds the Life icon first and the NoLife icon second, and both
			// start inactive.
			display.lifeIcon = new[] { Host.Build.Image("Life", display.livesDisplay.transform, false), Host.Build.Image("NoLife", display.livesDisplay.transform, false) };
			display.rageBar = Host.Build.Image("RageBar", hud);
			display.rageBarFlash = display.rageBar.gameObject.AddComponent<ButtonEffect>();
			display.stickBar = Host.Build.Image("StickBar", hud);
			display.stickBarEffect = display.stickBar.gameObject.AddComponent<ButtonEffect>();
			// stickBarEffect and stickBarFlash point to the same component.
			display.stickBarFlash = display.stickBarEffect;
			display.foreground = Host.Build.Image("Foreground", hud);
			// The foreground image exists but is disabled.
			display.foreground.enabled = false;
			display.textSpecialPrefab = Engine.Prefab("SpecialText");
			display.textSpecialPrefab.AddComponent<RectTransform>();
			display.textSpecialPrefab.AddComponent<Text>();
			display.textSpecialPrefab.AddComponent<FadeInOut>().fadeText = true;
			// Four message prefabs use GoalComplete, and the level-up prefab uses an Image as its
			// main component.
			display.goalCompletePrefab = UIPrefab<GoalComplete>("GoalCompleteMessage");
			display.bossAnnouncePrefab = UIPrefab<GoalComplete>("BossAnnounce");
			display.bossRewardPrefab = UIPrefab<GoalComplete>("BossReward");
			display.specialAnnouncePrefab = UIPrefab<GoalComplete>("SpecialAnnounce");
			display.levelUpPrefab = UIPrefab<Image>("LevelUpMessage");
			// The level box is built inside the level-up prefab, with the bar flagged for in-game
			// mode.
			GameObject box = Host.Build.UI("LevelBox", display.levelUpPrefab.transform);
			LevelBar bar = box.AddComponent<LevelBar>();
			bar.inGameMode = true;
			bar.fillBar = Host.Build.Image("LevelFill", box.transform);
			bar.level = Host.Build.Text("LevelNumber", box.transform);
			bar.effect = box.AddComponent<ButtonEffect>();
			bar.animator = box.AddComponent<Animator>();
			bar.animator.DeclareState("LevelUp", "Level-LevelUp", 1.5f);
			bar.animator.DeclareEvent("LevelUp", 0.6f, "RaiseLevel");
			bar.sparkles = Host.Build.Obj("Sparkles", box.transform).AddComponent<ParticleSystem>();
			bar.sparkles.gameObject.AddComponent<ParticleSystemController>();
			// The display's remaining empty fields are filled last, under the HUD.
			Fill.In(display, hud);
		}

		static GameObject Particle(string name, float lifeTime, float gravity)
		{
			GameObject go = Engine.Prefab(name);
			LifeParticle particle = go.AddComponent<LifeParticle>();
			particle.spriteRenderer = Host.Build.SpriteRenderer(go, name, 0.3f, 0.3f);
			particle.lifeTime = lifeTime;
			// The particle's body uses the given gravity. Flashes and starbursts pass 0 and float.
			Host.Build.Body(go, false, gravity);
			return go;
		}

		static GameObject Splash<T>(string name, bool streaks) where T : Component, new()
		{
			GameObject go = Engine.Prefab(name);
			Host.Build.SpriteRenderer(go, name, 0.2f, 0.2f);
			Host.Build.Body(go, false);
			// Splashes have a trigger circle only, with no solid collider.
			Host.Build.Circle(go, 0.1f, true);
			go.AddComponent<TrailRenderer>();
			if (streaks)
			{
				GameObject streak = Host.Build.Obj("Streaks", go.transform);
				Host.Build.SpriteRenderer(Host.Build.Obj("Streak", streak.transform), "Streak");
			}
			// T is added last, after the renderer, body, collider and trail are already on the
			// object.
			go.AddComponent<T>();
			return go;
		}

		static void Effects(Camera camera)
		{
			SpecialEffectController effects = Host.Build.Obj("SpecialEffects").AddComponent<SpecialEffectController>();
			effects.gameCamera = camera;
			// Blood has 20, beer 15, electric sparks 10, sparks 15 and camera flashes 3.
			effects.bloodPool = Pool("BloodPool", Splash<Blood>("Blood", true), 20);
			effects.electricSparkPool = Pool("SparkElectricPool", Splash<ElectricSpark>("ElectricSpark", false), 10);
			effects.beerPool = Pool("BeerPool", Splash<Beer>("Beer", false), 15);
			effects.sparkPool = Pool("SparkPool", Particle("Spark", 0.4f, 1), 15);
			effects.twinkPool = Pool("TwinkPool", Particle("Twink", 0.8f, 0), 15);
			effects.flashPool = Pool("FlashPool", Particle("CameraFlash", 0.3f, 0), 3);
			effects.starburstPool = Pool("StarburstPool", Particle("Starburst", 0.3f, 0), 10);
			effects.starburstSmallPool = Pool("StarburstSmallPool", Particle("StarburstSmall", 0.25f, 0), 6);
			effects.starburstSpecialPool = Pool("StarburstSpecialPool", Particle("StarburstSpecial", 0.5f, 0), 4);
			effects.stick = Visual("Stick", 3);
			effects.fireSplashBig = Visual("FireSplash", 1.5f, 0);
			effects.checkFlash = Visual("CheckFlash", 0.5f, 0);
			effects.enemyHead = Visual("EnemyHead", 3);
			effects.collectEffect = Visual("CollectEffect", 0.5f, 0);
			effects.stickChargeEffect = Visual("StickCharge", 0.5f, 0);
			// The item effect is a plain prefab with only a sprite, and no body or timer.
			effects.itemEffect = Engine.Prefab("ItemEffect");
			Host.Build.SpriteRenderer(effects.itemEffect, "ItemGlow");
		}

		static void Background()
		{
			BackgroundController background = Host.Build.Obj("Background").AddComponent<BackgroundController>();
			// For example, the Boards layer has 5 tiles and sits at y -3.8. Ice, Crowd and
			// CrowdFar each have 3.
			background.spriteBoard = Layer("Boards", 5, -3.8f);
			background.spriteIce = Layer("Ice", 3, -4.6f);
			background.spriteCrowd = Layer("Crowd", 3, 0.5f);
			background.spriteCrowdFar = Layer("CrowdFar", 3, 2.5f);
			background.clouds = new Transform[3];
			background.cloudRenderers = new SpriteRenderer[3];
			for (int i = 0; i < 3; i++)
			{
				// The three clouds are unparented and start inactive.
				background.cloudRenderers[i] = Host.Build.SpriteRenderer(Host.Build.Obj("Cloud" + i, null, false), "Cloud");
				background.clouds[i] = background.cloudRenderers[i].transform;
			}
			background.atmosphere = Host.Build.SpriteRenderer(Host.Build.Obj("Atmosphere"), "Atmosphere");
			background.atmosphereLight = Host.Build.SpriteRenderer(Host.Build.Obj("AtmosphereLight"), "AtmosphereLight");
		}

		static GameObject Layer(string name, int tiles, float y)
		{
			GameObject layer = Host.Build.Obj(name);
			for (int i = 0; i < tiles; i++)
			{
				// Tile i is centred at x -9 + 6i and is 6 units wide. Five tiles cover x -12 to
				// 18; three cover -12 to 6.
				Host.Build.SpriteRenderer(Host.Build.Obj(name + i, layer.transform, new Vector3(-9 + i * 6, y, 0)), name, 6, 1);
			}
			return layer;
		}

		static void Bosses(GameController game)
		{
			BossManager bosses = Host.Build.Obj("BossManager").AddComponent<BossManager>();
			// The goalie is a scene object. The Jamboni and blimp boss are prefabs.
			bosses.goalie = Goalie(game);
			bosses.jamboniPrefab = Jamboni();
			bosses.blimpPrefab = BlimpBoss();
		}

		static GameObject Eye(string name, Transform parent)
		{
			GameObject eye = Host.Build.Obj(name, parent);
			// Each eye holds four inactive children named fire, ice, devil and thunder.
			foreach (string kind in new[] { "fire", "ice", "devil", "thunder" })
			{
				Host.Build.Obj(kind, eye.transform, false);
			}
			return eye;
		}

		static GoalieController Goalie(GameController game)
		{
			// The goalie starts at x 10.5, where enemies enter, on layer 8 like the Peon enemies.
			GameObject go = Host.Build.Obj("Goalie", null, new Vector3(10.5f, -2.9f, 0));
			go.layer = 8;
			GoalieController goalie = go.AddComponent<GoalieController>();
			goalie.myTransform = go.transform;
			goalie.rigidBody2D = Host.Build.Body(go, true, 0);
			goalie.animator = go.AddComponent<Animator>();
			goalie.rendBody = Host.Build.SpriteRenderer(Host.Build.Obj("Body", go.transform), "GoalieBody", 1.2f, 1.6f);
			goalie.rendBody.gameObject.AddComponent<Animator>();
			goalie.rendLegs = Host.Build.SpriteRenderer(Host.Build.Obj("Legs", go.transform), "GoalieLegs", 1, 0.7f);
			goalie.goalieThrow = Host.Build.SpriteRenderer(Host.Build.Obj("Throw", go.transform), "GoalieThrow", 1, 1);
			goalie.goalieThrow.gameObject.AddComponent<Animator>();
			goalie.bodyCollider = Host.Build.Box(go, 1.1f, 2, true, 0, -0.2f);
			goalie.footRoller = Host.Build.Circle(go, 0.4f, false);
			goalie.footRoller.offset = new Vector2(0, -0.8f);
			goalie.footRoller.enabled = false;
			goalie.crotchCollider = Host.Build.Box(go, 0.4f, 0.3f, true, 0, -0.4f);
			goalie.attackCollider = Host.Build.Box(go, 0.8f, 1, true, -0.9f, 0);
			goalie.shieldCollider = Host.Build.Box(go, 0.3f, 1.6f, true, -0.7f, -0.1f);
			// startingLife 12 is set here, but life is not set as it is for Peon.
			goalie.startingLife = 12;
			goalie.score = 1000;
			goalie.gold = 300;
			goalie.ignoreAutoStick = true;
			goalie.forwardEye = Eye("ForwardEye", go.transform);
			goalie.backwardEye = Eye("BackwardEye", go.transform);
			Fill.In(goalie, go.transform);
			// It is deactivated only after Fill.In, so its placeholders are created under it
			// first.
			go.SetActive(false);
			return goalie;
		}

		static GameObject Part(string name, Transform parent, Vector3 at, bool body)
		{
			GameObject part = Host.Build.Obj(name, parent);
			// The position is local to the boss.
			part.transform.localPosition = at;
			Host.Build.SpriteRenderer(part, name);
			part.AddComponent<Animator>();
			if (body)
			{
				Host.Build.Body(part, true, 0);
				// Body parts get a kinematic body and a solid 0.8 box that starts disabled.
				Host.Build.Box(part, 0.8f, 0.8f, false).enabled = false;
			}
			return part;
		}

		static GameObject Jamboni()
		{
			GameObject go = Engine.Prefab("Jamboni");
			JamboniController jamboni = go.AddComponent<JamboniController>();
			jamboni.myTransform = go.transform;
			jamboni.rigidBody2D = Host.Build.Body(go, true, 0);
			Host.Build.SpriteRenderer(go, "Jamboni", 3, 2);
			jamboni.hitCollider = Host.Build.Box(go, 2.8f, 1.8f, true);
			// The shield box at (-1.6, -0.5) overlaps the blade part placed at (-1.6, -0.4).
			jamboni.shieldCollider = Host.Build.Box(go, 0.4f, 0.8f, true, -1.6f, -0.5f);
			jamboni.audioSource = go.AddComponent<AudioSource>();
			jamboni.gunner = Part("Gunner", go.transform, new Vector3(0.3f, 1.2f, 0), true);
			jamboni.blade = Part("Blade", go.transform, new Vector3(-1.6f, -0.4f, 0), true);
			jamboni.wheelFront = Part("WheelFront", go.transform, new Vector3(-1, -1, 0), true);
			jamboni.wheelBack = Part("WheelBack", go.transform, new Vector3(1, -1, 0), true);
			jamboni.explosion = Part("Explosion", go.transform, Vector3.zero, false);
			jamboni.exaust = Part("Exhaust", go.transform, new Vector3(1.5f, 0.5f, 0), false);
			jamboni.spawnPoint = Host.Build.Obj("SpawnPoint", go.transform).transform;
			// The spawn point sits 0.6 units above the gunner, which is at (0.3, 1.2).
			jamboni.spawnPoint.localPosition = new Vector3(0.3f, 1.8f, 0);
			jamboni.gold = 500;
			jamboni.score = 5000;
			Fill.In(jamboni, go.transform);
			return go;
		}

		static GameObject BlimpBoss()
		{
			GameObject go = Engine.Prefab("BlimpBoss");
			BlimpController blimp = go.AddComponent<BlimpController>();
			blimp.myTransform = go.transform;
			blimp.rigidBody2D = Host.Build.Body(go, true, 0);
			Host.Build.SpriteRenderer(go, "BlimpBoss", 4, 2);
			blimp.hitCollider = Host.Build.Box(go, 3.8f, 1.8f, true);
			// the shield covers the front, where the blade is: pucks that reach the rest of the blimp hurt it
			blimp.shieldCollider = Host.Build.Box(go, 0.8f, 0.8f, true, -2, 0);
			blimp.audioSource = go.AddComponent<AudioSource>();
			blimp.gunner = Part("Gunner", go.transform, new Vector3(0, -1.2f, 0), true);
			blimp.blade = Part("Blade", go.transform, new Vector3(-2, 0, 0), true);
			blimp.explosion = Part("Explosion", go.transform, Vector3.zero, false);
			// The blimp's mover drives the boss object itself and uses its main sprite.
			blimp.blimpMover = go.AddComponent<LightMover>();
			blimp.blimpMover.myTransform = go.transform;
			blimp.blimpMover.myRenderer = go.GetComponent<SpriteRenderer>();
			blimp.blimpMover.boss = true;
			blimp.blimpMover.blimp = true;
			// The spawn point is left at the boss's own origin.
			blimp.spawnPoint = Host.Build.Obj("SpawnPoint", go.transform).transform;
			blimp.gold = 750;
			blimp.score = 7500;
			Fill.In(blimp, go.transform);
			return go;
		}
	}
}
