/*
 * Runs a boss that walks in, roars, then weaves on sine curves while sliding left and gets knocked
 * back to the right when hits disable it. In the default mode any hit disables it, and it drifts
 * away until off camera, then deactivates. After SetRealMode it plays a scripted entrance, takes
 * damage until disableDamage before being knocked back, and re-engages past a life-dependent x
 * position. At zero life it runs Dying, a final roar and stick throw, then Kill, and KillSub
 * reports the defeat to BossManager. scriptTime and localTime drive every motion formula and are
 * reset at each transition, while level picks tint, effects, scale and attack strength.
 */
using UnityEngine;
using System.Collections;

public class GoalieController : EnemyController
{
    public SpriteRenderer goalieThrow;

    public bool realMode = false;

    /// <summary>
    /// Damage gathered in real mode since the last disable; it returns to zero once it reaches
    /// disableDamage.
    /// </summary>
    private float damageTaken = 0.0f;

    /// <summary>
    /// Set by SetRealMode for the entrance; while true, Update runs only the entrance script,
    /// HitDelay ignores hits and Hit neither disables nor shakes.
    /// </summary>
    private bool startup = false;

    /// <summary>
    /// Last value of disabled seen by Update, so scriptTime restarts on the frame disabled flips in
    /// either direction.
    /// </summary>
    private bool wasDisabled = false;

    /// <summary>
    /// Real-mode damage needed to disable; with 50, hits of 20, 20 and 10 disable on the third.
    /// </summary>
    public float disableDamage = 50;

    public GameObject fireParticleSystem = null;

    public GameObject iceParticleSystem = null;

    public GameObject devilParticleSystem = null;

    public GameObject thunderParticleSystem = null;

    public Material goalieMaterial = null;

    public GameObject forwardEye = null;

    public GameObject backwardEye = null;

    public GameObject particleSystem = null;

    void Update()
    {
        // Restarting scriptTime here makes each knockback formula below begin at its -5.5 starting
        // speed.
        if(wasDisabled != disabled)
        {
            scriptTime = 0.0f;
            wasDisabled = disabled;
        }

        // Flickers the red-orange tint: the green byte is 75 plus or minus 36, so it stays within
        // 39 to 111, and the random term jitters the sine phase each frame.
        if(level == 3.0f && !dying)
        {
            goalieMaterial.SetColor("_Target", new Color32(230, (byte)(75.0f - Mathf.Sin(Time.time + Random.Range(0.0f, 1.0f) * 30) * 36.0f), 5, 255));
        }

        if(level >= 4.0f && !dying)
        {
            // Flickers the blue byte within 130 to 250 (190 plus or minus 60), five times faster
            // than the level-3 flicker.
            goalieMaterial.SetColor("_Target", new Color32(210, 210, (byte)(190.0f - Mathf.Sin(Time.time * 5.0f + Random.Range(0.0f, 1.0f) * 30) * 60.0f), 255));
        }

        if(startup)
        {
            scriptTime += Time.smoothDeltaTime;
            // Walks left at 2 units/s for 3 s, starts one roar and jumps scriptTime to 5 so that
            // branch runs once, idles until 6.5 s, then ends the entrance.
            if(scriptTime < 3)
            {
                myTransform.Translate(-2.0f * Time.deltaTime, 0.0f, 0.0f);
            }
            else if(scriptTime < 5.0)
            {
                StartCoroutine(Roar(false));
                scriptTime = 5.0f;
            }
            else if(scriptTime > 6.5f)
            {
                startup = false;
                scriptTime = 0.0f;
            }
        }
        else if(!dying)
        {
            localTime += Time.smoothDeltaTime;

            if(!disabled)
            {
                // Sine weave; dividing by 1.2 / speed is the same as multiplying the horizontal
                // sway by speed / 1.2.
                myTransform.Translate(new Vector3(Mathf.Sin(localTime * 2.0f) * Time.deltaTime / (1.2f / GameController.game.speed), Mathf.Sin(localTime * 3.0f) * Time.deltaTime * 0.909f, 0.0f));
                if(realMode)
                {
                    scriptTime += Time.smoothDeltaTime;
                    // Approach speeds up over time: at 0 s it moves 1 × speed left, at 2 s 6.5 ×
                    // speed.
                    myTransform.Translate((-1.0f - scriptTime * 2.75f) * GameController.game.speed * Time.deltaTime, 0.0f, 0.0f);
                }
                else
                {
                    myTransform.Translate(-6.25f * GameController.game.speed * Time.deltaTime, 0.0f, 0.0f);
                }
            }
            else
            {
                scriptTime += Time.smoothDeltaTime;
                myTransform.Translate(new Vector3(Mathf.Sin(localTime * 2.0f) * Time.deltaTime / (1.2f / GameController.game.speed), Mathf.Sin(localTime * 3.0f) * Time.deltaTime * 0.909f, 0.0f));
                if(!realMode)
                {
                    // Knockback velocity (3.5t - 5.5) × speed still points left until about 1.57
                    // s, then pushes right faster and faster until the goalie leaves view.
                    myTransform.Translate((scriptTime * 3.5f - 5.50f) * GameController.game.speed * Time.deltaTime, 0.0f, 0.0f);
                    if(!rendBody.isVisible && !GameController.game.cameraBounds.Contains(myTransform.position))
                    {
                        Deactivate();
                    }
                }
                else
                {
                    // Real-mode knockback turns right after about 1.83 s because its slope is 3.0.
                    myTransform.Translate((scriptTime * 3.0f - 5.50f) * GameController.game.speed * Time.deltaTime, 0.0f, 0.0f);
                    // Rightward limit shrinks with life: 6.25 at full life, 5.25 at half, 4.25 at
                    // zero.
                    if(myTransform.position.x > 4.25f + (life / startingLife) * 2.0f)
                    {
                        disabled = false;
                        scriptTime = 0.0f;
                        // PushEnemy stops looping once disabled is set, so it must be started
                        // again each time the goalie re-engages.
                        StartCoroutine(PushEnemy());
                        // Roar chance grows with level; at level 3 it is 0.26 + 0.12 = 0.38.
                        if(Random.Range(0.0f, 1.0f) < 0.26f + level * 0.04f)
                        {
                            StartCoroutine(Roar(false));
                        }
                    }
                }
            }
        }
        // Lower y draws in front: y = 1.0 gives order 15, and the legs sit one step behind the
        // body.
        rendBody.sortingOrder = 25 - Mathf.RoundToInt(myTransform.position.y * 10.0f);
        rendLegs.sortingOrder = rendBody.sortingOrder - 1;
    }

