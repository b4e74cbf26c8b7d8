/*
 * Runs a boss that slides in from the right, then makes repeated attack passes across the screen
 * until its life runs out, then glides toward the centre and plays a long destruction sequence.
 * Update drives everything through two counters: mode picks the pass (or, while startup is true,
 * the entry phase), and subMode steps through each pass as placing, easing in, attacking and
 * flying off. Damage arrives through OnTriggerEnter2D, HitDelay or Hit, and damage taken since a
 * pass began (life compared with modeLife) can end that pass early. Kill only sets mode 100 and
 * dying; Update then performs the glide and starts KillSub once, which hands out rewards and
 * reports the kill.
 */
using System.Collections;
using UnityEngine;

public class BlimpController : MonoBehaviour
{
    // Header info
    public float life;
    public float startingLife;
    /// <summary>
    /// Any value above zero turns on the tinted goalie material, twinkles, random sparks and extra
    /// kegs. It also adds 0.25 per unit to difficulty and 2 per unit to the damage a pass absorbs
    /// before ending.
    /// </summary>
    public float level;
    public bool dying;

    // Reward
    public int gold;
    public int score;

    // Components
    public GameObject gunner;
    public GameObject blade;
    public GameObject shadow;
    public GameObject explosion;
    public Transform myTransform;
    public Rigidbody2D rigidBody2D;
    private Rigidbody2D gunnerBody;
    private Rigidbody2D bladeBody;
    public AudioSource audioSource;
    public Transform spawnPoint;
    public Collider2D hitCollider;
    public Collider2D shieldCollider;
    private Collider2D bladeCollider;
    private Collider2D gunnerCollider;
    private Animator explosionAnimator;
    private Animator gunnerAnimator;

    /// <summary>
    /// While true, Update runs the entry phases instead of attack passes, and HitDelay ignores
    /// hits.
    /// </summary>
    private bool startup = true;
    public bool hasShield = true;

    // Boolean checks
    public bool shooting;

    /// <summary>
    /// Seconds since the current pass began; NewMode zeroes it, which restarts the sine bob and the
    /// time term of the Right Blimp fire chance.
    /// </summary>
    private float localTime;
    /// <summary>
    /// Seconds of combat since entry ended; it only grows, so difficulty creeps upward over a long
    /// fight.
    /// </summary>
    public float masterTime;
    public float difficulty;
    private float scriptTime;

    // Special effects
    private Vector3 kegOffset = new Vector3(-3f, 0f, 0f);
    public GameObject baloon;
    public GameObject fire;
    public GameObject smoke;
    /// <summary>
    /// Rest position of the balloon, captured in Awake so the hit jitter always returns to it.
    /// </summary>
    private Vector3 myLocalPosition;
    private Transform gunnerTransform;

    // Mode info
    public LightMover blimpMover;
    /// <summary>
    /// Selects the pass (0 left, 1 middle, 2 right, 3 top, as the regions in Update are named);
    /// during startup 0 to 3 are entry phases instead, and 100 and 101 mark dying.
    /// </summary>
    public int mode;
    public int subMode;
    /// <summary>
    /// Per-pass timer for keg throws; NewMode and NextSubMode both clear it.
    /// </summary>
    private float counter;
    /// <summary>
    /// Snapshot of life at the start of a pass; a pass ends once life has dropped a set amount
    /// below it.
    /// </summary>
    private float modeLife;
    /// <summary>
    /// Toggled each time the Right Blimp pass starts, so its volleys alternate between T-shirts (0)
    /// and bottles (1).
    /// </summary>
    public int shotMode;

    // Goalie
    public GameObject twinkles;
    public Material goalieMaterial;

    /// <summary>
    /// Caches the components once so Update and the coroutines avoid repeated lookups; explosion,
    /// gunner, blade and baloon must be assigned before this runs, or GetComponent is called on a
    /// null reference.
    /// </summary>
    private void Awake()
    {
        myTransform = transform;
        explosionAnimator = explosion.GetComponent<Animator>();
        gunnerAnimator = gunner.GetComponent<Animator>();
        gunnerBody = gunner.GetComponent<Rigidbody2D>();
        bladeBody = blade.GetComponent<Rigidbody2D>();
        bladeCollider = blade.GetComponent<Collider2D>();
        gunnerCollider = gunner.GetComponent<Collider2D>();
        gunnerTransform = gunner.transform;
        myLocalPosition = baloon.transform.localPosition;
    }

