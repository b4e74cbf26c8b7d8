/*
 * A pooled blood droplet that flies, lands, splats and scrolls away. Reset places it, gives it a
 * random size, sets its Rigidbody2D mass from that size, throws it with an impulse and schedules
 * Inactivate after five seconds. While airborne, Update may splat it onto the wall as it falls
 * through a height band; once a "Gro" trigger marks it grounded, it splats onto the ground within
 * a few frames. Splat freezes physics, stretches the sprite and sets disabled, after which Update
 * scrolls it left with the game speed. Smear then lays out the child sprites as a fading streak, a
 * few frames at a time.
 */
using UnityEngine;
using System.Collections;

public class Blood : MonoBehaviour {
	// Core Parameters
	Rigidbody2D rigidBody2D;
	Collider2D colliderMain;
	float scale;
	Color originalColor;
	Color lightColor;
	bool disabled;
	Transform myTransform;
	TrailRenderer trailRenderer;
	SpriteRenderer[] streakSub;
	bool streaked;
	bool onGround = false;
	bool onWall = false;
	float moveScale;
	
	void Awake() {
		myTransform = transform;
		rigidBody2D = GetComponent<Rigidbody2D>();
		originalColor = GetComponent<SpriteRenderer>().color;
		lightColor = new Color(originalColor.r, originalColor.g, originalColor.b, 0);
		colliderMain = GetComponent<Collider2D>();
		trailRenderer = GetComponent<TrailRenderer>();
		
		// Includes inactive renderers, so the streak segments that Reset hides are still found
		// next time.
		streakSub = transform.GetChild(0).gameObject.GetComponentsInChildren<SpriteRenderer>(true);
	}
	
