/*
 * Runs a thrown object's life, damage and death. Trigger contacts with a puck or the ground feed
 * into Hit, which subtracts damage from life. Hit then passes the event to a GameController
 * handler chosen by the type string, and kills the object once life reaches zero. Kill pays out
 * score and gold, then destroys the object, or only disables it when killDisables is set. A
 * disabled or dying projectile ignores later hits, and OnDestroy takes it out of the controller's
 * projectiles list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Projectile : MonoBehaviour
{
	public Rigidbody2D rigidBody2D;
	public Collider2D triggerCollider;
	public Collider2D physicsCollider;
	public Transform myTransform;
	public bool disabled;
	public bool dying;
	public bool puckImmune; // Ignores the puck
	public bool groundImmune; // Ignores the floor
	public bool groundDisable; // Becomes "disabled" upon hitting the floor
	public bool killDisables; // Kill just disables instead of destroys
	public float score = 0;
	public float gold = 0;
	public float life;
	public float lifeRandomAdd;
	public float maxAliveTime = 10f;
	public string type;
	
	void Start ()
	{
		myTransform = transform;
		// The float overload of Random.Range is used, then rounded, so only whole extra life is
		// added; with lifeRandomAdd 2 the bonus is 0, 1 or 2.
		life += Mathf.Round(Random.Range(0, lifeRandomAdd));
		// Destruction is scheduled here, so the object is gone at the latest maxAliveTime seconds
		// after Start.
		Destroy(gameObject, maxAliveTime);
	}
	
	public void Disable ()
	{
		disabled = true;
		if (triggerCollider != null)
		{
			triggerCollider.enabled = false;
		}
		// The body keeps moving at a third of its speed, so a velocity of (6, -3) becomes (1.98,
		// -0.99); only the trigger collider is switched off.
		rigidBody2D.velocity = new Vector2(rigidBody2D.velocity.x * 0.33f, rigidBody2D.velocity.y * 0.33f);
	}
	
	void OnTriggerEnter2D (Collider2D col)
	{
		// The puck is disabled before Hit runs, so the same puck cannot register a second hit.
		if (col.tag == "Puc" && puckImmune == false && col.GetComponent<Puck>().disabled == false)
		{
			col.GetComponent<Puck>().Disable(false);
			Hit(false, false);
			GameController.game.puckMissCounter = 0;
		}
		
		if (col.tag == "Gro")
		{
			if (!groundImmune)
			{
				// Score and gold are zeroed first, so a kill caused by landing pays nothing.
				score = 0;
				gold = 0;
				Hit(true, false);
			}
			// This runs after the hit and also applies to ground-immune projectiles.
			if (groundDisable)
			{
				Disable();
			}
		}
	}
	
	public void Hit(bool HitGround, bool HitPlayer)
	{
		Hit(HitGround, HitPlayer, 1);
	}
	
	public void HitDelay(bool HitGround, bool HitPlayer, float Damage, float Delay)
	{
		StartCoroutine(HitDelaySub(HitGround, HitPlayer, Damage, Delay));
	}
	
	public IEnumerator HitDelaySub(bool HitGround, bool HitPlayer, float Damage, float Delay)
	{
		yield return new WaitForSeconds(Delay);
		Hit(HitGround, HitPlayer, Damage);
	}
	
	public void Hit(bool HitGround, bool HitPlayer, float Damage)
	{
		// This guard is what makes disabled and dying objects inert; every Hit overload and the
		// delayed hit pass through it.
		if (disabled || dying)
		{
			return;
		}
		
		// With life 2 and damage 1, the first hit leaves 1, and the second reaches 0 and marks the
		// object dying.
		life -= Damage;
		if (life <= 0)
		{
			dying = true;
		}
		
		switch (type)
		{
			case "Bot":
				GameController.game.HitBottle(this, myTransform.position, HitGround, HitPlayer, false);
			break;
			
			case "Mol":
				GameController.game.HitBottle(this, myTransform.position, HitGround, HitPlayer, true);
			break;
			
			case "Cra":
				GameController.game.HitCrate(this, myTransform.position, HitGround, 1);
			break;
			
			case "Cr2":
				GameController.game.HitCrate(this, myTransform.position, HitGround, 2);
			break;
			
			case "Bli":
				GameController.game.HitBlimp(this, myTransform.position);
			break;
			
			case "Keg":
				GameController.game.HitKeg(this, myTransform.position, HitGround, HitPlayer);
			break;
			
			case "KegL":
				if (dying || HitPlayer)
				{
					GameController.game.HitKeg(this, myTransform.position, HitGround, HitPlayer);
				}
			break;
			
			case "BKeg":
				GameController.game.HitBlimpKeg(this, myTransform.position, HitGround, HitPlayer);
			break;
			
			case "Tir":
				GameController.game.HitTires(this, myTransform.position, HitGround, HitPlayer);
			break;
			
			case "Gla":
				// A glass object reports and destroys itself only on a player hit; other hits just
				// cost life.
				if (HitPlayer)
				{
					GameController.game.HitGlass(this, myTransform.position, HitGround, HitPlayer);
					Destroy(gameObject);
				}
			break;
			
			case "TSh":
				if (HitPlayer)
				{
					Disable();
				}
			break;
			
			case "Sti": // Don't ever kill him actually
				if (HitPlayer)
				{
					Disable();
				}
			break;
			
			case "Lig":
			case "LigZ":
				if (!HitGround)
				{
					GameController.game.HitLight(this, myTransform.position, HitGround, HitPlayer);
				}
				else
				{
					GameController.game.HitLightGround(this, myTransform.position, HitGround, HitPlayer);
				}
			break;
		}
		
		if (dying)
		{
			// This reduces to "not killDisables, or not yet disabled". The else branch is reached
			// only when a killDisables object was disabled by this same hit's switch case, and it
			// adds 10 score unless the hit came from the ground.
			if (!killDisables || (disabled == false && killDisables))
			{
				Kill();
			}
			else if (!HitGround)
			{
				GameController.game.AddScore(10);
			}
		}
	}
	
	public void Kill ()
	{
		// Before payout, an object of type "TSh" fires its "Unravel" animation and glass reports a
		// non-ground, non-player hit.
		if (type == "TSh")
		{
			GetComponent<Animator>().SetTrigger("Unravel");
		}
		else if (type == "Gla")
		{
			GameController.game.HitGlass(this, myTransform.position, false, false);
		}
		
		GameController.game.AddScore(score);
		GameController.game.AddGold(gold);
		
		if (killDisables)
		{
			Disable();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void OnDestroy ()
	{
		// Because this runs on every destruction path, including the timed one, the list never
		// keeps a destroyed projectile.
		GameController.game.projectiles.Remove(this);
	}
}
