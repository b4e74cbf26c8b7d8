using UnityEngine;

// A pooled short-lived sprite (spark, twinkle, starburst, camera flash): shown again by Reset, it fades out over
// its life and puts itself away.
public class LifeParticle : MonoBehaviour
{
	public Transform myTransform;
	public SpriteRenderer spriteRenderer;
	public Vector3 originalScale;
	public float lifeTime = 0.5f;

	private float localTime;
	private bool colorTaken;
	private Color startColor;

	void Awake()
	{
		myTransform = transform;
		if (originalScale.x == 0 && originalScale.y == 0)
		{
			originalScale = myTransform.localScale;
		}
	}

	public void Reset()
	{
		if (myTransform == null)
		{
			myTransform = transform;
		}
		localTime = 0;
		colorTaken = false;
		myTransform.localScale = originalScale;
		spriteRenderer.color = Color.white;
		gameObject.SetActive(true);
	}

	void Update()
	{
		// the colour given just after Reset is the one it fades from
		if (!colorTaken)
		{
			startColor = spriteRenderer.color;
			colorTaken = true;
		}
		localTime += Time.deltaTime;
		spriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, startColor.a * (1 - localTime / lifeTime));
		if (localTime >= lifeTime)
		{
			gameObject.SetActive(false);
		}
	}
}