    private void Start()
    {
        startup = true;
        // Sound plays at 30 percent of the profile's sound volume.
        audioSource.volume = GameCore.core.profile.settings.soundVolume * 0.3f;
        // The material's colour and both _Replace values are written on both branches, so whatever
        // state the material held before is replaced either way.
        if (level > 0f)
        {
            twinkles.SetActive(true);
            goalieMaterial.SetColor("_Color", new Color32(219, 250, 255, 255));
            goalieMaterial.SetFloat("_Replace", 1f);
            goalieMaterial.SetFloat("_Replace2", 1f);
        }
        else
        {
            twinkles.SetActive(false);
            goalieMaterial.SetColor("_Color", new Color32(255, 255, 255, 255));
            goalieMaterial.SetFloat("_Replace", 0f);
            goalieMaterial.SetFloat("_Replace2", 0f);
        }
    }

    private void Update()
    {
        // Move onto the playing field
        if (startup)
        {
            localTime += Time.smoothDeltaTime;

            // Entry phase 0 glides in from the right and slows as it nears x = 0: at x = 9 the
            // speed is -11.5 + 5 = -6.5 units per second.
            if (mode == 0)
            {
                if (myTransform.position.x > 0f)
                {
                    myTransform.Translate(new Vector3((-11.5f + myTransform.position.x / 1.8f) * Time.deltaTime, 0f, 0f));
                }
                else
                {
                    // Reaching x = 0 plays the blast cue and starts the dash off the left edge.
                    BlastOff();
                    mode++;
                }
            }
            else if (mode == 1)
            {
                // Entry phase 1 speeds up as it goes left: -18 units per second at x = 0, about
                // -43 at x = -30, until it passes -35.
                if (myTransform.position.x > -35f)
                {
                    myTransform.Translate(new Vector3((-18f + myTransform.position.x / 1.2f) * Time.deltaTime, 0f, 0f));
                }
                else
                {
                    mode++;
                }
            }
            else if (mode == 2)
            {
                // Entry phase 2 comes back from the left, fast at first (3 + 35/4 = 11.75 at x =
                // -35) and slowing to about 1 near x = 8.
                if (myTransform.position.x < 8f)
                {
                    myTransform.Translate(new Vector3((3f - myTransform.position.x / 4f) * Time.deltaTime, 0f, 0f));
                }
                else
                {
                    mode++;
                }
            }

            // A plain if rather than else-if, so the hand-off happens on the same frame phase 2
            // finishes.
            if (mode == 3)
            {
                startup = false;
                // Jumps straight into the Left Blimp attack step and skips its placement, so the
                // pass carries on from wherever entry left the blimp. The extra 5 on modeLife
                // makes this first pass take 5 more damage before it ends.
                NewMode(0, 2);
                modeLife += 5f;
            }
        }
        else if (!dying)
        {
            masterTime += Time.smoothDeltaTime;
            localTime += Time.smoothDeltaTime;

            // Set up difficulty variables and increase as boss gets hurt and as time progresses
            difficulty = ((startingLife - life) / startingLife) + 0.25f * level + masterTime * 0.0035f * (0.125f + (life / startingLife));
            #region Left Blimp
            if (mode == 0)
            {
                // Each pass first teleports off-screen right and then eases in. The chained ifs
                // let a step that advances fall through to the next step in the same frame.
                if (subMode == 0)
                {
                    myTransform.position = new Vector3(20f, 1.5f, 0f);
                    NextSubMode();
                }
                if (subMode == 1)
                {
                    if (myTransform.position.x > 9.5f)
                    {
                        myTransform.Translate(new Vector3((-0.25f - 0.85f * difficulty - myTransform.position.x / 10f) * Time.deltaTime, 0f, 0f));
                    }
                    else
                    {
                        NextSubMode();
                    }
                }
                if (subMode == 2)
                {
                    // The throw timer fills faster with difficulty: 1.9 per second at difficulty 1
                    // gives a keg about every 0.63 s, against every 1.2 s at difficulty 0.
                    counter += (1f + 0.9f * difficulty) * Time.deltaTime;
                    myTransform.Translate(new Vector3((-1.05f - 1f * difficulty) * Time.deltaTime, Mathf.Sin(localTime * 1.1f) * Time.deltaTime * 0.4f, 0f));
                    if (counter >= 1.2f)
                    {
                        GameController.game.ThrowBlimpKeg(myTransform.position + kegOffset, 0f);
                        counter = 0f;
                    }
                    // Ends the pass after 12 + 2·level damage taken during it, or once the blimp
                    // drifts past x = -1.
                    if (life <= modeLife - (12f + 2f * level) || myTransform.position.x < -1f)
                    {
                        BlastOff();
                        NextSubMode();
                    }
                }
                if (subMode == 3)
                {
                    // Shared exit: the same accelerating dash as entry phase 1, after which
                    // NewMode(-1, -1) picks a random next pass.
                    if (myTransform.position.x > -35f)
                    {
                        myTransform.Translate(new Vector3((-18f + myTransform.position.x / 1.2f) * Time.deltaTime, 0f, 0f));
                    }
                    else
                    {
                        NewMode(-1, -1);
                    }
                }
            }
            #endregion

            #region Middle Blimp
            else if (mode == 1)
            {
                if (subMode == 0)
                {
                    myTransform.position = new Vector3(20f, -1.5f, 0f);
                    NextSubMode();
                }
                if (subMode == 1)
                {
                    if (myTransform.position.x > 11.5f)
                    {
                        myTransform.Translate(new Vector3((-0.25f - 0.85f * difficulty - myTransform.position.x / 12f) * Time.deltaTime, 0f, 0f));
                    }
                    else
                    {
                        NextSubMode();
                    }
                }
                if (subMode == 2)
                {
                    myTransform.Translate(new Vector3((-1.2f - 1f * difficulty) * Time.deltaTime, Mathf.Sin(localTime * 1.1f) * Time.deltaTime * 0.4f, 0f));
                    // Damage is tested before position, so only a blimp that reaches x = 0.5
                    // without taking 14 + 2·level damage calls player.Hit with 2.
                    if (life <= modeLife - (14f + level * 2f))
                    {
                        BlastOff();
                        NextSubMode();
                    }
                    else if (myTransform.position.x < 0.5f)
                    {
                        GameController.game.player.Hit(2, true, true);
                        BlastOff();
                        NextSubMode();
                    }
                }
                if (subMode == 3)
                {
                    if (myTransform.position.x > -35f)
                    {
                        // This exit also climbs 2.5 units per second while dashing left.
                        myTransform.Translate(new Vector3((-18f + myTransform.position.x / 1.2f) * Time.deltaTime, 2.5f * Time.deltaTime, 0f));
                    }
                    else
                    {
                        NewMode(-1, -1);
                    }
                }
            }
            #endregion

            #region Right Blimp
            else if (mode == 2)
            {
                if (subMode == 0)
                {
                    // Starts lower as difficulty grows: difficulty 1 places it at y = 0.25.
                    myTransform.position = new Vector3(17f, 1f - 0.75f * difficulty, 0f);
                    NextSubMode();
                }
                if (subMode == 1)
                {
                    if (myTransform.position.x > 11.75f)
                    {
                        myTransform.Translate(new Vector3((-0.25f - 0.75f * difficulty - myTransform.position.x / 15f) * Time.deltaTime, 0f, 0f));
                    }
                    else
                    {
                        NextSubMode();
                    }
                }
                if (subMode == 2)
                {
                    myTransform.Translate(new Vector3((-0.55f - 0.6f * difficulty) * Time.deltaTime, Mathf.Sin(localTime * 1.1f) * Time.deltaTime * 0.4f, 0f));

                    // Per-second fire chance, tested every frame and blocked while a volley runs.
                    // At full life, level 0 and localTime 0 it is 0.6 - 0.2 = 0.4, and it rises as
                    // life falls and the pass drags on. The volley count is 6 -
                    // 4·(life/startingLife), from 2 at full life toward 6.
                    if (!shooting && Random.Range(0f, 1f) < (0.6f - (life / startingLife * 0.2f + level * 0.05f) + localTime * 0.00278) * Time.deltaTime)
                    {
                        Fire(6f - (life / startingLife * 4f));
                    }
                    if (life <= modeLife - (12f + level * 2f) || myTransform.position.x < 1.5f)
                    {
                        BlastOff();
                        NextSubMode();
                    }
                }
                if (subMode == 3)
                {
                    if (myTransform.position.x > -35f)
                    {
                        myTransform.Translate(new Vector3((-18f + myTransform.position.x / 1.2f) * Time.deltaTime, 0f, 0f));
                    }
                    else
                    {
                        NewMode(-1, -1);
                    }
                }
            }
            #endregion

            #region Top Blimp
            else if (mode == 3)
            {
                if (subMode == 0)
                {
                    // Starts lower as difficulty grows: difficulty 1 places it at y = 2.
                    myTransform.position = new Vector3(22f, 3.5f - 1.5f * difficulty, 0f);
                    NextSubMode();
                }
                if (subMode == 1)
                {
                    if (myTransform.position.x > 15f)
                    {
                        // This pass plays the blast cue on arrival at x = 15, because it attacks
                        // on the way across rather than after a pause.
                        myTransform.Translate(new Vector3((-0.25f - 1.1f * difficulty - myTransform.position.x / 10f) * Time.deltaTime, 0f, 0f));
                    }
                    else
                    {
                        BlastOff();
                        NextSubMode();
                    }
                }
                if (subMode == 2)
                {
                    // speed caps how far difficulty scales the throw rate, at 1.1.
                    float speed = difficulty * 0.9f;
                    if (speed > 1.1f)
                    {
                        speed = 1.1f;
                    }
                    counter += 1f * Time.deltaTime;
                    myTransform.Translate(new Vector3((-14f - 4f * difficulty) * Time.deltaTime, Mathf.Sin(localTime * 1.1f) * Time.deltaTime * 0.4f, 0f));
                    // A keg goes out when the timer reaches 0.4 - 0.25·speed (0.4 s at speed 0,
                    // 0.125 s at the cap), or on a random chance of (1.25 + 1.25·speed) per
                    // second. Past x = -2 nothing is thrown and the timer keeps running.
                    if (counter >= 0.4f - 0.25f * speed || Random.Range(0f, 1f) < (1.25f + 1.25f * speed) * Time.deltaTime)
                    {
                        if (myTransform.position.x > -2f)
                        {
                            GameController.game.ThrowBlimpKeg(myTransform.position + kegOffset, 0.15f - (0.03f * level));
                            counter = 0f;
                        }
                    }
                    // This pass has no damage threshold and no separate exit step; it ends only by
                    // crossing x = -16.
                    if (myTransform.position.x < -16f)
                    {
                        NewMode(-1, -1);
                    }
                }
            }
            #endregion
        }
        else if (mode == 100)
        {
            // Dying glide: each frame it covers a share of the remaining distance to (2.5, 1.25),
            // so it slows as it nears, until it sits inside x 0 to 5 and y 1 to 3.
            if (myTransform.position.x > 5f || myTransform.position.x < 0f || myTransform.position.y < 1f || myTransform.position.y > 3f)
            {
                myTransform.Translate(new Vector3((2.5f - myTransform.position.x) * Time.deltaTime, (1.25f - myTransform.position.y) * Time.deltaTime, 0f));
            }
            else
            {
                // Setting 101 before starting KillSub stops this branch from starting the
                // coroutine again on the next frame.
                mode = 101;
                StartCoroutine(KillSub());
            }
        }
        // Also runs during entry. Chances scaled by deltaTime give roughly one spark burst every
        // four seconds and one keg about every twelve.
        if (level > 0f && !dying)
        {

            if (Random.Range(0f, 1f) < 0.26f * Time.deltaTime)
            {
                SpecialEffectController.specialEffects.InstantiateElectricSparks(myTransform.position + GameCore.RandomVector3(-4f, 4f, -2f, 2f, 0f), Random.Range(6, 12));
            }
            if (Random.Range(0f, 1f) < 0.085f * Time.deltaTime)
            {
                GameController.game.ThrowKeg();
            }
        }
    }

