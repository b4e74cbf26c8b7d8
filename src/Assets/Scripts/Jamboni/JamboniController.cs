/*
 * Vehicle boss that drives in along a piecewise path, then hovers on slow sine curves while
 * randomly firing bursts of T-shirts and, above level 0, sparks and keg throws. Pucks entering its
 * trigger count as shield hits or go to GameController.HitJamboni, and hits lower life, shake the
 * gunner and call Kill at zero. Kill breaks the wheels, blade and gunner off as separate flung
 * physics bodies, destroys everything after 15 s and reports the defeat after 4 s. Awake caches
 * the part components and the gunner's rest position that HitSub relies on.
 */
using UnityEngine;
using System.Collections;

public class JamboniController : MonoBehaviour
{
    public float life;

    public float startingLife;

    public float level;

    public bool dying;

    public int gold;

    public int score;

    public GameObject gunner;

    public GameObject blade;

    public GameObject explosion;

    public GameObject wheelFront;

    public GameObject wheelBack;

    public GameObject exaust;

    public Transform myTransform;

    public Rigidbody2D rigidBody2D;

    private Rigidbody2D wheelFrontBody;

    private Rigidbody2D wheelBackBody;

    private Rigidbody2D gunnerBody;

    private Rigidbody2D bladeBody;

    public AudioSource audioSource;

    public Transform spawnPoint;

    public Collider2D hitCollider;

    public Collider2D shieldCollider;

    private Collider2D wheelColliderFront;

    private Collider2D wheelColliderBack;

    private Collider2D bladeCollider;

    private Collider2D gunnerCollider;

    private Animator explosionAnimator;

    private Animator gunnerAnimator;

    public Material goalieMaterial;

    public bool shooting;

    /// <summary>
    /// True until the entrance ends; HitDelay ignores hits while it is set.
    /// </summary>
    private bool startup = true;

    private float localTime;

    private float scriptTime;

    /// <summary>
    /// Gunner rest position captured in Awake, so each shake can restore it exactly.
    /// </summary>
    private Vector3 gunnerLocalPosition;

    private Transform gunnerTransform;

    public GameObject smoke;

    void Awake()
    {
        myTransform = transform;
        explosionAnimator = explosion.GetComponent<Animator>();
        gunnerAnimator = gunner.GetComponent<Animator>();
        gunnerBody = gunner.GetComponent<Rigidbody2D>();
        bladeBody = blade.GetComponent<Rigidbody2D>();
        wheelFrontBody = wheelFront.GetComponent<Rigidbody2D>();
        wheelBackBody = wheelBack.GetComponent<Rigidbody2D>();
        wheelColliderFront = wheelFront.GetComponent<Collider2D>();
        wheelColliderBack = wheelBack.GetComponent<Collider2D>();
        bladeCollider = blade.GetComponent<Collider2D>();
        gunnerCollider = gunner.GetComponent<Collider2D>();
        gunnerTransform = gunner.transform;
        gunnerLocalPosition = gunnerTransform.localPosition;
    }

    void Start()
    {
        // Plays at 80% of the profile's sound volume.
        audioSource.volume = GameCore.core.profile.settings.soundVolume * 0.8f;
        if(level > 0)
        {
            smoke.SetActive(true);
        }
        else
        {
            smoke.SetActive(false);
        }
        if(level > 0)
        {
            goalieMaterial.SetFloat("_Replace", 1.0f);
        }
        else
        {
            goalieMaterial.SetFloat("_Replace", 0.0f);
        }
        if(level > 0)
        {
            goalieMaterial.SetColor("_Target", new Color32(48, 110, 51, 255));
        }
    }

