/*
 * Animates decorative sprites in FixedUpdate. Blimps sway, pets sway and drift and can hop or
 * spark, and anything that is neither pet nor boss scrolls left with the game speed. Non-bosses
 * take their motion phase from global fixed time plus a random per-instance offset. Bosses use
 * time counted since their own start. An optional sorting rule draws lower sprites in front.
 */
using UnityEngine;

public class LightMover : MonoBehaviour {
	
	public Transform myTransform;
	
	public SpriteRenderer myRenderer;
	
	public float movementScale;
	public bool blimp;
	public bool boss;
	public bool pet;
	
	public int sortOrderBase;
	public int sortOrderMultiplier;
	
	public bool sparking;
	public bool jumping;
	
	private Vector3 sparkOffset = new Vector3(0.05f, -0.6f, 0);
	
	float jumpHeight;
	
	float localTime;
	
	// Use this for initialization
	void Start () {  
		if(blimp || pet)
		{
			// Blimps and pets get a random speed tweak of −0.1 to +0.4, and non-bosses also get a
			// random tilt of up to ±3 degrees. That tilt doubles as a phase shift, so neighbouring
			// sprites don't move in step.
			movementScale += Random.Range(-0.1f, 0.4f);
			if(!boss)
				rotationOffset = Random.Range(-3.0f, 3.0f);
			localTime = 0;
		}
	}
	
	private float motionTime;
	
	private float rotationOffset;
	
	void FixedUpdate () 
	{	
		
		localTime += Time.fixedDeltaTime;
		
		if(!boss)
		{
			motionTime = Time.fixedTime + rotationOffset;
		}
		else
		{
			motionTime = localTime;
		}
		
		
		if(blimp)
		{   
			// The sway angle is the tilt offset minus a sine wave whose size and speed both grow
			// with movementScale. A scale of 1 swings 3 degrees either way at a rate of 1.25
			// radians per second.
			myTransform.localRotation = Quaternion.Euler(0, 0, rotationOffset - Mathf.Sin (motionTime * (movementScale + 0.25f)) * movementScale * 3);
		}
		else if(pet)
		{
			myTransform.Translate((Mathf.Sin (motionTime / 1.5f)) * Time.fixedDeltaTime * 0.6f, Mathf.Sin(motionTime) * Time.fixedDeltaTime * 0.4f, 0);
			myTransform.localRotation = Quaternion.Euler(0, 0, rotationOffset - Mathf.Sin (motionTime * (movementScale + 0.25f)) * movementScale * 3);
			
			if(sparking)
			{
				SpecialEffectController.specialEffects.InstantiateSpark(myTransform.position + sparkOffset, myRenderer.sortingOrder + 1);
			}
			
			if(jumping)
			{
				// The previous hop height is subtracted before the phase advances and added back
				// after it. This keeps the net offset at |sin(phase)|/1.8, at most about 0.56
				// units above the base.
				myTransform.position += new Vector3(0, -Mathf.Abs(Mathf.Sin(jumpHeight))/ 1.8f);
				
				// At 0.05 per fixed step, the phase passes 3.14 after 63 steps and wraps to 0,
				// which starts the next hop.
				jumpHeight += 0.05f;
				
				if(jumpHeight >= 3.14f)
				{
					jumpHeight = 0;
				}

				myTransform.position += new Vector3(0, Mathf.Abs(Mathf.Sin(jumpHeight))/ 1.8f);

				myTransform.localRotation = Quaternion.Euler(0, 0, myTransform.localRotation.z + (5 + -Mathf.Abs(Mathf.Sin (jumpHeight - 0.25f) * 15)));

				// Sparks appear only near the bottom of each hop, when the phase is within about
				// 0.3 of either end.
				if(jumpHeight < 0.3f || jumpHeight > 2.85f)
				{
					SpecialEffectController.specialEffects.InstantiateSpark(myTransform.position + sparkOffset, myRenderer.sortingOrder + 1);
				}

			}
		}

		if(sortOrderMultiplier != 0)
		{
			// A lower sprite gets a higher order, so it draws in front. With base 100, multiplier
			// 10 and y = −1.5, the order is 115.
			myRenderer.sortingOrder = sortOrderBase - Mathf.RoundToInt(myTransform.position.y * sortOrderMultiplier);
		}

		if(!pet && !boss)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the scroll distance
			// per step matches the fixed timestep.
			myTransform.Translate (-movementScale * GameController.game.speed * Time.deltaTime, 0, 0);
		}
	}
}
