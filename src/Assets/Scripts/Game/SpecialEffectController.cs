/*
 * Provides visual effects through the static specialEffects reference, which Awake sets. Frequent
 * effects such as blood, sparks, beer, twinkles, flashes and starbursts take objects from
 * ObjectPooler pools and re-arm them through each component's Reset. Rarer ones are created from
 * prefabs with Instantiate. The camera effects are coroutines: a burst of flashes over a duration,
 * and a shake that jitters the camera around the position recorded in Awake and then restores it.
 * cameraShakeKey lets a newer shake take over from an older one.
 */
using UnityEngine;
using System.Collections;

public class SpecialEffectController : MonoBehaviour
{
	public static SpecialEffectController specialEffects; // self reference
	
	public GameObject stick;
	public GameObject fireSplashBig;
	public GameObject checkFlash;
	public GameObject enemyHead;
	public GameObject collectEffect;
	public GameObject stickChargeEffect;
	public GameObject itemEffect;
	
	// Pools following this pattern:
	// Something spawns it
	// It laysdormant until something triggers it again
	// It triggers something
	// It goes back to being laying dormant for the next trigger
	// Cool alternative to "Instantiate and Destroy" because it doesn't cause any garbage or lag
	public ObjectPooler bloodPool;
	public ObjectPooler electricSparkPool;
	public ObjectPooler beerPool;
	public ObjectPooler sparkPool;
	public ObjectPooler twinkPool;
	public ObjectPooler flashPool;
	public ObjectPooler starburstPool;
	public ObjectPooler starburstSmallPool;
	public ObjectPooler starburstSpecialPool;
	
	public Camera gameCamera;
	/// <summary>
	/// Captured once in Awake; every shake offsets from, and restores to, this position rather than
	/// the camera's current one.
	/// </summary>
	private Vector3 originalCameraLocation;
	/// <summary>
	/// Holds the key of the most recent shake; older shake coroutines compare against it to know
	/// they were superseded.
	/// </summary>
	public float cameraShakeKey;
	
	void Awake ()
	{
		// Setting the static in Awake makes it usable by other scripts' Start methods.
		specialEffects = this;
		originalCameraLocation = gameCamera.transform.position;
	}
	
	public void InstantiateBlood (Vector3 Position, int Count)
	{
		int a;
		GameObject currentObject;
		Blood blood;
		
		// A Count of zero or less spawns nothing; the same holds for the other counted loops here.
		for (a = 0; a < Count; a++)
		{
			currentObject = bloodPool.GetObjectRandom();
			blood = currentObject.GetComponent<Blood>();
			blood.Reset(Position);
		}
	}
	
	public void InstantiateElectricSparks (Vector3 Position, int Count)
	{
		int a;
		GameObject currentObject;
		ElectricSpark electricSpark;
		
		for (a = 0; a < Count; a++)
		{
			currentObject = electricSparkPool.GetObjectRandom();
			electricSpark = currentObject.GetComponent<ElectricSpark>();
			electricSpark.Reset(Position);
		}
	}
	
	public void InstantiateBeer (Vector3 Position, Vector2 Velocity, bool HitGround, float ForceScale, int Count, float SpriteScale)
	{
		int a;
		GameObject currentObject;
		Beer beer;
		
		// Ground hits spray left and upward no matter the incoming velocity; with ForceScale 2, x
		// lies in [-1.2, 0] and y in [0, 0.6].
		if (HitGround)
		{
			for (a = 0; a < Count; a++)
			{
				currentObject = beerPool.GetObjectRandom();
				beer = currentObject.GetComponent<Beer>();
				beer.Reset(Position + GameCore.RandomVector3(-0.25f, 0.1f, 0.05f, 0.05f, 0), new Vector2(Random.Range(-0.6f, 0) * ForceScale, Random.Range(0f, 0.3f) * ForceScale), SpriteScale);
			}
		}
		else
		{
			for (a = 0; a < Count; a++)
			{
				currentObject = beerPool.GetObjectRandom();
				beer = currentObject.GetComponent<Beer>();
				// Air hits shift the random range by 1.25% of the incoming velocity; with
				// Velocity.x 40 and ForceScale 1, the x range [-0.5, 0.3] becomes [0, 0.8].
				beer.Reset(Position, new Vector2(Random.Range(-0.5f + Velocity.x * 0.0125f * ForceScale, 0.3f + Velocity.x * 0.0125f * ForceScale), Random.Range(-0.35f + Velocity.y * 0.0125f * ForceScale, 0.25f + Velocity.y * 0.0125f * ForceScale)), SpriteScale);
			}
		}
	}
	
	public void InstantiateSparkFull (Vector3 Position, int count, float scaleModifier, float velocityModifier, float alphaModifier)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject sparkObject = sparkPool.GetObject();
			LifeParticle particle = sparkObject.GetComponent<LifeParticle>();
			
