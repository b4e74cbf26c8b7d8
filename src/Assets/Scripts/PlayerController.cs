/*
 * Keeps the player's state for one run. StartUp resets it and shows the equipped pet, and Update
 * recharges the stick and tries preemptive strikes on enemies as they come into reach. Trigger
 * contacts lead to HitByProjectile or AttackedBy, and both end in Hit. Hit applies protections in
 * order, then damage and effects, and may end the run through GameController.GameOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The player on the left of the rink: lives, rage and the stick meter, the aim arrow, and what happens when a
// projectile or an enemy's attack reaches it.
public class PlayerController : MonoBehaviour
{
	public Transform myTransform;
	public Animator animator;
	public AudioSource audioSource;
	public AudioSource enforcerAudioSource;
	public GameObject pet;
	public GameObject[] petFollowers;
	public GameObject arrow;
	public GameObject sphere;
	public ButtonEffect collectEffectLegs;
	public ButtonEffect collectEffectBody;

	public int life;
	public int maxLife;
	public float rage;
	public float swing;
	public bool dying;
	public bool invincible;
	public bool rainbowMode;
	public bool tutorialMode;
	public int HowitzerMode;
	public float EnforcerMode;
	public float WaveMode;
	public float ShieldMode;
	public int uberCount;

	// who has already hit: one attack of an enemy, one projectile or wall, costs one hit while it touches the player
	private HashSet<Component> struck = new HashSet<Component>();
	/// <summary>
	/// An enemy is added when it first comes near and removed when it leaves, so each approach gets
	/// a single preemptive roll.
	/// </summary>
	private HashSet<EnemyController> inReach = new HashSet<EnemyController>();
	/// <summary>
	/// The number of speed potions still running; only the last one to end gives back normal speed
	/// and vulnerability.
	/// </summary>
	private int speedPotions;

	void Awake()
	{
		myTransform = transform;
	}

	// ready for a new run: before GameController applies the equipment
	public void StartUp()
	{
		myTransform = transform;
		dying = false;
		invincible = false;
		rainbowMode = false;
		tutorialMode = false;
		rage = 0;
		HowitzerMode = 0;
		EnforcerMode = 0;
		WaveMode = 0;
		ShieldMode = 0;
		HideArrow();
		if (sphere != null)
		{
			sphere.SetActive(false);
		}

		uberCount = 0;
		// Equipped codes missing from profile.equipment are skipped, and only items with a
		// non-empty tertiary modifier are counted.
		foreach (string code in GameCore.core.profile.equippedEquipment.Values)
		{
			SuperPuckJamData.Equipment item;
			if (GameCore.core.profile.equipment.TryGetValue(code, out item) && !string.IsNullOrEmpty(item.modifierTertiaryVariable))
			{
				uberCount++;
			}
		}

		pet = null;
		foreach (GameObject follower in petFollowers)
		{
			follower.SetActive(false);
		}
		foreach (SuperPuckJamData.Pet equipped in GameCore.core.profile.equippedPets.Values)
		{
			if (petFollowers.Length > 0)
			{
				// A pet is mapped to a follower by imageNumber modulo the follower count; for
				// example, 7 with 6 followers gives follower 1. With several pets, each one's
				// follower is shown and pet ends as the last one.
				pet = petFollowers[equipped.imageNumber % petFollowers.Length];
				pet.SetActive(true);
			}
		}
	}

	void Update()
	{
		GameController game = GameController.game;
		// Clearing hitters that no longer touch comes first, so anything that has stepped away can
		// hit again.
		struck.RemoveWhere(hit => !Touches(hit));
		if (swing < 1)
		{
			// Recharging is capped at 1; for example, 0.95 plus a rate of 0.5 over 0.1 seconds
			// gives 1, not 1.0.
			swing = Mathf.Min(1, swing + game.masterStickRechargeRate * Time.deltaTime);
		}
		if (WaveMode > 0)
		{
			WaveMode = Mathf.Max(0, WaveMode - Time.deltaTime);
		}
		if (!dying && !game.gameOver)
		{
			PreemptiveStrikes(game);
		}
	}

	// an enemy coming into the stick's reach may be struck before it attacks
	private void PreemptiveStrikes(GameController game)
	{
		foreach (ObjectPooler pool in game.enemyPools)
		{
			foreach (GameObject enemyObject in pool.objects)
			{
				EnemyController enemy = enemyObject.GetComponent<EnemyController>();
				bool near = enemyObject.activeInHierarchy && !enemy.dying && game.NearPlayer(enemy.myTransform.position);
				if (!near)
				{
					inReach.Remove(enemy);
				}
				else if (inReach.Add(enemy) && !enemy.ignoreAutoStick && Random.Range(0f, 1f) < game.masterStickPreemptivePercentage)
				{
					AutoStick(enemy);
					ProgressManager.AddPreemptiveStrikes(1);
				}
			}
		}
	}

	private void AutoStick(EnemyController enemy)
	{
		animator.SetTrigger("StickAttack");
		GameCore.core.PlaySound("Woosh2", myTransform.position);
		GameController.game.HitEnemy(enemy, enemy.myTransform.position, GameController.game.masterStickAutoDamage, true);
	}

	private bool Touches(Component hit)
	{
		if (hit == null)
		{
			return false;
		}
		// Every collider of the player is checked against every collider under the hitter.
		Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
		foreach (Collider2D theirs in hit.GetComponentsInChildren<Collider2D>())
		{
			foreach (Collider2D mine in colliders)
			{
				if (mine.IsTouching(theirs))
				{
					return true;
				}
			}
		}
		return false;
	}

	private static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (dying || GameController.game.gameOver)
		{
			return;
		}
		Projectile projectile = FindInParents<Projectile>(col.transform);
		if (projectile != null)
		{
			HitByProjectile(projectile);
			return;
		}
		EnemyController enemy = FindInParents<EnemyController>(col.transform);
		// Only the enemy's attack collider counts, and struck turns an attack that stays in
		// contact into a single hit.
		if (enemy != null && col == enemy.attackCollider && !enemy.dying && struck.Add(enemy))
		{
			AttackedBy(enemy);
		}
	}

	private void HitByProjectile(Projectile projectile)
	{
		// the wall of a right choice is put on layer 9 to pass by
		if (projectile.disabled || projectile.dying || projectile.gameObject.layer == 9 || !struck.Add(projectile))
		{
			return;
		}
		// Most projectiles do 1 damage; the keg types do 2.
		int damage = 1;
		switch (projectile.type)
		{
			case "Bot":
			case "Mol":
				ProgressManager.AddHitByBottles(1);
				break;
			case "Keg":
			case "KegL":
			case "BKeg":
				ProgressManager.AddHitByKegs(1);
				damage = 2;
				break;
			case "Tir":
				ProgressManager.AddHitByTires(1);
				break;
			case "Gla":
				ProgressManager.AddHitByGlass(1);
				break;
			case "TSh":
				ProgressManager.AddHitByTShirts(1);
				break;
			case "Sti":
				ProgressManager.AddHitByEnemies(1);
				break;
			default:
				// crates, blimps and lights do no harm on their own
				return;
		}
		// The projectile is hit before the player, and the hit goes through Hit as avoidable and
		// with effects.
		projectile.Hit(false, true);
		Hit(damage, true, true);
	}

	private void AttackedBy(EnemyController enemy)
	{
		GameController game = GameController.game;
		enemy.animator.SetTrigger("Attack");
		if (Random.Range(0f, 1f) < game.masterEnemyMissPercentage)
		{
			DisplayController.display.FlashSpecial("Missed!", 0, 1.5f);
		}
		else
		{
			ProgressManager.AddHitByEnemies(1);
			Hit(1, true, true);
		}
		// A counterattack needs both sides alive after the hit has been resolved.
		if (!dying && !enemy.dying && !enemy.ignoreAutoStick && Random.Range(0f, 1f) < game.masterStickCounterattackPercentage)
		{
			AutoStick(enemy);
			ProgressManager.AddCounterAttacks(1);
		}
	}

	// Avoidable hits can be taken by the shield, the Enforcer stance or luck; Effects are the rage loss and shake
	public void Hit(int Damage, bool Avoidable, bool Effects)
	{
		GameController game = GameController.game;
		// A player already dying, or a hit of zero or less damage, leaves everything unchanged.
		if (dying || Damage <= 0)
		{
			return;
		}
		if (Avoidable)
		{
			if (invincible)
			{
				return;
			}
			// Protections are tried in order: invincibility, a shield charge, an Enforcer charge,
			// then luck. Each charge absorbs one whole hit, whatever its damage.
			if (ShieldMode > 0)
			{
				ShieldMode--;
				game.ShieldHit(myTransform.position);
				if (game.masterShieldDamage > 0)
				{
					game.PerformShieldBoom();
				}
				return;
			}
			if (EnforcerMode > 0)
			{
				EnforcerMode--;
				game.PerformEnforcerBoom();
				return;
			}
			// On the last life, the critical avoid chance is used instead of the normal one.
			float avoid = life == 1 ? game.masterDamageAvoidCriticalPercentage : game.masterDamageAvoidPercentage;
			if (Random.Range(0f, 1f) < avoid)
			{
				ProgressManager.AddDamageNeglected(Damage);
				DisplayController.display.FlashSpecial("'Tis But A Scratch!", 0, 2f);
				return;
			}
		}

		life -= Damage;
		if (Effects)
		{
			animator.SetTrigger("Prone");
			GameCore.core.PlaySound("Grunt");
			GameCore.core.FlashForeground(0, 0.3f, Color.red, 0.4f);
			SpecialEffectController.specialEffects.ShakeCamera(0.15f, 0.2f, 10, true);
			game.RemoveRage(game.masterRageHitLoss);
			if (life > 0 && Random.Range(0f, 1f) < game.masterRageEnragePercentage)
			{
				game.EnragePlayer(Damage);
			}
		}

		// the tutorial's enemies teach, they do not end the run
		if (life <= 0 && tutorialMode)
		{
			life = 1;
		}
		// Life is set to 0 and the saved item is used. The check below ends the run only if life
		// is still 0 or less after that.
		if (life <= 0 && GameCore.core.profile.upgrades.delivery > 0 && game.savedItem != null && game.savedItem.life > 0)
		{
			life = 0;
			DisplayController.display.FlashSpecial("Guaranteed Delivery!", 0, 2.5f);
			game.UseItem(game.savedItem, true);
		}
		if (life <= 0)
		{
			life = 0;
			dying = true;
			HideArrow();
			animator.SetTrigger("Prone");
			game.GameOver(true);
		}
		else if (life == 1)
		{
			DisplayController.display.Heartbeat();
		}
	}

	// the aim arrow points the way the puck will go, from the drag's end back through its start
	public void RotateArrow(Vector2 start, Vector2 end)
	{
		// The angle is that of start minus end, in degrees. Its length sets the arrow's x scale
		// from 0.5 to 2 over lengths 0 to 4; for example, a length of 2 gives 1.25.
		Vector2 pull = start - end;
		arrow.SetActive(true);
		arrow.transform.rotation = Quaternion.Euler(0, 0, (float)(System.Math.Atan2(pull.y, pull.x) * 180.0 / System.Math.PI));
		arrow.transform.localScale = new Vector3(Mathf.Lerp(0.5f, 2f, pull.magnitude / 4f), 1, 1);
	}

	public void HideArrow()
	{
		if (arrow != null)
		{
			arrow.SetActive(false);
		}
	}

	public IEnumerator ShowSphere()
	{
		sphere.SetActive(true);
		yield return new WaitForSeconds(0.15f);
		sphere.SetActive(false);
	}

	// the speed potion: untouchable and quicker for its time
	public IEnumerator SpeedPotion(float Time, float Factor)
	{
		speedPotions++;
		invincible = true;
		// Each new potion sets its own factor, even while an earlier one is still running.
		animator.speed = Factor;
		yield return new WaitForSeconds(Time);
		speedPotions--;
		// For example, with two overlapping potions the first one to end leaves the player
		// invincible until the second ends.
		if (speedPotions == 0)
		{
			animator.speed = 1;
			invincible = false;
		}
	}
}