    private IEnumerator Roar(bool Final)
    {
        if(Final)
        {
            rendBody.GetComponent<Animator>().SetTrigger("Rage Final");
        }
        else
        {
            rendBody.GetComponent<Animator>().SetTrigger("Rage");
        }
        // Roar timeline: sound at 0.5 s, bottles at 0.8 s, stick throw at 1.6 s, sprites restored
        // at 1.65 s.
        yield return new WaitForSeconds(0.50f);        
        GameCore.core.PlaySound("Roar", myTransform.position);
        yield return new WaitForSeconds(0.3f);        
        // Bottles are thrown at level 1 and level 3 and above, never at level 0 or 2; the integer
        // Range excludes its upper bound, so level 3 throws 1 to 5.
        if(level == 1 || level > 2)
        {
            if(!Final)
            {
                GameController.game.ThrowBottle(myTransform.position, Random.Range(1, 3 + (int)level), 0.125f * level);
            }
        }
        yield return new WaitForSeconds(0.3f);
        // The throw pose hides body and legs and shows goalieThrow, so all three renderers must be
        // swapped back together afterwards.
        if(level > 1 && !Final)
        {
            goalieThrow.GetComponent<Animator>().SetTrigger("Activate-Reset");
            rendBody.enabled = false;
            rendLegs.enabled = false;
            goalieThrow.enabled = true;
            yield return new WaitForSeconds(0.50f);
            GameController.game.ThrowGoalieStick(myTransform.position + Vector3.up * 2.5f, (int)level);
            yield return new WaitForSeconds(0.05f);
            rendBody.enabled = true;
            rendLegs.enabled = true;
            goalieThrow.enabled = false;
        }
    }

