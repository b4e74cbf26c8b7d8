/*
 * Keeps each enemy's life and state across reuse. Awake caches the transform, body colour and
 * mass, Enable runs Reset and activates the object, and Deactivate only hides it so it can be
 * enabled again. Damage arrives through Hit, either directly or after a delay through HitDelay.
 * Hit calls Kill once, when life first reaches zero or below, and Kill pays score and gold before
 * deactivating. Subclasses can override Hit, Kill, Reset, Enable and Deactivate.
 */
using UnityEngine;
using System.Collections;

// The base of the enemies that walk in from the right (peons and the goalie). It takes the pucks that reach them:
// a shield stops a puck that does not pierce armour, the face and crotch are weak spots, and the puck's damage goes
// through GameController.HitEnemy.
public abstract class EnemyController : MonoBehaviour
{
	public Transform myTransform;
	public Rigidbody2D rigidBody2D;
	public Animator animator;
	public SpriteRenderer rendBody;
	public SpriteRenderer rendLegs;
	public Collider2D bodyCollider;
	public Collider2D footRoller;
	public Collider2D crotchCollider;
	public Collider2D faceCollider;
	public Collider2D attackCollider;
	public Collider2D shieldCollider;
	public Color myColor = Color.white;
	public float life;
	public float startingLife = 1;
	public float level;
	public float score = 100;
	public float gold = 10;
	public float localTime;
	public float scriptTime;
	public float killTime = 15;
	public float speedFactor = 1;
	public float mass = 1;
	public bool dying;
	public bool disabled;
	public bool hasStick;
	public bool decapitateHit;
	public bool rainbowHit;
	public bool isSuper;
	public bool ignoreAutoStick;

	/// <summary>
	/// The last puck that hit and when, so the same puck is not counted twice within 0.25 s.
	/// </summary>
	private Puck lastPuck;
	private float lastPuckTime;

	void Awake()
	{
		myTransform = transform;
		if (rendBody != null)
		{
			myColor = rendBody.color;
		}
		if (rigidBody2D != null)
		{
			mass = rigidBody2D.mass;
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag != "Puc" || dying || !gameObject.activeInHierarchy)
		{
			return;
		}
		Puck puck = col.GetComponent<Puck>();
		// one puck counts once, however many of the enemy's colliders it touches
		if (puck == null || puck.disabled || (puck == lastPuck && Time.time - lastPuckTime < 0.25f))
		{
			return;
		}
		lastPuck = puck;
		lastPuckTime = Time.time;
		GameController game = GameController.game;
		Vector3 position = puck.myTransform.position;

		// The shield blocks only while it is enabled and actually touching this puck. An
		// armour-piercing puck goes straight on to the weak-spot checks.
		if (!puck.ignoreArmor && shieldCollider != null && shieldCollider.enabled && shieldCollider.IsTouching(col))
		{
			game.ShieldHit(position);
			puck.Disable(false);
			return;
		}

		float damage = puck.damageMultiplier;
		// One roll serves both weak spots, so a forgiven miss counts as a face shot whenever the
		// face collider is enabled.
		bool forgiven = Random.Range(0f, 1f) < game.masterPuckWeakSpotForgivnessPercentage;
		if (faceCollider != null && faceCollider.enabled && (faceCollider.IsTouching(col) || forgiven))
		{
			ProgressManager.AddFaceShots(1);
			// Face and groin each double the damage and never stack, so a multiplier of 1.5
			// becomes 3.
			damage *= 2;
			if (Random.Range(0f, 1f) < game.masterPuckDecapitationPercentage)
			{
				decapitateHit = true;
				ProgressManager.AddEnemiesDecapitated(1);
				// Raised to at least the remaining life, so a decapitation or a rainbow kill deals
				// enough to empty it.
				damage = Mathf.Max(damage, life);
			}
		}
		else if (crotchCollider != null && crotchCollider.enabled && (crotchCollider.IsTouching(col) || forgiven))
		{
			ProgressManager.AddGroinShots(1);
			damage *= 2;
		}

		if (puck.rainbowMode && Random.Range(0f, 1f) < game.masterPuckRainbowKillPercentage)
		{
			rainbowHit = true;
			ProgressManager.AddRainbowKills(1);
			damage = Mathf.Max(damage, life);
		}

		if (puck.criticalMode)
		{
			ProgressManager.AddCriticalPuckHits(1);
		}
		// Every puck that gets this far is disabled after the hit, just as a blocked one is.
		game.HitEnemy(this, position, damage, true);
		puck.Disable(false);
	}

	public virtual void Kill()
	{
		// dying is set before paying out, so a further Hit cannot reach Kill again.
		dying = true;
		disabled = true;
		GameController.game.AddScore(score);
		GameController.game.AddGold(gold);
		ProgressManager.AddEnemiesKilled(1);
		Deactivate();
	}

	public virtual void Hit(float Damage)
	{
		life -= Damage;
		// The full damage is counted even when it exceeds the life left.
		ProgressManager.AddDamageDealt(Damage);
		if (life <= 0 && !dying)
		{
			Kill();
		}
	}

	public virtual void HitDelay(float Damage, float Delay)
	{
		// StartCoroutine cannot run on an inactive object, and a coroutine started here stops if
		// the enemy is deactivated before the delay ends.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(HitDelaySub(Damage, Delay));
		}
	}

	private IEnumerator HitDelaySub(float Damage, float Delay)
	{
		yield return new WaitForSeconds(Delay);
		// An enemy that died during the delay takes no further damage.
		if (!dying)
		{
			Hit(Damage);
		}
	}

	public virtual void Reset()
	{
		life = startingLife;
		localTime = 0;
		scriptTime = 0;
		dying = false;
		disabled = false;
		decapitateHit = false;
		rainbowHit = false;
		// Also restores the layer and turns the body and attack colliders back on. Those two
		// colliders must be assigned, while the body renderer may be missing.
		gameObject.layer = 8;
		bodyCollider.enabled = true;
		attackCollider.enabled = true;
		if (rendBody != null)
		{
			rendBody.color = myColor;
		}
	}

	public virtual void Enable()
	{
		Reset();
		gameObject.SetActive(true);
	}

	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
