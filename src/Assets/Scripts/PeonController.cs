/*
 * Drives one pooled enemy through its life: while it is not dying it sways, drifts left at the
 * game speed and fires random animations. It leaves the pool either by timing out, which counts it
 * as missed, or through Hit and Kill. Kill turns it into a falling physics body, plays sounds,
 * grants rewards and random drops, then starts a coroutine that fades it and deactivates it.
 * Enable calls Reset first, so colliders, physics, layer and speed are restored before the object
 * is shown again.
 */
using UnityEngine;
using System;
using System.Collections;

public class PeonController : EnemyController
{
	private void Update()
	{
		if(!dying)
		{
			// localTime is shared with KillSub, which resets it and uses it as its own timer once
			// dying stops this block.
			localTime+=Time.smoothDeltaTime;

			// An enemy that outlives killTime has left the play area unhit, so it is deactivated
			// and counted as missed unless the game is already over.
			if(localTime>killTime)
			{
				Deactivate();
				if(!GameController.game.gameOver)
				{
					ProgressManager.AddEnemiesMissed(1f);
				}
			}

			myTransform.Translate(new Vector3(Mathf.Sin(localTime*2f)*Time.deltaTime/(1.2f/GameController.game.speed),
				Mathf.Sin(localTime*3f)*Time.deltaTime*(0.91f),
				0f));

			// speedFactor above 1 marks a faster enemy; 1.35 is the fast roll that Reset can make.
			myTransform.Translate(-4.75f*GameController.game.speed*Time.deltaTime*speedFactor,0,0);

			// The chance is scaled by frame time, so at any frame rate it averages about 0.235
			// attack triggers per second.
			if(UnityEngine.Random.Range(0f,1f)<(0.235f*Time.deltaTime))
			{
				animator.SetTrigger("Attack");
			}

			if(UnityEngine.Random.Range(0f,1f)<(0.62f*Time.deltaTime))
			{
				animator.SetTrigger("MoveLegs");
			}

			// Only the fast roll from Reset (1.35/mass, at least 1.35) passes 1.3 for a mass at or
			// below 1, and such enemies spark on about 40% of frames.
			if(speedFactor>1.3f && UnityEngine.Random.Range(0f,1f)<0.4f)
			{
				SpecialEffectController.specialEffects.InstantiateSparkFull(
					myTransform.position+GameCore.RandomVector3(-0.35f,0.35f,-1.2f,-1.45f,0f),1,1.35f,1.35f,1f);
			}
		}
		// Lower enemies draw in front, e.g. y = 1.3 gives 25 - 13 = 12, and the legs sit one step
		// behind the body.
		rendBody.sortingOrder = 25-Mathf.RoundToInt(myTransform.position.y*10f);
		rendLegs.sortingOrder = rendBody.sortingOrder-1;
	}

	public override void Kill()
	{
		dying = true;
		disabled = true;

		// The death sound depends on overkill: life below -1, life from -1 up to 0, or life of 0
		// or more when Kill is called directly.
		if(life<-1)
		{
			if(UnityEngine.Random.Range(0f,1f)<0.3f)
			{
				GameCore.core.PlaySound("EnemyDie2",myTransform.position,UnityEngine.Random.Range(0.8f,1f));
			}
			else
			{
				GameCore.core.PlaySound("EnemyDie3",myTransform.position,UnityEngine.Random.Range(0.8f,1f));
			}
		}
		else if(life<0)
		{
			if(UnityEngine.Random.Range(0f,1f)<0.33f)
			{
				GameCore.core.PlaySound("EnemyDie2",myTransform.position,UnityEngine.Random.Range(0.85f,1.05f));
			}
			else if(UnityEngine.Random.Range(0f,1f)<0.33f)
			{
				GameCore.core.PlaySound("EnemyDie3",myTransform.position,UnityEngine.Random.Range(0.85f,1.05f));
			}
			else
			{
				GameCore.core.PlaySound("EnemyDie1",myTransform.position,UnityEngine.Random.Range(0.85f,1f));
			}
		}
		else
		{
			if(UnityEngine.Random.Range(0f,1f)<0.2f)
			{
				GameCore.core.PlaySound("EnemyDie2",myTransform.position,UnityEngine.Random.Range(0.9f,1.05f));
			}
			GameCore.core.PlaySound("EnemyDie1",myTransform.position,UnityEngine.Random.Range(0.9f,1.05f));
		}

		if(hasStick)
		{
			SpecialEffectController.specialEffects.InstantiateStick(myTransform.position,false);
		}

		if(decapitateHit)
		{
			animator.SetBool("DieDecapitate",true);
			SpecialEffectController.specialEffects.InstantiateEnemyHead(myTransform.position+new Vector3(0,1f,0));
			GameCore.core.PlaySound("EnemyDie3",myTransform.position,UnityEngine.Random.Range(0.85f,1f));
		}
		else
		{
			animator.SetBool("Die",true);
		}

		if(UnityEngine.Random.Range(0f,1f)<GameController.game.masterToiletPaperExplosionPercentage)
		{
			ProgressManager.AddToiletPaperExplosion(1f);
			GameController.game.InstantiatePuckExplosion(myTransform.position);
			GameCore.core.PlaySound("EnemyDie2",myTransform.position);
		}

		if(UnityEngine.Random.Range(0f,1f)<GameController.game.masterEnemyExplosionPercentage)
		{
			GameController.game.EnemyExplode(myTransform.position);
			GameCore.core.PlaySound("EnemyDie3",myTransform.position,UnityEngine.Random.Range(0.85f,1f));
		}

		// The enemy switches from kinematic movement to a dynamic body so the impulse, torque and
		// gravity below throw it away.
		rigidBody2D.isKinematic = false;
		GameController.game.AddScore(score);
		GameController.game.AddGold(gold);

		bodyCollider.isTrigger = false;
		footRoller.enabled = true;
		crotchCollider.enabled = false;
		if(faceCollider!=null)
		{
			faceCollider.enabled = false;
		}
		attackCollider.enabled = false;
		shieldCollider.enabled = false;

		rigidBody2D.AddForce(new Vector2(UnityEngine.Random.Range(7.5f,12f),8f),ForceMode2D.Impulse);
		myTransform.Rotate(0f,0f,-10f);
		rigidBody2D.AddTorque(-50);
		rigidBody2D.gravityScale = 1.8f;
		// Layer 0 takes the corpse out of layer 8, which Reset puts back.
		gameObject.layer = 0;

		ProgressManager.AddEnemiesKilled(1f);
		if(isSuper)
		{
			ProgressManager.AddSuperEnemiesKilled(1f);
		}

		if(UnityEngine.Random.Range(0f,1f)<GameController.game.masterPuckFoodModifier)
		{
			GameController.game.InstantiateItem(myTransform.position-new Vector3(0.5f,0f,0f),
				CrateItem.Pretzel,5f,10f);
		}
		if(UnityEngine.Random.Range(0f,1f)<GameController.game.masterMoneyDropPercentage)
		{
			GameController.game.InstantiateItem(myTransform.position-new Vector3(0.5f,0f,0f),
				CrateItem.Cash,5f,10f);
		}

		// The case chance grows with startingLife: 3 gives 0.005 × 2 × 0.54 = 0.0054 times the
		// multiplier, and 1 gives zero.
		if(UnityEngine.Random.Range(0f,1f)<
			(0.005f*GameController.game.masterCaseChanceMultiplier*((startingLife-1f)*(startingLife*0.18f))))
		{
			GameController.game.InstantiateCase(myTransform.position);
		}
		StartCoroutine(KillSub());
	}