	void Update() {
		if (disabled) {
			if (!onWall) {
				// The two factors of 60 cancel, so this is a 13.5*deltaTime chance: about 0.225
				// per frame at 60 fps, and each hit widens a ground splat by 0.025 in x and 0.0125
				// in y.
				if (Random.Range(0f, 1f)*60f < 13.5f*Time.deltaTime*60f) {
					myTransform.localScale = new Vector3(myTransform.localScale.x+0.025f, myTransform.localScale.y+0.0125f, myTransform.localScale.z);
				}
			}
			
			// moveScale is 10 from Reset for ground splats and 2.5 for wall splats, so wall splats
			// scroll a quarter as fast.
			myTransform.Translate(-moveScale*GameController.game.speed*Time.deltaTime, 0, 0);
		}
		else {
			if (onGround) {
				// A per-frame chance that is not scaled by deltaTime, so the delay between landing
				// and splatting depends on frame rate.
				if (Random.Range(0f, 1f) < 0.35f) {
					Splat(false);
				}
			}
			else {
				// Wall splats happen only while falling, between y -2 and 2.75, with a 2.25%
				// chance per frame.
				if (rigidBody2D.velocity.y < 0) {
					if (myTransform.position.y < 2.75f) {
						if (myTransform.position.y > -2f && Random.Range(0f, 1f) < 0.0225f) {
							Splat(true);
						}
					}
				}
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if (!disabled) {
			if (col.tag == "Gro") {
				onGround = true;
				onWall = false;
			}
		}
		else {
			// After a splat, the first trigger contact streaks it once, mostly along +x; Smear
			// disables the collider, so no second streak follows.
			if (!streaked) {
				Smear(GameCore.RandomVector2(0.9f, 1f, -0.035f, 0.035f));
			}
		}
	}
	
	public void Splat(bool isOnWall) {
		disabled = true;
		onGround = !isOnWall;
		onWall = isOnWall;
		rigidBody2D.isKinematic = true;
		trailRenderer.enabled = false;
		
		float stretch = Random.Range(0.5f, 1.1f);;
		if (isOnWall) {
			// Replaces the five-second timer from Reset with a fifteen-second one; ground splats
			// keep the Reset timer.
			CancelInvoke("Inactivate");
			Invoke("Inactivate", 15);
			moveScale = 2.5f;
			
			
			float widthScale = Random.Range(1f, 1.35f);
			// Both axes start from the current x scale. For x 0.4, stretch 1 and widthScale 1.2,
			// the new scale is x 0.672 and y 1.12, a tall drip that then streaks downward.
			myTransform.localScale = new Vector3(myTransform.localScale.x*1.4f*stretch*widthScale, myTransform.localScale.x*2.8F*stretch, myTransform.localScale.z);
			Smear(GameCore.RandomVector2(-0.075f, 0.075f, -0.9f, -1f));
		}
		else {
			float widthScale = Random.Range(0.85f, 1.15f);
			
			// For x 0.4 with stretch and widthScale at 1, the result is x 1.3 and y 0.65, which
			// passes the size test below.
			myTransform.localScale = new Vector3(myTransform.localScale.x*3.25f*stretch, myTransform.localScale.x*1.625f*stretch*widthScale, myTransform.localScale.z);
			if (Random.Range(0f, 1f) < 0.3f) {
				Smear(GameCore.RandomVector2(-1f, 1f, -1f, 1f));
			}
		}
		if (myTransform.localScale.x > 1.15f || myTransform.localScale.y > 1.15) {
			// The splash is parented to this drop, so it scrolls with it and is deactivated along
			// with it.
			GameObject obj = Instantiate(GameController.game.bloodSplash, myTransform.position, Quaternion.identity) as GameObject;
			obj.transform.parent = gameObject.transform;
		}
	}
	
	public void Smear(Vector2 direction) {
		colliderMain.enabled = false;
		streaked = true;
		StartCoroutine(StreakSub(direction));
	}
	
	IEnumerator StreakSub(Vector2 direction) {
		float streakScale = Random.Range(0.675f, 1f);
		// The axis along the direction keeps close to full size, and the cross axis about half:
		// direction (1, 0) with streakScale 1 gives (1, 0.5).
		Vector2 scaleDirection = new Vector2((Mathf.Abs(direction.x)+1)*0.5f*streakScale, (Mathf.Abs(direction.y)+1)*0.5f*streakScale);
		direction = new Vector2(direction.x*0.5f, direction.y*0.5f);
		
		for (int i = 0; i < streakSub.Length; i++) {
			streakSub[i].gameObject.SetActive(true);
			// Segment size shrinks along the streak: with five segments, pct is 1.25, 1, 0.75, 0.5
			// and 0.25.
			float pct = ((float)(streakSub.Length-i))/((float)(streakSub.Length-1));
			// pct2 pushes each segment further along the direction, and pct4 fades its color
			// toward the transparent lightColor.
			float pct2 = ((float)(i+1))/((float)streakSub.Length)*0.8f;
			float pct4 = ((float)i)/((float)streakSub.Length);
			float pct3 = ((float)(i+1))/((float)(streakSub.Length-i));
			
			streakSub[i].color = Color.Lerp(originalColor, lightColor, pct4);
			streakSub[i].transform.localScale = new Vector3(pct*scaleDirection.x, pct*scaleDirection.y, 1);
			// The random jitter grows toward the tail (pct3) and is scaled by the other axis, so
			// it scatters across the streak rather than along it.
			streakSub[i].transform.localPosition = new Vector3(streakScale*pct2*direction.x+Random.Range(-streakScale*0.06f, streakScale*0.06f)*pct3*Mathf.Abs(direction.y*2), streakScale*pct2*direction.y+Random.Range(-streakScale*0.06f, streakScale*0.06f)*pct3*Mathf.Abs(direction.x*2), 0);
			yield return 0;
			
			// Odd segments, and every segment on a wall, wait an extra frame, so wall streaks are
			// drawn more slowly.
			if (i % 2 != 0 || onWall) {
				yield return 0;
			}
		}
	}
	
	public void Reset(Vector3 Position) {
		rigidBody2D.isKinematic = false;
		gameObject.SetActive(true);
		trailRenderer.enabled = true;
		disabled = false;
		colliderMain.enabled = true;
		moveScale = 10f;
		
		myTransform.position = Position;
		
		if (Random.Range(0f, 1f) < 0.67f) {
			// Sizes are 0.2 to 0.725 two times in three; otherwise they are 0.2 to 0.5125.
			scale = Random.Range(0.2f, 0.725f);
		}
		else {
			scale = Random.Range(0.2f, 0.5125f);
		}
		myTransform.localScale = new Vector3(scale, scale, scale);
		
		trailRenderer.startWidth = scale/2.825f;
		trailRenderer.time = scale/5.5f;
		
		// Mass is (0.8+s)^3*(0.65+s)/28.5 + 0.0075; for s 0.5 this is about 0.096. The impulse
		// below has a fixed range, so heavier drops start slower.
		rigidBody2D.mass = (0.8f+scale)*(0.8f+scale)*(0.8f+scale)/((28.5f/(0.65f+scale)))+0.0075f;
		
		rigidBody2D.AddForce(new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(-0.25f, 0.8f)), ForceMode2D.Impulse);
		
		streaked = false;
		onGround = false;
		onWall = false;
		
		// Cancelling first leaves only one pending Inactivate timer.
		CancelInvoke("Inactivate");
		Invoke("Inactivate", 5f);
		
		// Hides the streak segments left over from this object's previous use.
		for (int i = 0; i < streakSub.Length; i++) {
			streakSub[i].gameObject.SetActive(false);
		}
	}
	
	public void Inactivate() {
		gameObject.SetActive(false);
	}
}