    /// <summary>
    /// Starts a pass. A non-negative argument forces the mode; otherwise it rolls 0 to 3 and
    /// rerolls a repeat of the current mode, except mode 3, which may come up again. Resetting
    /// counter, localTime and modeLife gives each pass its own timer, bob phase and damage budget.
    /// </summary>
    public void NewMode(int desiredMode = -1, int desiredSubMode = -1)
    {
        int newMode;

        if (desiredMode > -1)
        {
            newMode = desiredMode;
        }
        else // select a new one that is not the last one it was in
        {
            do
            {
                newMode = Random.Range(0, 4);
            } while (newMode == mode && mode != 3);
        }
        mode = newMode;
        subMode = (desiredSubMode > -1) ? desiredSubMode : 0;
        counter = 0f;
        localTime = 0f;
        modeLife = life;
        if (mode == 2)
        {
            if (shotMode == 0)
            {
                shotMode = 1;
            }
            else
            {
                shotMode = 0;
            }
        }
    }

    /// <summary>
    /// Advances one step and clears the timer; Update's chained ifs may run the new step on the
    /// same frame.
    /// </summary>
    public void NextSubMode()
    {
        counter = 0f;
        subMode++;
    }

    /// <summary>
    /// Audio and flash cue played at pass transitions; Kill repeats the same two calls.
    /// </summary>
    public void BlastOff()
    {
        GameCore.core.PlaySound("Shotgun", 0.75f);
        GameCore.core.FlashForeground(0f, 0.8f, Color.white, 0.8f, false);
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so life starts equal
    /// to startingLife there.
    /// </summary>
    private void Reset()
    {
        life = startingLife;
    }

    /// <summary>
    /// The puck is disabled first so one puck counts only once. A puck touching the shield collider
    /// is reported as a shield hit and deals no damage; otherwise its damageMultiplier is passed to
    /// GameController as damage and the miss counter is cleared.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Puc")
        {
            if (!dying)
            {
                Puck puck = col.GetComponent<Puck>();
                if (!puck.disabled)
                {
                    puck.Disable(false);
                    if (hasShield && shieldCollider.IsTouching(col))
                    {
                        GameController.game.ShieldHit(puck.myTransform.position);
                    }
                    else
                    {
                        if (puck.criticalMode)
                        {
                            DisplayController.display.FlashSpecial("Critical Shot!", 0f, 1.5f);
                            SpecialEffectController.specialEffects.CameraFlash(0.4f, 0.4f);
                            ProgressManager.AddCriticalPuckHits(1f);
                        }
                        GameController.game.HitBlimpBoss(this, puck.myTransform.position, 1f * puck.damageMultiplier);
                        GameController.game.puckMissCounter = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The count may be fractional; FireSub rounds it up, so 3.2 gives 4 shots.
    /// </summary>
    public void Fire(float Amount)
    {
        StartCoroutine(FireSub(Amount));
    }

    private IEnumerator FireSub(float Amount)
    {
        Amount = Mathf.Ceil(Amount);
        // shooting stays true through the volley and a 0.4 s tail, which keeps Update from
        // starting overlapping volleys; two shots take about 0.9 s.
        shooting = true;
        for (int x = 0; x < Amount; x++)
        {
            if (!dying)
            {
                GameCore.core.PlaySound("Pipe", spawnPoint.position, Random.Range(0.9f, 1f));
                GameCore.core.PlaySound("MetalBoom", spawnPoint.position, Random.Range(0.9f, 1f));
                if (shotMode == 0)
                {
                    GameController.game.ThrowTShirt(spawnPoint.position);
                }
                else
                {
                    GameController.game.ThrowBottle(spawnPoint.position, 1, 0.11f);
                }
                yield return new WaitForSeconds(0.25f);
            }
        }
        yield return new WaitForSeconds(0.4f);
        shooting = false;
    }

    /// <summary>
    /// Ignored during entry or once life is at or below zero. Delayed damage is dropped if the boss
    /// starts dying during the wait.
    /// </summary>
    public void HitDelay(float Damage, float Delay)
    {
        if (!startup && life > 0f)
        {
            StartCoroutine(HitDelaySub(Damage, Delay));
        }
    }
    private IEnumerator HitDelaySub(float Damage, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        if (!dying)
        {
            Hit(Damage);
        }
    }

    /// <summary>
    /// Kill only starts the dying state. Above zero, score is 20 per point of damage, the balloon
    /// shakes, and the shield comes off once life falls under 25.
    /// </summary>
    public void Hit(float Damage)
    {
        life -= Damage;
        ProgressManager.AddDamageDealt(Damage);
        GameCore.core.PlaySound("EnemyHit1", myTransform.position, Random.Range(0.95f, 1.1f));
        if (life <= 0f)
        {
            Kill();
        }
        else
        {
            GameController.game.AddScore(20f * Damage);
            StartCoroutine(HitSub(Damage));
            if (hasShield && life < 25f)
            {
                RemoveShield();
            }
        }
    }

    /// <summary>
    /// Jitters the balloon for 0.5 + 0.5·Amount counted down in 0.1 steps: Amount 1 gives about
    /// eleven offsets 0.015 s apart, each lasting at least a frame, then restores the cached
    /// position.
    /// </summary>
    private IEnumerator HitSub(float Amount)
    {
        Transform balloonTransform = baloon.transform;
        for (float time = 0.5f + 0.5f * Amount; time >= 0f; time -= 0.1f)
        {
            balloonTransform.localPosition = myLocalPosition + GameCore.RandomVector3(-0.1f, 0.1f, -0.1f, 0.1f, 0f);
            yield return new WaitForSeconds(0.015f);
        }
        balloonTransform.localPosition = myLocalPosition;
    }

    /// <summary>
    /// Turns the blade into a free physics body, unparents it, flings it left and up with spin and
    /// destroys it after 15 s; clearing hasShield keeps Hit from running this twice.
    /// </summary>
    private void RemoveShield()
    {
        Destroy(shadow);
        blade.layer = 9;
        bladeBody.isKinematic = false;
        bladeCollider.enabled = true;
        blade.transform.SetParent(null, true);
        bladeBody.AddForce(new Vector2(-4f, 2f), ForceMode2D.Impulse);
        bladeBody.AddTorque(30f);
        GameCore.core.PlaySound("Explosion", bladeBody.position, 0.7f);
        explosionAnimator.SetTrigger("Explode");
        SpecialEffectController.specialEffects.ShakeCamera(0.25f, 0.3f, 16, true);
        smoke.SetActive(true);
        hasShield = false;
        Destroy(blade, 15f);
    }
    /// <summary>
    /// dying makes Update, OnTriggerEnter2D, FireSub and HitDelaySub stop acting, and mode 100
    /// makes Update begin the glide.
    /// </summary>
    public void Kill()
    {
        GameCore.core.PlaySound("Shotgun", 0.75f);
        GameCore.core.FlashForeground(0f, 0.8f, Color.white, 0.8f, false);
        mode = 100;
        dying = true;
    }

    /// <summary>
    /// Turns on physics for the body and gunner and stops the mover so they fall. Destruction is
    /// scheduled 15 s out, after this coroutine's roughly 5.2 s of waits.
    /// </summary>
    private IEnumerator KillSub()
    {
        GameCore.core.PlaySound("Explosion", myTransform.position, 0.7f);
        explosionAnimator.SetTrigger("Explode");
        SpecialEffectController.specialEffects.ShakeCamera(0.25f, 0.3f, 16, true);

        fire.SetActive(false);
        rigidBody2D.isKinematic = false;
        gunnerBody.isKinematic = false;
        blimpMover.enabled = false;

        Destroy(gameObject, 15f);
        audioSource.Stop();
        gameObject.layer = 9;

        GameCore.core.PlaySound("EnemyDie1", myTransform.position);
        Transform balloonTransform = baloon.transform;
        WaitForSeconds timer = new WaitForSeconds(0.1f);
        // Fifty 0.1 s ticks tilt the balloon up to 49 × 0.64 ≈ 31 degrees. Each tick has a 42
        // percent chance of an explosion whose random volume v (0.6 to 1) also scales the shake,
        // flash and starburst size (16·v², so 5.76 at 0.6).
        for (int c = 0; c < 50;)
        {
            balloonTransform.localRotation = Quaternion.Euler(0f, 0f, c * 0.64f);
            c++;
            if (Random.Range(0f, 1f) < 0.42f)
            {
                Vector3 randomOffset = GameCore.RandomVector3(-4.5f, 4.5f, -1.75f, 1.75f, 0f);
                float volume = Random.Range(0.6f, 1f);
                GameCore.core.PlaySound("Explosion", myTransform.position, volume);
                SpecialEffectController.specialEffects.ShakeCamera(0.21f * volume, 0.25f * volume, (int)(13f * volume), true);
                SpecialEffectController.specialEffects.InstantiateStarburst(myTransform.position + randomOffset, 16f * (volume * volume));
                GameCore.core.FlashForeground(0f, 0.2f, Color.yellow, 0.3f * volume, false);
                if (Random.Range(0f, 1f) < 0.75f)
                {
                    SpecialEffectController.specialEffects.InstantiateElectricSparks(myTransform.position + randomOffset, (int)(8f * volume));
                }
            }
            yield return timer;
        }
        // Rewards come after the sequence: score, gold, a Hoagie item and, with a 75 percent
        // chance times the multiplier, a case.
        GameController.game.AddScore(score);
        GameController.game.InstantiateGold(myTransform.position + Vector3.up * 1f, gold);
        GameController.game.InstantiateItem(myTransform.position + Vector3.up * 1f, CrateItem.Hoagie, 0f, 0f);
        if (Random.Range(0f, 1f) < 0.75f * GameController.game.masterCaseChanceMultiplier)
        {
            GameController.game.InstantiateCase(myTransform.position);
        }
        ProgressManager.AddEnemiesKilled(1f);
        GameCore.core.PlaySound("Explosion", myTransform.position, 0.4f);
        GameCore.core.PlaySound("Explosion", myTransform.position, 0.5f);
        GameCore.core.PlaySound("Explosion", myTransform.position, 0.6f);
        GameCore.core.PlaySound("Fireball", myTransform.position, 0.7f);
        GameCore.core.FlashForeground(0f, 2f, Color.white, 1f, false);
        baloon.SetActive(false);
        smoke.SetActive(false);

        SpecialEffectController.specialEffects.ShakeCamera(1f, 0.5f, 60, true);
        SpecialEffectController.specialEffects.InstantiateStarburst(myTransform.position, 45f);
        SpecialEffectController.specialEffects.InstantiateStarburst(myTransform.position, 20f);

        yield return timer;
        SpecialEffectController.specialEffects.InstantiateFireSplash(myTransform.position, 4.75f);

        yield return timer;
        SpecialEffectController.specialEffects.InstantiateElectricSparks(myTransform.position, 8);
        SpecialEffectController.specialEffects.InstantiateElectricSparks(myTransform.position + GameCore.RandomVector3(-4.5f, 4.5f, -1.75f, 1.75f, 0f), 6);
        SpecialEffectController.specialEffects.InstantiateElectricSparks(myTransform.position + GameCore.RandomVector3(-4.5f, 4.5f, -1.75f, 1.75f, 0f), 6);

        // The kill is reported last, after every effect has been started.
        BossManager.bossManager.BossKilled(Boss.Blimp);
    }
}
