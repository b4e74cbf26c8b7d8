/*
 * Runs the in-game HUD from GameController.game. Each frame, Update copies the score, gold,
 * distance and bar fills into the UI and starts flash coroutines when the score, gold or lives
 * differ from the last values it saw. PeriodicUpdate ticks about every 0.075 s to award distance
 * experience, blink the full rage bar, pulse the full stick bar and count down messageTimer in
 * real seconds. The goal, level-up and boss-reward banners wait until messageTimer reaches zero
 * before showing; the boss and special announcements set it at once. Random keys let a newer score
 * or gold flash end an older one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using SuperPuckJamData;

public class DisplayController : MonoBehaviour
{
    /// <summary>
    /// Always one decimal and at least one integer digit, so 12.345 shows as "12.3" and 0.04 as
    /// "0.0".
    /// </summary>
    public const string distanceFormat = "#0.0";

    public Text textScore = null;
    public Text textScoreBump = null;
    public ComboEffect comboContainer = null;
    public ComboEffect comboSpecialContainer = null;
    public Text textGold = null;
    public Text textGoldTotal = null;
    public Text textGoldBump = null;
    public Text textDistance = null;
    public Text textSpecial = null;
    public GameObject textSpecialPrefab = null;
    public GameObject goalCompletePrefab = null;
    public GameObject bossAnnouncePrefab = null;
    public GameObject bossRewardPrefab = null;
    public GameObject specialAnnouncePrefab = null;
    public GameObject levelUpPrefab = null;
    public GameObject livesDisplay = null;
    public Image rageBar = null;
    public Image stickBar = null;
    public ButtonEffect stickBarEffect = null;
    public Image[] lifeIcon = null;

    public Transform canvasTransform = null;
    public Transform textGoldTransform = null;
    public Transform livesDisplayTransform = null;
    public RectTransform textComboRectTransform = null;
    public RectTransform textScoreBumpRectTransform = null;
    public RectTransform textGoldBumpRectTransform = null;

    public GameObject goldTotalPanel = null;
    public Image foreground;
    /// <summary>
    /// The target tint for the foreground overlay; fade-in lerps from clear to this and fade-out
    /// lerps back.
    /// </summary>
    public Color colorForeground = new Color(0f, 0f, 0f, 0.62f);
    /// <summary>
    /// True while a fade-out runs; FadeInForeground clears it, which makes the running fade-out
    /// stop early and leave the image enabled.
    /// </summary>
    bool foregroundFadingOut = false;
    public ButtonEffect stickBarFlash = null;
    public ButtonEffect rageBarFlash = null;

    /// <summary>
    /// Eight slots, each holding a full and an empty icon at the same spot, with at most one of the
    /// pair enabled, so the display never shows more than 8 lives.
    /// </summary>
    Image[] fullLife = new Image[8];
    Image[] emptyLife = new Image[8];
    Vector3 lifeEffectOffset = new Vector3(0.25f, -0.35f, 0f);

    int originalScoreFontSize;
    Color originalScoreColor;

    /// <summary>
    /// Each gold or score flash writes a random key here, and a running flash stops once the key no
    /// longer matches its own, so only the newest flash finishes and restores the text.
    /// </summary>
    float keyGoldFlash = 0f;
    float keyColorFlash = 0f;
    float keyComboFlash = 0f;
    float keySpecialFlash = 0f;

    /// <summary>
    /// The values UpdateUI saw last; a change starts a flash. lastLife starts at 0, so the first
    /// frame with lives builds the icon row.
    /// </summary>
    int lastLife;
    float lastScore;
    float lastGold;
    GameController game;

    void Start()
    {
        // This is set in Start, not Awake, so the static reference is empty until this object's
        // first frame.
        display = this;
        originalScoreFontSize = textScore.fontSize;
        originalScoreColor = textScore.color;
        game = GameController.game;
        // This replaces any canvas assigned in the inspector with the game's canvas, which is
        // where the flash and banner objects are parented.
        canvasTransform = game.canvas.transform;
        textGoldTransform = textGold.transform;
        textComboRectTransform = comboContainer.GetComponent<RectTransform>();
        textScoreBumpRectTransform = textScoreBump.rectTransform;
        textGoldBumpRectTransform = textGoldBump.rectTransform;
        livesDisplayTransform = livesDisplay.transform;
        // StartCoroutine runs the first loop pass at once, so game.player and both bar flash
        // effects must already be set by this point.
        StartCoroutine(PeriodicUpdate());

        coinAnimator = coin.GetComponent<Animator>();
        coinAnimatorTotal = coinTotal.GetComponent<Animator>();
        textGoldAnimator = textGold.GetComponent<Animator>();
        textGoldAnimatorTotal = textGoldTotal.GetComponent<Animator>();
        coinRect = coin.GetComponent<RectTransform>();
        coinOriginalScale = coinRect.localScale;

        UpdateTotalGold(false);
        // Empty icons are made before full ones, so in each slot the full icon comes later among
        // its siblings. Slots sit 27 units apart, so slot 3 is at x = 81.
        for (int i = 0; i < 8; i++)
        {
            emptyLife[i] = Instantiate<Image>(lifeIcon[1]);
            emptyLife[i].transform.SetParent(livesDisplayTransform, false);
            emptyLife[i].rectTransform.anchoredPosition = new Vector2(27 * i, 0);
            emptyLife[i].enabled = false;
            fullLife[i] = Instantiate<Image>(lifeIcon[0]);
            fullLife[i].transform.SetParent(livesDisplayTransform, false);
            fullLife[i].rectTransform.anchoredPosition = new Vector2(27 * i, 0);
            fullLife[i].enabled = false;
        }
    }

    void Update()
    {
        UpdateUI();
    }

    public void ShowTotalGold(bool Show)
    {
        goldTotalPanel.SetActive(Show);
    }

    public IEnumerator PeriodicUpdate()
    {
        float lastStick = 0f;
        float lastRage = 0f;
        float lastDistance = 0f;
        float lastTime = Time.realtimeSinceStartup;

        while (true)
        {
            // Only the distance covered since the previous tick counts toward experience here.
            GameController.game.AddExperience(0f, 0f, 0f, game.distance - lastDistance);

            //Update rage bar fullness and color
            if (game.player.rage == 1f)
            {
                if (lastRage < 1f)
                {
                    rageBarFlash.Pulse();
                }
                if (rageBar.color == Color.white)
                {
                    rageBar.color = Color.clear;
                }
                else
                {
                    rageBar.color = Color.white;
                }
            }
            else
            {
                rageBar.color = Color.white;
            }
            
            //Update stick bar fullness and color
            if (game.player.swing >= 1f)
            {
                // The sound, pulse and charge effect play once, when swing crosses 1, not on every
                // tick while it stays full.
                if (lastStick < 1f)
                {
                    stickBarFlash.Pulse();
                    GameCore.core.PlaySound("StickFull");
                    SpecialEffectController.specialEffects.InstantiateStickChargeEffect(game.player.myTransform.position + new Vector3(0.55f, -0.9f, 0f));
                }
                stickBarEffect.pulseButton = true;
            }
            else
            {
                stickBarEffect.Reset();
                stickBarEffect.pulseButton = false;
            }
            lastStick = game.player.swing;
            lastRage = game.player.rage;
            lastDistance = game.distance;
            // realtimeSinceStartup is not affected by time scale, so banner timing keeps running
            // while the game is slowed or paused.
            messageTimer -= Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.075f));
        }
    }

    public void UpdateUI()
    {
        textScore.text = game.score.ToString();
        textGold.text = game.gold.ToString();
        textDistance.text = game.distance.ToString(distanceFormat);
        rageBar.fillAmount = game.player.rage;
        stickBar.fillAmount = game.player.swing;

        //Score flash
        if (game.score != lastScore)
        {
            StartCoroutine(FlashScore(lastScore, game.score));
            lastScore = game.score;
        }

        //Gold flash
        if (game.gold != lastGold)
        {
            StartCoroutine(FlashGold(lastGold, game.gold));
            lastGold = game.gold;
            // Keeps the total panel showing the profile gold plus the gold from this run.
            UpdateTotalGold(false);
        }

        //Lives
        if (game.player.life != lastLife)
        {
            // With life 3 and maxLife 5, slots 0–2 show full and slots 3–4 show empty. Slots at or
            // above the cap keep whatever they showed before.
            int maxOfLives = game.player.maxLife > 8 ? 8 : game.player.maxLife;
            for (int i = 0; i < maxOfLives; i++)
            {
                if (i + 1 > game.player.life)
                {
                    emptyLife[i].enabled = true;
                    fullLife[i].enabled = false;
                }
                else
                {
                    emptyLife[i].enabled = false;
                    fullLife[i].enabled = true;
                }

                //Particle effect
                if (lastLife > game.player.life && i + 1 == lastLife)
                {
                    Vector3 effectPosition = emptyLife[i].transform.position + lifeEffectOffset;
                    SpecialEffectController.specialEffects.InstantiateStarburstSmall(effectPosition);
                    SpecialEffectController.specialEffects.InstantiateElectricSparks(effectPosition, 8);
                }
            }

            lastLife = game.player.life;
        }
    }

    public void UpdateTotalGold(bool ShowTotalOnly)
    {
        if (ShowTotalOnly)
        {
            // Leaves out the current run's gold and shows only the saved profile amount.
            textGoldTotal.text = GameCore.core.profile.gold.ToString();
        }
        else
        {
            textGoldTotal.text = (GameCore.core.profile.gold + game.gold).ToString();
        }
    }

    public void FadeInForeground()
    {
        // This starts a fade when the overlay is hidden, or when a fade-out is running, which
        // clearing the flag cancels.
        if (!display.foreground.enabled || foregroundFadingOut)
        {
            foregroundFadingOut = false;
            display.foreground.enabled = true;
            StartCoroutine(FadeInForegroundSub());
        }
    }

    IEnumerator FadeInForegroundSub()
    {
        float amt = 0f;
        // Steps t by 0.1 each frame for about eleven frames. Color.Lerp clamps t, so a step past 1
        // still gives the target color.
        while (amt < 1.1f)
        {
            display.foreground.color = Color.Lerp(Color.clear, colorForeground, amt);
            yield return 0;
            amt += 0.1f;
        }
    }

    public void FadeOutForeground()
    {
        if (display.foreground.enabled)
        {
            StartCoroutine(FadeOutForegroundSub());
        }
    }

    IEnumerator FadeOutForegroundSub()
    {
        float amt = 0f;
        foregroundFadingOut = true;
        while (amt <= 1f && foregroundFadingOut)
        {
            display.foreground.color = Color.Lerp(colorForeground, Color.clear, amt);
            yield return 0;
            amt += 0.1f;
        }
        // The overlay is hidden only if no fade-in stopped this fade-out partway.
        if (foregroundFadingOut)
        {
            foregroundFadingOut = false;
            display.foreground.enabled = false;
        }
    }

    public IEnumerator FlashScore(float previous, float current)
    {
        WaitForSeconds wait = new WaitForSeconds(0.02f);
        float key = UnityEngine.Random.Range(0f, 10000f);
        keyColorFlash = key;
        float start = textScore.fontSize;
        float pct = 0f;
        // The size bump grows with the points gained, at 0.033 per point, capped at 40. From size
        // 60 with a gain of 300, it peaks at 69.9 and steps down by 0.396 (4% of the bump), about
        // 26 steps of 0.02 s each.
        float amt = (current - previous) * 0.033f;
        if (amt > 40f)
        {
            amt = 40f;
        }
        // A score drop gives a peak below the original size, so the loop never runs and the text
        // simply resets below.
        float delta = (start - originalScoreFontSize + amt) * 0.04f;
        textScoreBumpRectTransform.anchoredPosition = new Vector3(textScoreBumpRectTransform.anchoredPosition.x, -110f);
        // Shows the points before the multiplier; a gain of 300 at multiplier 2 reads "+150 x 2".
        textScoreBump.text = "+" + ((current - previous) / game.multiplier).ToString();
        if(game.multiplier > 1f)
        {
            textScoreBump.text = textScoreBump.text + " x " + game.multiplier.ToString();
        }
        textScoreBump.enabled = true;

        amt = start + amt;

        for (float a = amt; a >= originalScoreFontSize; a -= delta)
        {
            pct = (a - originalScoreFontSize) / (amt - originalScoreFontSize);
            // The text is brightest at the peak, up to 0.5 added per channel, and returns to its
            // original color as pct falls to 0.
            textScore.color = new Color(originalScoreColor.r + pct * 0.5f, originalScoreColor.g + pct * 0.5f, originalScoreColor.b + pct * 0.5f, originalScoreColor.a);
            
            if(a > 120f)
            {
                textScore.fontSize = 120; //extra large fonts may cause low-end devices to crash
            }
            else
            {
                textScore.fontSize = Mathf.CeilToInt(a);
            }            
            yield return wait;
            // A newer flash owns the text now, so this one stops without restoring anything.
            if(key != keyColorFlash)
            {
                break;
            }
            // As pct falls from 1 to 0, the bump label moves from y −110 to −130 and fades out.
            textScoreBumpRectTransform.anchoredPosition = new Vector3(textScoreBumpRectTransform.anchoredPosition.x, -110f - 20f * (1f - pct));
            textScoreBump.color = new Color(textScoreBump.color.r, textScoreBump.color.g, textScoreBump.color.b, pct);
        }

        if(key == keyColorFlash)
        {
            textScore.fontSize = originalScoreFontSize;
            textScore.color = originalScoreColor;
            textScoreBump.enabled = false;
        }        
    }

    public void FlashCombo()
    {
        // A combo of 1 shows nothing.
        if(game.combo != 1f)
        {
            StartCoroutine(comboContainer.Flash(game.combo, game.combo.ToString() + "x", string.Empty, 1f));
        }
    }

    public IEnumerator FlashGold(float previous, float current)
    {
        // The gain is divided by a number that rises with speed, so the effect stays similar at
        // higher speeds: 20 gold gives 4 at speed 1 and 2 at speed 3.
        float amt = (current - previous) / (5f + (game.speed - 1f) * 2.5f);

        // The coin sound plays only when the scaled amount is above 2, and amt is capped at 9 for
        // the twinkle count.
        if(amt > 2f)
        {
            GameCore.core.PlaySound("CoinSmall");
            if(amt > 9f)
            {
                amt = 9f;
            }
        }
        
        coinAnimator.SetTrigger("Flash");
        coinAnimatorTotal.SetTrigger("Flash");
        textGoldAnimator.SetTrigger("Flash");
        textGoldAnimatorTotal.SetTrigger("Flash");
       
        // Two twinkle bursts 0.03 s apart, each with (int)amt particles.
        for(int i = 0; i < 2; i++)
        {
            SpecialEffectController.specialEffects.InstantiateTwinkle(textGoldTransform.position, (int)amt);
            yield return new WaitForSeconds(0.03f);
        }       

        // The key is written only after the twinkle waits, so the flash that reaches this point
        // last owns the bump label.
        float key = UnityEngine.Random.Range(0f, 10000f);
        keyGoldFlash = key;
        
        float pct = 0f;
        if(amt > 30f)
        {
            amt = 30f;
        }

        textGoldBumpRectTransform.anchoredPosition = new Vector3(textGoldBumpRectTransform.anchoredPosition.x, -110f);
        textGoldBump.text = "+" + (current - previous).ToString();
        textGoldBump.enabled = true;
        for (float p = 0f; p <= 30f; p = p + 1f)
        {
            // The coin grows only when amt is at least 2, and the extra size dies away over 31
            // frames. With amt 5 it adds 0.24 at p = 0, 0.08 at p = 10 and 0 at p = 30.
            float animateAmt = (amt - 1f < 1f ? 0f : amt - 1f) * 0.01f * ((30f - p) / (5f + p / 2f));
            coinRect.localScale = new Vector3(coinOriginalScale.x + animateAmt, coinOriginalScale.y + animateAmt, 0f);
            pct = p / 30f;
            yield return 0;

            if (key != keyGoldFlash)
            {
                break;
            }

            // The label starts at y −147 and sinks to −161 while fading out.
            textGoldBumpRectTransform.anchoredPosition = new Vector3(textGoldBumpRectTransform.anchoredPosition.x, -110f - 37f + -14f * pct);
            textGoldBump.color = new Color(textGoldBump.color.r, textGoldBump.color.g, textGoldBump.color.b, (1f - pct));
        }

        if (key == keyGoldFlash)
        {
            textGoldBump.enabled = false;
        }
    }

    public void FlashSpecial(string Text, float Delay, float Strength)
    {
        StartCoroutine(FlashSpecialSubPrefab(Text, Delay, Strength));
    }

    public void FlashComboSpecial(float Combo, float Multiplier, float Delay, float Strength)
    {
        // The big text shows the product, and the smaller line shows the two factors, for example
        // "6" and "3 x 2".
        StartCoroutine(comboSpecialContainer.Flash(Strength * 5f, (Combo * Multiplier).ToString(), string.Format("{0} x {1}", Combo, Multiplier), 0.5f));
    }

    public IEnumerator FlashSpecialSubPrefab(string Text, float Delay, float Strength)
    {
        yield return new WaitForSeconds(Delay);

        GameObject obj = Instantiate<GameObject>(textSpecialPrefab);
        Text objText = obj.GetComponent<Text>();
        RectTransform objRect = objText.rectTransform;
        // Placed first among the canvas children, so it draws behind the other HUD elements.
        obj.transform.SetParent(canvasTransform);
        obj.transform.SetAsFirstSibling();
        // Strength 1 gives a base scale of 1.0. Higher strength makes the label larger and,
        // through the loop steps below, slower.
        float sizeScale = 0.91f + Strength * 0.09f;
        objRect.localScale = new Vector3(sizeScale, sizeScale, sizeScale);
        objRect.anchoredPosition = GameCore.RandomVector2(0f, 200f, 0f, 150f);
        objText.text = Text;
        objText.enabled = true;

        // The first phase shrinks from base + 0.25 down to base in about 26 frames at strength 1.
        // The second phase shrinks by up to 0.125 and fades to clear in about 14 frames. Both
        // phases drift the label down.
        for (float x = 1f; x >= 0f; x -= 0.0395f / Strength)
        {
            objRect.localScale = new Vector3(sizeScale + x * 0.25f, sizeScale + x * 0.25f, sizeScale);
            yield return 0;
            objRect.Translate(0f, -0.007f, 0f);
        }

        for (float x = 1f; x >= 0f; x -= 0.075f / Strength)
        {
            objRect.localScale = new Vector3(sizeScale - (1f - x) * 0.125f, sizeScale - (1f - x) * 0.125f, sizeScale);
            objText.color = Color.Lerp(Color.white, Color.clear, 1f - x);
            yield return 0;
            objRect.Translate(0f, -0.007f, 0f);
        }

        Destroy(obj);
    }

    public void FlashGoalComplete(Goal goal)
    {
        StartCoroutine(FlashGoalCompleteSub(goal));
    }

    public IEnumerator FlashGoalCompleteSub(Goal goal)
    {
        // Checks every 0.5 s until the current banner's time runs out, then reserves 4 s: 3 s on
        // show plus the fade-out.
        while(messageTimer > 0f)
        {
            yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.5f));
        }

        messageTimer = 4f;
        GameObject obj = Instantiate<GameObject>(goalCompletePrefab);
        GoalComplete objGoal = obj.GetComponent<GoalComplete>();
        RectTransform objRect = obj.GetComponent<RectTransform>();
        FadeInOut objFade = obj.GetComponent<FadeInOut>();
        objRect.SetParent(canvasTransform);
        objRect.localScale = new Vector3(1f, 1f, 1f);
        objRect.anchoredPosition = new Vector2(0f, 100f);

        GameCore.core.PlaySound("Success");
        objGoal.Refresh(goal);
        objFade.FadeIn(0.5f, 0f, false);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(3f));
        objFade.FadeOut(0.5f, 0f, false);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.5f));

        Destroy(obj);
    }

    public void FlashBossAnnounce(string BossName, string Title)
    {
        StartCoroutine(FlashBossAnnounceSub(BossName, Title));
    }

    public IEnumerator FlashBossAnnounceSub(string BossName, string Title)
    {
        // Boss announcements skip the queue and take over messageTimer at once, which delays any
        // waiting banner.
        messageTimer = 3f;
        GameObject obj = Instantiate<GameObject>(bossAnnouncePrefab);
        GoalComplete objGoal = obj.GetComponent<GoalComplete>();
        RectTransform objRect = obj.GetComponent<RectTransform>();
        FadeInOut objFade = obj.GetComponent<FadeInOut>();
        objRect.SetParent(canvasTransform);
        objRect.localScale = new Vector3(1f, 1f, 1f);
        objRect.anchoredPosition = new Vector2(0f, 100f);

        objGoal.RefreshBoss(BossName, Title);
        objFade.FadeIn(0.5f, 0f, false);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(2f));
        objFade.FadeOut(0.75f, 0f, false);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.75f));

        Destroy(obj);
    }

    public void FlashLevelUp()
    {
        StartCoroutine(FlashLevelUpSub());
    }

    public IEnumerator FlashLevelUpSub()
    {
        while (messageTimer > 0f)
        {
            yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.5f));
        }

        messageTimer = 5f;
        GameObject obj = Instantiate<GameObject>(levelUpPrefab);
        LevelBar levelBar = obj.transform.Find("LevelBox").GetComponent<LevelBar>();        
        RectTransform objRect = obj.GetComponent<RectTransform>();
        FadeInOut objFade = obj.GetComponent<FadeInOut>();
        objRect.SetParent(canvasTransform);
        objRect.localScale = new Vector3(1f, 1f, 1f);
        objRect.anchoredPosition = new Vector2(0f, 100f);
        // Sets the bar one level below the profile's level before LevelUp is called.
        levelBar.currentLevel = GameCore.core.profile.level - 1;

        objFade.FadeIn(0.4f, 0f, false);
        levelBar.LevelUp(false, true);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(3.5f));
        objFade.FadeOut(0.75f, 0f, false);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.75f));

        Destroy(obj);
    }

    public void FlashBossReward(string Reward, string Title)
    {
        StartCoroutine(FlashBossRewardSub(Reward, Title));
    }

    public IEnumerator FlashBossRewardSub(string Reward, string Title)
    {
        while (messageTimer > 0f)
        {
            yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.5f));
        }

        messageTimer = 4.5f;
        GameObject obj = Instantiate<GameObject>(bossRewardPrefab);
        GoalComplete objGoal = obj.GetComponent<GoalComplete>();
        RectTransform objRect = obj.GetComponent<RectTransform>();
        FadeInOut objFade = obj.GetComponent<FadeInOut>();
        objRect.SetParent(canvasTransform);
        objRect.localScale = new Vector3(1f, 1f, 1f);
        objRect.anchoredPosition = new Vector2(0f, 100f);

        objGoal.RefreshBoss(Reward, Title);
        objFade.FadeIn(0.5f, 0f, false);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(3.5f));
        objFade.FadeOut(0.75f, 0f, false);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.75f));

        Destroy(obj);
    }

    public void FlashSpecialAnnounce(string Text)
    {
        StartCoroutine(FlashSpecialAnnounceSub(Text));
    }

    public IEnumerator FlashSpecialAnnounceSub(string Text)
    {
        messageTimer = 2.5f;
        GameObject obj = Instantiate<GameObject>(specialAnnouncePrefab);
        GoalComplete objGoal = obj.GetComponent<GoalComplete>();
        RectTransform objRect = obj.GetComponent<RectTransform>();
        FadeInOut objFade = obj.GetComponent<FadeInOut>();
        objRect.SetParent(canvasTransform);
        objRect.localScale = new Vector3(1f, 1f, 1f);
        objRect.anchoredPosition = new Vector2(0f, 100f);

        objGoal.RefreshSpecial(Text);
        // No fade-in; the label shows right away for 0.5 s and then fades over 1.5 s.
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.5f));
        objFade.FadeOut(1.5f, 0f, false);
        yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(1.5f));

        Destroy(obj);
    }

    public void Heartbeat()
    {
        // The flag keeps the heartbeat to one loop at a time, however often this is called.
        if (!heartbeatActive)
        {
            StartCoroutine(HeartbeatSub());
        }
    }

    bool heartbeatActive = false;
    public IEnumerator HeartbeatSub()
    {
        heartbeatActive = true;
        WaitForSeconds wait = new WaitForSeconds(1f);
        // Flashes red and beats once a second while exactly one life remains. WaitForSeconds uses
        // scaled time, so the beat slows or stops with the time scale.
        while (game.player.life == 1 && !game.gameOver)
        {
            GameCore.core.FlashForeground(0.25f, 0.25f, Color.red, 0.3f, false);
            GameCore.core.PlaySound("Heartbeat");
            yield return wait;
        }
        heartbeatActive = false;
    }

    public GameObject coin;
    public RectTransform coinRect;
    public Vector3 coinOriginalScale;
    public GameObject coinTotal;
    Animator coinAnimator;
    Animator coinAnimatorTotal;
    Animator textGoldAnimator;
    Animator textGoldAnimatorTotal;

    public static DisplayController display;

    bool backgroundFlashing = false;
    /// <summary>
    /// Seconds the current banner still occupies; PeriodicUpdate counts it down, and queued banners
    /// wait until it is zero or less.
    /// </summary>
    public float messageTimer = 0f;
}