			particle.Reset();
			particle.myTransform.position = Position + new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(-0.05f, 0.01f));
			particle.myTransform.rotation = Quaternion.identity;
			
			Rigidbody2D sparkRigidbody2D = sparkObject.GetComponent<Rigidbody2D>();
			// The impulse always points left and up, here scaled by velocityModifier, with a fixed
			// spin.
			sparkRigidbody2D.AddForce(new Vector2(Random.Range(-17f, -3f) * velocityModifier, Random.Range(3f, 5f) * velocityModifier), ForceMode2D.Impulse);
			sparkRigidbody2D.AddTorque(2.75f, ForceMode2D.Impulse);
			
			// Alpha is only written when fading is requested, so a value of 1 leaves the pooled
			// sprite's color untouched.
			if (alphaModifier < 1f)
			{
				SpriteRenderer sr = sparkObject.GetComponent<SpriteRenderer>();
				sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alphaModifier);
			}
		}
	}
	
	public void InstantiateSpark (Vector3 Position, int SortOrder = -999)
	{
		GameObject sparkObject = sparkPool.GetObject();
		LifeParticle particle = sparkObject.GetComponent<LifeParticle>();
		
		particle.Reset();
		particle.myTransform.position = Position + new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(-0.05f, 0.01f));
		particle.myTransform.rotation = Quaternion.identity;
		
		Rigidbody2D sparkRigidbody2D = sparkObject.GetComponent<Rigidbody2D>();
		sparkRigidbody2D.AddForce(new Vector2(Random.Range(-17f, -3f), Random.Range(3f, 5f)), ForceMode2D.Impulse);
		sparkRigidbody2D.AddTorque(2.75f, ForceMode2D.Impulse);
		
		// -999 is the "leave the sorting order unchanged" value.
		if (SortOrder != -999)
		{
			sparkObject.GetComponent<SpriteRenderer>().sortingOrder = SortOrder;
		}
	}
	
	public void InstantiateTwinkle (Vector3 Position, int Amount)
	{
		int a;
		GameObject originalObject;
		LifeParticle particle;
		Rigidbody2D rigidbody2D;
		
		for (a = 0; a < Amount; a++)
		{
			originalObject = twinkPool.GetObjectRandom();
			
			// Unlike the other pooled effects, the twinkle loop tolerates the pool returning null
			// and just skips that twinkle.
			if (originalObject != null)
			{
				particle = originalObject.GetComponent<LifeParticle>();
				particle.Reset();
				// Twinkles appear between 0.5 and 2 units to the left of the given position.
				particle.myTransform.position = new Vector3(Position.x + Random.Range(-2f, -0.5f), Position.y + Random.Range(-0.25f, 0.25f), Position.z);
				rigidbody2D = originalObject.GetComponent<Rigidbody2D>();
				// The kinematic flag is turned on and back off before the impulse, the same
				// pattern Puck.Reset uses on its body.
				rigidbody2D.isKinematic = true;
				rigidbody2D.isKinematic = false;
				rigidbody2D.AddForce(new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(0, 0.5f)), ForceMode2D.Impulse);
			}
		}
	}
	
	public void InstantiateStarburst (Vector3 Position, float Damage, Color ColorModifier)
	{
		// Damage 1 adds nothing and gives a scale of 0.52; Damage 3 adds 0.52 for a scale of 1.04
		// in x and y.
		Damage = (Damage - 1) * 0.26f;
		
		GameObject current = starburstPool.GetObject();
		current.transform.position = Position;
		
		LifeParticle lifeParticle = current.GetComponent<LifeParticle>();
		// originalScale is assigned before Reset is called on the particle.
		lifeParticle.originalScale = new Vector3(0.52f + Damage, 0.52f + Damage, 1f + Damage);
		lifeParticle.Reset();
		
		// Color.clear marks "no tint", so the sprite keeps its current color.
		if (ColorModifier != Color.clear)
		{
			current.GetComponent<SpriteRenderer>().color = ColorModifier;
		}
	}
	
	// Without a ColorModifier
	public void InstantiateStarburst (Vector3 Position, float Damage)
	{
		InstantiateStarburst(Position, Damage, Color.clear);
	}
	
	public void InstantiateStarburstSmall (Vector3 Position)
	{
		GameObject current = starburstSmallPool.GetObjectRandom();
		current.transform.position = Position;
		current.GetComponent<LifeParticle>().Reset();
	}
	
	public void InstantiateStarburstSpecial (Vector3 Position)
	{
		GameObject current = starburstSpecialPool.GetObject();
		current.transform.position = Position;
		current.GetComponent<LifeParticle>().Reset();
	}
	
	public void InstantiateCollectEffect (Vector3 Position)
	{
		Instantiate(collectEffect, Position, Quaternion.identity);
	}
	
	public void InstantiateStickChargeEffect (Vector3 Position)
	{
		Instantiate(stickChargeEffect, Position, Quaternion.Euler(0, 0, -35));
	}
	
	public void InstantiateFireSplash (Vector3 Position, float Scale)
	{
		GameObject current = Instantiate(fireSplashBig);
		current.transform.position = Position;
		current.transform.localScale = new Vector3(Scale, Scale, Scale);
	}
	
	public void InstantiateCheckFlash (Vector3 Position, float Scale)
	{
		GameObject current = Instantiate(checkFlash);
		current.transform.position = Position;
		current.transform.localScale = new Vector3(Scale, Scale, Scale);
	}
	
	public void InstantiateEnemyHead (Vector3 Position)
	{
		GameObject current = Instantiate(enemyHead);
		current.transform.position = Position;
		Rigidbody2D rigidbody2D = current.GetComponent<Rigidbody2D>();
		rigidbody2D.AddTorque(Random.Range(-20f, 20f));
		rigidbody2D.AddForce(GameCore.RandomVector2(0, 4, 0, 5), ForceMode2D.Impulse);
	}
	
	public void InstantiateStick (Vector3 Position, bool PlayerMode)
	{
		GameObject current = Instantiate(stick);
		Transform currentTransform = current.transform;
		currentTransform.position = Position;
		Rigidbody2D rigidbody2D = current.GetComponent<Rigidbody2D>();
		
		// Flip it so it can come out of the enemy's body instead of the players who is facing the other way
		if (PlayerMode)
		{
			rigidbody2D.AddForce(new Vector2(Random.Range(0.5f, 2f), Random.Range(1f, 4f)), ForceMode2D.Impulse);
			rigidbody2D.AddTorque(Random.Range(-15, 15), ForceMode2D.Impulse);
		}
		else
		{
			currentTransform.localScale = new Vector3(-currentTransform.localScale.x, currentTransform.localScale.y, currentTransform.localScale.z);
			rigidbody2D.AddForce(new Vector2(Random.Range(0.5f, 2f), Random.Range(1f, 4f)), ForceMode2D.Impulse);
			rigidbody2D.AddTorque(Random.Range(-15, 15), ForceMode2D.Impulse);
		}
	}
	
	public void CameraFlash (float Strength, float Seconds)
	{
		StartCoroutine(CameraFlashSub(Strength, Seconds));
	}
	
	private IEnumerator CameraFlashSub (float Strength, float Seconds)
	{
		float t = 0;
		float lastTime = Time.time;
		while (t < Seconds)
		{
			// Elapsed time is summed from Time.time differences between iterations, so the loop
			// stops once Seconds of game time has passed.
			t += Time.time - lastTime;
			lastTime = Time.time;
			
			GameCore.core.FlashForeground(0, 0.08f, Color.white, Random.Range(0.04f, 0.12f) * Strength, true);
			
			GameObject cameraFlash = flashPool.GetObject();
			LifeParticle particle = cameraFlash.GetComponent<LifeParticle>();
			
			particle.Reset();
			particle.myTransform.position = GameCore.RandomVector3(-9.5f, 9.5f, 4, 0, 0);
			
			// The wait grows as the flash progresses and shrinks with Strength. At Strength 1 and
			// halfway through, an average wait is (0.15 + 0.5) / 3, about 0.22 seconds.
			yield return new WaitForSeconds( (Random.Range(0.05f, 0.25f) + (t / Seconds) ) / (Strength * 3) );
		}
	}
	
	private IEnumerator ShakeCameraSub (float totalTime, float intensity, int frames, bool rolloff)
	{
		float rolloffValue = 1;
		float key = Random.Range(0, 100000);
		cameraShakeKey = key;
		
		float x = 1f;
		while (x < frames+1)
		{
			if (rolloff)
			{
				// With 10 frames, step 1 uses 0.9 of the intensity and step 10 uses 0, so the last
				// step holds the camera still.
				rolloffValue = (frames - x) / frames;
			}
			
			gameCamera.transform.position = originalCameraLocation + new Vector3(Random.Range(-intensity * rolloffValue, intensity * rolloffValue), Random.Range(-intensity * rolloffValue, intensity * rolloffValue), 0);
			yield return new WaitForSeconds(totalTime / frames);
			
			// A different shake was called, so ignore this one
			if (cameraShakeKey != key)
			{
				// A newer shake has replaced the key, so this one stops without touching the
				// camera and leaves the reset to the newer shake.
				break;
			}
			
			x++;
		}
		
		// Only reset if it's ours!
		if (cameraShakeKey == key)
		{
			gameCamera.transform.position = originalCameraLocation;
		}
	}
	
	public void ShakeCamera (float totalTime, float intensity, int frames, bool rolloff)
	{
		// Shaking is skipped entirely when the player's profile turns camera shaking off.
		if (GameCore.core.profile.settings.cameraShaking)
		{
			StartCoroutine(ShakeCameraSub(totalTime, intensity, frames, rolloff));
		}
	}
}