    private IEnumerator Dying() // Final attack, then die!
    {
        dying = true;
        scriptTime = 0.0f;
        // Keeps the disabled-mode drift going until x reaches 4.75, giving the final attack a
        // fixed place to start.
        while(myTransform.position.x < 4.75f)
        {
            scriptTime += Time.smoothDeltaTime;
            localTime += Time.smoothDeltaTime;
            myTransform.Translate(new Vector3(Mathf.Sin(localTime * 2.0f) * Time.deltaTime / (1.2f / GameController.game.speed), Mathf.Sin(localTime * 3.0f) * Time.deltaTime * 0.909f, 0.0f));
            myTransform.Translate((scriptTime * 3.5f - 5.50f) * GameController.game.speed * Time.deltaTime, 0.0f, 0.0f);
            yield return new WaitForSeconds(0.015f);
        }
        //Final Attack!
        StartCoroutine(Roar(true));
        // The 1.5 s wait lets Roar(true), whose steps take 1.1 s, finish before the throw pose
        // replaces the body sprites.
        yield return new WaitForSeconds(1.5f);
        rendBody.enabled = false;
        rendLegs.enabled = false;
        goalieThrow.enabled = true;
        goalieThrow.GetComponent<Animator>().SetTrigger("Activate");
        yield return new WaitForSeconds(0.50f);
        GameController.game.ThrowGoalieStick(myTransform.position + Vector3.up * 2.5f, (int)level);
        yield return new WaitForSeconds(0.65f);
        Kill();
    }

    public override void Kill()
    {
        GameCore.core.PlaySound("EnemyDie1", myTransform.position);
        // Turns the goalie into a falling dynamic body with gravity 1.8, solid body collider and
        // foot roller, and puts it on layer 9 with its attack and shield colliders off.
        rigidBody2D.isKinematic = false;
        GameController.game.AddScore(score);
        GameController.game.InstantiateGold(myTransform.position, gold);
        GameController.game.InstantiateItem(myTransform.position, CrateItem.Hoagie, 0.0f, 0.0f);
        // The first case is guaranteed while the profile has collected none; after that the chance
        // is 35% times masterCaseChanceMultiplier.
        if(GameCore.core.profile.statisticsTotals.casesCollected == 0 || Random.Range(0.0f, 1.0f) < 0.35f * GameController.game.masterCaseChanceMultiplier)
        {
            GameController.game.InstantiateCase(myTransform.position);
        }
        bodyCollider.isTrigger = false;
        footRoller.enabled = true;
        crotchCollider.enabled = false;
        attackCollider.enabled = false;
        shieldCollider.enabled = false;
        rigidBody2D.gravityScale = 1.8f;
        gameObject.layer = 9;

        StartCoroutine(KillSub());
    }

    private IEnumerator KillSub() // Until goalie has exited the screen on the left, then defeat!
    {
        // Polls every 0.01 s; goalieThrow is still the enabled sprite left over from Dying.
        while(goalieThrow.isVisible)
        {
            yield return new WaitForSeconds(0.01f);
        }
        BossManager.bossManager.BossKilled(Boss.Goalie);
        Deactivate();
    }

    public override void HitDelay(float Damage, float Delay)
    {
        // Skipped during the entrance, after death or while inactive; while disabled, only real
        // mode still queues delayed hits.
        if(!startup && life > 0 && gameObject.activeInHierarchy)
        {
            if(!disabled || realMode)
            {
                StartCoroutine(HitDelaySub(Damage, Delay));
            }
        }
    }

    private IEnumerator HitDelaySub(float Damage, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        Hit(Damage);
    }

    public override void Hit(float Damage)
    {
        // The hit sound plays even when the checks below reject the hit.
        GameCore.core.PlaySound("EnemyHit1", myTransform.position, Random.Range(0.95f, 1.05f));
        if(life > 0 && gameObject.activeInHierarchy)
        {
            if(!disabled || realMode)
            {
                life -= Damage;
                ProgressManager.AddDamageDealt(Damage);
                if(!disabled && !startup)
                {
                    // Default mode disables on the first hit after the entrance.
                    if(!realMode)
                    {
                        disabled = true;
                    }
                    else
                    {
                        damageTaken += Damage;
                        if(damageTaken >= disableDamage)
                        {
                            disabled = true;
                            damageTaken = 0.0f;
                            scriptTime = 0.0f;
                        }
                    }
                }
                // In default mode zero life still takes the score path, and the life > 0 check
                // then rejects later hits.
                if(life <= 0 && realMode)
                {
                    StartCoroutine(Dying());
                }
                else
                {
                    // Awards 20 points per damage point, so 3 damage gives 60.
                    GameController.game.AddScore(20 * Damage);
                    if(!startup)
                    {
                        StartCoroutine(HitSub(Damage));
                    }
                }
            }
        }
    }

