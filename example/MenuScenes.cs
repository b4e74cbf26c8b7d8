/*
 * Registers every scene with Engine and builds each one in code. The title scene first builds the
 * GameCore object, with its audio sources, store, sprites and one clip per name in Sounds, and
 * then the title screen. Every other menu scene builds a new TitleScreenController whose
 * screenType picks the builder that fills its canvas. Each builder wires buttons to controller
 * methods and stores the parts it creates in controller fields. The same field (statScore,
 * statCoin, SettingsCanvas, socialAuthenticateButton) holds a different part depending on the
 * scene. Register must run before any of these scenes is loaded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SuperPuckJam.Host
{
	// The title scene (with GameCore) and the menu scenes, each a TitleScreenController with its screenType
	public static class MenuScenes
	{
		/// <summary>
		/// Each name is both a scene name and the screenType that Menu switches on, so an entry
		/// added here also needs a case in that switch.
		/// </summary>
		public static readonly string[] Menus = { "MainMenu", "UpgradeShop", "CoinShop", "Help", "HowToPlay", "Credits", "Feedback", "Leaderboards", "Statistics", "Level", "GameOver" };

		/// <summary>
		/// The clip at index i of GameCore.sounds is the one loaded for the name at index i here,
		/// so both arrays keep the same order.
		/// </summary>
		public static readonly string[] Sounds =
		{
			"Explosion", "EnemyHit1", "Shotgun", "Clap", "Fireball", "EnemyDie1", "EnemyDie2", "EnemyDie3", "Boo", "Success", "Success2",
			"Spark", "Shield", "ShieldHit", "Purchase", "OrchestraStab", "OrchestraStab2", "Weapon", "Pipe", "MetalBoom", "Grunt",
			"GlassSmash", "CoinSmall", "Coins", "Buzzer", "Correct", "Beep", "Woosh", "Woosh2", "Thump", "StickFull", "Start", "SpeedUp",
			"Spacey", "Roar", "LevelUp", "Lazer", "Heartbeat", "Equip", "CrateBreak1", "BottleBreak1", "BottleBreak2", "Collect",
			"ChargeShot", "Charge", "AirHorn"
		};

		public static void Register()
		{
			// Only the title scene builds GameCore; the menu scenes that follow build their own
			// controller without it.
			Engine.RegisterScene("TitleScreen", TitleScreen);
			foreach (string menu in Menus)
			{
				// Copying the loop variable gives each closure its own name, so every registered
				// scene builds the menu it was registered for.
				string screenType = menu;
				// The builder runs each time the scene is built, so every visit gets a fresh
				// controller and canvas.
				Engine.RegisterScene(menu, () => Menu(screenType));
			}
			Engine.RegisterScene("Game", GameScene.Build);
		}

		// GameCore lives in the title scene and is kept from there on
		static void Core()
		{
			GameObject go = Build.Obj("GameCore");
			GameCore core = go.AddComponent<GameCore>();
			// Two separate sources are created, and GameCore keeps them apart as soundSource and
			// soundSourcePaused.
			core.soundSource = go.AddComponent<AudioSource>();
			core.soundSourcePaused = go.AddComponent<AudioSource>();
			core.timeScaleIndependentUpdate = go.AddComponent<TimeScaleIndependentUpdate>();
			core.cashStore = go.AddComponent<OpenIABJam>();
			core.storeIcons = Build.Sprites("StoreIcon", 73);
			core.puckImages = Build.Sprites("Puck", 6);
			// The array is sized from Sounds, so adding a sound only means adding its name there.
			core.sounds = new AudioClip[Sounds.Length];
			for (int i = 0; i < Sounds.Length; i++)
			{
				core.sounds[i] = Build.Clip(Sounds[i]);
			}
			// The flash image sits on GameCore's own canvas, under the kept object, and not on a
			// scene's canvas. It starts disabled.
			Transform canvas = Build.Canvas("CoreCanvas", go.transform).transform;
			core.foreground = Build.Image("Flash", canvas);
			core.foreground.enabled = false;
		}

		static void TitleScreen()
		{
			Core();
			// "TitleScreen" matches no case in Menu's switch, so the title gets only the common
			// parts, plus the Start button added here.
			TitleScreenController title = Menu("TitleScreen");
			// The Start button goes through title.MainMenu.
			Build.Button("Start", title.MainCanvas.transform, title.MainMenu);
		}

		static TitleScreenController Menu(string screenType)
		{
			// Every screen starts with the same parts: analytics, a camera, a music source, a
			// canvas with the screen name, two hidden foreground images, the twinkle prefab, and
			// the gold text and coin with their Animators.
			GameObject go = Build.Obj("TitleScreenController");
			TitleScreenController title = go.AddComponent<TitleScreenController>();
			title.screenType = screenType;
			title.googleAnalytics = Build.Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
			// The camera sits at z = -10, looking toward the scene.
			title.cameraMain = Build.Obj("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
			// The MainCamera tag is what Unity's Camera.main looks for.
			title.cameraMain.gameObject.tag = "MainCamera";
			title.audioMain = Build.Obj("Music").AddComponent<AudioSource>();
			title.MainCanvas = Build.Canvas("Canvas");
			Transform canvas = title.MainCanvas.transform;
			Build.Text("Screen", canvas, screenType);
			title.foreground = Build.Image("Foreground", canvas);
			title.foreground.enabled = false;
			title.foregroundMode = Build.Image("ForegroundMode", canvas);
			title.foregroundMode.enabled = false;
			title.twink = Engine.Prefab("Twinkle");
			Build.SpriteRenderer(title.twink, "Twinkle", 0.2f, 0.2f);
			Build.Body(title.twink, false, 0);

			title.textGold = Build.Text("Gold", canvas);
			title.textGold.gameObject.AddComponent<Animator>();
			title.coin = Build.Image("Coin", canvas).gameObject;
			title.coin.AddComponent<Animator>();
			// A screenType with no case here gets the common parts and nothing more.
			switch (screenType)
			{
				case "MainMenu": MainMenu(title, canvas); break;
				case "UpgradeShop": Store(title, canvas); break;
				case "CoinShop": CoinShop(title, canvas); break;
				case "Help": Pages(title, canvas, "Help", 3); break;
				case "HowToPlay": Pages(title, canvas, "How to play", 4); break;
				case "Credits": Credits(title, canvas); break;
				case "Feedback": Feedback(title, canvas); break;
				case "Leaderboards": Leaderboards(title, canvas); break;
				case "Statistics": Statistics(title, canvas); break;
				case "Level": Level(title, canvas); break;
				case "GameOver": GameOver(title, canvas); break;
			}
			return title;
		}

		/// <summary>
		/// This is the standard return button. CoinShop and Level build their own instead.
		/// </summary>
		static void Back(TitleScreenController title, Transform canvas)
		{
			Build.Button("Back", canvas, title.MainMenu);
		}

		/// <summary>
		/// Besides its buttons, the main menu builds three hidden overlays (tooltip, game-mode
		/// chooser, settings) and the message window prefab.
		/// </summary>
		static void MainMenu(TitleScreenController title, Transform canvas)
		{
			Build.Button("Play", canvas, title.StartGame);
			Build.Button("Upgrades", canvas, title.UpgradeStore);
			Build.Button("Coins", canvas, title.CoinStore);
			Build.Button("Level", canvas, title.LevelScene);
			Build.Button("Statistics", canvas, title.Statistics);
			Build.Button("Leaderboards", canvas, title.Leaderboards);
			Build.Button("Help", canvas, title.Help);
			Build.Button("HowToPlay", canvas, title.HowToPlay);
			Build.Button("Credits", canvas, title.Credits);
			Build.Button("Feedback", canvas, title.Feedback);
			Build.Button("Website", canvas, title.ShowWebSite);
			Build.Button("Settings", canvas, title.ToggleSettingsCanvas);

			title.tooltip = Build.UI("Tooltip", canvas, false);
			Build.Text("TooltipText", title.tooltip.transform, "Spend your coins in the Upgrade Shop!");
			Build.Button("DismissTooltip", title.tooltip.transform, title.DismissTooltip);

			title.ModeCanvas = Build.Canvas("ModeCanvas", canvas, false);
			Transform mode = title.ModeCanvas.transform;
			Build.Text("ModeTitle", mode, "Choose a game mode");
			// The casts give StartGame 0 for Classic and 1 for Casual.
			Build.Button("Classic", mode, () => title.StartGame((int)GameType.Classic));
			Build.Button("Casual", mode, () => title.StartGame((int)GameType.Casual));
			// This toggle is separate from RememberGameMode on the settings canvas; the two are
			// stored in different fields.
			title.RememberGameModeMain = Build.Toggle("RememberMode", mode);
			Build.Button("CloseMode", mode, title.HideModeCanvas);

			title.SettingsCanvas = Build.Canvas("SettingsCanvas", canvas, false);
			Transform settings = title.SettingsCanvas.transform;
			Build.Text("SettingsTitle", settings, "Settings");
			title.MusicVolume = Build.Slider("MusicVolume", settings);
			title.EffectsVolume = Build.Slider("EffectsVolume", settings);
			title.GraphicQuality = Build.Slider("GraphicQuality", settings);
			title.InvertAxis = Build.Toggle("InvertAxis", settings);
			title.ShowTutorial = Build.Toggle("ShowTutorial", settings);
			title.HideQuitConfirm = Build.Toggle("HideQuitConfirm", settings);
			title.CameraShake = Build.Toggle("CameraShake", settings);
			title.RememberGameMode = Build.Toggle("RememberGameMode", settings);
			title.Version = Build.Text("Version", settings);
			Build.Button("SwapVersion", settings, title.SwapVersion);
			Build.Button("Save", settings, title.SaveSettings);
			Build.Button("Close", settings, title.HideSettingsCanvas);
			Build.Button("Debug", settings, title.EnableDebug);
			Build.Button("ResetProfile", settings, title.ResetProfile);
			Build.Button("TestAds", settings, title.TestAds);
			Build.Button("Events", settings, title.ToggleEvents);
			// The events view starts hidden and holds the EventList text that title.events refers
			// to.
			title.eventsView = Build.UI("EventsView", settings, false);
			title.events = Build.Text("EventList", title.eventsView.transform);
			// This prefab is built again each time the main menu scene is built.
			title.activeMessagePrefab = MessagePrefab();
		}

		// the window a server message opens in, with the weekly goal panel it may show
		static GameObject MessagePrefab()
		{
			// GoalPanel takes the RectTransform that Build.UI has already put on the panel, while
			// the message itself adds one to the prefab.
			GameObject prefab = Engine.Prefab("Message");
			ActiveMessageController message = prefab.AddComponent<ActiveMessageController>();
			message.myTransform = prefab.AddComponent<RectTransform>();
			message.background = prefab.AddComponent<Image>();
			message.title = Build.Text("MessageTitle", prefab.transform);
			message.message = Build.Text("MessageText", prefab.transform);
			message.buttonMain = Build.Button("MessageOpen", prefab.transform);
			message.buttonDismiss = Build.Button("MessageDismiss", prefab.transform);
			GameObject panel = Build.UI("WeeklyGoal", prefab.transform, false);
			message.goalPanel = panel.AddComponent<GoalPanel>();
			message.goalPanel.myTransform = panel.GetComponent<RectTransform>();
			message.goalPanel.goalButtons = new Button[3];
			// Three buttons are made, named WeeklyGoal1 to WeeklyGoal3, and each gets a
			// ButtonEffect.
			for (int i = 0; i < 3; i++)
			{
				message.goalPanel.goalButtons[i] = Build.Button("WeeklyGoal" + (i + 1), panel.transform);
				message.goalPanel.goalButtons[i].gameObject.AddComponent<ButtonEffect>();
			}
			message.goalPanel.goalDetail = Build.Button("WeeklyGoalDetail", panel.transform, message.goalPanel.HideDetails, false);
			message.goalPanel.goalDetail.gameObject.AddComponent<ButtonEffect>();
			// The listeners are bound by method name with a fixed argument: 1 for Next and -1 for
			// Previous.
			Build.Button("NextGoals", panel.transform).onClick.AddPersistentListener(message.goalPanel, "SwitchModes", 1);
			Build.Button("PreviousGoals", panel.transform).onClick.AddPersistentListener(message.goalPanel, "SwitchModes", -1);
			Fill.In(message.goalPanel, panel.transform);
			return prefab;
		}

		// the confirm, error and rename windows of the stores
		static void Dialogs(TitleScreenController title, Transform canvas)
		{
			// Store scenes never build the settings canvas, so in them SettingsCanvas holds this
			// confirm window. Cancel is wired to HideSettingsCanvas.
			title.SettingsCanvas = Build.Canvas("ConfirmCanvas", canvas, false);
			Transform confirm = title.SettingsCanvas.transform;
			title.confirmTitleText = Build.Text("ConfirmTitle", confirm);
			title.confirmText = Build.Text("ConfirmItem", confirm);
			title.confirmCoin = Build.Image("ConfirmCoin", confirm);
			title.confirmButton = Build.Button("Confirm", confirm);
			// The cost text is a child of the Confirm button, and the cancel label is a child of
			// Cancel.
			title.confirmCostText = Build.Text("ConfirmCost", title.confirmButton.transform);
			Button cancel = Build.Button("Cancel", confirm, title.HideSettingsCanvas);
			title.confirmCancelText = Build.Text("CancelText", cancel.transform);

			title.ErrorCanvas = Build.Canvas("ErrorCanvas", canvas, false);
			Build.Text("ItemTitle", title.ErrorCanvas.transform);
			// The error window is closed through CannotEquipItemHide, and CoinShop reuses the same
			// method for its own error window.
			Build.Button("ErrorOk", title.ErrorCanvas.transform, title.CannotEquipItemHide);

			title.RenameCanvas = Build.Canvas("RenameCanvas", canvas, false);
			title.renameText = Build.InputField("RenameText", title.RenameCanvas.transform);
			title.renameButton = Build.Button("Rename", title.RenameCanvas.transform);
			Build.Button("CancelRename", title.RenameCanvas.transform, title.HideRenameCanvas);
		}

		/// <summary>
		/// The list panel starts at 700 by 100. The prefab is kept so that rows can be made from it
		/// later.
		/// </summary>
		static void ItemList(TitleScreenController title, Transform parent, GameObject prefab)
		{
			title.itemPanel = Build.UI("Items", parent).GetComponent<RectTransform>();
			title.itemPanel.sizeDelta = new Vector2(700, 100);
			title.itemPrefab = prefab;
		}

		// a store row: its texts and the buttons StoreItem shows as they apply
		static GameObject StoreItemPrefab(string name, bool withButtons, float height, float top)
		{
			GameObject prefab = Engine.Prefab(name);
			// The RectTransform is added first so that the GetComponent two lines down finds it.
			prefab.AddComponent<RectTransform>();
			StoreItem item = prefab.AddComponent<StoreItem>();
			item.rect = prefab.GetComponent<RectTransform>();
			item.background = prefab.AddComponent<Image>();
			item.itemImage = Build.Image("Icon", prefab.transform);
			item.textTitle = Build.Text("ItemTitle", prefab.transform);
			// Height and top space come from the caller: 1 and 0 for items, 0.8 and 0.2 for
			// categories, 0.6 and 0 for subtext.
			item.height = height;
			item.topSpace = top;
			if (withButtons)
			{
				item.textDescription = Build.Text("ItemDescription", prefab.transform);
				item.textCost = Build.Text("ItemCost", prefab.transform);
				item.buttonBuy = Build.Button("Buy", prefab.transform);
				item.buttonEquip = Build.Button("Equip", prefab.transform);
				item.buttonUnequip = Build.Button("Unequip", prefab.transform);
				item.buttonSell = Build.Button("Sell", prefab.transform);
				item.buttonUpgrade = Build.Button("Upgrade", prefab.transform);
				item.buttonRename = Build.Button("RenameItem", prefab.transform);
				item.buttonExpand = Build.Button("Details", prefab.transform);
			}
			return prefab;
		}

		static void Store(TitleScreenController title, Transform canvas)
		{
			Back(title, canvas);
			// The four buttons on this panel load the four kinds of store into the same list.
			title.storeTypePanel = Build.UI("StoreTypes", canvas);
			Build.Button("UpgradeStore", title.storeTypePanel.transform, title.LoadUpgradeStore);
			Build.Button("SpecialAttackStore", title.storeTypePanel.transform, title.LoadSpecialAttackStore);
			Build.Button("EquipmentStore", title.storeTypePanel.transform, title.LoadEquipmentStore);
			Build.Button("ConsumableStore", title.storeTypePanel.transform, title.LoadConsumableStore);
			title.storeHeader = Build.UI("StoreHeader", canvas);
			// In this scene statScore holds the store's title text, which starts as "Upgrade
			// Shop".
			title.statScore = Build.Text("StoreTitle", title.storeHeader.transform, "Upgrade Shop");
			title.storeHeaderButton = Build.Button("StoreType", title.storeHeader.transform, title.ToggleStoreType, false).gameObject;
			title.itemCanvas = Build.UI("ItemCanvas", canvas, false);
			// Item rows go into the panel inside ItemCanvas, which starts hidden. Category and
			// subtext prefabs are stored in their own fields.
			ItemList(title, title.itemCanvas.transform, StoreItemPrefab("StoreItem", true, 1, 0));
			title.categoryPrefab = StoreItemPrefab("StoreCategory", false, 0.8f, 0.2f);
			title.subtextPrefab = StoreItemPrefab("StoreSubtext", false, 0.6f, 0);
			Dialogs(title, canvas);
		}

		static void CoinShop(TitleScreenController title, Transform canvas)
		{
			// The coin shop's Back button uses CoinStoreBack instead of MainMenu.
			Build.Button("Back", canvas, title.CoinStoreBack);
			Build.Button("VerySmallCoins", canvas, title.PurchaseVerySmallCoins);
			Build.Button("SmallCoins", canvas, title.PurchaseSmallCoins);
			Build.Button("MediumCoins", canvas, title.PurchaseMediumCoins);
			Build.Button("LargeCoins", canvas, title.PurchaseLargeCoins);
			Build.Button("VeryLargeCoins", canvas, title.PurchaseVeryLargeCoins);
			Build.Button("Donate", canvas, title.PurchaseDonate);
			title.showRewardAd = Build.Button("RewardAd", canvas, title.ShowRewardAd);
			// Here socialAuthenticateButton holds the store retry button; in Leaderboards it holds
			// the sign-in button.
			title.socialAuthenticateButton = Build.Button("RetryStore", canvas, title.TryInitializeCashStore, false);
			title.ErrorCanvas = Build.Canvas("ErrorCanvas", canvas, false);
			// Unlike the store dialogs, this error text is fixed.
			Build.Text("ItemTitle", title.ErrorCanvas.transform, "Something went wrong, please try again.");
			Build.Button("ErrorOk", title.ErrorCanvas.transform, title.CannotEquipItemHide);
		}

		/// <summary>
		/// With count 4, four pages named Page1 to Page4 are built, headed "How to play, page 1" to
		/// "page 4".
		/// </summary>
		static void Pages(TitleScreenController title, Transform canvas, string heading, int count)
		{
			Back(title, canvas);
			title.helpPages = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				// Only the first page is passed true, which matches the Previous button starting
				// disabled and the label starting at page 1.
				title.helpPages[i] = Build.UI("Page" + (i + 1), canvas, i == 0);
				Build.Text("PageText", title.helpPages[i].transform, heading + ", page " + (i + 1));
			}
			title.previousPage = Build.Button("Previous", canvas, title.PreviousPage);
			title.previousPage.interactable = false;
			title.nextPage = Build.Button("Next", canvas, title.NextPage);
			// The label starts as "Page 1 of 3" or "Page 1 of 4", depending on count.
			title.pageLabel = Build.Text("PageLabel", canvas, "Page 1 of " + count);
		}

		static void Credits(TitleScreenController title, Transform canvas)
		{
			Back(title, canvas);
			Build.Text("CreditsText", canvas, "Super Puck Jam");
			Build.Button("FullCredits", canvas, title.ShowCredits);
		}

		static void Feedback(TitleScreenController title, Transform canvas)
		{
			Back(title, canvas);
			Build.Text("FeedbackText", canvas, "Tell us what you think");
			Build.Button("Website", canvas, title.ShowWebSite);
		}

		static void Leaderboards(TitleScreenController title, Transform canvas)
		{
			Back(title, canvas);
			title.leaderboardButton = Build.Button("ShowLeaderboard", canvas, title.ShowLeaderboard);
			title.achievementButton = Build.Button("ShowAchievements", canvas, title.ShowAchievements);
			// The lambda calls GameCore.core when clicked, which relies on the title scene having
			// built GameCore earlier.
			title.socialAuthenticateButton = Build.Button("SignIn", canvas, () => GameCore.core.SocialAuthenticate(true), false);
		}

		static GameObject StatisticsItemPrefab()
		{
			GameObject prefab = Engine.Prefab("StatisticsItem");
			StatisticsItem item = prefab.AddComponent<StatisticsItem>();
			prefab.AddComponent<RectTransform>();
			item.rect = prefab.GetComponent<RectTransform>();
			item.textTitle = Build.Text("StatTitle", prefab.transform);
			item.textValue = Build.Text("StatValue", prefab.transform);
			item.textBest = Build.Text("StatBest", prefab.transform, "NEW BEST!");
			item.textBest.enabled = false;
			return prefab;
		}

		static void Statistics(TitleScreenController title, Transform canvas)
		{
			Back(title, canvas);
			// In this scene statScore is the statistics title, and statCoin (two lines down) is
			// the switch button's label.
			title.statScore = Build.Text("StatisticsTitle", canvas);
			Button next = Build.Button("SwitchStatistics", canvas, title.LoadStatistics);
			title.statCoin = Build.Text("SwitchLabel", next.transform);
			ItemList(title, canvas, StatisticsItemPrefab());
		}

		static void Level(TitleScreenController title, Transform canvas)
		{
			// The Back button exists but starts non-interactable.
			Build.Button("Back", canvas, title.MainMenu).interactable = false;
			GameObject barObject = Build.UI("LevelBar", canvas);
			LevelBar bar = barObject.AddComponent<LevelBar>();
			bar.fillBar = Build.Image("LevelFill", barObject.transform);
			bar.level = Build.Text("LevelNumber", barObject.transform);
			bar.effect = barObject.AddComponent<ButtonEffect>();
			bar.animator = barObject.AddComponent<Animator>();
			// The LevelUp state lasts 2.2 seconds. Its events call RaiseLevel at 1.0 seconds and
			// then SetLevel at 2.0 seconds, both before the state ends.
			bar.animator.DeclareState("LevelUp", "Level-LevelUp", 2.2f);
			bar.animator.DeclareEvent("LevelUp", 1.0f, "RaiseLevel");
			bar.animator.DeclareEvent("LevelUp", 2.0f, "SetLevel");
			GameObject sparkles = Build.Obj("Sparkles", barObject.transform);
			bar.sparkles = sparkles.AddComponent<ParticleSystem>();
			sparkles.AddComponent<ParticleSystemController>();
			// Level rows use the store row prefab with buttons.
			ItemList(title, canvas, StoreItemPrefab("LevelItem", true, 1, 0));
		}

		static void GameOver(TitleScreenController title, Transform canvas)
		{
			title.statScore = Build.Text("Score", canvas);
			title.statCoin = Build.Text("Coins", canvas);
			title.statDistance = Build.Text("Distance", canvas);
			// The Animators are added only after all three stat texts exist.
			foreach (Text stat in new[] { title.statScore, title.statCoin, title.statDistance })
			{
				stat.gameObject.AddComponent<Animator>();
			}
			// The best labels follow the order of the stats: score, coins, distance. All of them
			// start hidden.
			title.bestLabels = new[] { Build.Text("BestScore", canvas, "BEST!"), Build.Text("BestCoins", canvas, "BEST!"), Build.Text("BestDistance", canvas, "BEST!") };
			foreach (Text best in title.bestLabels)
			{
				best.enabled = false;
			}
			Build.Button("Level", canvas, title.LevelScene);
			Build.Button("MainMenu", canvas, title.MainMenu);
			// The game-over screen lists statistics rows with the same prefab as the Statistics
			// screen.
			ItemList(title, canvas, StatisticsItemPrefab());
		}
	}
}
