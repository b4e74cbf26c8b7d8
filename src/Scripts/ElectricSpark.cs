/*
 * A pooled spark with a short countdown life. Reset restores its color and scale, places it, gives
 * it a small random impulse, and sets life to 30 plus an integer from 0 to 19. Update subtracts 60
 * per second, fades the sprite and trail over the last 10 units and deactivates the spark at zero.
 */
using UnityEngine;

public class ElectricSpark : MonoBehaviour {
	// Core Parameters
	SpriteRenderer renderer;
	Rigidbody2D rigidBody2D;
	float scale;
	Vector3 originalScale;
	Color originalColor;
	Color[] originalTrailColors;
	bool disabled;
	Transform myTransform;
	TrailRenderer trailRenderer;
	float life;
	float dyingLife = 10;
	float originalLife = 30;
	
	void Awake() {
		myTransform = transform;
		renderer = GetComponent<SpriteRenderer>();
		rigidBody2D = GetComponent<Rigidbody2D>();
		originalScale = myTransform.localScale;
		originalColor = renderer.color;
		
		trailRenderer = GetComponent<TrailRenderer>();
		life = originalLife+Random.Range(0, 30);
	}
	
	void Update() {
		if (life < dyingLife) {
			// Alpha comes out as life/10: life 4 gives 0.4. The trail material copies the faded
			// color.
			renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, Mathf.Lerp(1, 0, (dyingLife-life)/dyingLife));
			trailRenderer.material.color = renderer.color;
		}
		
		life -= Time.deltaTime*60;
		if (life <= 0) {
			Inactivate();
		}
	}
	
	void FixedUpdate() {
		if (disabled) {
			myTransform.Translate(-10*GameController.game.speed*Time.deltaTime, 0, 0);
		}
	}
	
	public void Reset(Vector3 Position) {
		rigidBody2D.isKinematic = false;
		gameObject.SetActive(true);
		trailRenderer.enabled = true;
		disabled = false;
		
		renderer.color = originalColor;
		myTransform.localScale = originalScale;
		
		myTransform.position = Position;
		
		rigidBody2D.AddForce(new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f)), ForceMode2D.Impulse);
		
		// Update tints the trail material as it fades, so it is set back to white here.
		trailRenderer.material.color = Color.white;
		life = originalLife+Random.Range(0, 20);
		
		// Hides the spark after five seconds, even if life has not reached zero.
		Invoke("Inactivate", 5f);
	}
	
	public void Inactivate() {
		gameObject.SetActive(false);
	}
}