    private IEnumerator HitSub(float Amount)
    {
        // Amount 12 or more becomes 4.29 after dividing by 2.8, so x starts at 2.64 and the shake
        // lasts about 27 frames.
        if(Amount > 12)
        {
            Amount = 12;
        }
        Amount = Amount / 2.8f;
        float x = 0.5f + 0.5f * Amount;
        while(x >= 0)
        {
            myTransform.Translate(GameCore.RandomVector3(0.0f, x, 0.0f, 0.0f, 0.0f));
            yield return 0;
            x -= 0.1f;
        }
    }

    private IEnumerator PushEnemy()
    {
        // Harms nearby enemies every 0.5 s, so the loop ends on the first check after disabled
        // turns true.
        while(!disabled)
        {
            GameController.game.HarmEnemiesNear(myTransform.position, 3.0f, 2.0f, 1, false);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public override void Reset()
    {
        // Restores the alive, kinematic, layer-8 state and clears realMode, so SetRealMode has to
        // be called after Reset or Enable.
        ignoreAutoStick = true;
        goalieThrow.enabled = false;
        rendBody.enabled = true;
        rendLegs.enabled = true;
        bodyCollider.isTrigger = true;
        footRoller.enabled = false;
        crotchCollider.enabled = true;
        attackCollider.enabled = true;
        shieldCollider.enabled = true;
        localTime = 0.0f;
        scriptTime = 0.0f;
        disabled = false;
        dying = false;
        rigidBody2D.isKinematic = true;
        myTransform.rotation = Quaternion.identity;
        gameObject.layer = 8;
        realMode = false;
        life = startingLife;
        particleSystem.SetActive(true);
        backwardEye.SetActive(true);
        forwardEye.SetActive(true);
        // Each level turns on at most one of the four effect sets on the body and both eyes, and
        // level 0 turns on none.
        fireParticleSystem.SetActive(level == 1);
        backwardEye.transform.FindChild("fire").gameObject.SetActive(level == 1);
        forwardEye.transform.FindChild("fire").gameObject.SetActive(level == 1);
        iceParticleSystem.SetActive(level == 2);
        backwardEye.transform.FindChild("ice").gameObject.SetActive(level == 2);
        forwardEye.transform.FindChild("ice").gameObject.SetActive(level == 2);
        devilParticleSystem.SetActive(level == 3);
        backwardEye.transform.FindChild("devil").gameObject.SetActive(level == 3);
        forwardEye.transform.FindChild("devil").gameObject.SetActive(level == 3);
        thunderParticleSystem.SetActive(level >= 4);
        backwardEye.transform.FindChild("thunder").gameObject.SetActive(level >= 4);
        forwardEye.transform.FindChild("thunder").gameObject.SetActive(level >= 4);
        if(level > 0)
        {
            goalieMaterial.SetFloat("_Replace", 1.0f);
        }
        else
        {
            goalieMaterial.SetFloat("_Replace", 0.0f);
        }
        if(level == 1)
        {
            goalieMaterial.SetColor("_Target", new Color32(49, 106, 57, 255));
        }
        if(level == 2)
        {
            goalieMaterial.SetColor("_Target", new Color32(95, 105, 175, 255));
        }
        if(level == 3)
        {
            goalieMaterial.SetColor("_Target", new Color32(210, 0, 0, 255));
            // Scale is only set at level 3 and 4 and above; other levels keep whatever scale the
            // object already had.
            transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
        if(level >= 4)
        {
            goalieMaterial.SetColor("_Target", new Color32(210, 210, 100, 255));
            transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        }
    }

    public void SetRealMode()
    {
        // Sets startup so the next Update begins the scripted entrance from scriptTime zero.
        realMode = true;
        startup = true;
        scriptTime = 0.0f;
    }

    public override void Enable()
    {
        // Reset runs before activation so its state is in place on the first Update, and PushEnemy
        // starts here because disabled is false at this point.
        Reset();
        gameObject.SetActive(true);
        StartCoroutine(PushEnemy());
    }

    public override void Deactivate()
    {
        // Deactivating the object also stops its running coroutines, including PushEnemy and any
        // roar in progress.
        rigidBody2D.isKinematic = true;
        rigidBody2D.gravityScale = 0.0f;
        gameObject.SetActive(false);
    }
}
