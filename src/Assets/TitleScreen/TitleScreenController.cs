/*
 * Runs the menu side of the game: one MonoBehaviour serves the title, main menu, shop, statistics,
 * game-over and level-progress scenes, and its inspector string screenType picks what Start sets
 * up. Shared state lives in GameCore.core and its profile; purchases, sales, equips and renames
 * change that profile and save it through ProfileLoader.Save or GameCore.core.SaveProfile. Store
 * screens build rows into itemPanel with AddItemToPanel and AddCategoryToPanel and track them in
 * storeItems. They open a shared confirm dialog whose button is rebound for each action before a
 * Confirm method applies it. Start ends with ProcessEventModifiers, so store pages opened later
 * use the event discounts. On the main menu, queued server messages are worked off one at a time
 * by a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SuperPuckJamData;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Heyzap;

/// <summary>
/// Each scene holds its own instance; Start stores the latest one in the static title field, and
/// most public handlers below are wired to UI buttons that read or write GameCore.core.profile
/// directly.
/// </summary>
public class TitleScreenController : MonoBehaviour
{

    /// <summary>
    /// Rich-text opening tags for Unity UI Text; any text opened with one of these prefixes needs
    /// colorSuffix after it to close the tag, or the markup shows as plain characters.
    /// </summary>
    private const string colorPrefixGreen = "<color=#77FF77>";
    private const string colorPrefixCyan = "<color=#55FFFF>";
    private const string colorPrefixBlue = "<color=#AAAAAA>";
    private const string colorPrefixYellow = "<color=#FCBF26>";
    private const string colorSuffix = "</color>";

    //Google Analytics
    public GoogleAnalyticsV3 googleAnalytics;

    //Canvas assets
    public Image foreground;
    /// <summary>
    /// Second full-screen overlay; StartGameSub fades it to black together with foreground, while
    /// the dialogs and flashes further down only use foreground.
    /// </summary>
    public Image foregroundMode;
    /// <summary>
    /// Shows profile gold through UpdateUI; its world position is also the spawn origin that
    /// CoinsChanged and TwinkleCoin pass to InstantiateTwinkle.
    /// </summary>
    public Text textGold;
    /// <summary>
    /// Besides the settings panel, this canvas hosts the purchase, sale and upgrade confirm dialog:
    /// BuyUpgrade, SellUpgrade and UpgradeEquipment activate it, and the Confirm methods deactivate
    /// it again.
    /// </summary>
    public Canvas SettingsCanvas;
    /// <summary>
    /// Game mode chooser; the parameterless StartGame opens it when the profile does not remember
    /// the last mode, and HideModeCanvas closes it.
    /// </summary>
    public Canvas ModeCanvas;
    /// <summary>
    /// Shared error popup: ShowRewardAd shows it when a reward ad failed to play, and
    /// CannotEquipItem writes its message into a child named ItemTitle before showing it.
    /// </summary>
    public Canvas ErrorCanvas;
    public Canvas RenameCanvas;
    /// <summary>
    /// Parent transform for the popups that ProcessActiveMessage spawns from activeMessagePrefab.
    /// </summary>
    public Canvas MainCanvas;
    /// <summary>
    /// Volume sliders mirrored to profile.settings by LoadSettings and SaveSettings; SaveSettings
    /// also pushes the music value into audioStatic so the change is heard at once.
    /// </summary>
    public Slider MusicVolume;
    public Slider EffectsVolume;
    public Slider GraphicQuality;
    public Toggle InvertAxis;
    /// <summary>
    /// Shown as the inverse of profile.hideTutorial: a checked box means the tutorial is not
    /// hidden.
    /// </summary>
    public Toggle ShowTutorial;
    public Toggle HideQuitConfirm;
    public Toggle CameraShake;
    /// <summary>
    /// RememberGameMode sits in the settings panel and RememberGameModeMain in the mode chooser;
    /// both write the same profile.settings.rememberGameMode, the first in SaveSettings and the
    /// second in StartGame(int).
    /// </summary>
    public Toggle RememberGameMode;
    public Toggle RememberGameModeMain;
    /// <summary>
    /// Version label; SwapVersion toggles it between the application version and the tail of the
    /// profile id.
    /// </summary>
    public Text Version;
    public GameObject coin;
    public GameObject twink;
    /// <summary>
    /// Music source that outlives scene loads: the first scene whose Start finds it null hands over
    /// its own audioMain, and later scenes stop their own source. StartGameSub destroys its game
    /// object before the game scene; Unity's overloaded null check then reports the destroyed
    /// reference as null, so the next menu scene adopts a fresh source.
    /// </summary>
    public static AudioSource audioStatic;
    public Camera cameraMain;
    public AudioSource audioMain;
    /// <summary>
    /// Texts of the shared confirm dialog; BuyUpgrade, SellUpgrade and UpgradeEquipment fill all
    /// four for each action, so no text from a previous dialog survives.
    /// </summary>
    public Text confirmText;
    public Text confirmCostText;
    public Text confirmTitleText;
    public Text confirmCancelText;
    public Image confirmCoin;
    /// <summary>
    /// The dialog's confirm button; each dialog opener calls RemoveAllListeners before adding its
    /// own action, so a press runs only the action of the dialog currently shown.
    /// </summary>
    public Button confirmButton;
    /// <summary>
    /// Rename input; ApplyEquipmentRename and ConfirmRenameEquipment both read its text as the new
    /// custom name.
    /// </summary>
    public InputField renameText;
    public Button renameButton;

    //level UI
    public Text statScore;
    public Text statCoin;
    public Text statDistance;
    /// <summary>
    /// Best markers indexed by AnimateScore (0), AnimateGold (1) and AnimateDistance (2); they are
    /// enabled only when this game beat the stored best.
    /// </summary>
    public Text[] bestLabels;

    //STORE START *******************
    public RectTransform itemPanel;
    /// <summary>
    /// Instantiated by both AddItemToPanel and AddStatisticItemToPanel, so on a given screen it
    /// must carry the component that screen reads: StoreItem for store pages, StatisticsItem for
    /// statistics lists.
    /// </summary>
    public GameObject itemPrefab;
    /// <summary>
    /// categoryPrefab builds heading rows and subtextPrefab the empty-state notes, both placed
    /// through AddCategoryToPanel.
    /// </summary>
    public GameObject categoryPrefab;
    public GameObject subtextPrefab;
    /// <summary>
    /// Popup spawned per displayable active message; ProcessActiveMessage waits until the instance
    /// has been destroyed before going on.
    /// </summary>
    public GameObject activeMessagePrefab;
    /// <summary>
    /// Disabled in Start when no reward ad is available and in ShowRewardAd when the core reports
    /// -1.
    /// </summary>
    public Button showRewardAd;
    /// <summary>
    /// Vertical cursor for the next row, in row units rather than pixels: store rows multiply it by
    /// 63, statistics rows by 45.
    /// </summary>
    private float itemPosition = 0f;
    /// <summary>
    /// Left indent of the next store row in 12-pixel steps; AddItemToPanel increments it after each
    /// row, so consecutive rows form a staircase until AddSpaceToPanel or an equipment or level row
    /// resets it.
    /// </summary>
    private float requiredIndent = 0f;
    /// <summary>
    /// storeHeader and storeHeaderButton belong to the store page header; HideStoreSelector swaps
    /// storeTypePanel, the category chooser, for itemCanvas and shows the header button.
    /// </summary>
    public GameObject storeHeader;
    public GameObject storeHeaderButton;
    public GameObject itemCanvas;
    public GameObject storeTypePanel;
    public Button nextPage;
    public Button previousPage;
    public Button leaderboardButton;
    public Button achievementButton;
    /// <summary>
    /// On the leaderboard screen this button shows while social sign-in is missing; on the coin
    /// shop it shows instead while cash store initialization keeps failing, and
    /// TryInitializeCashStoreAgain polls its visibility.
    /// </summary>
    public Button socialAuthenticateButton;
    /// <summary>
    /// Help pages shown one at a time; currentPage is the index of the visible one and starts at 0.
    /// </summary>
    public GameObject[] helpPages;
    public int currentPage = 0;
    public Text pageLabel;
    /// <summary>
    /// Main menu hint that Start turns on when the player has enough gold for further upgrades;
    /// DismissTooltip hides it.
    /// </summary>
    public GameObject tooltip;
    /// <summary>
    /// events and eventsView form a debug listing of profile events that ToggleEvents fills and
    /// shows or hides.
    /// </summary>
    public Text events;
    public GameObject eventsView;

    //all items
    public List<StoreItem> storeItems = new List<StoreItem>();
    /// <summary>
    /// Rows of the statistics list, destroyed and rebuilt by each AddStatisticsItemsToScreen call.
    /// </summary>
    public List<StatisticsItem> statisticItems = new List<StatisticsItem>();
    /// <summary>
    /// Latest controller instance, set as the first step of Start.
    /// </summary>
    public static TitleScreenController title;
    /// <summary>
    /// Selects what Start prepares; the values compared there are TitleScreen, MainMenu, Help,
    /// HowToPlay, Credits, Leaderboards, CoinShop, GameOver, Statistics and Level, and an unlisted
    /// value gets only the shared setup.
    /// </summary>
    public string screenType = string.Empty;

    /// <summary>
    /// Tap counters for hidden gestures: 12 taps reset the profile, 6 toggle debug mode, and 10
    /// taps counted while debug mode is on open the ad mediation test suite.
    /// </summary>
    private int profileResetCount = 0;
    private int enableDebugCount = 0;
    private int enableAdsCount = 0;

    /// <summary>
    /// Which of the six statistics views LoadStatistics shows next, cycling 0 to 5 and back to 0.
    /// </summary>
    private int statisticsMode = 0;
    /// <summary>
    /// LoadConsumableStore also sets 3 and LoadLevelProgress sets 4; ToggleStoreType only steps
    /// through 0, 1 and 2.
    /// </summary>
    private int storeMode = 0; //0 = upgrade store, 1 = special attack store, 2 = equipment store

    //event modifiers
    float masterStoreDiscount = 1f;
    /// <summary>
    /// Price multipliers rebuilt by ProcessEventModifiers: masterStoreDiscount scales every store
    /// row cost in AddItemToPanel, and masterUpgradeItemDiscount scales ring and pet upgrade prices
    /// in UpgradeEquipment. Both start at 1 and events add to them, so an event amount of -0.2
    /// turns a 1000 coin price into 800.
    /// </summary>
    float masterUpgradeItemDiscount = 1f;
    /// <summary>
    /// Goal gold multiplier built the same way: reset to 1 and summed from active events by
    /// ProcessEventModifiers; it is public so code outside this class can read it.
    /// </summary>
    public float masterGoldModifierGoals = 1f;

    /// <summary>
    /// Scene entry point: registers as the current controller, hooks the gold label to coin
    /// changes, settles the persistent music, handles ads, then runs the setup that screenType asks
    /// for. The screen branches are separate ifs, so the shared parts and a screen's own part both
    /// run.
    /// </summary>
    void Start()
    {
        // Any exception from the steps below is passed to GameCore.core.LogException, and the
        // steps after the failing one are skipped for this scene.
        try
        {
            title = this;

            // Each scene creates a new controller; clearing first keeps only this instance's
            // handler, so a handler left by a previous scene's destroyed controller is not invoked
            // when coins change.
            GameCore.core.CoinsChanged.RemoveAllListeners();
            GameCore.core.CoinsChanged.AddListener(() => CoinsChanged());

            // Only the first scene to get here keeps its source alive; DontDestroyOnLoad on a
            // component applies to its game object, so that music keeps playing across scene
            // loads.
            if (audioStatic == null)
            {
                DontDestroyOnLoad(audioMain);
                audioStatic = audioMain;
                // The adopted music starts at the saved music volume; SaveSettings updates it
                // later when the slider changes.
                audioStatic.volume = GameCore.core.profile.settings.musicVolume;
            }
            else
            {
                // A persistent source already plays, so this scene's own source is stopped to
                // avoid two tracks at once.
                audioMain.Stop();
            }

            // The analytics component is optional; every analytics call in this class checks it
            // for null first.
            if (googleAnalytics != null)
                googleAnalytics.LogScreen(screenType);

            // Banner ads are requested only on these low-interaction screens; every other screen
            // hides any banner left over from the previous scene.
            if (this.screenType == "MainMenu" || this.screenType == "Help" || this.screenType == "HowToPlay" || this.screenType == "Credits" || this.screenType == "Leaderboards")
            {
                GameCore.core.LoadBannerAd();
            }
            else
            {
                GameCore.core.HideBannerAds();
            }

            // One immediate attempt at cash store setup plus a coroutine that retries while it
            // keeps failing.
            if (this.screenType == "CoinShop")
            {
                this.TryInitializeCashStore();
                this.StartCoroutine(this.TryInitializeCashStoreAgain());
                // Without an available reward ad the button is disabled; otherwise an incentivized
                // ad is fetched ahead so it is ready when the button is pressed.
                if (!GameCore.core.RewardAdAvailable())
                {
                    showRewardAd.interactable = false;
                }
                else
                {
                    HZIncentivizedAd.Fetch();
                }
            }
            else
            {
                // Any screen other than the coin shop turns the cash store off again.
                GameCore.core.DisableCashStore();
            }

            // Main menu setup: settings widgets are filled before the settings canvas can open,
            // expired events are switched off, and the upgrade hint is considered by three
            // separate rules, any of which can show it.
            if (this.screenType == "MainMenu")
            {
                LoadSettings();
                ProcessEvents();
                foreground.enabled = false;
                // First hint rule, for fewer than 3 purchases: gold must reach 1000 plus 1000 per
                // purchase, so 0 purchases need 1000 coins and 2 purchases need 3000.
                if ((GameCore.core.profile.statisticsTotals.upgradesPurchased < 3) && (GameCore.core.profile.gold >= (1000 + (GameCore.core.profile.statisticsTotals.upgradesPurchased * 1000))))
                {
                    tooltip.SetActive(true);
                }
                // Second rule, for 3 to 39 purchases: gold of at least 2500 per purchase, and then
                // only on a 25% roll per visit; 10 purchases need 25000 coins.
                if (GameCore.core.profile.statisticsTotals.upgradesPurchased > 2 && GameCore.core.profile.statisticsTotals.upgradesPurchased < 40 && GameCore.core.profile.gold >= (GameCore.core.profile.statisticsTotals.upgradesPurchased * 2500) && UnityEngine.Random.Range(0f, 1f) < 0.25f)
                {
                    tooltip.SetActive(true);
                }
                // Third rule: 100000 coins or more show the hint on every visit while fewer than
                // 40 upgrades were bought.
                if (GameCore.core.profile.gold >= 100000 && GameCore.core.profile.statisticsTotals.upgradesPurchased < 40)
                {
                    tooltip.SetActive(true);
                }
                // Starts the coroutine that works through queued server messages; it yields, so
                // the rest of Start continues at once while messages are handled over later
                // frames.
                ProcessActiveMessages();
            }

            if (this.screenType == "Leaderboards")
            {
                // Keeps the leaderboard and achievement buttons in step with the social sign-in
                // state for as long as this screen lives.
                this.StartCoroutine(this.LeaderboardValidation());
            }

            // Every screen except the title screen shows the gold counter, so those scenes need
            // textGold, coin and twink assigned.
            if (this.screenType != "TitleScreen")
            {
                UpdateUI();
                StartCoroutine(TwinkleCoin());
            }
            if (this.screenType == "TitleScreen" || this.screenType == "MainMenu")
            {
                // Social sign-in is requested only from the title screen and the main menu.
                GameCore.core.SocialAuthenticate(false);
            }
            if (this.screenType == "GameOver")
            {
                // Counts finished games; on the tenth, a Profile Backup exception is logged as a
                // marker and the counter returns to 0, so every 10 games give one log entry.
                GameCore.core.gamesPlayedSinceBackup++;
                if (GameCore.core.gamesPlayedSinceBackup >= 10)
                {
                    GameCore.core.LogException(new Exception("Profile Backup"), false);
                    GameCore.core.gamesPlayedSinceBackup = 0;
                }
                // Ads and statistics run on the game-over screen; ProcessGameOverStatistics also
                // saves the profile at its end.
                this.StartCoroutine(this.ShowInterstitialAds());
                ProcessGameOverStatistics();
            }
            if (this.screenType == "Statistics")
            {
                // The statistics screen opens on the first of its six views; LoadStatistics
                // advances statisticsMode after showing it, so the switch button continues from
                // there.
                LoadStatistics();
            }
            if (this.screenType == "Level")
            {
                // The level screen builds its reward rows and may start the experience animation;
                // this runs before ProcessEventModifiers, so its rows use the field's initial
                // discount of 1.
                LoadLevelProgress();
            }
            // Runs last, after ProcessEvents on the main menu has switched off expired events;
            // store pages are built later, when their buttons call the Load...Store methods, and
            // therefore see these multipliers.
            ProcessEventModifiers();
        }
        catch (Exception e)
        {
            // Errors from any step of Start end up here instead of stopping the scene.
            GameCore.core.LogException(e, true);
        }
    }

    /// <summary>
    /// Plays at most one full-screen ad per call: when adsShown is above 0 from an earlier ad, it
    /// is cleared and this game shows none. Otherwise, with ads not hidden and on a 29% roll, up to
    /// six attempts 0.25 s apart try a video ad (available and a 33% roll) and then an
    /// interstitial.
    /// </summary>
    public IEnumerator ShowInterstitialAds()
    {
        bool showAd = true;
        if (GameCore.core.adsShown > 0)
        {
            GameCore.core.adsShown = 0;
            showAd = false;
        }
        // Example: adsShown 1 from the last game skips this block and leaves 0, so the next game
        // gets the 29% roll again.
        if (showAd && !GameCore.core.profile.hideAds && UnityEngine.Random.Range(0f, 1f) < 0.29f)
        {
            for (int i = 0; i < 6; i++)
            {
                // The video roll is made on each attempt; when it fails or no video is ready, the
                // interstitial check follows within the same attempt.
                if (HZVideoAd.IsAvailable() && UnityEngine.Random.Range(0f, 1f) < 0.33f)
                {
                    GameCore.core.adsShown++;
                    HZVideoAd.Show();
                }
                else if (HZInterstitialAd.IsAvailable())
                {
                    GameCore.core.adsShown++;
                    HZInterstitialAd.Show();
                }
                // Stops after the first ad shown; otherwise waits a quarter second before the next
                // attempt, about 1.5 s over all six.
                if (GameCore.core.adsShown > 0)
                    break;
                else
                    yield return new WaitForSeconds(0.25f);
            }
        }
        // Yielding once more lets the coroutine finish on the following frame.
        yield return 0;
    }

    /// <summary>
    /// Escape ends the application on every screen using this controller; Android delivers its back
    /// button as Escape, so back quits from any menu.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Taps only count while the DebugMode preference is 1; the tenth counted tap opens the
    /// mediation test suite and starts the count over.
    /// </summary>
    public void TestAds()
    {
        if (PlayerPrefs.GetInt("DebugMode") == 1)
        {
            enableAdsCount++;
        }
        if (enableAdsCount == 10)
        {
            HeyzapAds.ShowMediationTestSuite();
            enableAdsCount = 0;
        }
    }

    public void UpdateUI()
    {
        // Gold is written with the default ToString, without separators.
        this.textGold.text = GameCore.core.profile.gold.ToString();
    }

    /// <summary>
    /// Registered in Start as the CoinsChanged listener: refreshes the label, bursts 12 twinkles
    /// from it and plays the coin sound.
    /// </summary>
    public void CoinsChanged()
    {
        UpdateUI();
        for(float i = 0; i < 12; i++)
        {
            this.InstantiateTwinkle(this.textGold.transform.position);
        }
        GameCore.core.PlaySound("Coins");
    }

    /// <summary>
    /// Endless idle sparkle on the gold counter, ticking every 0.25 s; Unity stops it when this
    /// object is destroyed with its scene. Per tick there is a 10% roll for two twinkles and a 14%
    /// roll for the flash triggers, so about 0.4 bursts and 0.56 flashes per second.
    /// </summary>
    public IEnumerator TwinkleCoin()
    {
        while (true)
        {
            if (UnityEngine.Random.Range(0f, 1f) < 0.1f)
            {
                for (float i = 0; i < 2; i++)
                {
                    this.InstantiateTwinkle(this.textGold.transform.position);
                }
            }
            if (UnityEngine.Random.Range(0f, 1f) < 0.14f)
            {
                // Both the coin icon and the label need an Animator with a Flash trigger.
                this.coin.GetComponent<Animator>().SetTrigger("Flash");
                this.textGold.GetComponent<Animator>().SetTrigger("Flash");
            }
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Spawns one twinkle from the twink prefab near location: x shifted between -0.35 and 2.5, so
    /// most land to the right of the anchor, and y within 0.25 either way.
    /// </summary>
    public void InstantiateTwinkle(Vector3 location)
    {
        // The local twink shadows the prefab field of the same name; this.twink on the right is
        // the prefab, and the local is the new instance.
        GameObject twink = UnityEngine.Object.Instantiate(this.twink, new Vector3(location.x + UnityEngine.Random.Range(-0.35f, 2.5f), location.y + UnityEngine.Random.Range(-0.25f, 0.25f), location.z), Quaternion.identity) as GameObject;
        // A random impulse of up to 0.5 sideways and up to 0.5 upward makes the twinkle drift; the
        // prefab needs a Rigidbody2D.
        twink.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(0f, 0.5f)), ForceMode2D.Impulse);
        // One uniform factor for x and y keeps the sprite's proportions, between 0.85 and 1.75
        // times its size.
        float scale = UnityEngine.Random.Range(0.85f, 1.75f);
        twink.transform.localScale = new Vector3(scale, scale, 1);
        // Each twinkle destroys itself after 2 s.
        UnityEngine.Object.Destroy(twink, 2f);
    }

    /// <summary>
    /// Fades the foreground overlay in and out with targetColor at the given peak alpha;
    /// FlashBackgroundSub does the stepping.
    /// </summary>
    public void FlashBackground(float riseTime, float fallTime, Color targetColor, float alpha)
    {
        this.StartCoroutine(this.FlashBackgroundSub(riseTime, fallTime, targetColor, alpha));
    }

    /// <summary>
    /// With riseTime above 0 it takes 12 steps up and 12 down; with riseTime 0 it skips the rise
    /// and fades from the peak in 24 steps. Each step waits riseTime or fallTime divided by the
    /// step count, and a wait shorter than a frame still lasts a frame: AnimateGold's call with
    /// fall 0.15 waits 24 times 0.00625 s, about 24 frames in practice.
    /// </summary>
    private IEnumerator FlashBackgroundSub(float riseTime, float fallTime, Color targetColor, float alpha)
    {
        float frameDivisor = 24f;
        Color targetColorFore = new Color(targetColor.r, targetColor.g, targetColor.b, alpha);
        this.foreground.enabled = true;
        // frameDivisor is switched to 12 here and the fall loop below reuses it, so the fall gets
        // 12 steps when there is a rise and 24 when there is none.
        if (riseTime > 0)
        {
            frameDivisor = 12f;
            for(int i = 1; i <= frameDivisor; i++)
            {
                // The first step is already 1/12 of the peak rather than 0, so color shows from
                // the first frame.
                this.foreground.color = Color.Lerp(Color.clear, targetColorFore, i / frameDivisor);
                yield return new WaitForSeconds(riseTime / frameDivisor);
            }
        }
        for (int i = 1; i <= frameDivisor; i++)
        {
            this.foreground.color = Color.Lerp(targetColorFore, Color.clear, i / frameDivisor);
            yield return new WaitForSeconds(fallTime / frameDivisor);
        }
        // Leaves the overlay hidden and fully transparent.
        this.foreground.enabled = false;
        this.foreground.color = Color.clear;
    }

    /// <summary>
    /// Hidden reset gesture: only the twelfth tap resets the profile, and the counter then starts
    /// over; taps have no time limit and are counted per scene instance.
    /// </summary>
    public void ResetProfile()
    {
        this.profileResetCount++;
        if (this.profileResetCount == 12)
        {
            GameCore.core.ResetProfile();
            this.profileResetCount = 0;
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogEvent("Function", "Use", "ResetProfile", 0);
        }
    }

    /// <summary>
    /// Six taps flip the DebugMode preference; any value other than 1, including an unset
    /// preference, counts as off and becomes 1.
    /// </summary>
    public void EnableDebug()
    {
        this.enableDebugCount++;
        if (this.enableDebugCount == 6)
        {
            if (PlayerPrefs.GetInt("DebugMode") == 1)
            {
                PlayerPrefs.SetInt("DebugMode", 0);
            }
            else
            {
                PlayerPrefs.SetInt("DebugMode", 1);
            }
            this.enableDebugCount = 0;
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogEvent("Function", "Use", "EnableDebug", 0);
        }
    }

    /// <summary>
    /// The core reports -1 when no reward ad can be offered, which disables the button, and 0 when
    /// showing failed, which opens the error popup over the overlay; other return values change
    /// nothing here.
    /// </summary>
    public void ShowRewardAd()
    {
        int success = GameCore.core.ShowRewardAd();
        if (success == -1)
        {
            showRewardAd.interactable = false;
        }
        if (success == 0)
        {
            ErrorCanvas.gameObject.SetActive(true);
            foreground.enabled = true;
        }
    }

    /// <summary>
    /// Logs a screen name for the visit, then hands the address to the system browser.
    /// </summary>
    public void ShowWebSite()
    {
        if (this.googleAnalytics != null)
        {
            this.googleAnalytics.LogScreen("Website");
        }
        Application.OpenURL("http://studio.example/");
    }

    /// <summary>
    /// Same pattern as ShowWebSite for the credits page.
    /// </summary>
    public void ShowCredits()
    {
        if (this.googleAnalytics != null)
        {
            this.googleAnalytics.LogScreen("Website-Credits");
        }
        Application.OpenURL("https://studio.example/credits/");
    }

    /// <summary>
    /// Advances one page and shows only that page. The index is not bounded here; it stays in range
    /// because the buttons are disabled at the ends. With 3 pages, going from index 1 to 2 disables
    /// Next and shows Page 3 of 3.
    /// </summary>
    public void NextPage()
    {
        currentPage++;
        for(int i = 0; i < helpPages.Length; i++)
        {
            helpPages[i].SetActive(i == currentPage);
        }
        previousPage.interactable = (currentPage != 0);
        nextPage.interactable = (currentPage != helpPages.Length - 1);
        pageLabel.text = "Page " + (currentPage + 1) + " of " + helpPages.Length;
    }

    /// <summary>
    /// Mirror of NextPage: going from index 1 to 0 disables Previous and the label reads Page 1 of
    /// n.
    /// </summary>
    public void PreviousPage()
    {
        currentPage--;
        for (int i = 0; i < helpPages.Length; i++)
        {
            helpPages[i].SetActive(i == currentPage);
        }
        previousPage.interactable = (currentPage != 0);
        nextPage.interactable = (currentPage != helpPages.Length - 1);
        pageLabel.text = "Page " + (currentPage + 1) + " of " + helpPages.Length;
    }

    public void DismissTooltip()
    {
        tooltip.SetActive(false);
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Function", "Use", "DismissTooltip", 0);
    }

    /// <summary>
    /// Rebuilds the debug listing on every call, one line per event with id, name and active flag,
    /// then flips the view's visibility.
    /// </summary>
    public void ToggleEvents()
    {
        StringBuilder sb = new StringBuilder();
        foreach(SuperPuckJamData.Event eventObject in GameCore.core.profile.events)
        {
            sb.AppendLine(eventObject.eventId + " | " + eventObject.name + " | " + eventObject.active);
        }
        events.text = sb.ToString();
        // activeInHierarchy is also false while a parent is inactive, in which case this call
        // activates the view itself.
        eventsView.SetActive(!eventsView.activeInHierarchy);
    }

    public void ShowLeaderboard()
    {
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Function", "Use", "ShowLeaderboard", 0);
        GameCore.core.ShowLeaderboard();
    }

    public void ShowAchievements()
    {
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Function", "Use", "ShowAchievements", 0);
        GameCore.core.ShowAchievements();
    }

    /// <summary>
    /// Polls the social sign-in state every 0.5 s for the life of the scene: signed out disables
    /// the leaderboard and achievement buttons and shows the sign-in button, signed in does the
    /// reverse.
    /// </summary>
    public IEnumerator LeaderboardValidation()
    {
        // The wait object is created once and reused on every pass.
        var wait = new WaitForSeconds(0.5f);
        while (true)
        {
            if (!GameCore.core.SocialAuthentication)
            {
                leaderboardButton.interactable = false;
                achievementButton.interactable = false;
                socialAuthenticateButton.gameObject.SetActive(true);
            }
            else
            {
                leaderboardButton.interactable = true;
                achievementButton.interactable = true;
                socialAuthenticateButton.gameObject.SetActive(false);
            }
            yield return wait;
        }
    }

    /// <summary>
    /// Starts the message loop; the caller does not wait for it.
    /// </summary>
    public void ProcessActiveMessages()
    {
        this.StartCoroutine(this.ProcessActiveMessagesSub());
    }

    /// <summary>
    /// Works off the profile's queued server messages until none is active with executions left.
    /// Each pass runs every eligible message once and waits for it to finish, popup included, so a
    /// message with maxExecutions 3 runs on three passes. Messages that are spent, expired or
    /// switched off are removed after the pass, and the profile is saved at the end.
    /// </summary>
    private IEnumerator ProcessActiveMessagesSub()
    {
        List<ActiveMessage> recycleBin = new List<ActiveMessage>();
        // ActiveMessagesToProcess ignores expiry, but an expired message is removed during its
        // first pass, so it does not keep this loop running.
        while (this.ActiveMessagesToProcess() > 0)
        {
            // Iterates over a copy so that changes to the profile list during a pass do not
            // disturb the enumeration.
            ActiveMessage[] processBin = GameCore.core.profile.activeMessages.ToArray();
            foreach (ActiveMessage activeMessage in processBin)
            {
                // Inactive or spent messages are skipped and left in the list untouched.
                if (activeMessage.maxExecutions > 0 && activeMessage.active)
                {
                    // Yielding on the nested coroutine keeps messages strictly sequential: the
                    // next one starts only after the previous popup has been closed.
                    if (activeMessage.expirationDate >= System.DateTime.Now)
                        yield return this.StartCoroutine(this.ProcessActiveMessage(activeMessage));
                    // Checked again after running, since ProcessActiveMessage decrements
                    // maxExecutions and switches the message off when its payload fails to decode.
                    if (activeMessage.maxExecutions <= 0 || activeMessage.expirationDate < System.DateTime.Now || !activeMessage.active)
                    {
                        recycleBin.Add(activeMessage);
                    }
                }
            }
            // Removal happens after the loop, so nothing is taken out of the list while it is
            // walked.
            foreach (ActiveMessage activeMessage in recycleBin)
            {
                GameCore.core.profile.activeMessages.Remove(activeMessage);
            }
            // The bin is emptied so the next pass starts fresh.
            recycleBin.Clear();
        }
        // Saves once after the queue is drained; each message also saved the profile after
        // running.
        GameCore.core.SaveProfile();
    }

    /// <summary>
    /// Applies one message. actionType is lowercased in place, so the stored message keeps the
    /// lowercase form; the action branches are separate ifs keyed on actionType, except the event
    /// branch, which is keyed on objectType. Afterwards the execution count drops by one, the
    /// profile is saved, and if the message has any text, image or link a popup is shown and
    /// awaited.
    /// </summary>
    private IEnumerator ProcessActiveMessage(ActiveMessage activeMessage)
    {
        activeMessage.actionType = activeMessage.actionType.ToLower();
        if (activeMessage.actionType == "daily")
        {
            // A daily reward adds addGold only to the dailyRewardGold statistic; this branch does
            // not change profile.gold. When actionData is the string 7, the Daily achievement is
            // completed as well.
            GameCore.core.profile.statisticsTotals.dailyRewardGold += activeMessage.addGold;
            if (activeMessage.actionData == "7")
            {
                GameCore.core.CompleteAchievement(SocialAchievement.Daily);
            }
        }
        if (activeMessage.actionType == "weekly")
        {
            // Asks the goal manager for a new weekly goal.
            GoalManager.AddNewWeeklyGoal();
        }
        if (activeMessage.actionType == "hideads")
        {
            GameCore.core.profile.hideAds = true;
        }
        if (activeMessage.actionType == "graphicquality")
        {
            // Parsed with the invariant culture, so a decimal point is read correctly on devices
            // whose locale uses a comma; text that is not a number makes float.Parse throw.
            GameCore.core.profile.settings.graphicQuality = float.Parse(activeMessage.actionData, CultureInfo.InvariantCulture);
        }
        if (activeMessage.actionType == "difficulty")
        {
            GameCore.core.profile.settings.difficulty = float.Parse(activeMessage.actionData, CultureInfo.InvariantCulture);
        }
        if (activeMessage.actionType == "setupgrade")
        {
            // setupgrade assigns the number to the named upgrade and modifyupgrade adds it;
            // actionData names the upgrade field and objectData holds the amount, which
            // ModifyUpgrade truncates to an integer.
            this.ModifyUpgrade(activeMessage.actionData, float.Parse(activeMessage.objectData, CultureInfo.InvariantCulture), true);
        }
        if (activeMessage.actionType == "modifyupgrade")
        {
            this.ModifyUpgrade(activeMessage.actionData, float.Parse(activeMessage.objectData, CultureInfo.InvariantCulture));
        }
        // Item payloads arrive as base64 of UTF-8 JSON. A payload that fails to decode is logged
        // and the message switched off so the caller removes it; no item is created, but the
        // execution count still drops.
        if (activeMessage.actionType == "item")
        {
            bool error = false;
            JSONObject j = null;
            try
            {
                j = new JSONObject(Encoding.UTF8.GetString(Convert.FromBase64String(activeMessage.objectData)));
            }
            catch (Exception ex)
            {
                error = true;
                GameCore.core.LogException(ex, true);
                activeMessage.active = false;
            }
            if (!error && activeMessage.objectType == "Pet")
            {
                // Every field comes from the payload except id, which is taken from
                // GenerateNewPetID; numeric fields arrive as floats, and the icon and image
                // numbers are truncated to int.
                Pet newPet = new Pet()
                {
                    iconNumber = (int)j.GetField("iconNumber").f,
                    id = GameCore.core.GenerateNewPetID(),
                    imageNumber = (int)j.GetField("imageNumber").f,
                    level = j.GetField("level").f,
                    itemLevel = j.GetField("itemLevel").f,
                    maxLevel = j.GetField("maxLevel").f,
                    modifierPrimary = j.GetField("modifierPrimary").f,
                    modifierPrimaryVariable = j.GetField("modifierPrimaryVariable").str,
                    modifierSecondary = j.GetField("modifierSecondary").f,
                    modifierSecondaryVariable = j.GetField("modifierSecondaryVariable").str,
                    modifierTertiary = j.GetField("modifierTertiary").f,
                    modifierTertiaryVariable = j.GetField("modifierTertiaryVariable").str,
                    modifierSpecialType = j.GetField("modifierSpecialType").str,
                    modifierSpecialValue = j.GetField("modifierSpecialValue").str,
                    movementType = j.GetField("movementType").str,
                    nameCustom = j.GetField("nameCustom").str,
                    nameName = j.GetField("nameName").str,
                    namePrefix = j.GetField("namePrefix").str,
                    namePrefixSecondary = j.GetField("namePrefixSecondary").str,
                    nameSuffix = j.GetField("nameSuffix").str,
                    nameType = j.GetField("nameType").str
                };
                // Dictionary.Add throws if the generated id is already a key.
                GameCore.core.profile.pets.Add(newPet.id, newPet);
                GameCore.core.profile.statisticsTotals.petsFound++;
                // Keeps the best-found record in step with the received pet.
                if (newPet.itemLevel > GameCore.core.profile.statisticsBest.petLevelFound)
                {
                    GameCore.core.profile.statisticsBest.petLevelFound = newPet.itemLevel;
                }
                // Receiving a pet whose type is Rat completes the Rat achievement.
                if (newPet.nameType == "Rat")
                {
                    GameCore.core.CompleteAchievement(SocialAchievement.Rat);
                }
            }
            else if (!error && activeMessage.objectType == "Ring")
            {
                // Same construction for rings, with gem and metal name parts instead of the pet's
                // movement and special fields; received rings count toward equipmentFound.
                Ring newRing = new Ring()
                {
                    iconNumber = (int)j.GetField("iconNumber").f,
                    id = GameCore.core.GenerateNewRingID(),
                    imageNumber = (int)j.GetField("imageNumber").f,
                    level = j.GetField("level").f,
                    itemLevel = j.GetField("itemLevel").f,
                    maxLevel = j.GetField("maxLevel").f,
                    modifierPrimary = j.GetField("modifierPrimary").f,
                    modifierPrimaryVariable = j.GetField("modifierPrimaryVariable").str,
                    modifierSecondary = j.GetField("modifierSecondary").f,
                    modifierSecondaryVariable = j.GetField("modifierSecondaryVariable").str,
                    modifierTertiary = j.GetField("modifierTertiary").f,
                    modifierTertiaryVariable = j.GetField("modifierTertiaryVariable").str,
                    nameCustom = j.GetField("nameCustom").str,
                    nameGem = j.GetField("nameGem").str,
                    nameMetal = j.GetField("nameMetal").str,
                    namePrefix = j.GetField("namePrefix").str,
                    nameSuffix = j.GetField("nameSuffix").str,
                    nameType = j.GetField("nameType").str,
                };
                GameCore.core.profile.rings.Add(newRing.id, newRing);
                GameCore.core.profile.statisticsTotals.equipmentFound++;
                if (newRing.itemLevel > GameCore.core.profile.statisticsBest.ringLevelFound)
                {
                    GameCore.core.profile.statisticsBest.ringLevelFound = newRing.itemLevel;
                }
            }
        }
        // Event payloads are recognized by objectType, so this runs whatever actionType says; the
        // action then picks what happens to the decoded event.
        if (activeMessage.objectType == "Event")
        {
            bool error = false;
            JSONObject j = null;
            try
            {
                j = new JSONObject(Encoding.UTF8.GetString(Convert.FromBase64String(activeMessage.objectData)));
            }
            catch (Exception ex)
            {
                error = true;
                GameCore.core.LogException(ex, true);
                activeMessage.active = false;
            }
            if (!error)
            {
                // The decoded event gets a new local id; matching against stored events below uses
                // its eventId instead.
                SuperPuckJamData.Event newEvent = this.DeserializeEvent(j);
                // eventnew and eventreplace both drop the first stored event with the same eventId
                // before adding the decoded one, so the new definition takes the old one's place.
                if (activeMessage.actionType == "eventnew")
                {
                    this.RemoveEvent(newEvent);
                    GameCore.core.profile.events.Add(newEvent);
                }
                else if (activeMessage.actionType == "eventreplace")
                {
                    this.RemoveEvent(newEvent);
                    GameCore.core.profile.events.Add(newEvent);
                }
                else if (activeMessage.actionType == "eventremove")
                {
                    this.RemoveEvent(newEvent);
                }
                else if (activeMessage.actionType == "eventdeactivate")
                {
                    // Deactivation keeps the stored event but clears its active flag, so it no
                    // longer counts in ProcessEventModifiers.
                    this.DeactivateEvent(newEvent);
                }
            }
        }
        // These uploads run as coroutines on this controller without being awaited, so they
        // continue in the background but stop if this scene unloads first.
        if (activeMessage.actionType == "profile")
        {
            this.StartCoroutine(GameCore.core.SendProfile(false));
        }
        if (activeMessage.actionType == "backup")
        {
            this.StartCoroutine(GameCore.core.SendProfileBackup());
        }
        if (activeMessage.actionType == "backupmanual")
        {
            this.StartCoroutine(GameCore.core.SendProfileBackupManual());
        }
        // Counted down after the action; at 0 the caller removes the message after the current
        // pass.
        activeMessage.maxExecutions--;
        // Saving after every message keeps applied rewards on disk even if later messages fail.
        GameCore.core.SaveProfile();
        // A popup is created only when the message has something to show; the loop then yields
        // each frame until the popup is destroyed, since Unity's null check turns true for a
        // destroyed object.
        if (!string.IsNullOrEmpty(activeMessage.imageUrl) || !string.IsNullOrEmpty(activeMessage.linkUrl) || !string.IsNullOrEmpty(activeMessage.message) || !string.IsNullOrEmpty(activeMessage.title))
        {
            GameObject message = Instantiate<GameObject>(activeMessagePrefab);
            var controller = message.GetComponent<ActiveMessageController>();
            // Parented under the main canvas so the popup renders inside the menu UI.
            controller.myTransform.SetParent(MainCanvas.GetComponent<Transform>());
            controller.Initialize(activeMessage);
            while (message != null)
                yield return null;
        }
    }

    /// <summary>
    /// Builds a profile event from payload JSON with a freshly generated local id; start and
    /// expiration dates are set only when those fields are not JSON null.
    /// </summary>
    public SuperPuckJamData.Event DeserializeEvent(JSONObject j)
    {
        SuperPuckJamData.Event newEvent =  new SuperPuckJamData.Event()
        {
            id = GameCore.core.GenerateNewEventID(),
            modifierPrimary = j.GetField("modifierPrimary").f,
            modifierPrimaryVariable = j.GetField("modifierPrimaryVariable").str,
            modifierSecondary = j.GetField("modifierSecondary").f,
            modifierSecondaryVariable = j.GetField("modifierSecondaryVariable").str,
            modifierTertiary = j.GetField("modifierTertiary").f,
            modifierTertiaryVariable = j.GetField("modifierTertiaryVariable").str,
            active = j.GetField("active").b,
            eventId = j.GetField("eventId").str,
            imageUrl = j.GetField("imageUrl").str,
            linkUrl = j.GetField("linkUrl").str,
            message = j.GetField("message").str,
            name = j.GetField("name").str,
            title = j.GetField("title").str,
            modifierSpecialType = j.GetField("modifierSpecialType").str,
            modifierSpecialValue = j.GetField("modifierSpecialValue").str,
            iconNumber = (int)j.GetField("iconNumber").f,
            displayMode = j.GetField("displayMode").str
        };

        if (!j.GetField("startDate").IsNull)
        {
            // DateTime.Parse reads the date text with the device's current culture.
            newEvent.startDate = DateTime.Parse(j.GetField("startDate").str);
        }
        if (!j.GetField("expirationDate").IsNull)
        {
            newEvent.expirationDate = DateTime.Parse(j.GetField("expirationDate").str);
        }

        return newEvent;
    }

    /// <summary>
    /// Removes the first stored event whose eventId matches; the match is found first and removed
    /// after the loop, since removing inside a foreach would break the enumeration.
    /// </summary>
    public void RemoveEvent(SuperPuckJamData.Event eventObject)
    {
        SuperPuckJamData.Event oldEvent = null;
        foreach (SuperPuckJamData.Event eventSub in GameCore.core.profile.events)
        {
            if (eventSub.eventId == eventObject.eventId)
            {
                oldEvent = eventSub;
                break;
            }
        }
        if (oldEvent != null)
        {
            GameCore.core.profile.events.Remove(oldEvent);
        }
    }

    /// <summary>
    /// Finds the first stored event with the same eventId and clears its active flag; nothing
    /// happens when none matches.
    /// </summary>
    public void DeactivateEvent(SuperPuckJamData.Event eventObject)
    {
        SuperPuckJamData.Event oldEvent = null;
        foreach (SuperPuckJamData.Event eventSub in GameCore.core.profile.events)
        {
            if (eventSub.eventId == eventObject.eventId)
            {
                oldEvent = eventSub;
                break;
            }
        }
        if (oldEvent != null)
        {
            oldEvent.active = false;
        }
    }

    /// <summary>
    /// Counts messages that are active and have executions left; expiry is not considered here.
    /// </summary>
    public int ActiveMessagesToProcess()
    {
        int x = 0;
        ActiveMessage[] processBin = GameCore.core.profile.activeMessages.ToArray();
        foreach (ActiveMessage activeMessage in processBin)
        {
            if (activeMessage.active && activeMessage.maxExecutions > 0)
            {
                x++;
            }
        }
        return x;
    }

    /// <summary>
    /// Switches off active events whose expiration date has passed by GameCore's clock and reports
    /// whether any changed; it does not save the profile, and Start ignores the result.
    /// </summary>
    public bool ProcessEvents()
    {
        bool change = false;
        foreach (SuperPuckJamData.Event sub in GameCore.core.profile.events)
        {
            if (sub.active && sub.expirationDate < GameCore.core.GetTime())
            {
                sub.active = false;
                change = true;
            }
        }
        return change;
    }

    /// <summary>
    /// Recomputes the three multipliers from scratch: each is reset to 1, and every active event
    /// inside its start and expiration window then adds its amounts. Contributions add up rather
    /// than multiply, so two events each giving masterStoreDiscount -0.1 leave it at 0.8.
    /// </summary>
    public void ProcessEventModifiers()
    {
        this.masterStoreDiscount = 1f;
        this.masterUpgradeItemDiscount = 1f;
        this.masterGoldModifierGoals = 1f;
        foreach (SuperPuckJamData.Event sub in GameCore.core.profile.events)
        {
            // Both bounds are inclusive, so an event counts on its exact start and expiration
            // instants.
            if (sub.active && sub.startDate <= GameCore.core.GetTime() && sub.expirationDate >= GameCore.core.GetTime())
            {
                string modifierPrimaryVariable = sub.modifierPrimaryVariable;
                string modifierSecondaryVariable = sub.modifierSecondaryVariable;
                string modifierTertiaryVariable = sub.modifierTertiaryVariable;
                string modifierSpecialType = sub.modifierSpecialType;

                // Each of the up to three variable slots applies only when it names a variable; an
                // empty or null name skips that slot.
                if (modifierPrimaryVariable != null && modifierPrimaryVariable != String.Empty)
                {
                    this.ModifyMasterVariable(modifierPrimaryVariable, sub.modifierPrimary);
                }
                if (modifierSecondaryVariable != null && modifierSecondaryVariable != String.Empty)
                {
                    this.ModifyMasterVariable(modifierSecondaryVariable, sub.modifierSecondary);
                }
                if (modifierTertiaryVariable != null && modifierTertiaryVariable != String.Empty)
                {
                    this.ModifyMasterVariable(modifierTertiaryVariable, sub.modifierTertiary);
                }
                if (modifierSpecialType != null && modifierSpecialType != String.Empty)
                {
                    // The special slot goes through ModifyMasterVariableSpecial with its string
                    // value.
                    this.ModifyMasterVariableSpecial(modifierSpecialType, sub.modifierSpecialValue);
                }
            }
        }
    }

    /// <summary>
    /// Adds Amount to the multiplier whose name matches VariableName exactly, case included; any
    /// other name is ignored.
    /// </summary>
    public void ModifyMasterVariable(string VariableName, float Amount)
    {
        switch (VariableName)
        {
            case "masterStoreDiscount":
                {
                    this.masterStoreDiscount += Amount;
                    break;
                }
            case "masterUpgradeItemDiscount":
                {
                    this.masterUpgradeItemDiscount += Amount;
                    break;
                }
            case "masterGoldModifierGoals":
                {
                    this.masterGoldModifierGoals += Amount;
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Dispatches a special modifier by type name; only the masterStoreDiscount case is listed, and
    /// every other type falls to the default case.
    /// </summary>
    public void ModifyMasterVariableSpecial(string ModifierType, string Amount)
    {
        switch (ModifierType)
        {
            case "masterStoreDiscount":
                {
                    this.masterStoreDiscount = this.masterStoreDiscount;
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Applies a server-sent upgrade change. Amount is truncated toward zero, so 2.9 becomes 2 and
    /// -1.5 becomes -1; SetMode assigns that value, otherwise it is added, and a Setting outside
    /// the cases below leaves the upgrades unchanged.
    /// </summary>
    public void ModifyUpgrade(string Setting, float Amount, bool SetMode = false)
    {
        Upgrades upgrades = GameCore.core.profile.upgrades;
        int amountInt = (int)Amount;
        if (SetMode)
        {
            // Set mode: the named field takes the value outright, so setupgrade life 3 gives life
            // 3 whatever it was before.
            switch (Setting)
            {
                case "life":
                    upgrades.life = amountInt;
                    break;
                case "autoHit":
                    upgrades.autoHit = amountInt;
                    break;

                case "increasedItems":
                    upgrades.increasedItems = amountInt;
                    break;

                case "increasedRage":
                    upgrades.increasedRage = amountInt;
                    break;

                case "increasedLuck":
                    upgrades.increasedLuck = amountInt;
                    break;

                case "criticalAttack":
                    upgrades.criticalAttack = amountInt;
                    break;

                case "criticalPuck":
                    upgrades.criticalPuck = amountInt;
                    break;

                case "adrenaline":
                    upgrades.adrenaline = amountInt;
                    break;

                case "flamingPunch":
                    upgrades.flamingPunch = amountInt;
                    break;

                case "goreDeath":
                    upgrades.goreDeath = amountInt;
                    break;

                case "decapitateDeath":
                    upgrades.decapitateDeath = amountInt;
                    break;

                case "autoPreempt":
                    upgrades.autoPreempt = amountInt;
                    break;

                case "autoEnrage":
                    upgrades.autoEnrage = amountInt;
                    break;

                case "autoPrevent":
                    upgrades.autoPrevent = amountInt;
                    break;

                case "anyCritical":
                    upgrades.anyCritical = amountInt;
                    break;

                case "quickStick":
                    upgrades.quickStick = amountInt;
                    break;

                case "quickCharge":
                    upgrades.quickCharge = amountInt;
                    break;

                case "caseBoost":
                    upgrades.caseBoost = amountInt;
                    break;

                case "ringBoost":
                    upgrades.ringBoost = amountInt;
                    break;

            }
        }
        else
        {
            // Add mode: the value is added, so modifyupgrade life 1 on life 3 gives 4, and a
            // negative amount lowers the field.
            switch (Setting)
            {
                case "life":
                    upgrades.life += amountInt;
                    break;
                case "autoHit":
                    upgrades.autoHit += amountInt;
                    break;

                case "increasedItems":
                    upgrades.increasedItems += amountInt;
                    break;

                case "increasedRage":
                    upgrades.increasedRage += amountInt;
                    break;

                case "increasedLuck":
                    upgrades.increasedLuck += amountInt;
                    break;

                case "criticalAttack":
                    upgrades.criticalAttack += amountInt;
                    break;

                case "criticalPuck":
                    upgrades.criticalPuck += amountInt;
                    break;

                case "adrenaline":
                    upgrades.adrenaline += amountInt;
                    break;

                case "flamingPunch":
                    upgrades.flamingPunch += amountInt;
                    break;

                case "goreDeath":
                    upgrades.goreDeath += amountInt;
                    break;

                case "decapitateDeath":
                    upgrades.decapitateDeath += amountInt;
                    break;

                case "autoPreempt":
                    upgrades.autoPreempt += amountInt;
                    break;

                case "autoEnrage":
                    upgrades.autoEnrage += amountInt;
                    break;

                case "autoPrevent":
                    upgrades.autoPrevent += amountInt;
                    break;

                case "anyCritical":
                    upgrades.anyCritical += amountInt;
                    break;

                case "quickStick":
                    upgrades.quickStick += amountInt;
                    break;

                case "quickCharge":
                    upgrades.quickCharge += amountInt;
                    break;

                case "caseBoost":
                    upgrades.caseBoost += amountInt;
                    break;

                case "ringBoost":
                    upgrades.ringBoost += amountInt;
                    break;

            }
        }
        
    }

    /// <summary>
    /// Play button: with rememberGameMode on, the saved mode is restored and the game starts at
    /// once; otherwise the mode chooser opens and StartGame(int) takes over from its buttons.
    /// </summary>
    public void StartGame()
    {
        if (GameCore.core.profile.settings.rememberGameMode)
        {
            // lastGameMode is stored as an int and cast to GameType, so the stored numbers must
            // match the enum's values.
            GameCore.core.gameType = (GameType)GameCore.core.profile.lastGameMode;
            GameCore.core.lastGameType = (GameType)GameCore.core.profile.lastGameMode;
            this.StartCoroutine(this.StartGameSub());
        }
        else
        {
            ModeCanvas.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Mode chooser handler: stores the remember checkbox, the chosen mode and the mode as the new
    /// lastGameMode, then starts; the save happens in StartGameSub.
    /// </summary>
    public void StartGame(int mode)
    {
        GameCore.core.profile.settings.rememberGameMode = RememberGameModeMain.isOn;
        GameCore.core.gameType = (GameType)mode;
        GameCore.core.lastGameType = (GameType)mode;
        GameCore.core.profile.lastGameMode = mode;
        this.StartCoroutine(this.StartGameSub());
    }

    private IEnumerator StartGameSub()
    {
        // Saving first means the chosen mode and settings survive even if the game scene fails to
        // load.
        GameCore.core.SaveProfile();
        GameCore.core.PlaySound("Start");
        foreground.enabled = true;
        foregroundMode.enabled = true;
        // The fade advances by 0.8 per second of frame time, so it takes about 1.25 s whatever the
        // frame rate.
        for (float i = 0; i <= 1f; i += 0.8f * Time.deltaTime)
        {
            foreground.color = Color.Lerp(Color.clear, Color.black, i);
            foregroundMode.color = Color.Lerp(Color.clear, Color.black, i);
            // Yielding a plain value waits one frame.
            yield return 1;
        }
        GameCore.core.HideBannerAds();
        // The persistent music is destroyed before leaving, so the next menu scene's Start adopts
        // its own source.
        Destroy(audioStatic.gameObject);
        SceneManager.LoadScene("Game");
    }

    public void HideModeCanvas()
    {
        ModeCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// The scene changes below load by name, so each name has to be in the build's scene list; all
    /// but this one hide banner ads first.
    /// </summary>
    public void MainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void CoinStoreBack()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// The coin shop's Start tries to initialize the cash store and checks reward ad availability.
    /// </summary>
    public void CoinStore()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("CoinShop");
    }

    public void UpgradeStore()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("UpgradeShop");
    }

    public void Help()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("Help");
    }

    public void Statistics()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("Statistics");
    }

    public void HowToPlay()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("HowToPlay");
    }

    public void Credits()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("Credits");
    }

    public void Feedback()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("Feedback");
    }

    public void Leaderboards()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("Leaderboards");
    }

    /// <summary>
    /// After a game: goes to the level screen when there is a level-up to show or enough pending
    /// experience to animate, otherwise to the main menu. Perceived level 26 is handled as the cap,
    /// the same bound LoadLevelProgress and LevelUp use.
    /// </summary>
    public void LevelScene()
    {
        if (GameCore.core.profile.perceivedLevel != 26)
        {
            // A perceived level behind the real level means at least one level-up is waiting to be
            // shown.
            if (GameCore.core.profile.perceivedLevel < GameCore.core.profile.level)
            {
                LoadLevelScene();
            }
            else
            {
                // Otherwise pending experience is measured against the span of the current
                // perceived level: with thresholds 1000 and 2000, perceived 1100 and real 1300,
                // the share is 200 / 1000 = 0.2, above 0.15, so the level screen opens; with real
                // 1120 it is 0.02 and the main menu opens.
                float startingExp = GameCore.core.profile.perceivedExperience;
                float levelUpPercentage;
                float lesserLevelExperience = GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.perceivedLevel - 1);
                float currentLevelExperience = GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.perceivedLevel);
                float levelRange = currentLevelExperience - lesserLevelExperience;
                float totalExperience = GameCore.core.profile.experience - startingExp;
                levelUpPercentage = totalExperience / levelRange;

                if (levelUpPercentage > 0.15f)
                {
                    LoadLevelScene();
                }
                else
                {
                    MainMenu();
                }
            }
        }
        else
        {
            MainMenu();
        }
    }

    /// <summary>
    /// Shared target of both level-screen branches in LevelScene.
    /// </summary>
    public void LoadLevelScene()
    {
        GameCore.core.HideBannerAds();
        Application.LoadLevel("Level");
    }

    /// <summary>
    /// Opens or closes settings; the version label is refreshed each time the panel opens.
    /// </summary>
    public void ToggleSettingsCanvas()
    {
        if (this.SettingsCanvas.gameObject.activeInHierarchy)
        {
            HideSettingsCanvas();
        }
        else
        {
            this.SettingsCanvas.gameObject.SetActive(true);
            Version.text = "v" + GameCore.core.ApplicationVersion();
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogEvent("Function", "Use", "ShowSettings", 0);
        }
    }

    /// <summary>
    /// Closing also clears the dim overlay that the dialogs share.
    /// </summary>
    public void HideSettingsCanvas()
    {
        this.SettingsCanvas.gameObject.SetActive(false);
        foreground.enabled = false;
        foreground.color = Color.clear;
    }

    /// <summary>
    /// Same cleanup for the rename field's canvas.
    /// </summary>
    public void HideRenameCanvas()
    {
        this.RenameCanvas.gameObject.SetActive(false);
        foreground.enabled = false;
        foreground.color = Color.clear;
    }

    /// <summary>
    /// Copies every settings widget into the profile, saves it, applies the music volume to the
    /// persistent source, and closes the panel.
    /// </summary>
    public void SaveSettings()
    {
        GameCore.core.profile.settings.musicVolume = MusicVolume.value;
        GameCore.core.profile.settings.soundVolume = EffectsVolume.value;
        GameCore.core.profile.settings.invertYAxis = InvertAxis.isOn;
        GameCore.core.profile.hideTutorial = !ShowTutorial.isOn;
        GameCore.core.profile.settings.hideQuitConfirmation = HideQuitConfirm.isOn;
        GameCore.core.profile.settings.cameraShaking = CameraShake.isOn;
        GameCore.core.profile.settings.rememberGameMode = RememberGameMode.isOn;
        ProfileLoader.Save(GameCore.core.profile);
        audioStatic.volume = GameCore.core.profile.settings.musicVolume;
        GameCore.core.SetAudioVolume(1f);
        HideSettingsCanvas();
    }

    /// <summary>
    /// Inverse of SaveSettings. Assigning a slider value or a toggle state fires its change event,
    /// so any handlers wired to these widgets run here too.
    /// </summary>
    public void LoadSettings()
    {
        MusicVolume.value = GameCore.core.profile.settings.musicVolume;
        EffectsVolume.value = GameCore.core.profile.settings.soundVolume;
        InvertAxis.isOn = GameCore.core.profile.settings.invertYAxis;
        ShowTutorial.isOn = !GameCore.core.profile.hideTutorial;
        HideQuitConfirm.isOn = GameCore.core.profile.settings.hideQuitConfirmation;
        CameraShake.isOn = GameCore.core.profile.settings.cameraShaking;
        RememberGameMode.isOn = GameCore.core.profile.settings.rememberGameMode;
        Version.text = "v" + GameCore.core.ApplicationVersion();
    }

    /// <summary>
    /// Tapping the version label flips between the version and the profile id from character 25 on,
    /// logging the full id each time it is revealed; an id shorter than 25 characters makes
    /// Substring throw.
    /// </summary>
    public void SwapVersion()
    {
        if(Version.text == "v" + GameCore.core.ApplicationVersion())
        {
            Version.text = GameCore.core.profile.id.Substring(25);
            GameCore.core.LogException(new Exception("Profile ID Checked: " + GameCore.core.profile.id), true);
        }
        else
        {
            Version.text = "v" + GameCore.core.ApplicationVersion();
        }
    }
    
    /// <summary>
    /// Opens the purchase dialog for a store row. With enough gold the confirm button runs
    /// ConfirmPurchase with the code and cost shown; otherwise the dialog becomes a shortage notice
    /// and the button leads to the coin shop.
    /// </summary>
    public void BuyUpgrade(string Code, float Cost, string Title)
    {
        this.confirmButton.onClick.RemoveAllListeners();
        this.SettingsCanvas.gameObject.SetActive(true);
        this.foreground.enabled = true;
        this.foreground.color = new Color(0f, 0f, 0f, 0.5f);
        // Equal gold is enough: 1000 gold buys a 1000 coin item.
        if (Cost <= GameCore.core.profile.gold)
        {
            this.confirmCostText.text = "BUY FOR " + Cost;
            this.confirmCancelText.text = "CANCEL";
            this.confirmTitleText.text = "CONFIRM PURCHASE";
            this.confirmText.text = Title;
            this.confirmCoin.enabled = true;
            // The lambda captures Code and Cost, so the purchase uses the values shown in this
            // dialog.
            this.confirmButton.onClick.AddListener(() => ConfirmPurchase(Code, Cost));
        }
        else
        {
            this.confirmCostText.text = "GET MORE COINS PLEASE!";
            this.confirmCancelText.text = "NO THANKS";
            this.confirmTitleText.text = "NOT ENOUGH COINS";
            this.confirmText.text = Title;
            this.confirmCoin.enabled = false;
            this.confirmButton.onClick.AddListener(() => CoinStore());
        }
    }

    /// <summary>
    /// The sale price is half the given cost, rounded by Mathf.Round, which sends exact halves to
    /// the even neighbour: 1250 sells for 625 and 125 for 62.
    /// </summary>
    public void SellUpgrade(StoreItem Item, float Cost, string Title)
    {
        Cost = Mathf.Round(Cost / 2f);
        this.confirmButton.onClick.RemoveAllListeners();
        this.SettingsCanvas.gameObject.SetActive(true);
        this.foreground.enabled = true;
        this.foreground.color = new Color(0f, 0f, 0f, 0.5f);
        this.confirmCostText.text = "SELL FOR " + Cost;
        this.confirmCancelText.text = "CANCEL";
        this.confirmTitleText.text = "CONFIRM SALE";
        this.confirmText.text = Title;
        this.confirmCoin.enabled = true;
        this.confirmButton.onClick.AddListener(() => ConfirmSale(Item, Cost));
    }

    /// <summary>
    /// Shows the equip-limit message over the dim overlay; this method only displays it, and
    /// CannotEquipItemHide closes it.
    /// </summary>
    public void CannotEquipItem(bool IsPet)
    {
        this.foreground.enabled = true;
        this.foreground.color = new Color(0f, 0f, 0f, 0.5f);
        if (IsPet)
        {
            this.ErrorCanvas.transform.Find("ItemTitle").GetComponent<Text>().text = "Cannot equip more than 1 pet at once.";
        }
        else
        {
            this.ErrorCanvas.transform.Find("ItemTitle").GetComponent<Text>().text = "Cannot equip more then 2 rings at once.";
        }
        this.ErrorCanvas.gameObject.SetActive(true);
    }

    public void CannotEquipItemHide()
    {
        foreground.enabled = false;
        ErrorCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ring or pet upgrade dialog. The cost is halved, scaled by masterUpgradeItemDiscount,
    /// rounded, and doubled again, which yields an even price: 1001 at discount 1 gives 500.5,
    /// rounded to 500, so 1000; at 0.8 it gives 400.4, then 400, so 800.
    /// </summary>
    public void UpgradeEquipment(StoreItem Item, float Cost, string Title)
    {
        this.confirmButton.onClick.RemoveAllListeners();
        this.SettingsCanvas.gameObject.SetActive(true);
        this.foreground.enabled = true;
        this.foreground.color = new Color(0f, 0f, 0f, 0.5f);
        Cost = Mathf.Round(Cost / 2f * this.masterUpgradeItemDiscount);
        // The comparison and the captured amount both use the doubled value, so the player pays
        // exactly what the dialog shows.
        if (Cost * 2f <= GameCore.core.profile.gold)
        {
            this.confirmCostText.text = "UPGRADE FOR " + (Cost * 2f);
            this.confirmCancelText.text = "CANCEL";
            this.confirmTitleText.text = "CONFIRM UPGRADE";
            this.confirmText.text = Title;
            this.confirmCoin.enabled = true;
            this.confirmButton.onClick.AddListener(() => ConfirmUpgradeEquipment(Item, (Cost * 2f)));
        }
        else
        {
            this.confirmCostText.text = "GET MORE COINS PLEASE!";
            this.confirmCancelText.text = "NO THANKS";
            this.confirmTitleText.text = "NOT ENOUGH COINS";
            this.confirmText.text = Title;
            this.confirmCoin.enabled = false;
            this.confirmButton.onClick.AddListener(() => CoinStore());
        }
    }

    /// <summary>
    /// Opens the rename field prefilled with the current title and binds its button to
    /// ConfirmRenameEquipment for this item.
    /// </summary>
    public void RenameEquipment(StoreItem Item, string Title)
    {
        this.RenameCanvas.gameObject.SetActive(true);
        this.foreground.enabled = true;
        this.foreground.color = new Color(0f, 0f, 0f, 0.5f);
        this.renameText.text = Title;
        this.renameButton.onClick.RemoveAllListeners();
        this.renameButton.onClick.AddListener(() => ConfirmRenameEquipment(Item));
    }

    /// <summary>
    /// Removes a ring or pet from both the equipped and owned dictionaries by itemID; codes with
    /// neither prefix change nothing, and coins and statistics are left to ConfirmSale.
    /// </summary>
    public void ApplySale(StoreItem Item, bool SaveProfile)
    {
        if (Item.code.StartsWith("Ring-"))
        {
            int id = Item.itemID;
            // Unequipping first means a sold item cannot stay worn after it is gone from the owned
            // list.
            if (GameCore.core.profile.equippedRings.ContainsKey(id))
            {
                GameCore.core.profile.equippedRings.Remove(id);
            }
            if (GameCore.core.profile.rings.ContainsKey(id))
            {
                GameCore.core.profile.rings.Remove(id);
            }
        }
        if (Item.code.StartsWith("Pet-"))
        {
            int id = Item.itemID;
            if (GameCore.core.profile.equippedPets.ContainsKey(id))
            {
                GameCore.core.profile.equippedPets.Remove(id);
            }
            if (GameCore.core.profile.pets.ContainsKey(id))
            {
                GameCore.core.profile.pets.Remove(id);
            }
        }
        if (SaveProfile)
        {
            ProfileLoader.Save(GameCore.core.profile);
        }
    }

    /// <summary>
    /// Upgrades the owned ring or pet through GameCore; when the id is not owned it returns before
    /// saving, even if SaveProfile is true.
    /// </summary>
    public void ApplyEquipmentUpgrade(StoreItem Item, bool SaveProfile)
    {
        if (Item.code.StartsWith("Ring-"))
        {
            int id = Item.itemID;
            if (GameCore.core.profile.rings.ContainsKey(id))
            {
                GameCore.core.UpgradeRing(id);
            }
            else
            {
                return;
            }
            // Removing and re-adding makes the equipped entry hold whatever rings[id] holds after
            // UpgradeRing ran.
            if (GameCore.core.profile.equippedRings.ContainsKey(id))
            {
                GameCore.core.profile.equippedRings.Remove(id);
                GameCore.core.profile.equippedRings.Add(id, GameCore.core.profile.rings[id]);
            }
        }
        if (Item.code.StartsWith("Pet-"))
        {
            int id = Item.itemID;
            if (GameCore.core.profile.pets.ContainsKey(id))
            {
                GameCore.core.UpgradePet(id);
            }
            else
            {
                return;
            }
            if (GameCore.core.profile.equippedPets.ContainsKey(id))
            {
                GameCore.core.profile.equippedPets.Remove(id);
                GameCore.core.profile.equippedPets.Add(id, GameCore.core.profile.pets[id]);
            }
        }
        if (SaveProfile)
        {
            ProfileLoader.Save(GameCore.core.profile);
        }
    }

    /// <summary>
    /// Writes the rename field into the item's custom name, refreshes the equipped entry the same
    /// way upgrades do, and rebuilds the row title from GetTitle.
    /// </summary>
    public void ApplyEquipmentRename(StoreItem Item, bool SaveProfile)
    {
        if (Item.code.StartsWith("Ring-"))
        {
            int id = Item.itemID;
            if (GameCore.core.profile.rings.ContainsKey(id))
            {
                GameCore.core.profile.rings[id].nameCustom = this.renameText.text;
            }
            else
            {
                return;
            }
            if (GameCore.core.profile.equippedRings.ContainsKey(id))
            {
                GameCore.core.profile.equippedRings.Remove(id);
                GameCore.core.profile.equippedRings.Add(id, GameCore.core.profile.rings[id]);
            }
            Item.title = GameCore.core.profile.rings[id].GetTitle();
            Item.Initialize(false);
        }
        if (Item.code.StartsWith("Pet-"))
        {
            int id = Item.itemID;
            if (GameCore.core.profile.pets.ContainsKey(id))
            {
                GameCore.core.profile.pets[id].nameCustom = this.renameText.text;
            }
            else
            {
                return;
            }
            if (GameCore.core.profile.equippedPets.ContainsKey(id))
            {
                GameCore.core.profile.equippedPets.Remove(id);
                GameCore.core.profile.equippedPets.Add(id, GameCore.core.profile.pets[id]);
            }
            Item.title = GameCore.core.profile.pets[id].GetTitle();
            Item.Initialize(false);
        }
        if (SaveProfile)
        {
            ProfileLoader.Save(GameCore.core.profile);
        }
    }

    /// <summary>
    /// Applies a purchased store code through a chain of separate ifs. Ring- and Pet- codes
    /// generate a new item from the number after the dash times 5, so Ring-3 passes 15. Whatever
    /// the code, the purchase counter goes up by one at the end, and the profile is saved only when
    /// asked.
    /// </summary>
    public void ApplyUpgrade(string UpgradeCode, bool SaveProfile)
    {
        if(UpgradeCode.StartsWith("Ring-"))
        {
            // int.Parse throws when the part after the dash is not a number.
            GameCore.core.GenerateNewRing(int.Parse(UpgradeCode.Split('-')[1]) * 5);
        }
        if (UpgradeCode.StartsWith("Pet-"))
        {
            GameCore.core.GenerateNewPet(int.Parse(UpgradeCode.Split('-')[1]) * 5);
        }
        // Each tier of a chained upgrade adds one step, so buying AddLife1 to AddLife5 raises life
        // from 0 to 5; the store offers only the next tier, see AddUpgradeItemsToStore.
        if (UpgradeCode == "AddLife1" || UpgradeCode == "AddLife2" || UpgradeCode == "AddLife3" || UpgradeCode == "AddLife4" || UpgradeCode == "AddLife5")
        {
            GameCore.core.profile.upgrades.life++;
        }
        if (UpgradeCode == "AddRage1" || UpgradeCode == "AddRage2" || UpgradeCode == "AddRage3" || UpgradeCode == "AddRage4" || UpgradeCode == "AddRage5")
        {
            GameCore.core.profile.upgrades.increasedRage++;
        }
        if (UpgradeCode == "Counter1" || UpgradeCode == "Counter2" || UpgradeCode == "Counter3")
        {
            GameCore.core.profile.upgrades.autoHit++;
        }
        if (UpgradeCode == "Critical1" || UpgradeCode == "Critical2" || UpgradeCode == "Critical3")
        {
            GameCore.core.profile.upgrades.criticalPuck++;
        }
        if (UpgradeCode == "Preempt1" || UpgradeCode == "Preempt2" || UpgradeCode == "Preempt3")
        {
            GameCore.core.profile.upgrades.autoPreempt++;
        }
        if (UpgradeCode == "HeavyStick1" || UpgradeCode == "HeavyStick2" || UpgradeCode == "HeavyStick3")
        {
            GameCore.core.profile.upgrades.criticalAttack++;
        }
        if (UpgradeCode == "PetWhisperer1" || UpgradeCode == "PetWhisperer2")
        {
            GameCore.core.profile.upgrades.petAbilityBoost++;
        }
        // The third whisperer tier adds 2, so all three tiers together give petAbilityBoost 4.
        if (UpgradeCode == "PetWhisperer3")
        {
            GameCore.core.profile.upgrades.petAbilityBoost += 2;
        }
        if (UpgradeCode == "TisScratch")
        {
            GameCore.core.profile.upgrades.autoPrevent++;
        }
        if (UpgradeCode == "Enrage")
        {
            GameCore.core.profile.upgrades.autoEnrage++;
        }
        if (UpgradeCode == "Adrenaline")
        {
            GameCore.core.profile.upgrades.adrenaline++;
        }
        if (UpgradeCode == "AnyCritical")
        {
            GameCore.core.profile.upgrades.anyCritical++;
        }
        if (UpgradeCode == "QuickStick")
        {
            GameCore.core.profile.upgrades.quickStick++;
        }
        if (UpgradeCode == "QuickCharge")
        {
            GameCore.core.profile.upgrades.quickCharge++;
        }
        if (UpgradeCode == "CaseBoost")
        {
            GameCore.core.profile.upgrades.caseBoost++;
        }
        if (UpgradeCode == "RingBoost")
        {
            GameCore.core.profile.upgrades.ringBoost++;
        }
        if (UpgradeCode == "ExperienceBoost")
        {
            GameCore.core.profile.upgrades.experienceBoost++;
        }
        if (UpgradeCode == "GuaranteedDelivery")
        {
            GameCore.core.profile.upgrades.delivery++;
        }
        // Base special attack codes create the attack and equip it in a fixed slot: PuckStorm 0,
        // Howitzer 1, Enforcer 2, Check 3. Dictionary.Add throws if the attack or slot is already
        // present, so applying a base code a second time fails.
        if (UpgradeCode == "SpecialAttack1-1")
        {
            SpecialAttack puckStorm = new SpecialAttack();
            puckStorm.name = "PuckStorm";
            puckStorm.modifierCooldown = 25f;
            puckStorm.modifierRage = 1f;
            puckStorm.modifierRageStart = 0.5f;
            puckStorm.level = 1f;
            puckStorm.modifierPrimary = 7f;
            puckStorm.modifierSecondary = 0f;
            puckStorm.iconNumber = 9;
            GameCore.core.profile.specialAttacks.Add(puckStorm.name, puckStorm);
            GameCore.core.profile.equippedSpecialAttacks.Add(0, puckStorm.name);
        }
        // Tier codes overwrite one field of an attack already bought; the lookup throws
        // KeyNotFoundException if the base is missing, and the store offers tiers only after the
        // base. The written values are the exact ones the store's purchased checks compare
        // against, so changing one here means changing the matching check too.
        if (UpgradeCode == "SpecialAttack1-2")
        {
            GameCore.core.profile.specialAttacks["PuckStorm"].modifierCooldown = 20f;
        }
        if (UpgradeCode == "SpecialAttack1-3")
        {
            GameCore.core.profile.specialAttacks["PuckStorm"].modifierPrimary = 10f;
        }
        if (UpgradeCode == "SpecialAttack1-4")
        {
            GameCore.core.profile.specialAttacks["PuckStorm"].modifierSecondary = .04f;
        }
        if (UpgradeCode == "SpecialAttack2-1")
        {
            SpecialAttack howitzer = new SpecialAttack();
            howitzer.name = "Howitzer";
            howitzer.modifierCooldown = 30f;
            howitzer.modifierRage = 1f;
            howitzer.modifierRageStart = 1f;
            howitzer.level = 1f;
            howitzer.modifierPrimary = 0f;
            howitzer.modifierSecondary = 0f;
            howitzer.iconNumber = 11;
            GameCore.core.profile.specialAttacks.Add(howitzer.name, howitzer);
            GameCore.core.profile.equippedSpecialAttacks.Add(1, howitzer.name);
        }
        if (UpgradeCode == "SpecialAttack2-2")
        {
            GameCore.core.profile.specialAttacks["Howitzer"].modifierPrimary = 1f;
        }
        if (UpgradeCode == "SpecialAttack2-3")
        {
            GameCore.core.profile.specialAttacks["Howitzer"].modifierSecondary = 0.6f;
        }
        if (UpgradeCode == "SpecialAttack2-4")
        {
            GameCore.core.profile.specialAttacks["Howitzer"].modifierRageStart = 0.75f;
        }
        if (UpgradeCode == "SpecialAttack3-1")
        {
            SpecialAttack enforcer = new SpecialAttack();
            enforcer.name = "Enforcer";
            enforcer.modifierCooldown = 45f;
            enforcer.modifierRage = 0f;
            enforcer.modifierRageStart = 0f;
            enforcer.modifierLife = 1f;
            enforcer.level = 1f;
            enforcer.modifierPrimary = 1f;
            enforcer.modifierSecondary = 0f;
            enforcer.modifierTertiary = 0.25f;
            enforcer.iconNumber = 10;
            GameCore.core.profile.specialAttacks.Add(enforcer.name, enforcer);
            GameCore.core.profile.equippedSpecialAttacks.Add(2, enforcer.name);
        }
        if (UpgradeCode == "SpecialAttack3-2")
        {
            GameCore.core.profile.specialAttacks["Enforcer"].modifierSecondary = 1f;
        }
        if (UpgradeCode == "SpecialAttack3-3")
        {
            GameCore.core.profile.specialAttacks["Enforcer"].modifierPrimary = 2f;
        }
        if (UpgradeCode == "SpecialAttack3-4")
        {
            GameCore.core.profile.specialAttacks["Enforcer"].level = 2f;
        }
        if (UpgradeCode == "SpecialAttack4-1")
        {
            SpecialAttack check = new SpecialAttack();
            check.name = "Check";
            check.modifierCooldown = 60f;
            check.modifierRage = 1f;
            check.modifierRageStart = 1f;
            check.level = 1f;
            check.modifierPrimary = 2f;
            check.iconNumber = 8;
            GameCore.core.profile.specialAttacks.Add(check.name, check);
            GameCore.core.profile.equippedSpecialAttacks.Add(3, check.name);
        }
        if (UpgradeCode == "SpecialAttack4-2")
        {
            GameCore.core.profile.specialAttacks["Check"].modifierRage = 0.65f;
        }
        if (UpgradeCode == "SpecialAttack4-3")
        {
            GameCore.core.profile.specialAttacks["Check"].modifierPrimary = 8f;
        }
        if (UpgradeCode == "SpecialAttack4-4")
        {
            GameCore.core.profile.specialAttacks["Check"].modifierCooldown = 50f;
        }
        // Equipment codes register an item through GameCore.AddEquipment with the code, a number,
        // one to three pairs of master variable name and amount, and the slot it occupies;
        // EquipUpgrade later uses that slot so one item per slot is worn.
        if (UpgradeCode == "Equipment-RabbitsFoot")
        {
            GameCore.core.AddEquipment(UpgradeCode, 0, "masterLuckPercentage", 0.06f, EquipmentSlot.Neck);
        }
        if (UpgradeCode == "Equipment-Horseshoe")
        {
            GameCore.core.AddEquipment(UpgradeCode, 2, "masterSpecialCooldownModifier", 2f, EquipmentSlot.Neck);
        }
        if (UpgradeCode == "Equipment-DollarSign")
        {
            GameCore.core.AddEquipment(UpgradeCode, 1, "masterGoldModifier", 0.25f, EquipmentSlot.Neck);
        }
        if (UpgradeCode == "Equipment-PuzzleBox")
        {
            GameCore.core.AddEquipment(UpgradeCode, 3, "masterGoldModifier", 0.05f, EquipmentSlot.Neck);
        }
        if (UpgradeCode == "Equipment-NeckUber")
        {
            GameCore.core.AddEquipment(UpgradeCode, 4, "masterSpecialCooldownModifier", 1f, "masterGoldModifier", 0.3f, "masterLuckPercentage", 0.075f, EquipmentSlot.Neck);
        }
        if (UpgradeCode == "Equipment-WarmHat")
        {
            GameCore.core.AddEquipment(UpgradeCode, 0, "masterSpecialCooldownModifier", 3f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-Headband")
        {
            GameCore.core.AddEquipment(UpgradeCode, 2, "masterSpecialRageRequirementModifier", 0.1f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-CapBrown")
        {
            GameCore.core.AddEquipment(UpgradeCode, 4, "masterGoldModifier", 0.1f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-CapRedBlue")
        {
            GameCore.core.AddEquipment(UpgradeCode, 6, "masterPuckCriticalPercentage", 0.0175f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-CapWhiteRed")
        {
            GameCore.core.AddEquipment(UpgradeCode, 8, "masterComboTimer", 4f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-CapBlue")
        {
            GameCore.core.AddEquipment(UpgradeCode, 10, "masterRageEnragePercentage", 0.02f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-CapRed")
        {
            GameCore.core.AddEquipment(UpgradeCode, 12, "masterRageHitLoss", -0.075f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-CapOrange")
        {
            GameCore.core.AddEquipment(UpgradeCode, 14, "masterStickRechargeRate", 0.03f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-HatUber")
        {
            GameCore.core.AddEquipment(UpgradeCode, 16, "masterSpecialCooldownModifier", 3f, "masterPuckCriticalPercentage", 0.02f, "masterSpecialRageRequirementModifier", 0.05f, EquipmentSlot.Head);
        }
        if (UpgradeCode == "Equipment-BattleDamage")
        {
            GameCore.core.AddEquipment(UpgradeCode, 2, "masterDamageAvoidCriticalPercentage", 0.02f, EquipmentSlot.Face);
        }
        if (UpgradeCode == "Equipment-ShadesCool")
        {
            GameCore.core.AddEquipment(UpgradeCode, 4, "masterEnemyMissPercentage", 0.03f, EquipmentSlot.Face);
        }
        if (UpgradeCode == "Equipment-ShadesRuby")
        {
            GameCore.core.AddEquipment(UpgradeCode, 6, "masterPuckWeakSpotForgivnessPercentage", 0.03f, EquipmentSlot.Face);
        }
        if (UpgradeCode == "Equipment-PlayoffBeard")
        {
            GameCore.core.AddEquipment(UpgradeCode, 8, "masterLuckPercentage", 0.12f, EquipmentSlot.Face);
        }
        if (UpgradeCode == "Equipment-GoldenMask")
        {
            GameCore.core.AddEquipment(UpgradeCode, 0, "masterRageHitLoss", -0.15f, "masterSpecialRageCostModifier", 0.2f, EquipmentSlot.Face);
        }
        if (UpgradeCode == "Equipment-MaskUber")
        {
            GameCore.core.AddEquipment(UpgradeCode, 10, "masterEnemyMissPercentage", 0.04f, "masterDamageAvoidCriticalPercentage", 0.03f, EquipmentSlot.Face);
        }
        if (UpgradeCode == "Equipment-PuckBlade")
        {
            GameCore.core.AddEquipment(UpgradeCode, 1, "masterPuckDecapitationPercentage", 0.04f, EquipmentSlot.Puck);
        }
        if (UpgradeCode == "Equipment-PuckBurger")
        {
            GameCore.core.AddEquipment(UpgradeCode, 2, "masterPuckFoodModifier", 0.03f, EquipmentSlot.Puck);
        }
        if (UpgradeCode == "Equipment-PuckRainbow")
        {
            GameCore.core.AddEquipment(UpgradeCode, 3, "masterPuckRainbowKillPercentage", 0.035f, EquipmentSlot.Puck);
        }
        if (UpgradeCode == "Equipment-ToiletPaper")
        {
            GameCore.core.AddEquipment(UpgradeCode, 4, "masterToiletPaperExplosionPercentage", 0.05f, EquipmentSlot.Puck);
        }
        if (UpgradeCode == "Equipment-PuckUber")
        {
            GameCore.core.AddEquipment(UpgradeCode, 5, "masterPuckMagicMisslePercentage", 0.025f, "masterPuckCriticalPercentage", 0.01f, EquipmentSlot.Puck);
        }
        // Counted for every code that reaches here, known or not; the main menu hint in Start
        // reads this counter.
        GameCore.core.profile.statisticsTotals.upgradesPurchased++;
        if (SaveProfile)
        {
            ProfileLoader.Save(GameCore.core.profile);
        }
    }

    /// <summary>
    /// Grants level rewards that change profile data: Level-2 and Level-7 add coins and Level-3
    /// adds a fixed pet; other level codes only save and run the level achievements. The save
    /// happens before achievements are processed.
    /// </summary>
    public void ApplyLevelUp(string UpgradeCode, bool SaveProfile = true)
    {
        if (UpgradeCode == "Level-2")
        {
            GameCore.core.AdjustCoins(500f);
        }
        if (UpgradeCode == "Level-3")
        {
            // The reward pet is built field by field with a fresh id and enters profile.pets
            // unequipped.
            Pet ketchup = new Pet();
            ketchup.itemLevel = 4f;
            ketchup.level = 1f;
            ketchup.maxLevel = 4f;
            ketchup.imageNumber = 3;
            ketchup.iconNumber = 42;
            ketchup.nameType = "Eagle";
            ketchup.movementType = "fl";
            ketchup.id = GameCore.core.GenerateNewPetID();
            ketchup.nameName = "Ketchup";
            ketchup.nameCustom = "Ketchup";
            ketchup.modifierSpecialType = "specialMedic";
            ketchup.modifierPrimary = 0.02f;
            ketchup.modifierPrimaryVariable = "masterGoldModifierBosses";
            GameCore.core.profile.pets.Add(ketchup.id, ketchup);
        }
        if (UpgradeCode == "Level-7")
        {
            GameCore.core.AdjustCoins(2500f);
        }
        if (SaveProfile)
        {
            ProfileLoader.Save(GameCore.core.profile);
        }
        GameCore.core.ProcessLevelAchievements();
    }

    /// <summary>
    /// Equips a ring, pet or equipment by code, plays the equip sound and saves when asked. Rings
    /// are added if owned and not yet equipped, with no count limit here; pets replace whatever pet
    /// was equipped; equipment replaces the item in its slot.
    /// </summary>
    public void EquipUpgrade(string UpgradeCode, bool SaveProfile)
    {
        if (UpgradeCode.StartsWith("Ring-"))
        {
            int key = int.Parse(UpgradeCode.Split('-')[1]);
            if (!GameCore.core.profile.equippedRings.ContainsKey(key) && GameCore.core.profile.rings.ContainsKey(key))
            {
                GameCore.core.profile.equippedRings.Add(key, GameCore.core.profile.rings[key]);
            }
        }
        else if (UpgradeCode.StartsWith("Pet-"))
        {
            int key = int.Parse(UpgradeCode.Split('-')[1]);
            if (GameCore.core.profile.equippedPets.Count > 0)
            {
                // Clearing first keeps at most one entry in the equipped pet dictionary.
                GameCore.core.profile.equippedPets.Clear();
            }
            if (!GameCore.core.profile.equippedPets.ContainsKey(key) && GameCore.core.profile.pets.ContainsKey(key))
            {
                GameCore.core.profile.equippedPets.Add(key, GameCore.core.profile.pets[key]);
            }
        }
        else
        {
            // The indexer throws KeyNotFoundException for equipment that is not owned.
            Equipment equipment = GameCore.core.profile.equipment[UpgradeCode];
            if (GameCore.core.profile.equippedEquipment.ContainsKey(equipment.equipmentSlot))
            {
                GameCore.core.profile.equippedEquipment.Remove(equipment.equipmentSlot);
            }
            // equippedEquipment maps slot to code, so a new item in an occupied slot replaces the
            // old one: Warm Hat then Brown Cap leaves only Brown Cap in the Head slot.
            GameCore.core.profile.equippedEquipment.Add(equipment.equipmentSlot, UpgradeCode);
        }
        GameCore.core.PlaySound("Equip");
        if (SaveProfile)
        {
            ProfileLoader.Save(GameCore.core.profile);
        }
    }

    /// <summary>
    /// Unequips by code: rings and pets leave their equipped dictionaries by id, equipment leaves
    /// by its slot; owned items are not touched.
    /// </summary>
    public void RemoveUpgrade(string UpgradeCode, bool SaveProfile)
    {
        if (UpgradeCode.StartsWith("Ring-"))
        {
            int key = int.Parse(UpgradeCode.Split('-')[1]);
            if (GameCore.core.profile.equippedRings.ContainsKey(key))
            {
                GameCore.core.profile.equippedRings.Remove(key);
            }
        }
        else if (UpgradeCode.StartsWith("Pet-"))
        {
            int key = int.Parse(UpgradeCode.Split('-')[1]);
            if (GameCore.core.profile.equippedPets.ContainsKey(key))
            {
                GameCore.core.profile.equippedPets.Remove(key);
            }
        }
        else
        {
            Equipment equipment = GameCore.core.profile.equipment[UpgradeCode];
            if (GameCore.core.profile.equippedEquipment.ContainsKey(equipment.equipmentSlot))
            {
                GameCore.core.profile.equippedEquipment.Remove(equipment.equipmentSlot);
            }
        }
        if (SaveProfile)
        {
            ProfileLoader.Save(GameCore.core.profile);
        }
    }

    /// <summary>
    /// Runs when the purchase dialog is confirmed: closes the dialog, applies the code, records the
    /// spend, subtracts the coins and checks purchase achievements. ApplyUpgrade is called with
    /// SaveProfile false, and this method does not save afterwards.
    /// </summary>
    public void ConfirmPurchase(string confirmCode, float confirmCost)
    {
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Store", "Buy", confirmCode, (long)confirmCost);
        this.SettingsCanvas.gameObject.SetActive(false);
        this.foreground.enabled = false;
        this.foreground.color = Color.clear;
        ApplyUpgrade(confirmCode, false);
        GameCore.core.profile.statisticsTotals.goldSpent += confirmCost;
        // The cost goes to AdjustCoins as a negative amount to subtract it.
        GameCore.core.AdjustCoins(-confirmCost);
        GameCore.core.PlaySound("Purchase");
        GameCore.core.ProcessPurchaseAchievements();
    }

    /// <summary>
    /// Sale confirmation: confirmCost is the halved price from SellUpgrade, credited and added to
    /// the sales statistics after the item is removed.
    /// </summary>
    public void ConfirmSale(StoreItem Item, float confirmCost)
    {
        if (Item.code.StartsWith("Ring-") && this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Store", "Sell", "Ring", (long)confirmCost);
        if (Item.code.StartsWith("Pet-") && this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Store", "Sell", "Pet", (long)confirmCost);
        this.SettingsCanvas.gameObject.SetActive(false);
        this.foreground.enabled = false;
        this.foreground.color = Color.clear;
        ApplySale(Item, false);
        GameCore.core.profile.statisticsTotals.equipmentSold++;
        GameCore.core.profile.statisticsTotals.goldFromSales += confirmCost;
        GameCore.core.AdjustCoins(confirmCost);
        GameCore.core.PlaySound("Purchase");
        GameCore.core.ProcessPurchaseAchievements();
    }

    /// <summary>
    /// Upgrade confirmation with the doubled price from UpgradeEquipment; after the upgrade the
    /// row's title, description and cost are re-read from the upgraded ring or pet, and the row is
    /// redrawn and flashed.
    /// </summary>
    public void ConfirmUpgradeEquipment(StoreItem Item, float confirmCost)
    {
        if (Item.code.StartsWith("Ring-") && this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Store", "Upgrade", "Ring", (long)confirmCost);
        if (Item.code.StartsWith("Pet-") && this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Store", "Upgrade", "Pet", (long)confirmCost);
        this.SettingsCanvas.gameObject.SetActive(false);
        this.foreground.enabled = false;
        this.foreground.color = Color.clear;
        ApplyEquipmentUpgrade(Item, false);
        GameCore.core.profile.statisticsTotals.equipmentUpgrades++;
        GameCore.core.profile.statisticsTotals.goldSpent += confirmCost;
        GameCore.core.AdjustCoins(-confirmCost);
        GameCore.core.PlaySound("Purchase");
        if (Item.code.StartsWith("Ring-"))
        {
            // Read by itemID after the upgrade; the indexer throws KeyNotFoundException when the
            // item is not owned.
            Ring ring = GameCore.core.profile.rings[Item.itemID];
            Item.title = ring.GetTitle();
            Item.description = ring.GetDescription();
            Item.cost = ring.GetCost();
        }
        if (Item.code.StartsWith("Pet-"))
        {
            Pet pet = GameCore.core.profile.pets[Item.itemID];
            Item.title = pet.GetTitle();
            Item.description = pet.GetDescription();
            Item.cost = pet.GetCost();
        }
        Item.Initialize(false);
        Item.FlashBackgroundPurchase();
        GameCore.core.ProcessPurchaseAchievements();
    }

    /// <summary>
    /// Rename confirmation: closes the field, applies the name and refreshes the row; the item is
    /// looked up again by itemID, which throws KeyNotFoundException if it is no longer owned.
    /// </summary>
    public void ConfirmRenameEquipment(StoreItem Item)
    {
        if (Item.code.StartsWith("Ring-") && this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Store", "Rename", "Ring", 0);
        if (Item.code.StartsWith("Pet-") && this.googleAnalytics != null)
            this.googleAnalytics.LogEvent("Store", "Rename", "Pet", 0);
        this.RenameCanvas.gameObject.SetActive(false);
        this.foreground.enabled = false;
        this.foreground.color = Color.clear;
        ApplyEquipmentRename(Item, false);
        GameCore.core.PlaySound("Purchase");
        if (Item.code.StartsWith("Ring-"))
        {
            Ring ring = GameCore.core.profile.rings[Item.itemID];
            ring.nameCustom = this.renameText.text;
            Item.title = ring.GetTitle();
        }
        if (Item.code.StartsWith("Pet-"))
        {
            Pet pet = GameCore.core.profile.pets[Item.itemID];
            pet.nameCustom = this.renameText.text;
            Item.title = pet.GetTitle();
        }
        Item.Initialize(false);
        Item.FlashBackgroundPurchase();
    }

    /// <summary>
    /// Each Load...Store method follows the same order: hide the chooser, destroy old rows, set the
    /// page title and storeMode, then build rows, so AddItemToPanel starts from position 0 with
    /// indent 0.
    /// </summary>
    public void LoadUpgradeStore()
    {
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogScreen("UpgradeShop-UpgradesAbilities");
        HideStoreSelector();
        ResetStoreItems();
        this.statScore.text = "Upgrades & Abilities";
        this.storeMode = 0;
        AddUpgradeItemsToStore();
    }

    public void LoadSpecialAttackStore()
    {
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogScreen("UpgradeShop-SpecialAttacks");
        HideStoreSelector();
        ResetStoreItems();
        this.statScore.text = "Special Attacks";
        this.storeMode = 1;
        AddSpecialAttackItemsToStore();
    }

    public void LoadConsumableStore()
    {
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogScreen("UpgradeShop-Consumables");
        HideStoreSelector();
        ResetStoreItems();
        this.statScore.text = "Consumables";
        this.storeMode = 3;
        AddConsumableItemsToStore();
    }

    public void LoadEquipmentStore()
    {
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogScreen("UpgradeShop-Equipment");
        HideStoreSelector();
        ResetStoreItems();
        this.statScore.text = "Equipment & Pets";
        this.storeMode = 2;
        AddEquipmentItemsToStore();
    }

    /// <summary>
    /// Level reward screen: builds the reward rows, then either scrolls to the current level and
    /// starts the experience animation or, with nothing pending or level 26 reached, enables the
    /// Back button straight away.
    /// </summary>
    public void LoadLevelProgress()
    {
        if (this.googleAnalytics != null)
            this.googleAnalytics.LogScreen("LevelProgress");
        ResetStoreItems();
        this.storeMode = 4;
        AddLevelItemsToStore();
        if (GameCore.core.profile.perceivedExperience < GameCore.core.profile.experience && GameCore.core.profile.perceivedLevel < 26)
        {
            // Moves the list by 1.05 world units per level above 3 so the current level's row
            // comes into view: perceived level 10 shifts it by 7.35.
            this.itemPanel.Translate(0f, (1.05f * (GameCore.core.profile.perceivedLevel - 3f)), 0f);
            this.StartCoroutine(LevelUp());
        }
        else
        {
            // GameObject.Find matches by name and only finds active objects, so the scene needs an
            // active object named Back carrying a Button.
            GameObject.Find("Back").GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Animates perceived experience up to real experience one level at a time, beeping as the bar
    /// fills, playing the level bar's level-up and pausing 2.7 s after each completed level, then
    /// enabling Back.
    /// </summary>
    public IEnumerator LevelUp()
    {
        // The level bar is looked up once; the scene must contain one, because the level-up step
        // calls into it.
        LevelBar bar = FindObjectOfType<LevelBar>();

        bool levelUp = true;

        // The condition reads perceivedLevel afresh each pass; nothing in this method changes it,
        // so moving on to the next level depends on LevelBar.LevelUp.
        while (GameCore.core.profile.perceivedExperience < GameCore.core.profile.experience && GameCore.core.profile.perceivedLevel < 26)
        {
            float currentExp = GameCore.core.profile.perceivedExperience;
            // startingExp is the threshold the perceived level began at and endingExpLevel the one
            // it ends at; endingExp is this pass's fill target.
            float startingExp = GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.perceivedLevel - 1);
            float endingExp = GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.perceivedLevel);
            float endingExpLevel = GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.perceivedLevel);

            // When real experience ends inside this level, the target is capped there and no
            // level-up is played.
            if (endingExp > GameCore.core.profile.experience)
            {
                endingExp = GameCore.core.profile.experience;
                levelUp = false;
            }
            // Share of the level's span this pass fills, floored at 0.5; it scales the speed below
            // so a short partial fill is not slowed to a crawl.
            float pct = (endingExp - startingExp) / (endingExpLevel - startingExp);
            if (pct < 0.5f)
            {
                pct = 0.5f;
            }

            float chirpWait = 0f;

            // Speed is span / 2.45 times that share per second: a full level fills in about 2.45
            // s, and filling 300 of a 1000 span uses share 0.5, about 204 per second, so roughly
            // 1.5 s.
            for (float i = currentExp; i < endingExp; i += ((endingExpLevel - startingExp) / 2.45f * pct) * Time.deltaTime)
            {
                chirpWait += Time.deltaTime;
                // Beep spacing shrinks from 0.3 s toward 0.08 s as i approaches endingExpLevel;
                // the ratio uses total experience, so filling from 1000 to 2000 starts near 0.19
                // s.
                if (chirpWait > 0.3f - (0.22f) * (i / endingExpLevel))
                {
                    chirpWait = 0f;
                    GameCore.core.PlaySound("Beep");
                }

                GameCore.core.profile.perceivedExperience = i;
                yield return 0;
            }
            // Snaps to the exact target, since the loop stops at the last step below it.
            GameCore.core.profile.perceivedExperience = endingExp;
            if (levelUp && GameCore.core.profile.perceivedLevel < 26)
            {
                bar.LevelUp(true, false);
                yield return new WaitForSeconds(2.7f);
            }
        }
        // Final sync with real experience in case the loop stopped at the level cap.
        GameCore.core.profile.perceivedExperience = GameCore.core.profile.experience;
        GameObject.Find("Back").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// The header button cycles upgrades, special attacks, equipment and back to upgrades; on the
    /// consumable or level pages (storeMode 3 or 4) it does nothing.
    /// </summary>
    public void ToggleStoreType()
    {
        if (storeMode == 0)
        {
            LoadSpecialAttackStore();
        }
        else if (storeMode == 1)
        {
            LoadEquipmentStore();
        }
        else if (storeMode == 2)
        {
            LoadUpgradeStore();
        }
    }

    public void HideStoreSelector()
    {
        storeTypePanel.SetActive(false);
        itemCanvas.SetActive(true);
        storeHeaderButton.SetActive(true);
    }

    /// <summary>
    /// Destroys every row, starts a fresh list, shrinks the panel back to 100 and puts the cursor
    /// and indent at zero. Destroy takes effect at the end of the frame, so old rows are still
    /// present until then.
    /// </summary>
    public void ResetStoreItems()
    {
        foreach (StoreItem item in this.storeItems)
        {
            Destroy(item.gameObject);
        }
        storeItems = new List<StoreItem>();
        this.itemPanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 100f);
        itemPosition = 0f;
        requiredIndent = 0f;
    }

    /// <summary>
    /// Four special attacks, each a base row available from the start plus three tier rows
    /// available once the base is owned; purchased checks compare with the exact values
    /// ApplyUpgrade writes. Spaces of (0, 1) between tiers put every tier at indent 1 under its
    /// base, and (0.4, 0) between families adds a gap and returns to indent 0. Rows go by price, so
    /// tier codes are not in numeric order.
    /// </summary>
    public void AddSpecialAttackItemsToStore()
    {
        this.AddItemToPanel("Puck Storm", "Flick a random chunk of 7 pucks. Consumes all of your rage but only requires 50% rage. Cooldown: 25 seconds.", 500f, "SpecialAttack1-1", GameCore.core.storeIcons[29], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("PuckStorm");
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Puck Storm - Refractory Training", "Reduces the cooldown of Puck Storm to 20 seconds.", 2000f, "SpecialAttack1-2", GameCore.core.storeIcons[30], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("PuckStorm") && GameCore.core.profile.specialAttacks["PuckStorm"].modifierCooldown == 20f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("PuckStorm");
        });
        AddSpaceToPanel(0f, 1f);
        this.AddItemToPanel("Puck Storm - Hail Warning", "Adds a large chance that pucks launched by Puck Storm go critical. Stacks with Critical Slapshot upgrades. ", 10000f, "SpecialAttack1-4", GameCore.core.storeIcons[30], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("PuckStorm") && GameCore.core.profile.specialAttacks["PuckStorm"].modifierSecondary == .04f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("PuckStorm");
        });
        AddSpaceToPanel(0f, 1f);
        this.AddItemToPanel("Puck Storm - Fish In a Barrel", "Adds 3 more pucks to Puck Storm for a total of 10.", 20000f, "SpecialAttack1-3", GameCore.core.storeIcons[31], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("PuckStorm") && GameCore.core.profile.specialAttacks["PuckStorm"].modifierPrimary == 10f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("PuckStorm");
        });
        AddSpaceToPanel(0.4f, 0f);
        this.AddItemToPanel("The Howitzer", "The next 3 shots travel through all obstacles. Requires full rage and consumes all of the rage meter. Cooldown: 30 seconds.", 1000f, "SpecialAttack2-1", GameCore.core.storeIcons[25], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Howitzer");
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("The Howitzer - Armor Piercing Rounds", "Howitzer shots now damage through helmets and other defensive equipment!", 3750f, "SpecialAttack2-2", GameCore.core.storeIcons[26], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Howitzer") && GameCore.core.profile.specialAttacks["Howitzer"].modifierPrimary == 1f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Howitzer");
        });
        AddSpaceToPanel(0f, 1f);

        this.AddItemToPanel("The Howitzer - Trigger Finger", "Howitzer rage requirement is reduced by 25%!", 15000f, "SpecialAttack2-4", GameCore.core.storeIcons[26], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Howitzer") && GameCore.core.profile.specialAttacks["Howitzer"].modifierRageStart == 0.75f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Howitzer");
        });
        AddSpaceToPanel(0f, 1f);

        this.AddItemToPanel("The Howitzer - Hat-Trick", "Howitzer shots have a 60% chance to shoot 3 pucks!", 30000f, "SpecialAttack2-3", GameCore.core.storeIcons[27], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Howitzer") && GameCore.core.profile.specialAttacks["Howitzer"].modifierSecondary == 0.6f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Howitzer");
        });
        AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Enforcer Stance", "Increases rage & stick meter accumulation, and speeds up puck charging, until hit, where the player releases a damaging blast. Deals one damage to the player when activated. Cooldown: 45 seconds.", 2000f, "SpecialAttack3-1", GameCore.core.storeIcons[19], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Enforcer");
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Enforcer Stance - Havin' A Bad Day", "The player becomes enraged when hit while Enforcer Stance is active.", 7500f, "SpecialAttack3-2", GameCore.core.storeIcons[20], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Enforcer") && GameCore.core.profile.specialAttacks["Enforcer"].modifierSecondary == 1f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Enforcer");
        });
        AddSpaceToPanel(0f, 1f);

        this.AddItemToPanel("Enforcer Stance - Gone Berserk", "If the player is at one life, Inforcer Stance can now be used and has no cost!", 20000f, "SpecialAttack3-4", GameCore.core.storeIcons[20], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Enforcer") && GameCore.core.profile.specialAttacks["Enforcer"].level == 2f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Enforcer");
        });
        AddSpaceToPanel(0f, 1f);

        this.AddItemToPanel("Enforcer Stance - Split the D", "The player must get hit twice to lose Enforcer Stance!", 40000f, "SpecialAttack3-3", GameCore.core.storeIcons[21], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Enforcer") && GameCore.core.profile.specialAttacks["Enforcer"].modifierPrimary == 2f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Enforcer");
        });
        AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Better Check Yo'self", "Deal a double damage slam to all enemies and projectiles! Requires full rage and consumes all of the rage meter. Cooldown: 60 seconds.", 4000f, "SpecialAttack4-1", GameCore.core.storeIcons[12], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Check");
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Better Check Yo'self - Grinders Edge", "Reduces rage consumption of Better Check Yo'self by 35%!", 12500f, "SpecialAttack4-2", GameCore.core.storeIcons[13], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Check") && GameCore.core.profile.specialAttacks["Check"].modifierRage == 0.65f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Check");
        });
        AddSpaceToPanel(0f, 1f);

        this.AddItemToPanel("Better Check Yo'self - Swift Punishment", "Cooldown period is reduced by 10 seconds!", 25000f, "SpecialAttack4-4", GameCore.core.storeIcons[13], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Check") && GameCore.core.profile.specialAttacks["Check"].modifierCooldown == 50f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Check");
        });
        AddSpaceToPanel(0f, 1f);

        this.AddItemToPanel("Better Check Yo'self - Turnbuckle Charge", "Increases damage to 8x damage!", 50000f, "SpecialAttack4-3", GameCore.core.storeIcons[14], delegate (int itemID)
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Check") && GameCore.core.profile.specialAttacks["Check"].modifierPrimary == 8f;
        }, delegate
        {
            return GameCore.core.profile.specialAttacks.ContainsKey("Check");
        });
    }

    public void AddConsumableItemsToStore()
    {

    }

    /// <summary>
    /// One row per level from 2 to 26, shown as purchased once the perceived level reaches it and
    /// never offered for purchase; Level- codes force indent 0, so the rows stack flush. Every row
    /// here passes a cost of -3.
    /// </summary>
    public void AddLevelItemsToStore()
    {
        this.AddItemToPanel("500 Gold", "If you were to spend it all in one place I suggest the upgrade shop.", -3f, "Level-2", GameCore.core.storeIcons[59], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 2;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Ketchup The Eagle Medic", "Have fun flying your first pet, that is if you don't forget to equip him.", -3f, "Level-3", GameCore.core.storeIcons[42], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 3;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("+5% Stick Recharge Rate", "It's not the size of the stick, it's how you use it.", -3f, "Level-4", GameCore.core.storeIcons[22], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 4;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Item Grab Unlocked", "You are now able to tap your item slot when empty to save the next item even if you would have otherwise automatically used it.", -3f, "Level-5", GameCore.core.storeIcons[55], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 5;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("+5% Rage", "Don't you hate it when people creep into the intersection just to barely move when the light turns green...", -3f, "Level-6", GameCore.core.storeIcons[32], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 6;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("2500 Gold & +5% Gold From Enemies", "Better stash it before people wonder where you got it.", -3f, "Level-7", GameCore.core.storeIcons[58], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 7;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("+15% Counterattack & +2% Luck", "An eye for an eye, a tooth for a tooth. Then maybe steal his car later.", -3f, "Level-8", GameCore.core.storeIcons[19], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 8;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("-5% Special Attack Cooldown Speed", "Staying in the penalty box is more of a suggestion really.", -3f, "Level-9", GameCore.core.storeIcons[30], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 9;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("+5% Preemptive Attack", "I think that guy over there is thinking about looking at you funny.", -3f, "Level-10", GameCore.core.storeIcons[5], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 10;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("-50% Rage Loss From Stray Pucks", "Half of the rage loss after too many missed pucks means more time figuring out where they are all coming from.", -3f, "Level-11", GameCore.core.storeIcons[33], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 11;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("25% Chance Magic Wave Attack Does 2x Damage", "I don't think 'wave to the crowd' means what you think it means.", -3f, "Level-12", GameCore.core.storeIcons[64], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 12;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("+15% Gold From Bosses", "It's probably better they don't carry all that cash around anyway.", -3f, "Level-13", GameCore.core.storeIcons[54], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 13;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("-15% Rage Loss When Hit", "I'd tell you to calm down but that only makes you more angry.", -3f, "Level-14", GameCore.core.storeIcons[12], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 14;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("+5% Stick Recharge & +5% Rage", "Remember that time when your friends friend came to the party and didn't bring anything?", -3f, "Level-15", GameCore.core.storeIcons[34], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 15;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Sucka Shield Does Damage When Lost", "Teach them not to wail on the guy who's all glowing and sparkly.", -3f, "Level-16", GameCore.core.storeIcons[63], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 16;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("-5% Special Cooldown Speed & +5% Preemptive Attack", "Waving it around will not make it cool off faster.", -3f, "Level-17", GameCore.core.storeIcons[31], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 17;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("+15% Gold From Enemies & Chance Gold Bars Become Emeralds", "It's a wonder we don't use this technology on our own gold.", -3f, "Level-18", GameCore.core.storeIcons[59], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 18;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("No Rage Loss From Stray Pucks", "A puck in the face is worth two in the gut - David Hasselhoff", -3f, "Level-19", GameCore.core.storeIcons[35], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 19;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Start With 3x Combo Multiplier", "If you get into a fight and noone is there to count combos than did it really happen?", -3f, "Level-20", GameCore.core.storeIcons[15], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 20;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Grenades do 2x As Much Damage & +10% Gold From Bosses", "I'm pretty sure even a normal grenade would kill you but no sense cheaping out.", -3f, "Level-21", GameCore.core.storeIcons[68], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 21;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Poison Now Also Enrages", "I don't know why it didn't before.", -3f, "Level-22", GameCore.core.storeIcons[62], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 22;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("+25% Gold in Cases", "If you can get the damn things open.", -3f, "Level-23", GameCore.core.storeIcons[72], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 23;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Increased Case Chance", "What cha gonna do with all that junk.", -3f, "Level-24", GameCore.core.storeIcons[61], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 24;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Uber Equipment Unlocked!", "They were in the equipment room the whole time behind a case of pretzels marked pucks.", -3f, "Level-25", GameCore.core.storeIcons[48], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 25;
        }, delegate
        {
            return false;
        });
        this.AddItemToPanel("Charged Shots Deal 3x Damage During Enforcer Stance", "If rage can be transferred to inanimate objects I would be really careful around punching bags and office printers.", -3f, "Level-26", GameCore.core.storeIcons[48], delegate (int itemID)
        {
            return GameCore.core.profile.perceivedLevel >= 26;
        }, delegate
        {
            return false;
        });
    }

    /// <summary>
    /// Rings and pets come from the profile, one row per owned item in dictionary enumeration
    /// order, with code Ring-id or Pet-id and itemID set so the purchased and equipped checks use
    /// the id; an empty collection gets a subtext note instead. Fixed equipment rows use itemID 0
    /// and check ownership by code. The uber items are offered only from profile level 25.
    /// </summary>
    public void AddEquipmentItemsToStore()
    {
        this.AddCategoryToPanel("Rings", false);

        if (GameCore.core.profile.rings.Count == 0)
        {
            this.AddCategoryToPanel("Find cases in game to get rings!", true);
        }
        else
        {
            foreach (KeyValuePair<int, SuperPuckJamData.Ring> pair in GameCore.core.profile.rings)
            {
                SuperPuckJamData.Ring r = pair.Value;
                // r.GetCost() passes through AddItemToPanel's discount like any other price.
                this.AddItemToPanel(r.GetTitle(), r.GetDescription(), r.GetCost(), "Ring-" + r.id, GameCore.core.storeIcons[r.iconNumber], delegate (int itemID)
                {
                    return GameCore.core.profile.rings.ContainsKey(itemID);
                }, delegate
                {
                    return true;
                }, true, delegate (int itemID)
                {
                    return GameCore.core.profile.equippedRings.ContainsKey(itemID);
                }, true, r.id);
            }
        }

        this.AddCategoryToPanel("Pets", false);

        if (GameCore.core.profile.pets.Count == 0)
        {
            this.AddCategoryToPanel("Find cases in game to get pets!", true);
        }
        else
        {
            foreach (KeyValuePair<int, SuperPuckJamData.Pet> pair in GameCore.core.profile.pets)
            {
                SuperPuckJamData.Pet p = pair.Value;
                this.AddItemToPanel(p.GetTitle(), p.GetDescription(), p.GetCost(), "Pet-" + p.id, GameCore.core.storeIcons[p.iconNumber], delegate (int itemID)
                {
                    return GameCore.core.profile.pets.ContainsKey(itemID);
                }, delegate
                {
                    return true;
                }, true, delegate (int itemID)
                {
                    return GameCore.core.profile.equippedPets.ContainsKey(itemID);
                }, true, p.id);
            }
        }

        this.AddCategoryToPanel("Head", false);

        this.AddItemToPanel("Warm Hat", "Keeps you warm while your stick stays cool. Gives a large decrease in the cooldown of all special attacks!", 50000f, "Equipment-WarmHat", GameCore.core.storeIcons[39], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-WarmHat");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            // ContainsValue searches the slot map's values, because that map is keyed by slot, not
            // by code.
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-WarmHat");
        }, true, 0);

        this.AddItemToPanel("'80s Headband", "Leftover from your training montage. Lowers the rage requirement of all special attacks!", 25000f, "Equipment-Headband", GameCore.core.storeIcons[39], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-Headband");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-Headband");
        }, true, 0);

        this.AddItemToPanel("Brown Cap", "It's brown. Gives a small increase in gold gained from enemies.", 10000f, "Equipment-CapBrown", GameCore.core.storeIcons[39], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-CapBrown");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-CapBrown");
        }, true, 0);

        this.AddItemToPanel("Red/Blue Cap", "It's red and blue. Gives a small increase to the chance of critical attacks.", 10000f, "Equipment-CapRedBlue", GameCore.core.storeIcons[39], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-CapRedBlue");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-CapRedBlue");
        }, true, 0);

        this.AddItemToPanel("White/Red Cap", "It's white and red. Gives a small increase to the time you have to keep a combo going.", 10000f, "Equipment-CapWhiteRed", GameCore.core.storeIcons[39], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-CapWhiteRed");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-CapWhiteRed");
        }, true, 0);

        this.AddItemToPanel("Blue Cap", "It's blue. Gives a small chance of becoming instantly enraged on hit!", 10000f, "Equipment-CapBlue", GameCore.core.storeIcons[39], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-CapBlue");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-CapBlue");
        }, true, 0);

        this.AddItemToPanel("Red Cap", "It's red. Gives a small decrease to rage reduction from hits.", 10000f, "Equipment-CapRed", GameCore.core.storeIcons[39], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-CapRed");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-CapRed");
        }, true, 0);

        this.AddItemToPanel("Orange Cap", "It's orange. Gives a small increase to stick recharge speed.", 10000f, "Equipment-CapOrange", GameCore.core.storeIcons[39], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-CapOrange");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-CapOrange");
        }, true, 0);

        this.AddItemToPanel("Super Hair", "Uber. You know the kind of hair we mean. Lowers cooldown & rage requirement of special attacks and increases critical attacks!", 75000f, "Equipment-HatUber", GameCore.core.storeIcons[50], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-HatUber");
        }, delegate
        {
            return GameCore.core.profile.level >= 25;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-HatUber");
        }, true, 0);

        this.AddCategoryToPanel("Face", false);

        this.AddItemToPanel("Battle Damage", "Bruises shmuses! Gives a small chance of negating a double damage attack! Stacks with 'Tis But A Scratch", 25000f, "Equipment-BattleDamage", GameCore.core.storeIcons[38], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-BattleDamage");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-BattleDamage");
        }, true, 0);

        this.AddItemToPanel("Playoff Beard", "Others probably think you look gross but who cares! Gives an increase of luck for certain random events!", 25000f, "Equipment-PlayoffBeard", GameCore.core.storeIcons[38], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-PlayoffBeard");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-PlayoffBeard");
        }, true, 0);

        this.AddItemToPanel("Cool Dude Shades", "Enemies might miss attacking you on the grounds that you are just so cool.", 50000f, "Equipment-ShadesCool", GameCore.core.storeIcons[38], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-ShadesCool");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-ShadesCool");
        }, true, 0);

        this.AddItemToPanel("Ruby Specs", "Made of some special technology or something, I dunno. Helps you find an enemies weak spot when you might otherwise have missed it.", 50000f, "Equipment-ShadesRuby", GameCore.core.storeIcons[38], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-ShadesRuby");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-ShadesRuby");
        }, true, 0);

        this.AddItemToPanel("The Golden Mask", "Special attacks leave some rage on the rage meter and being hit reduces the rage meter less!", 50000f, "Equipment-GoldenMask", GameCore.core.storeIcons[38], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-GoldenMask");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-GoldenMask");
        }, true, 0);

        this.AddItemToPanel("Prismatic Guise", "Uber. This mask fills you with way too much power and causes a chance of both enemies and double damage attacks to miss!", 75000f, "Equipment-MaskUber", GameCore.core.storeIcons[49], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-MaskUber");
        }, delegate
        {
            return GameCore.core.profile.level >= 25;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-MaskUber");
        }, true, 0);

        this.AddCategoryToPanel("Neck", false);

        this.AddItemToPanel("Rabbits Foot", "He won't need this anymore. Gives a small increase of luck for certain random events.", 25000f, "Equipment-RabbitsFoot", GameCore.core.storeIcons[37], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-RabbitsFoot");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-RabbitsFoot");
        }, true, 0);

        this.AddItemToPanel("Gilded Horseshoe", "Heavy but lowers the cooldown time of all special attacks!", 50000f, "Equipment-Horseshoe", GameCore.core.storeIcons[37], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-Horseshoe");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-Horseshoe");
        }, true, 0);

        this.AddItemToPanel("Gold Cash Money Chain", "Just because. Gives a boost to gold earned from defeating enemies!", 75000f, "Equipment-DollarSign", GameCore.core.storeIcons[37], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-DollarSign");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-DollarSign");
        }, true, 0);

        this.AddItemToPanel("That Puzzle Box", "Gives a small chance of all kinds of crazy stuff happening!", 100000, "Equipment-PuzzleBox", GameCore.core.storeIcons[37], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-PuzzleBox");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-PuzzleBox");
        }, true, 0);

        this.AddItemToPanel("Chick Magnet", "Uber. Rawr! Says something on the back that roughly translates to 'Get Lucky, Make Money.'", 125000, "Equipment-NeckUber", GameCore.core.storeIcons[48], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-NeckUber");
        }, delegate
        {
            return GameCore.core.profile.level >= 25;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-NeckUber");
        }, true, 0);

        this.AddCategoryToPanel("Pucks", false);

        // Regulation Puck costs 0, and most puck rows pass false as AllowUnequip.
        this.AddItemToPanel("Regulation Puck", "Gives no benefit whatsoever.", 0, "Equipment-BasicPuck", GameCore.core.storeIcons[40], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-BasicPuck");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-BasicPuck");
        }, false, 0);

        this.AddItemToPanel("Dual Hatchet Head of Doom", "Does what axes do best by giving you a small chance of leaving your foes missing something.", 50000, "Equipment-PuckBlade", GameCore.core.storeIcons[40], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-PuckBlade");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-PuckBlade");
        }, false, 0);

        this.AddItemToPanel("Cheeseburger Cheeseburger", "Feed your enemies pain while giving a small chance of them feeding you back!", 50000, "Equipment-PuckBurger", GameCore.core.storeIcons[40], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-PuckBurger");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-PuckBurger");
        }, false, 0);

        this.AddItemToPanel("Rainbow Disc-o", "Mesmerizing! Puck changes colors while giving you a chance to instantly kill your enemies!", 50000, "Equipment-PuckRainbow", GameCore.core.storeIcons[40], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-PuckRainbow");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-PuckRainbow");
        }, false, 0);

        this.AddItemToPanel("1-Ply", "Budget cuts force you to raid the janitor closet for ammo. Some enemies will reveal their own paper thievery in an explosion of bathroom products.", 50000, "Equipment-ToiletPaper", GameCore.core.storeIcons[40], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-ToiletPaper");
        }, delegate
        {
            return true;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-ToiletPaper");
        }, false, 0);

        this.AddItemToPanel("Straight Up Magic Missile", "Uber. 27000 + 1d6 per day. Has a chance to be a piercing shot!", 75000, "Equipment-PuckUber", GameCore.core.storeIcons[51], delegate (int itemID)
        {
            return GameCore.core.profile.equipment.ContainsKey("Equipment-PuckUber");
        }, delegate
        {
            return GameCore.core.profile.level >= 25;
        }, true, delegate (int itemID)
        {
            return GameCore.core.profile.equippedEquipment.ContainsValue("Equipment-PuckUber");
        }, true, 0);
    }

    /// <summary>
    /// Chained upgrades follow one pattern: tier n counts as purchased when the counter exceeds n-1
    /// and is offered only when it equals n-1, so one tier per chain is buyable at a time. With
    /// life 2, Max Life levels 1 and 2 show as bought, level 3 is offered, and levels 4 and 5 are
    /// unavailable. One-off upgrades count as purchased when their field equals 1.
    /// </summary>
    public void AddUpgradeItemsToStore()
    {
        // After a reset the indent climbs by one per row, so Max Life 1 to 5 sit at indents 0 to
        // 4, that is 0 to 48 pixels further right.
        this.AddItemToPanel("Max Life - Level 1", "Add a light to your life bar and increase maximum life to 4.", 1000, "AddLife1", GameCore.core.storeIcons[0], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.life > 0;
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Max Life - Level 2", "Increase maximum life to 5!", 2500, "AddLife2", GameCore.core.storeIcons[1], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.life > 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.life == 1;
        });
        this.AddItemToPanel("Max Life - Level 3", "Increase maximum life to 6!", 7500, "AddLife3", GameCore.core.storeIcons[2], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.life > 2;
        }, delegate
        {
            return GameCore.core.profile.upgrades.life == 2;
        });
        this.AddItemToPanel("Max Life - Level 4", "Increase maximum life to 7!", 20000, "AddLife4", GameCore.core.storeIcons[3], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.life > 3;
        }, delegate
        {
            return GameCore.core.profile.upgrades.life == 3;
        });
        this.AddItemToPanel("Max Life - Level 5", "Add a final light to your life bar for a maximum of 8!", 50000, "AddLife5", GameCore.core.storeIcons[4], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.life > 4;
        }, delegate
        {
            return GameCore.core.profile.upgrades.life == 4;
        });

        // A gap of 0.4 rows, about 25 px, and indent 0 separate the groups.
        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("'Tis But A Scratch", "A small chance to brush off any damage dealt as a mear flesh wound.", 75000, "TisScratch", GameCore.core.storeIcons[28], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.autoPrevent == 1;
        }, delegate
        {
            return true;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Enrage - Level 1", "Accumulate rage 10% faster!", 800, "AddRage1", GameCore.core.storeIcons[32], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.increasedRage > 0;
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Enrage - Level 2", "Accumulate rage 20% faster!", 2000, "AddRage2", GameCore.core.storeIcons[33], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.increasedRage > 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.increasedRage == 1;
        });
        this.AddItemToPanel("Enrage - Level 3", "Accumulate rage 30% faster!", 8000, "AddRage3", GameCore.core.storeIcons[34], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.increasedRage > 2;
        }, delegate
        {
            return GameCore.core.profile.upgrades.increasedRage == 2;
        });
        this.AddItemToPanel("Enrage - Level 4", "Accumulate rage 40% faster!", 20000, "AddRage4", GameCore.core.storeIcons[35], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.increasedRage > 3;
        }, delegate
        {
            return GameCore.core.profile.upgrades.increasedRage == 3;
        });
        this.AddItemToPanel("Enrage - Level 5", "Accumulate rage 50% faster!", 40000, "AddRage5", GameCore.core.storeIcons[36], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.increasedRage > 4;
        }, delegate
        {
            return GameCore.core.profile.upgrades.increasedRage == 4;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("You Wouldn't Like Me", "A small chance to become completely enraged when damaged!", 25000, "Enrage", GameCore.core.storeIcons[36], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.autoEnrage == 1;
        }, delegate
        {
            return true;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Counter Attack - Level 1", "A moderate chance to automatically counterattack a foe for double damage.", 500, "Counter1", GameCore.core.storeIcons[6], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.autoHit > 0;
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Counter Attack - Level 2", "Greatly increased chance to automatically counterattack a foe for double damage!", 2500, "Counter2", GameCore.core.storeIcons[7], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.autoHit > 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.autoHit == 1;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Preemptive Strike - Level 1", "Small chance to preemptively strike a foe.", 2500, "Preempt1", GameCore.core.storeIcons[5], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.autoPreempt > 0;
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Preemptive Strike - Level 2", "Increased chance to preemptively strike a foe!", 7500, "Preempt2", GameCore.core.storeIcons[6], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.autoPreempt > 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.autoPreempt == 1;
        });
        this.AddItemToPanel("Preemptive Strike - Level 3", "Greatly increased chance to preemptively strike a foe!", 20000, "Preempt3", GameCore.core.storeIcons[7], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.autoPreempt > 2;
        }, delegate
        {
            return GameCore.core.profile.upgrades.autoPreempt == 2;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        // Offered once either Preemptive Strike or Counter Attack is owned.
        this.AddItemToPanel("Reflexive Adrenaline", "Preemptive Strikes deal double damage and counterattacks deal quadruple damage!", 25000, "Adrenaline", GameCore.core.storeIcons[7], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.adrenaline == 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.autoPreempt > 0 || GameCore.core.profile.upgrades.autoHit > 0;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Critical Slapshot - Level 1", "Small chance to cause double damage on strong puck shots.", 2000, "Critical1", GameCore.core.storeIcons[15], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.criticalPuck > 0;
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Critical Slapshot - Level 2", "Increased chance to cause double damage on strong puck shots!", 7500, "Critical2", GameCore.core.storeIcons[16], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.criticalPuck > 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.criticalPuck == 1;
        });
        this.AddItemToPanel("Critical Slapshot - Level 3", "Greatly increased chance to cause double damage on strong puck shots!", 25000, "Critical3", GameCore.core.storeIcons[17], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.criticalPuck > 2;
        }, delegate
        {
            return GameCore.core.profile.upgrades.criticalPuck == 2;
        });
        // Indent 1 places I Don't Even under the Critical Slapshot chain; it is offered once
        // Critical Slapshot level 1 is owned.
        AddSpaceToPanel(0.4f, 1f);
        this.AddItemToPanel("I Don't Even", "Critical attacks can happen on any puck shot!", 10000, "AnyCritical", GameCore.core.storeIcons[18], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.anyCritical == 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.criticalPuck > 0;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Over 9000", "Charging the puck now takes less time.", 10000, "QuickCharge", GameCore.core.storeIcons[18], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.quickCharge == 1;
        }, delegate
        {
            return true;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Heavy Stick - Level 1", "A 50% chance to cause double damage when swinging your stick.", 2000, "HeavyStick1", GameCore.core.storeIcons[22], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.criticalAttack > 0;
        }, delegate
        {
            return true;
        });
        this.AddItemToPanel("Heavy Stick - Level 2", "Every stick attack now does double damage!", 8500, "HeavyStick2", GameCore.core.storeIcons[23], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.criticalAttack > 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.criticalAttack == 1;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Quick Twitch", "Stick meter charges 25% faster and stick attack recovery is quicker!", 25000, "QuickStick", GameCore.core.storeIcons[24], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.quickStick == 1;
        }, delegate
        {
            return true;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Pet Whisperer - Level 1", "Gives a small increase to pet profession bonus.", 4000, "PetWhisperer1", GameCore.core.storeIcons[43], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.petAbilityBoost > 0;
        }, delegate
        {
            return true;
        });
        // Pet Whisperer tiers use greater-than checks: after the third tier petAbilityBoost is 4,
        // and every tier still reads as bought.
        this.AddItemToPanel("Pet Whisperer - Level 2", "Gives a moderate increase to pet profession bonus.", 12500, "PetWhisperer2", GameCore.core.storeIcons[44], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.petAbilityBoost > 1;
        }, delegate
        {
            return GameCore.core.profile.upgrades.petAbilityBoost > 0;
        });
        this.AddItemToPanel("Pet Whisperer - Level 3", "Gives a huge increase to pet profession bonus!", 40000, "PetWhisperer3", GameCore.core.storeIcons[45], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.petAbilityBoost > 2;
        }, delegate
        {
            return GameCore.core.profile.upgrades.petAbilityBoost > 1;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("In Case Of Emergency", "Gives a bonus to finding cases in game!", 25000, "CaseBoost", GameCore.core.storeIcons[46], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.caseBoost == 1;
        }, delegate
        {
            return true;
        });

        // No gap, but the indent returns to 0 so Metal Detector starts flush left.
        this.AddSpaceToPanel(0f, 0f);

        this.AddItemToPanel("Metal Detector", "Gives a bonus to finding rings & pets in cases!", 75000, "RingBoost", GameCore.core.storeIcons[47], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.ringBoost == 1;
        }, delegate
        {
            return true;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Mentor Attention", "Gives a 25% bonus to experience gained!", 30000, "ExperienceBoost", GameCore.core.storeIcons[71], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.experienceBoost == 1;
        }, delegate
        {
            return true;
        });

        this.AddSpaceToPanel(0.4f, 0f);

        this.AddItemToPanel("Guaranteed Delivery", "Automatically uses an item in your item slot if that item would have saved you from death.", 50000, "GuaranteedDelivery", GameCore.core.storeIcons[57], delegate (int itemID)
        {
            return GameCore.core.profile.upgrades.delivery == 1;
        }, delegate
        {
            return true;
        });
    }

    /// <summary>
    /// Creates one store row from itemPrefab at the cursor. A row unit is 63 px: the panel grows to
    /// 63 × (position + 1) + 20, the top inset is position × 63 + 3, and the left inset is 5 +
    /// indent × 12, with the width narrowed by the same indent. At position 2 and indent 2, a row
    /// with topSpace 0 and height 1 sits 129 px down and 29 px in, the panel becomes 209 px, and
    /// the cursor moves to 3.
    /// </summary>
    public StoreItem AddItemToPanel(string Title, string Description, float Cost, string Code, Sprite Icon, Func<int,bool> IsPurchased, Func<bool> IsAvailable, bool IsEquipment, Func<int,bool> IsEquipped, bool AllowUnequip, int ItemID = 0)
    {
        // Equipment and level rows are placed at indent 0.
        if (IsEquipment || Code.StartsWith("Level-"))
        {
            requiredIndent = 0;
        }
        StoreItem storeItem;
        GameObject item;
        float itemHeight = 6.3f * 10f;

        item = Instantiate<GameObject>(itemPrefab);
        storeItem = item.GetComponent<StoreItem>();
        // topSpace and height come from the prefab's StoreItem, in the same row units as
        // itemPosition.
        itemPosition += storeItem.topSpace;
        storeItem.title = Title;
        storeItem.description = Description;
        // The event discount is applied here, so every page built after Start shows discounted
        // prices.
        storeItem.cost = Cost * masterStoreDiscount;
        storeItem.code = Code;
        storeItem.isPurchased = IsPurchased;
        storeItem.isAvailable = IsAvailable;
        storeItem.isEquipment = IsEquipment;
        storeItem.isEquipped = IsEquipped;
        storeItem.itemID = ItemID;
        storeItem.allowUnequip = AllowUnequip;
        storeItem.itemImage.sprite = Icon;
        this.itemPanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, itemHeight * (itemPosition + 1f) + 20f);
        RectTransform rect = storeItem.GetComponent<RectTransform>();
        // The insets are set after parenting, so they are measured within itemPanel.
        storeItem.transform.SetParent(itemPanel.transform);
        rect.localScale = new Vector3(1f, 1f, 1f);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemPosition * itemHeight + 3f, storeItem.initialRectHeight);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 5f + requiredIndent * 12f, itemPanel.rect.width - requiredIndent * 12f);
        itemPosition += storeItem.height;
        // Each row pushes the next one 12 px further right until AddSpaceToPanel sets a new
        // indent.
        requiredIndent++;
        storeItems.Add(storeItem);
        return storeItem;
    }

    /// <summary>
    /// Amount is in row units, so 0.4 adds about 25 px; Indent replaces the running indent for the
    /// next row.
    /// </summary>
    public void AddSpaceToPanel(float Amount, float Indent = 0)
    {
        itemPosition += Amount;
        requiredIndent = Indent;
    }

    /// <summary>
    /// Short form for plain upgrade rows: not equipment, no equipped check, no unequip, itemID 0.
    /// </summary>
    public StoreItem AddItemToPanel(string Title, string Description, float Cost, string Code, Sprite Icon, Func<int, bool> IsPurchased, Func<bool> IsAvailable)
    {
        return AddItemToPanel(Title, Description, Cost, Code, Icon, IsPurchased, IsAvailable, false, null, false); 
    }

    /// <summary>
    /// Heading or subtext row; it resets the indent to 0 first, spans the full width, and leaves
    /// the indent at 0 for the row after it.
    /// </summary>
    public StoreItem AddCategoryToPanel(string Title, bool Subtext = false)
    {
        AddSpaceToPanel(0f, 0f);
        StoreItem storeItem;
        GameObject item;
        float itemHeight = 6.3f * 10f;
        if (Subtext)
        {
            item = Instantiate<GameObject>(subtextPrefab);
        }
        else
        {
            item = Instantiate<GameObject>(categoryPrefab);
        }
        storeItem = item.GetComponent<StoreItem>();
        itemPosition += storeItem.topSpace;
        storeItem.title = Title;
        this.itemPanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, itemHeight * (itemPosition + 1f) + 20f);
        RectTransform rect = storeItem.GetComponent<RectTransform>();
        storeItem.transform.SetParent(itemPanel.transform);
        rect.localScale = new Vector3(1f, 1f, 1f);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemPosition * itemHeight + 3f, storeItem.initialRectHeight);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 5f, itemPanel.rect.width);
        itemPosition += storeItem.height;
        storeItems.Add(storeItem);
        return storeItem;
    }

    /// <summary>
    /// Called after a row toggles its expansion, with isExpanded already in its new state. Walking
    /// storeItems top to bottom, any other open row is collapsed, so one row stays open, and rows
    /// are shifted by the height changes so the list closes up. Finally the panel height is set
    /// from the last row's bottom.
    /// </summary>
    public void AdjustItems(StoreItem caller)
    {
        bool pastCaller = false;
        float callerDelta = 0f;
        float expandedDelta = 0f;
        bool otherExpanded = false;
        // collapsing is true when the caller has just closed.
        bool collapsing = !caller.isExpanded;
        float bottom = 0f;
        foreach (StoreItem storeItem in this.storeItems)
        {
            if (pastCaller && !otherExpanded && !collapsing)
            {
                // Caller opened and no other row was open above it: rows below the caller move
                // down by callerDelta.
                storeItem.rect.transform.Translate(0f, -callerDelta, 0f);
            }
            else if (!pastCaller && otherExpanded && !collapsing)
            {
                // Another row above the caller was open and has been collapsed: rows between it
                // and the caller move up by its delta.
                storeItem.rect.transform.Translate(0f, expandedDelta, 0f);
            }
            else if (pastCaller && otherExpanded && !collapsing)
            {
                // Rows below the caller move up by the closed row's delta and down by the
                // caller's: with deltas 1.5 and 1.0 the net shift is 0.5 up.
                storeItem.rect.transform.Translate(0f, expandedDelta - callerDelta, 0f);
            }
            else if (pastCaller && otherExpanded && collapsing)
            {
                // Caller closed: rows below it move up by its delta; otherExpanded is raised at
                // the caller only to select this case.
                storeItem.rect.transform.Translate(0f, callerDelta, 0f);
            }
            if (storeItem == caller)
            {
                pastCaller = true;
                if (collapsing)
                {
                    otherExpanded = true;
                }
                // Height changes are divided by 60 before use as translation amounts; a row
                // growing from 60 to 150 gives 1.5.
                callerDelta = (storeItem.expandedHeight - storeItem.collapsedHeight) / 60f;
            }
            else if (storeItem.isExpanded)
            {
                otherExpanded = true;
                expandedDelta = (storeItem.expandedHeight - storeItem.collapsedHeight) / 60f;
                // Collapsing the other open row here is what keeps at most one row expanded.
                storeItem.ToggleExpansion();
            }
            // Recomputed for every row, so it ends as the last row's bottom edge less a 20 margin;
            // the panel height becomes its negation.
            bottom = storeItem.rect.transform.localPosition.y - storeItem.rect.sizeDelta.y - 20f;
        }
        this.itemPanel.sizeDelta = new Vector2(this.itemPanel.sizeDelta.x, -bottom);
    }

    /// <summary>
    /// The sign-in button doubles as the cash store failure indicator: visible while initialization
    /// fails, hidden once it succeeds.
    /// </summary>
    public void TryInitializeCashStore()
    {
        if (!GameCore.core.InitializeCashStore())
        {
            socialAuthenticateButton.gameObject.SetActive(true);
        }
        else
        {
            socialAuthenticateButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Up to ten checks; each time the indicator is still visible it waits 0.33 s and tries again,
    /// so retrying stops after about 3.3 s. After a success the remaining checks pass without
    /// waiting, and the coroutine ends in that frame.
    /// </summary>
    public IEnumerator TryInitializeCashStoreAgain()
    {
        for (int i = 0; i < 10; i++)
        {
            if (socialAuthenticateButton.gameObject.activeInHierarchy)
            {
                yield return new WaitForSeconds(0.33f);
                TryInitializeCashStore();
            }
        }
    }

    /// <summary>
    /// These six buttons differ only in the product identifier passed to cashStore.Purchase.
    /// </summary>
    public void PurchaseVerySmallCoins()
    {
        GameCore.core.cashStore.Purchase("coin_pack_very_small_1_0");
    }

    public void PurchaseSmallCoins()
    {
        GameCore.core.cashStore.Purchase("coin_pack_small_1_0");
    }

    public void PurchaseMediumCoins()
    {
        GameCore.core.cashStore.Purchase("coin_pack_medium_1_0");
    }

    public void PurchaseLargeCoins()
    {
        GameCore.core.cashStore.Purchase("coin_pack_large_1_0");
    }

    public void PurchaseVeryLargeCoins()
    {
        GameCore.core.cashStore.Purchase("coin_pack_very_large_1_0");
    }

    public void PurchaseDonate()
    {
        GameCore.core.cashStore.Purchase("donate_1_0");
    }

    /// <summary>
    /// Folds the finished game into the profile. Totals are added first, then the count-ups and the
    /// statistics list start, and only then are bests raised. StartCoroutine runs each count-up to
    /// its first yield at once, so their best flags and the list's highlights compare against the
    /// bests from before this game.
    /// </summary>
    public void ProcessGameOverStatistics()
    {
        this.SetTotalStatistics(GameCore.core.profile.statisticsTotals);
        // Per-mode records are indexed by the GameType value of the mode just played.
        this.SetTotalStatistics(GameCore.core.profile.statsTotals[(int)GameCore.core.lastGameType]);
        this.AnimateGameOverStatistics();
        this.AddStatisticsItemsToScreen(GameCore.core.statistics, true, false, false);
        this.SetBestStatistics(GameCore.core.profile.statisticsBest);
        this.SetBestStatistics(GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType]);

        if (GameCore.core.lastGameType == GameType.Classic)
        {
            GameCore.core.UpdateLeaderboard(SocialLeaderboard.Score, GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType].totalScore);
            // Distance is sent times 10, so 123.4 becomes 1234.
            GameCore.core.UpdateLeaderboard(SocialLeaderboard.Distance, GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType].totalDistance * 10f);
            GameCore.core.UpdateLeaderboard(SocialLeaderboard.ScoreTotal, GameCore.core.profile.statsTotals[(int)GameCore.core.lastGameType].totalScore);
            GameCore.core.UpdateLeaderboard(SocialLeaderboard.DistanceTotal, GameCore.core.profile.statsTotals[(int)GameCore.core.lastGameType].totalDistance * 10f);
            // Classic games also feed achievements; casual games only update their own
            // leaderboards.
            GameCore.core.CompleteAchievement(SocialAchievement.Newbie);
            GameCore.core.ProcessGoalAchievements();
            GameCore.core.ProcessEquipmentAchievements();
            GameCore.core.ProcessComboAchievements();
        }
        if (GameCore.core.lastGameType == GameType.Casual)
        {
            GameCore.core.UpdateLeaderboard(SocialLeaderboard.ScoreCasual, GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType].totalScore);
            GameCore.core.UpdateLeaderboard(SocialLeaderboard.DistanceCasual, GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType].totalDistance * 10f);
            GameCore.core.UpdateLeaderboard(SocialLeaderboard.ScoreTotalCasual, GameCore.core.profile.statsTotals[(int)GameCore.core.lastGameType].totalScore);
            GameCore.core.UpdateLeaderboard(SocialLeaderboard.DistanceTotalCasual, GameCore.core.profile.statsTotals[(int)GameCore.core.lastGameType].totalDistance * 10f);
        }
        // One save at the end covers totals, bests and the leaderboard-related records.
        ProfileLoader.Save(GameCore.core.profile);
    }

    /// <summary>
    /// Raises each record field to this game's value when the game beat it; fields the game did not
    /// beat keep their old record. Example: best enemiesKilled 40 and this game 55 give 55; this
    /// game 30 leaves 40.
    /// </summary>
    private void SetBestStatistics(SuperPuckJamData.Statistics s)
    {
        if (s.bottlesKilled < GameCore.core.statistics.bottlesKilled) { s.bottlesKilled = GameCore.core.statistics.bottlesKilled; }
        if (s.bottlesMissed < GameCore.core.statistics.bottlesMissed) { s.bottlesMissed = GameCore.core.statistics.bottlesMissed; }
        if (s.cratesKilled < GameCore.core.statistics.cratesKilled) { s.cratesKilled = GameCore.core.statistics.cratesKilled; }
        if (s.cratesMissed < GameCore.core.statistics.cratesMissed) { s.cratesMissed = GameCore.core.statistics.cratesMissed; }
        if (s.damageDealt < GameCore.core.statistics.damageDealt) { s.damageDealt = GameCore.core.statistics.damageDealt; }
        if (s.enemiesHit < GameCore.core.statistics.enemiesHit) { s.enemiesHit = GameCore.core.statistics.enemiesHit; }
        if (s.enemiesKilled < GameCore.core.statistics.enemiesKilled) { s.enemiesKilled = GameCore.core.statistics.enemiesKilled; }
        if (s.goldCollected < GameCore.core.statistics.goldCollected) { s.goldCollected = GameCore.core.statistics.goldCollected; }
        if (s.hitByBottles < GameCore.core.statistics.hitByBottles) { s.hitByBottles = GameCore.core.statistics.hitByBottles; }
        if (s.hitByEnemies < GameCore.core.statistics.hitByEnemies) { s.hitByEnemies = GameCore.core.statistics.hitByEnemies; }
        if (s.maximumCombo < GameCore.core.statistics.maximumCombo) { s.maximumCombo = GameCore.core.statistics.maximumCombo; }
        if (s.pucksThrown < GameCore.core.statistics.pucksThrown) { s.pucksThrown = GameCore.core.statistics.pucksThrown; }
        if (s.totalDistance < GameCore.core.statistics.totalDistance) { s.totalDistance = GameCore.core.statistics.totalDistance; }
        if (s.totalScore < GameCore.core.statistics.totalScore) { s.totalScore = GameCore.core.statistics.totalScore; }
        if (s.enemiesMissed < GameCore.core.statistics.enemiesMissed) { s.enemiesMissed = GameCore.core.statistics.enemiesMissed; }
        if (s.faceShots < GameCore.core.statistics.faceShots) { s.faceShots = GameCore.core.statistics.faceShots; }
        if (s.groinShots < GameCore.core.statistics.groinShots) { s.groinShots = GameCore.core.statistics.groinShots; }
        if (s.pucksDeflected < GameCore.core.statistics.pucksDeflected) { s.pucksDeflected = GameCore.core.statistics.pucksDeflected; }
        if (s.stickSwung < GameCore.core.statistics.stickSwung) { s.stickSwung = GameCore.core.statistics.stickSwung; }
        if (s.stickHits < GameCore.core.statistics.stickHits) { s.stickHits = GameCore.core.statistics.stickHits; }
        if (s.kegsKilled < GameCore.core.statistics.kegsKilled) { s.kegsKilled = GameCore.core.statistics.kegsKilled; }
        if (s.hitByKegs < GameCore.core.statistics.hitByKegs) { s.hitByKegs = GameCore.core.statistics.hitByKegs; }
        if (s.itemsCollected < GameCore.core.statistics.itemsCollected) { s.itemsCollected = GameCore.core.statistics.itemsCollected; }
        if (s.criticalPuckHits < GameCore.core.statistics.criticalPuckHits) { s.criticalPuckHits = GameCore.core.statistics.criticalPuckHits; }
        if (s.criticalStickHits < GameCore.core.statistics.criticalStickHits) { s.criticalStickHits = GameCore.core.statistics.criticalStickHits; }
        if (s.preemptiveStrikes < GameCore.core.statistics.preemptiveStrikes) { s.preemptiveStrikes = GameCore.core.statistics.preemptiveStrikes; }
        if (s.counterAttacks < GameCore.core.statistics.counterAttacks) { s.counterAttacks = GameCore.core.statistics.counterAttacks; }
        if (s.timesEnraged < GameCore.core.statistics.timesEnraged) { s.timesEnraged = GameCore.core.statistics.timesEnraged; }
        if (s.damageNeglected < GameCore.core.statistics.damageNeglected) { s.damageNeglected = GameCore.core.statistics.damageNeglected; }
        if (s.specialPuckStorm < GameCore.core.statistics.specialPuckStorm) { s.specialPuckStorm = GameCore.core.statistics.specialPuckStorm; }
        if (s.specialHowitzer < GameCore.core.statistics.specialHowitzer) { s.specialHowitzer = GameCore.core.statistics.specialHowitzer; }
        if (s.specialEnforcer < GameCore.core.statistics.specialEnforcer) { s.specialEnforcer = GameCore.core.statistics.specialEnforcer; }
        if (s.specialCheck < GameCore.core.statistics.specialCheck) { s.specialCheck = GameCore.core.statistics.specialCheck; }
        if (s.hitByTires < GameCore.core.statistics.hitByTires) { s.hitByTires = GameCore.core.statistics.hitByTires; }
        if (s.hitByGlass < GameCore.core.statistics.hitByGlass) { s.hitByGlass = GameCore.core.statistics.hitByGlass; }
        if (s.hitByTShirts < GameCore.core.statistics.hitByTShirts) { s.hitByTShirts = GameCore.core.statistics.hitByTShirts; }
        if (s.goaliesKilled < GameCore.core.statistics.goaliesKilled) { s.goaliesKilled = GameCore.core.statistics.goaliesKilled; }
        if (s.jambonisKilled < GameCore.core.statistics.jambonisKilled) { s.jambonisKilled = GameCore.core.statistics.jambonisKilled; }
        if (s.lightsDestroyed < GameCore.core.statistics.lightsDestroyed) { s.lightsDestroyed = GameCore.core.statistics.lightsDestroyed; }
        if (s.blimpBossesKilled < GameCore.core.statistics.blimpBossesKilled) { s.blimpBossesKilled = GameCore.core.statistics.blimpBossesKilled; }
        if (s.rainbowKills < GameCore.core.statistics.rainbowKills) { s.rainbowKills = GameCore.core.statistics.rainbowKills; }
        if (s.enemiesDecapitated < GameCore.core.statistics.enemiesDecapitated) { s.enemiesDecapitated = GameCore.core.statistics.enemiesDecapitated; }
        if (s.rageGained < GameCore.core.statistics.rageGained) { s.rageGained = GameCore.core.statistics.rageGained; }
        if (s.rageWasted < GameCore.core.statistics.rageWasted) { s.rageWasted = GameCore.core.statistics.rageWasted; }
        if (s.rageLost < GameCore.core.statistics.rageLost) { s.rageLost = GameCore.core.statistics.rageLost; }
        if (s.rageSpent < GameCore.core.statistics.rageSpent) { s.rageSpent = GameCore.core.statistics.rageSpent; }
        if (s.chargedShots < GameCore.core.statistics.chargedShots) { s.chargedShots = GameCore.core.statistics.chargedShots; }
        if (s.toiletPaperExplosion < GameCore.core.statistics.toiletPaperExplosion) { s.toiletPaperExplosion = GameCore.core.statistics.toiletPaperExplosion; }
        if (s.gameTime < GameCore.core.statistics.gameTime) { s.gameTime = GameCore.core.statistics.gameTime; }
        if (s.equipmentFound < GameCore.core.statistics.equipmentFound) { s.equipmentFound = GameCore.core.statistics.equipmentFound; }
        if (s.petsFound < GameCore.core.statistics.petsFound) { s.petsFound = GameCore.core.statistics.petsFound; }
        if (s.casesCollected < GameCore.core.statistics.casesCollected) { s.casesCollected = GameCore.core.statistics.casesCollected; }
        if (s.blimpsDestroyed < GameCore.core.statistics.blimpsDestroyed) { s.blimpsDestroyed = GameCore.core.statistics.blimpsDestroyed; }
        if (s.superEnemiesKilled < GameCore.core.statistics.superEnemiesKilled) { s.superEnemiesKilled = GameCore.core.statistics.superEnemiesKilled; }
        if (s.ringLevelFound < GameCore.core.statistics.ringLevelFound) { s.ringLevelFound = GameCore.core.statistics.ringLevelFound; }
        if (s.petLevelFound < GameCore.core.statistics.petLevelFound) { s.petLevelFound = GameCore.core.statistics.petLevelFound; }
        if (s.poisonCollected < GameCore.core.statistics.poisonCollected) { s.poisonCollected = GameCore.core.statistics.poisonCollected; }
    }

    /// <summary>
    /// Adds this game's values into the running totals; maximumCombo is summed as well, and the
    /// ring and pet level fields are not added here.
    /// </summary>
    private void SetTotalStatistics(SuperPuckJamData.Statistics s)
    {
        s.gamesPlayed += GameCore.core.statistics.gamesPlayed;
        s.bottlesKilled += GameCore.core.statistics.bottlesKilled;
        s.bottlesMissed += GameCore.core.statistics.bottlesMissed;
        s.cratesKilled += GameCore.core.statistics.cratesKilled;
        s.cratesMissed += GameCore.core.statistics.cratesMissed;
        s.damageDealt += GameCore.core.statistics.damageDealt;
        s.enemiesHit += GameCore.core.statistics.enemiesHit;
        s.enemiesKilled += GameCore.core.statistics.enemiesKilled;
        s.goldCollected += GameCore.core.statistics.goldCollected;
        s.hitByBottles += GameCore.core.statistics.hitByBottles;
        s.hitByEnemies += GameCore.core.statistics.hitByEnemies;
        s.maximumCombo += GameCore.core.statistics.maximumCombo;
        s.pucksThrown += GameCore.core.statistics.pucksThrown;
        s.totalDistance += GameCore.core.statistics.totalDistance;
        s.totalScore += GameCore.core.statistics.totalScore;
        s.enemiesMissed += GameCore.core.statistics.enemiesMissed;
        s.faceShots += GameCore.core.statistics.faceShots;
        s.groinShots += GameCore.core.statistics.groinShots;
        s.pucksDeflected += GameCore.core.statistics.pucksDeflected;
        s.stickSwung += GameCore.core.statistics.stickSwung;
        s.stickHits += GameCore.core.statistics.stickHits;
        s.kegsKilled += GameCore.core.statistics.kegsKilled;
        s.hitByKegs += GameCore.core.statistics.hitByKegs;
        s.itemsCollected += GameCore.core.statistics.itemsCollected;
        s.criticalPuckHits += GameCore.core.statistics.criticalPuckHits;
        s.criticalStickHits += GameCore.core.statistics.criticalStickHits;
        s.preemptiveStrikes += GameCore.core.statistics.preemptiveStrikes;
        s.counterAttacks += GameCore.core.statistics.counterAttacks;
        s.timesEnraged += GameCore.core.statistics.timesEnraged;
        s.damageNeglected += GameCore.core.statistics.damageNeglected;
        s.specialPuckStorm += GameCore.core.statistics.specialPuckStorm;
        s.specialHowitzer += GameCore.core.statistics.specialHowitzer;
        s.specialEnforcer += GameCore.core.statistics.specialEnforcer;
        s.specialCheck += GameCore.core.statistics.specialCheck;
        s.hitByTires += GameCore.core.statistics.hitByTires;
        s.hitByGlass += GameCore.core.statistics.hitByGlass;
        s.hitByTShirts += GameCore.core.statistics.hitByTShirts;
        s.goaliesKilled += GameCore.core.statistics.goaliesKilled;
        s.jambonisKilled += GameCore.core.statistics.jambonisKilled;
        s.blimpBossesKilled += GameCore.core.statistics.blimpBossesKilled;
        s.lightsDestroyed += GameCore.core.statistics.lightsDestroyed;
        s.rainbowKills += GameCore.core.statistics.rainbowKills;
        s.enemiesDecapitated += GameCore.core.statistics.enemiesDecapitated;
        s.rageGained += GameCore.core.statistics.rageGained;
        s.rageWasted += GameCore.core.statistics.rageWasted;
        s.rageLost += GameCore.core.statistics.rageLost;
        s.rageSpent += GameCore.core.statistics.rageSpent;
        s.chargedShots += GameCore.core.statistics.chargedShots;
        s.toiletPaperExplosion += GameCore.core.statistics.toiletPaperExplosion;
        s.equipmentFound += GameCore.core.statistics.equipmentFound;
        s.petsFound += GameCore.core.statistics.petsFound;
        s.casesCollected += GameCore.core.statistics.casesCollected;
        s.blimpsDestroyed += GameCore.core.statistics.blimpsDestroyed;
        s.superEnemiesKilled += GameCore.core.statistics.superEnemiesKilled;
        s.poisonCollected += GameCore.core.statistics.poisonCollected;
        s.gameTime += GameCore.core.statistics.gameTime;
    }

    /// <summary>
    /// Starts the three count-ups at once; they run side by side.
    /// </summary>
    private void AnimateGameOverStatistics()
    {
        this.StartCoroutine(this.AnimateScore());
        this.StartCoroutine(this.AnimateDistance());
        this.StartCoroutine(this.AnimateGold());
    }

    /// <summary>
    /// Counts the score up every 0.03 s in steps of 1970 plus a 500th of the score, so 100000 steps
    /// by 2170 and takes about 47 ticks. Then it plays the stab, scales up, shows the exact score,
    /// lights the best marker if this game beat the stored best, and fades the color from white
    /// back to its original over about 50 frames.
    /// </summary>
    private IEnumerator AnimateScore()
    {
        WaitForSeconds timer = new WaitForSeconds(0.03f);
        int delta = 1970 + Mathf.RoundToInt(GameCore.core.statistics.totalScore / 500f);
        // Read before SetBestStatistics runs, so it compares against the previous best.
        bool best = GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType].totalScore < GameCore.core.statistics.totalScore;
        Color original = this.statScore.color;
        for (int i = 0; i <= GameCore.core.statistics.totalScore; i += delta)
        {
            this.statScore.text = i.ToString();
            yield return timer;
        }
        GameCore.core.PlaySound("OrchestraStab2");
        this.statScore.GetComponent<Animator>().Play("UI-ScaleUp");
        this.statScore.text = GameCore.core.statistics.totalScore.ToString();
        if (best)
        {
            this.bestLabels[0].enabled = true;
        }
        for (float i = 0; i <= 1f; i += 0.02f)
        {
            this.statScore.color = Color.Lerp(Color.white, original, i);
            yield return 0;
        }
        this.statScore.color = original;
    }

    private IEnumerator AnimateDistance()
    {
        WaitForSeconds timer = new WaitForSeconds(0.03f);
        // Fixed step of 85 distance units per tick, so distance 500 takes 6 ticks; the final text
        // uses one decimal.
        int delta = 85;
        bool best = GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType].totalDistance < GameCore.core.statistics.totalDistance;
        Color original = this.statDistance.color;
        for (int i = 0; i <= GameCore.core.statistics.totalDistance; i += delta)
        {
            this.statDistance.text = i.ToString();
            yield return timer;
        }
        GameCore.core.PlaySound("OrchestraStab2");
        this.statDistance.GetComponent<Animator>().Play("UI-ScaleUp");
        this.statDistance.text = GameCore.core.statistics.totalDistance.ToString("#0.0");
        if (best)
        {
            this.bestLabels[2].enabled = true;
        }
        for (float i = 0; i <= 1f; i += 0.02f)
        {
            this.statDistance.color = Color.Lerp(Color.white, original, i);
            yield return 0;
        }
        this.statDistance.color = original;
    }

    private IEnumerator AnimateGold()
    {
        WaitForSeconds timer = new WaitForSeconds(0.03f);
        bool best = GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType].goldCollected < GameCore.core.statistics.goldCollected;
        Color original = this.statCoin.color;
        int chirpFrequency = 0;
        // The step is 10 plus a 110th of the gold, with a beep on every fourth tick: 1100 gold
        // steps by 20, takes 56 ticks and beeps 14 times.
        int delta = 10 + Mathf.RoundToInt(GameCore.core.statistics.goldCollected / 110f);
        for (int i = 0; i <= GameCore.core.statistics.goldCollected; i += delta)
        {
            chirpFrequency++;
            if (chirpFrequency == 4)
            {
                chirpFrequency = 0;
                GameCore.core.PlaySound("Beep");
            }
            this.statCoin.text = i.ToString();
            yield return timer;
        }
        GameCore.core.PlaySound("OrchestraStab2");
        this.statCoin.GetComponent<Animator>().Play("UI-ScaleUp");
        // The gold reveal adds a brief white flash of the overlay at 0.3 alpha.
        this.FlashBackground(0f, 0.15f, Color.white, 0.3f);
        this.statCoin.text = GameCore.core.statistics.goldCollected.ToString();
        if (best)
        {
            this.bestLabels[1].enabled = true;
        }
        for (float i = 0; i <= 1f; i += 0.02f)
        {
            this.statCoin.color = Color.Lerp(Color.white, original, i);
            yield return 0;
        }
        this.statCoin.color = original;
    }

    /// <summary>
    /// Shows the view named by statisticsMode, then advances it and labels statCoin with the view
    /// the next press will show. Order: classic bests, classic totals, casual bests, casual totals,
    /// all bests, all totals, then classic bests again.
    /// </summary>
    public void LoadStatistics()
    {
        if (this.statisticsMode == 0)
        {
            AddStatisticsItemsToScreen(GameCore.core.profile.statsBest[(int)GameType.Classic], false, false, false);
            this.statScore.text = "Bests (Classic)";
            this.statCoin.text = "Switch to Totals (Classic)";
            this.statisticsMode = 1;
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogScreen("Statistics-Bests-Classic");
        }
        else if (this.statisticsMode == 1)
        {
            AddStatisticsItemsToScreen(GameCore.core.profile.statsTotals[(int)GameType.Classic], false, true, false);
            this.statScore.text = "Totals (Classic)";
            this.statCoin.text = "Switch to Bests (Casual)";
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogScreen("Statistics-Totals-Classic");
            this.statisticsMode = 2;
        }
        else if (this.statisticsMode == 2)
        {
            AddStatisticsItemsToScreen(GameCore.core.profile.statsBest[(int)GameType.Casual], false, false, false);
            this.statScore.text = "Bests (Casual)";
            this.statCoin.text = "Switch to Totals (Casual)";
            this.statisticsMode = 3;
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogScreen("Statistics-Bests-Casual");
        }
        else if (this.statisticsMode == 3)
        {
            AddStatisticsItemsToScreen(GameCore.core.profile.statsTotals[(int)GameType.Casual], false, true, false);
            this.statScore.text = "Totals (Casual)";
            this.statCoin.text = "Switch to Bests (All)";
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogScreen("Statistics-Totals-Casual");
            this.statisticsMode = 4;
        }
        else if (this.statisticsMode == 4)
        {
            AddStatisticsItemsToScreen(GameCore.core.profile.statisticsBest, false, false, true);
            this.statScore.text = "Bests (All)";
            this.statCoin.text = "Switch to Totals (All)";
            this.statisticsMode = 5;
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogScreen("Statistics-Bests");
        }
        else if (this.statisticsMode == 5)
        {
            AddStatisticsItemsToScreen(GameCore.core.profile.statisticsTotals, false, true, true);
            this.statScore.text = "Totals (All)";
            this.statCoin.text = "Switch to Bests (Classic)";
            if (this.googleAnalytics != null)
                this.googleAnalytics.LogScreen("Statistics-Totals");
            this.statisticsMode = 0;
        }
    }

    /// <summary>
    /// Rebuilds the statistics list for one record. gameOver adds a mode row, drops the score, gold
    /// and distance rows the counters already show, and highlights values beating the stored best
    /// of the last played mode; totals adds games and goals rows, plus shop rows when all is set,
    /// and hides per-game maxima. Game-over and totals views prefix ratio rows with a grey
    /// percentage.
    /// </summary>
    public void AddStatisticsItemsToScreen(SuperPuckJamData.Statistics statistics, bool gameOver, bool totals, bool all)
    {
        // Only used for highlights, which are off unless gameOver is set.
        SuperPuckJamData.Statistics best = GameCore.core.profile.statsBest[(int)GameCore.core.lastGameType];
        string colorStatAverage = "<color=#555555FF>(";
        string colorStatAverageSuffix = "%)   </color>";
        // Percent prefixes appear on game-over and totals views; bests views show bare numbers.
        bool subtext = gameOver || totals;
        foreach (StatisticsItem item in this.statisticItems)
        {
            Destroy(item.gameObject);
        }
        statisticItems = new List<StatisticsItem>();
        this.itemPanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 100f);
        itemPosition = 0f;
        if (gameOver)
        {
            AddStatisticItemToPanel("Game Mode", GameCore.core.gameType.ToString(), false);
        }
        if (totals)
        {
            AddStatisticItemToPanel("Games Played", statistics.gamesPlayed.ToString(), false);
            AddStatisticItemToPanel("Goals Completed", statistics.goalsCompleted.ToString(), false);
            AddStatisticItemToPanel("Goals Dismissed", statistics.goalsDismissed.ToString(), false);
            // Reference comparison: weekly goals show on the all-modes totals or when the record
            // passed in is the classic totals object itself.
            if (all || statistics == GameCore.core.profile.statsTotals[(int)GameType.Classic])
            {
                AddStatisticItemToPanel("Weekly Goals Completed", statistics.weeklyGoalsCompleted.ToString(), false);
            }
            if (all)
            {
                AddStatisticItemToPanel("Upgrades Purchased", statistics.upgradesPurchased.ToString(), false);
                AddStatisticItemToPanel("Ring/Pet Upgrades Purchased", statistics.equipmentUpgrades.ToString(), false);
                AddStatisticItemToPanel("Gold Spent", statistics.goldSpent.ToString(), false);
                AddStatisticItemToPanel("Rings/Pets Sold", statistics.equipmentSold.ToString(), false);
                AddStatisticItemToPanel("Gold Aquired From Sales", statistics.goldFromSales.ToString(), false);
                AddStatisticItemToPanel("Gold From Daily Rewards", statistics.dailyRewardGold.ToString(), false);
            }
        }
        if (!gameOver)
        {
            AddStatisticItemToPanel("Score", statistics.totalScore.ToString(), false);
            AddStatisticItemToPanel("Coins Gained", statistics.goldCollected.ToString(), false);
            AddStatisticItemToPanel("Distance", (statistics.totalDistance).ToString("#0.0"), false);
        }
        // new DateTime() is midnight on 1 January of year 1, so adding seconds gives a time of day
        // to format: 125.25 s prints 02:05.25, and from an hour on the hours are computed
        // separately, so 3725.5 s prints 1:02:05.50.
        DateTime gameTime = new DateTime().AddSeconds(statistics.gameTime);
        AddStatisticItemToPanel("Game Time", (statistics.gameTime >= 3600f) ? (int)(statistics.gameTime / 3600f) + gameTime.ToString(":mm:ss.ff") : gameTime.ToString("mm:ss.ff"), gameOver && best.gameTime < GameCore.core.statistics.gameTime);
        // Share rows divide by the sum of both outcomes and skip the prefix when that sum is 0: 30
        // defeated and 10 survived show (75%) before 30.
        AddStatisticItemToPanel("Enemies Defeated", (subtext && (statistics.enemiesMissed + statistics.enemiesKilled) > 0f ? colorStatAverage + ((statistics.enemiesKilled / (statistics.enemiesMissed + statistics.enemiesKilled)) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.enemiesKilled, gameOver && best.enemiesKilled < GameCore.core.statistics.enemiesKilled);
        AddStatisticItemToPanel("Enemies Survived", (subtext && (statistics.enemiesMissed + statistics.enemiesKilled) > 0f ? colorStatAverage + ((statistics.enemiesMissed / (statistics.enemiesMissed + statistics.enemiesKilled)) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.enemiesMissed, gameOver && best.enemiesMissed < GameCore.core.statistics.enemiesMissed);
        AddStatisticItemToPanel("Damage Dealt", statistics.damageDealt.ToString(), gameOver && best.damageDealt < GameCore.core.statistics.damageDealt);
        AddStatisticItemToPanel("Hits Dealt", statistics.enemiesHit.ToString(), gameOver && best.enemiesHit < GameCore.core.statistics.enemiesHit);
        AddStatisticItemToPanel("Pucks Shot", statistics.pucksThrown.ToString(), gameOver && best.pucksThrown < GameCore.core.statistics.pucksThrown);
        AddStatisticItemToPanel("Charged Shots", (subtext && statistics.pucksThrown > 0f ? colorStatAverage + ((statistics.chargedShots / statistics.pucksThrown) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.chargedShots, gameOver && best.chargedShots < GameCore.core.statistics.chargedShots);
        AddStatisticItemToPanel("Critical Puck Hits", (subtext && statistics.pucksThrown > 0f ? colorStatAverage + ((statistics.criticalPuckHits / statistics.pucksThrown) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.criticalPuckHits, gameOver && best.criticalPuckHits < GameCore.core.statistics.criticalPuckHits);
        AddStatisticItemToPanel("Face Shots", (subtext && statistics.pucksThrown > 0f ? colorStatAverage + ((statistics.faceShots / statistics.pucksThrown) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.faceShots, gameOver && best.faceShots < GameCore.core.statistics.faceShots);
        AddStatisticItemToPanel("Groin Shots", (subtext && statistics.pucksThrown > 0f ? colorStatAverage + ((statistics.groinShots / statistics.pucksThrown) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.groinShots, gameOver && best.groinShots < GameCore.core.statistics.groinShots);
        AddStatisticItemToPanel("Pucks Deflected", (subtext && statistics.pucksThrown > 0f ? colorStatAverage + ((statistics.pucksDeflected / statistics.pucksThrown) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.pucksDeflected, gameOver && best.pucksDeflected < GameCore.core.statistics.pucksDeflected);
        // Hidden in totals views, whose maximumCombo is a sum of per-game values.
        if (!totals)
        {
            AddStatisticItemToPanel("Maximum Combo", statistics.maximumCombo.ToString(), gameOver && best.maximumCombo < GameCore.core.statistics.maximumCombo);
        }
        AddStatisticItemToPanel("Mutant Enemies Defeated", statistics.superEnemiesKilled.ToString(), gameOver && best.superEnemiesKilled < GameCore.core.statistics.superEnemiesKilled);
        AddStatisticItemToPanel("Goalies Killed", statistics.goaliesKilled.ToString(), gameOver && best.goaliesKilled < GameCore.core.statistics.goaliesKilled);
        AddStatisticItemToPanel("Jambonis Killed", statistics.jambonisKilled.ToString(), gameOver && best.jambonisKilled < GameCore.core.statistics.jambonisKilled);
        AddStatisticItemToPanel("Blimp Bosses Killed", statistics.blimpBossesKilled.ToString(), gameOver && best.blimpBossesKilled < GameCore.core.statistics.blimpBossesKilled);
        AddStatisticItemToPanel("Stick Swings", statistics.stickSwung.ToString(), gameOver && best.stickSwung < GameCore.core.statistics.stickSwung);
        AddStatisticItemToPanel("Stick Hits", (subtext && statistics.stickSwung > 0f ? colorStatAverage + ((statistics.stickHits / statistics.stickSwung) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.stickHits, gameOver && best.stickHits < GameCore.core.statistics.stickHits);
        AddStatisticItemToPanel("Critical Stick Hits", (subtext && statistics.stickSwung > 0f ? colorStatAverage + ((statistics.criticalStickHits / statistics.stickSwung) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.criticalStickHits, gameOver && best.criticalStickHits < GameCore.core.statistics.criticalStickHits);
        AddStatisticItemToPanel("Preemptive Strikes", statistics.preemptiveStrikes.ToString(), gameOver && best.preemptiveStrikes < GameCore.core.statistics.preemptiveStrikes);
        AddStatisticItemToPanel("Counterattacks", statistics.counterAttacks.ToString(), gameOver && best.counterAttacks < GameCore.core.statistics.counterAttacks);
        AddStatisticItemToPanel("Times Damaged By Enemies", statistics.hitByEnemies.ToString(), gameOver && best.hitByEnemies < GameCore.core.statistics.hitByEnemies);
        AddStatisticItemToPanel("Times Damaged By Tires", statistics.hitByTires.ToString(), gameOver && best.hitByTires < GameCore.core.statistics.hitByTires);
        AddStatisticItemToPanel("Times Damaged By Glass", statistics.hitByGlass.ToString(), gameOver && best.hitByGlass < GameCore.core.statistics.hitByGlass);
        AddStatisticItemToPanel("Times Damaged By TShirts", statistics.hitByTShirts.ToString(), gameOver && best.hitByTShirts < GameCore.core.statistics.hitByTShirts);
        AddStatisticItemToPanel("Times Damaged By Bottles", statistics.hitByBottles.ToString(), gameOver && best.hitByBottles < GameCore.core.statistics.hitByBottles);
        AddStatisticItemToPanel("Bottles Destroyed", (subtext && statistics.bottlesMissed + statistics.bottlesKilled > 0f ? colorStatAverage + ((statistics.bottlesKilled / (statistics.bottlesMissed + statistics.bottlesKilled)) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.bottlesKilled, gameOver && best.bottlesKilled < GameCore.core.statistics.bottlesKilled);
        AddStatisticItemToPanel("Bottles Missed", (subtext && statistics.bottlesMissed + statistics.bottlesKilled > 0f ? colorStatAverage + ((statistics.bottlesMissed / (statistics.bottlesMissed + statistics.bottlesKilled)) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.bottlesMissed, gameOver && best.bottlesMissed < GameCore.core.statistics.bottlesMissed);
        AddStatisticItemToPanel("Times Damaged By Kegs", (subtext && statistics.kegsKilled + statistics.hitByKegs > 0f ? colorStatAverage + ((statistics.hitByKegs / (statistics.kegsKilled + statistics.hitByKegs)) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.hitByKegs, gameOver && best.hitByKegs < GameCore.core.statistics.hitByKegs);
        AddStatisticItemToPanel("Kegs Destroyed", (subtext && statistics.kegsKilled + statistics.hitByKegs > 0f ? colorStatAverage + ((statistics.kegsKilled / (statistics.kegsKilled + statistics.hitByKegs)) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.kegsKilled, gameOver && best.kegsKilled < GameCore.core.statistics.kegsKilled);
        AddStatisticItemToPanel("Crates Destroyed", (subtext && statistics.cratesMissed + statistics.cratesKilled > 0f ? colorStatAverage + ((statistics.cratesKilled / (statistics.cratesMissed + statistics.cratesKilled)) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.cratesKilled, gameOver && best.cratesKilled < GameCore.core.statistics.cratesKilled);
        AddStatisticItemToPanel("Crates Missed", (subtext && statistics.cratesMissed + statistics.cratesKilled > 0f ? colorStatAverage + ((statistics.cratesMissed / (statistics.cratesMissed + statistics.cratesKilled)) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.cratesMissed, gameOver && best.cratesMissed < GameCore.core.statistics.cratesMissed);
        AddStatisticItemToPanel("Lights Destroyed", statistics.lightsDestroyed.ToString(), gameOver && best.lightsDestroyed < GameCore.core.statistics.lightsDestroyed);
        AddStatisticItemToPanel("Blimps Destroyed", statistics.blimpsDestroyed.ToString(), gameOver && best.blimpsDestroyed < GameCore.core.statistics.blimpsDestroyed);
        AddStatisticItemToPanel("Items Collected", statistics.itemsCollected.ToString(), gameOver && best.itemsCollected < GameCore.core.statistics.itemsCollected);
        AddStatisticItemToPanel("Poison Collected", statistics.poisonCollected.ToString(), gameOver && best.poisonCollected < GameCore.core.statistics.poisonCollected);
        AddStatisticItemToPanel("Cases Collected", statistics.casesCollected.ToString(), gameOver && best.casesCollected < GameCore.core.statistics.casesCollected);
        AddStatisticItemToPanel("Rings Found", statistics.equipmentFound.ToString(), gameOver && best.equipmentFound < GameCore.core.statistics.equipmentFound);
        if (!totals)
        {
            AddStatisticItemToPanel("Maximum Ring Level Found", statistics.ringLevelFound.ToString(), gameOver && best.ringLevelFound < GameCore.core.statistics.ringLevelFound);
        }
        AddStatisticItemToPanel("Pets Found", statistics.petsFound.ToString(), gameOver && best.petsFound < GameCore.core.statistics.petsFound);
        if (!totals)
        {
            AddStatisticItemToPanel("Maximum Pet Level Found", statistics.petLevelFound.ToString(), gameOver && best.petLevelFound < GameCore.core.statistics.petLevelFound);
        }
        AddStatisticItemToPanel("Rage Gained", statistics.rageGained.ToString("#0.0"), gameOver && best.rageGained < GameCore.core.statistics.rageGained);
        AddStatisticItemToPanel("Rage Spent", (subtext && statistics.rageGained > 0f ? colorStatAverage + ((statistics.rageSpent / statistics.rageGained) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.rageSpent.ToString("#0.0"), gameOver && best.rageSpent < GameCore.core.statistics.rageSpent);
        AddStatisticItemToPanel("Rage Lost", (subtext && statistics.rageGained > 0f ? colorStatAverage + ((statistics.rageLost / statistics.rageGained) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.rageLost.ToString("#0.0"), gameOver && best.rageLost < GameCore.core.statistics.rageLost);
        AddStatisticItemToPanel("Rage Wasted", (subtext && statistics.rageGained > 0f ? colorStatAverage + ((statistics.rageWasted / statistics.rageGained) * 100f).ToString("#0") + colorStatAverageSuffix : string.Empty) + statistics.rageWasted.ToString("#0.0"), gameOver && best.rageWasted < GameCore.core.statistics.rageWasted);
        AddStatisticItemToPanel("Times Enraged", statistics.timesEnraged.ToString(), gameOver && best.timesEnraged < GameCore.core.statistics.timesEnraged);
        AddStatisticItemToPanel("Damage Neglected", statistics.damageNeglected.ToString(), gameOver && best.damageNeglected < GameCore.core.statistics.damageNeglected);
        AddStatisticItemToPanel("Rainbow Kills", statistics.rainbowKills.ToString(), gameOver && best.rainbowKills < GameCore.core.statistics.rainbowKills);
        AddStatisticItemToPanel("Enemies Decapitated", statistics.enemiesDecapitated.ToString(), gameOver && best.enemiesDecapitated < GameCore.core.statistics.enemiesDecapitated);
        AddStatisticItemToPanel("Toilet Paper Explosions", statistics.toiletPaperExplosion.ToString(), gameOver && best.toiletPaperExplosion < GameCore.core.statistics.toiletPaperExplosion);
        AddStatisticItemToPanel("Times PuckStorm Used", statistics.specialPuckStorm.ToString(), gameOver && best.specialPuckStorm < GameCore.core.statistics.specialPuckStorm);
        AddStatisticItemToPanel("Times The Howitzer Used", statistics.specialHowitzer.ToString(), gameOver && best.specialHowitzer < GameCore.core.statistics.specialHowitzer);
        AddStatisticItemToPanel("Times Enforcer Stance Used", statistics.specialEnforcer.ToString(), gameOver && best.specialEnforcer < GameCore.core.statistics.specialEnforcer);
        AddStatisticItemToPanel("Times Better Check Yo'Self Used", statistics.specialCheck.ToString(), gameOver && best.specialCheck < GameCore.core.statistics.specialCheck);
    }

    /// <summary>
    /// Adds one 45 px statistics row at the cursor and grows the panel only when it is too short:
    /// the tenth row, cursor 9, needs 45 × 9 + 55 = 460 px and sits 410 px from the top.
    /// </summary>
    public StatisticsItem AddStatisticItemToPanel(string Title, string Value, bool IsNewHigh)
    {
        float itemHeight = 45f;

        StatisticsItem statisticItem;
        GameObject item;

        item = Instantiate<GameObject>(itemPrefab);

        // itemPrefab must carry a StatisticsItem on this screen; GetComponent returns null
        // otherwise.
        statisticItem = item.GetComponent<StatisticsItem>();
        statisticItem.title = Title;
        statisticItem.value = Value;
        statisticItem.isNewHigh = IsNewHigh;
        if (this.itemPanel.rect.height < itemHeight * itemPosition + 55f)
        {
            this.itemPanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, itemHeight * itemPosition + 55f);
        }
        RectTransform rect = statisticItem.GetComponent<RectTransform>();
        statisticItem.transform.SetParent(itemPanel.transform);
        rect.localScale = new Vector3(1f, 1f, 1f);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, itemPosition * itemHeight + 5f, itemHeight);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 5f, itemPanel.rect.width);
        itemPosition += 1f;
        statisticItems.Add(statisticItem);
        return statisticItem;
    }

}