    void Update()
    {
        if(startup)
        {
            localTime += Time.smoothDeltaTime;
            // During the entrance it moves right: nearly level below -0.5, sinking 0.165 per
            // second between -0.5 and 3.6, then slowing as x grows (1.25 units/s at x = 4.0) until
            // startup ends past 4.24.
            if(myTransform.position.x > 3.6f)
            {
                myTransform.Translate(new Vector3((1.6f + (3.65f - myTransform.position.x)) * Time.deltaTime, -(0.22f + (3.6f - myTransform.position.x) * 0.0667f) * Time.deltaTime, 0.0f));
            }
            else if(myTransform.position.x > -0.5f)
            {
                myTransform.Translate(new Vector3(1.5f * Time.deltaTime, -0.165f * Time.deltaTime, 0.0f));
            }
            else
            {
                myTransform.Translate(new Vector3(1.5f * Time.deltaTime, -0.015f * Time.deltaTime, 0.0f));
            }
            if(myTransform.position.x > 4.24f)
            {
                startup = false;
                localTime = 0.0f;
            }
        }
        else if(!dying)
        {
            // Firing chance per second is 0.39 at full life and 0.575 at zero, plus 0.00278 for
            // each second of hovering. The burst size is ceiled in FireSub: at level 0 it is 2
            // shots at full life and 5 at zero life.
            if(!shooting && Random.Range(0.0f, 1.0f) < (0.575f - (life / startingLife) * 0.185f + localTime * 0.00278) * Time.deltaTime)
            {
                Fire(5.0f + level - (life / startingLife * 3.0f));
            }
            localTime += Time.smoothDeltaTime;
            myTransform.Translate(new Vector3(Mathf.Sin(localTime * 0.5f) * Time.deltaTime * 1.25f, Mathf.Sin(localTime * 1.1f) * Time.deltaTime * 0.5f, 0.0f));
        }
        if(level > 0 && !dying)
        {
            // Above level 0, sparks appear about 0.26 times per second and kegs are thrown about
            // 0.085 times per second.
            if(Random.Range(0.0f, 1.0f) < 0.26f * Time.deltaTime)
            {
                SpecialEffectController.specialEffects.InstantiateElectricSparks(bladeBody.transform.position + GameCore.RandomVector3(-0.65f, 0.0f, 0.0f, 0.8f, 0.0f), Random.Range(6, 12));
            }
            if(Random.Range(0.0f, 1.0f) < 0.085f * Time.deltaTime)
            {
                GameController.game.ThrowKeg();
            }
        }
    }

    void Reset()
    {
        life = startingLife;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Puc" && !dying)
        {
            Puck puck = col.GetComponent<Puck>();
            // The puck is disabled before damage is applied, so one puck counts once, and the
            // shield collider decides between a shield hit and a body hit.
            if(!puck.disabled)
            {
                puck.Disable(false);
                if(shieldCollider.IsTouching(col))
                {
                    GameController.game.ShieldHit(puck.myTransform.position);
                }
                else
                {
                    if(puck.criticalMode)
                    {
                        DisplayController.display.FlashSpecial("Critical Shot!", 0.0f, 1.5f);
                        SpecialEffectController.specialEffects.CameraFlash(0.4f, 0.4f);
                        ProgressManager.AddCriticalPuckHits(1);
                    }
                    GameController.game.HitJamboni(this, puck.myTransform.position, 1.0f * puck.damageMultiplier);
                    // Only body hits reset the miss counter.
                    GameController.game.puckMissCounter = 0;
                }
            }
        }
    }

    public void Fire(float Amount)
    {
        StartCoroutine(FireSub(Amount));
    }

    private IEnumerator FireSub(float Amount)
    {
        // Ceil rounds 2.2 up to 3 shots, and shooting stops Update from starting another burst
        // meanwhile.
        Amount = Mathf.Ceil(Amount);
        shooting = true;
        gunnerAnimator.SetTrigger("Aim");
        yield return new WaitForSeconds(0.55f);
        for(int x = 0; x < Amount; x++)
        {
            // If dying starts mid-burst, the remaining shots are skipped without waiting and the
            // gunner returns to rest.
            if(!dying)
            {
                gunnerAnimator.SetTrigger("Fire");
                GameCore.core.PlaySound("Pipe", spawnPoint.position);
                GameCore.core.PlaySound("MetalBoom", spawnPoint.position);
                GameController.game.ThrowTShirt(spawnPoint.position);
                yield return new WaitForSeconds(0.25f);
            }
        }
        gunnerAnimator.SetTrigger("Rest");
        shooting = false;
    }

    public void HitDelay(float Damage, float Delay)
    {
        if(!startup && life > 0)
        {
            StartCoroutine(HitDelaySub(Damage, Delay));
        }
    }

    private IEnumerator HitDelaySub(float Damage, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        // Checks dying again because the boss can die while the delay runs.
        if(!dying)
        {
            Hit(Damage);
        }
    }

    public void Hit(float Damage)
    {
        // Hit itself does not check startup or dying.
        life -= Damage;
        ProgressManager.AddDamageDealt(Damage);
        GameCore.core.PlaySound("EnemyHit1", myTransform.position, Random.Range(0.95f, 1.05f));
        if(life <= 0.0f)
        {
            Kill();
        }
        else
        {
            GameController.game.AddScore(20 * Damage);
            StartCoroutine(HitSub(Damage));
        }
    }

