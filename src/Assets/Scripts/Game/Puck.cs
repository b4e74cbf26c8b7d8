using UnityEngine;

public class Puck : MonoBehaviour
{
	public Rigidbody2D rigidBody2D;
	public TrailRenderer trailRenderer;
	public GameObject particleHowitzer;
	public GameObject particleCharge;
	public GameObject particleCritical;
	public GameObject particleMegaCritical;
	public GameObject particleMissile;
	public SpriteRenderer spriteRenderer;
	public BoxCollider2D triggerCollider;
	public bool disabled;
	public bool ignoreArmor; // True when it's a next level puck like charged
	public bool howitzerMode;
	public bool chargeMode;
	public bool criticalMode;
	public bool rainbowMode;
	public bool missileMode;
	public float damageMultiplier = 1;
	public Transform myTransform;
	private float localTime;
	private bool megaCriticalMode;
	
	void Update ()
	{
		if (rainbowMode)
		{
			// Four radians per second, with the three channels 2 radians apart, so one full colour
			// cycle takes about 1.57 seconds.
			localTime += Time.deltaTime * 4;
			spriteRenderer.color = new Color(Mathf.Sin(localTime) * 0.5f + 0.5f,
											Mathf.Sin(localTime + 2) * 0.5f + 0.5f,
											Mathf.Sin(localTime + 4) * 0.5f + 0.5f,
											1);
		}
	}
	
	// Is called by not only the puck colliding with the player but the puck just randomly leaving the screen, after 8 seconds, and from other special attacks
	public void Disable (bool Override)
	{
		// Howitzer pucks ignore ordinary disables and keep flying through hits. Only an Override
		// call, from going off screen or from the timed disable, stops them.
		if (Override || howitzerMode == false)
		{
			triggerCollider.enabled = false;
			// Drops the pending timed Disable and Inactivate from Reset, so the 6-second
			// Inactivate below is the only one scheduled.
			CancelInvoke();
			rigidBody2D.velocity = new Vector2(rigidBody2D.velocity.x * 0.33f, rigidBody2D.velocity.y * 0.33f);
			trailRenderer.time = -1;
			trailRenderer.enabled = false;
			disabled = true;
			Invoke("Inactivate", 6);
			
			// These just dissapear right away so it just doesn't look good at all to leave them active
			if (criticalMode)
			{
				particleCritical.SetActive(false);
				particleMegaCritical.SetActive(false);
			}
			if (chargeMode)
			{
				particleCharge.GetComponent<ParticleSystem>().emissionRate = 0;
			}
		}
	}
	
	void OnBecameInvisible ()
	{
		if (!disabled)
		{
			Disable(true);
		}
		
		if (howitzerMode == false)
		{
			// If the puck is really outside the camera bounds, the 6-second Inactivate from
			// Disable is swapped for a quick 0.25-second one. If it is only invisible but still
			// inside the bounds, the 6 seconds stands.
			if (!GameController.game.cameraBounds.Contains(myTransform.position))
			{
				CancelInvoke();
				Invoke("Inactivate", 0.25f);
			}
		}
		else
		{
			// Howitzer pucks are given 7 seconds to finish their arc before going inactive.
			CancelInvoke();
			Invoke("Inactivate", 7);
		}
	}
	
	public void MakeCritical ()
	{
		// masterMegaCriticalPercentage is a 0 to 1 chance; e.g. 0.1 makes one critical in ten a x5
		// mega critical, and the rest x3.
		if (Random.Range(0f, 1f) < GameController.game.masterMegaCriticalPercentage)
		{
			// This multiplies, so it stacks with any charge multiplier already applied.
			damageMultiplier *= 5;
			trailRenderer.startWidth += 0.12f;
			trailRenderer.time += 0.25f;
			particleMegaCritical.SetActive(true);
			megaCriticalMode = true;
		}
		else
		{
			damageMultiplier *= 3;
			trailRenderer.startWidth += 0.1f;
			trailRenderer.time += 0.15f;
			particleCritical.SetActive(true);
		}
		
		criticalMode = true;
	}
	
	public void SetHowitzerMode ()
	{
		howitzerMode = true;
		particleHowitzer.SetActive(true);
	}
	
	public void SetMissileMode ()
	{
		missileMode = true;
		particleMissile.SetActive(true);
	}
	
	public void SetChargeMode ()
	{
		chargeMode = true;
		ignoreArmor = true;
		damageMultiplier *= GameController.game.masterChargedShotMultiplier;
		particleCharge.SetActive(true);
	}
	
	// The 8-second disable of Reset: Invoke only calls a method without parameters
	void Disable ()
	{
		Disable(true);
	}
	
	void Inactivate ()
	{
		gameObject.SetActive(false);
	}
	
	// Is called by the GameController after a goal instead of destroying and creating a new one
	public void Reset ()
	{
		CancelInvoke();
		// Set up here because a puck that never leaves the screen would never get
		// OnBecameInvisible.
		Invoke("Disable", 8f); // Incase it never left the screen
		Invoke("Inactivate", 8.25f);
		
		rigidBody2D.isKinematic = true;
		rigidBody2D.isKinematic = false;
		
		if (criticalMode)
		{
			criticalMode = false;
			damageMultiplier = 1;
			particleCritical.SetActive(false);
			particleMegaCritical.SetActive(false);
			// Takes off the same width that MakeCritical added, so it must run before
			// megaCriticalMode is cleared.
			trailRenderer.startWidth -= megaCriticalMode ? 0.12f : 0.1f;
			megaCriticalMode = false;
		}
		
		if (howitzerMode)
		{
			howitzerMode = false;
			particleHowitzer.SetActive(false);
		}
		
		if (missileMode)
		{
			missileMode = false;
			particleMissile.SetActive(false);
		}
		
		if (chargeMode)
		{
			chargeMode = false;
			damageMultiplier = 1;
			particleCharge.SetActive(false);
			particleCharge.GetComponent<ParticleSystem>().emissionRate = 120;
		}
		
		// An absolute value: it drops the extra time a critical added and undoes the -1 set in
		// Disable.
		trailRenderer.time = 0.15f;
		
		disabled = false;
		triggerCollider.enabled = true;
		trailRenderer.enabled = true;
		gameObject.SetActive(true);
	}
}