	IEnumerator KillSub()
	{
		localTime = 0f;
		int c = 0;
		// The loop ends when the body leaves the screen or after about 111 steps of 0.045 s.
		while(rendBody.isVisible && localTime<5f)
		{
			if(rainbowHit)
			{
				rendBody.color = new Color(Mathf.Sin(4f*Time.time)*0.5f+0.5f,
					Mathf.Sin(4f*Time.time+2f)*0.5f+0.5f,
					Mathf.Sin(4f*Time.time+4f)*0.5f+0.5f,
					rendBody.color.a);
				rendLegs.color = rendBody.color;
			}
			else if(c<60)
			{
				c++;
				rendBody.color = new Color(rendBody.color.r-0.015f,
					rendBody.color.g-0.015f,
					rendBody.color.b-0.015f,
					rendBody.color.a);
				rendLegs.color = rendBody.color;
			}
			localTime+=0.045f;
			yield return new WaitForSeconds(0.045f);
		}
		Deactivate();
	}

	public override void Hit(float Damage)
	{
		life-=Damage;
		ProgressManager.AddDamageDealt(Damage);
		GameCore.core.PlaySound("EnemyHit1",myTransform.position,UnityEngine.Random.Range(0.925f,1.05f));
		animator.SetTrigger("Hit");
		// Life reaching exactly 0 also kills; a surviving enemy earns score and starts the shake
		// instead.
		if(life<=0)
		{
			Kill();
		}
		else
		{
			GameController.game.AddScore(20f*Damage);
			StartCoroutine(HitSub(Damage));
		}
	}

	IEnumerator HitSub(float Amount)
	{
		// Damage 1 starts x at 1.0, and x drops by 0.1 per step until it is below zero, about
		// eleven shakes whose size is divided by mass.
		float x = 0.5f+0.5f*Amount;
		while(x>=0)
		{
			myTransform.Translate(GameCore.RandomVector3(0,x*(1f/mass),-0.1f,0.1f,0));
			yield return new WaitForSeconds(0.015f);
			x-=0.1f;
		}
	}

	public override void Reset()
	{
		life = startingLife;

		bodyCollider.isTrigger = true;

		footRoller.enabled = false;

		if(faceCollider!=null)
		{
			faceCollider.enabled = true;
		}
		crotchCollider.enabled = true;
		attackCollider.enabled = true;
		shieldCollider.enabled = true;

		rainbowHit = false;
		decapitateHit = false;
		localTime = 0f;
		rendBody.color = myColor;
		rendLegs.color = myColor;

		disabled = false;
		dying = false;
		rigidBody2D.isKinematic = true;
		myTransform.rotation = Quaternion.identity;
		gameObject.layer = 8;

		// Mass is pulled toward 1, e.g. a body mass of 0.5 gives 1 - 0.5 × 0.9 = 0.55.
		mass = 1f-((1f-rigidBody2D.mass)*0.9f);
		// The chance of the fast roll is 0.05/mass, 5% at mass 1; otherwise speed varies from
		// 0.905 to 1.075 before dividing by mass.
		if(UnityEngine.Random.Range(0f,mass)<0.05f)
		{
			speedFactor = 1.35f/mass;
		}
		else
		{
			speedFactor = (1f+UnityEngine.Random.Range(-0.095f,0.075f))/mass;
		}
	}

	public override void Enable()
	{
		Reset();
		gameObject.SetActive(true);
		animator.SetTrigger("Reset");
	}

	public override void Deactivate()
	{
		rigidBody2D.isKinematic = true;
		rigidBody2D.gravityScale = 0f;
		// The death bools are cleared here so a reused enemy does not start its next life in a
		// death animation.
		animator.SetBool("Die",false);
		animator.SetBool("DieDecapitate",false);
		gameObject.SetActive(false);
	}
}