    private IEnumerator HitSub(float Amount)
    {
        // Damage 1 gives x = 1.0 and about 11 random gunner offsets 0.015 s apart, after which the
        // rest position is restored.
        float x = 0.5f + 0.5f * Amount;
        while(x >= 0.0f)
        {
            gunnerTransform.localPosition = gunnerLocalPosition + GameCore.RandomVector3(-0.1f, 0.1f, -0.1f, 0.1f, 0.0f);
            yield return new WaitForSeconds(0.015f);
            x -= 0.1f;
        }
        gunnerTransform.localPosition = gunnerLocalPosition;
    }

    public void Kill()
    {
        // Every part is also given its own 15 s Destroy, because detaching them below means they
        // are no longer destroyed along with this object.
        Destroy(gameObject, 15.0f);
        audioSource.Stop();
        gameObject.layer = 9;
        wheelFront.layer = 9;
        wheelBack.layer = 9;
        blade.layer = 9;
        gunner.layer = 9;
        GameCore.core.PlaySound("EnemyDie3", myTransform.position);
        dying = true;
        // All bodies become dynamic with their colliders on, and the impulses and torques fling
        // the hull up, the wheels apart, and the gunner and blade back.
        rigidBody2D.isKinematic = false;
        wheelBackBody.isKinematic = false;
        wheelFrontBody.isKinematic = false;
        gunnerBody.isKinematic = false;
        bladeBody.isKinematic = false;
        wheelColliderFront.enabled = true;
        wheelColliderBack.enabled = true;
        bladeCollider.enabled = true;
        gunnerCollider.enabled = true;
        wheelFront.GetComponent<Animator>().speed = 0.0f;
        wheelBack.GetComponent<Animator>().speed = 0.0f;
        exaust.GetComponent<Animator>().SetTrigger("Stop");
        GameController.game.AddScore(score);
        GameController.game.InstantiateGold(gunnerTransform.position + Vector3.up * 1.0f, gold);
        GameController.game.InstantiateItem(gunnerTransform.position + Vector3.up * 1.0f, CrateItem.Hoagie, 0.0f, 0.0f);
        // The case drops with a 50% chance times masterCaseChanceMultiplier.
        if(Random.Range(0.0f, 1.0f) < 0.5f * GameController.game.masterCaseChanceMultiplier)
        {
            GameController.game.InstantiateCase(myTransform.position);
        }
        hitCollider.isTrigger = false;
        shieldCollider.isTrigger = false;
        ProgressManager.AddEnemiesKilled(1.0f);

        Destroy(wheelFront, 15.0f);
        Destroy(wheelBack, 15.0f);
        Destroy(blade, 15.0f);
        Destroy(gunner, 15.0f);
        wheelFront.transform.SetParent(null, true);
        wheelBack.transform.SetParent(null, true);
        blade.transform.SetParent(null, true);
        gunnerTransform.SetParent(null, true);
        rigidBody2D.AddForce(new Vector2(1.0f, 5.0f), ForceMode2D.Impulse);
        wheelBackBody.AddForce(new Vector2(-2.0f, 0.0f), ForceMode2D.Impulse);
        wheelFrontBody.AddForce(new Vector2(2.0f, 0.0f), ForceMode2D.Impulse);
        gunnerBody.AddForce(new Vector2(-4.0f, 8.00f), ForceMode2D.Impulse);
        bladeBody.AddForce(new Vector2(-5.0f, 3.00f), ForceMode2D.Impulse);
        gunnerBody.AddTorque(-40.0f);
        bladeBody.AddTorque(30.0f);
        gunnerAnimator.speed = 0.0f;
        GameCore.core.PlaySound("Explosion", myTransform.position);
        explosionAnimator.SetTrigger("Explode");
        SpecialEffectController.specialEffects.ShakeCamera(0.25f, 0.28f, 15, true);
        SpecialEffectController.specialEffects.InstantiateElectricSparks(gunnerTransform.position, 11);
        GameCore.core.FlashForeground(0, 0.5f, Color.yellow, 0.5f, false);
        StartCoroutine(KillSub());
    }

    private IEnumerator KillSub()
    {
        // The boss is reported killed at 4 s, before the object is destroyed at 15 s.
        yield return new WaitForSeconds(4.0f);
        BossManager.bossManager.BossKilled(Boss.Jamboni);
    }
}
