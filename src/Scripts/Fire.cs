/*
 * Flickers a Light and can spawn ember prefabs. Start caches the light's base intensity and a
 * random glow phase. Each Update sets the intensity to base plus a flicker offset plus a sine
 * glow. In the same Update it may spawn an ember, either by a per-frame chance or on a fixed
 * interval. Each ember is turned with the fire plus up to 12 degrees and given an impulse.
 */
using UnityEngine;

public class Fire : MonoBehaviour {
	float intensity;
	float flickerModifier;
	float glowModifier;
	float glowOffset;
	float frequencyCounter;
	public GameObject ember;
	public float glowTimeMultiplier = 2;
	public float glowIntensity = 0.45f;
	public bool emberFrequencyRandom = true;
	public float emberFrequency = 0.05f;
	public float flickerFrequency = 0.1f;
	public float flickerMin = -0.75f;
	public float flickerMax = 0.5f;
	public float emberXOriginRange = 0.1f;
	public float emberYOriginRange;
	public float emberXForceMin = -0.15f;
	public float emberXForceMax = 0.15f;
	public float emberYForceMin;
	public float emberYForceMax;
	public Light light;
	public Transform myTransform;
	public bool glow;

	void Start() {
		myTransform = transform;
		light = GetComponent<Light>();
		if (light != null) {
			intensity = GetComponent<Light>().intensity;
			if (glow) {
				// A random phase of about 0 to 2π stops several fires from glowing in step.
				glowOffset = Random.Range(0f, 6.28f);
			}
			flickerModifier = 0;
			glowModifier = 0;
		}
		frequencyCounter = 0;
	}
	
	void Update() {
		if (glow) {
			glowModifier = Mathf.Sin(Time.time*glowTimeMultiplier+glowOffset)*glowIntensity;
		}
		
		if (!emberFrequencyRandom) {
			frequencyCounter += Time.deltaTime;
		}
		
		// The flicker offset is redrawn by a per-frame chance and is held until the next redraw.
		if (Random.Range(0f, 1f) < flickerFrequency) {
			flickerModifier = Random.Range(flickerMin, flickerMax);
		}
		
		if (ember != null) {
			// In random mode, emberFrequency 0.05 gives a 0.05 chance per frame at 60 fps, about 3
			// embers per second. In fixed mode it is the number of seconds between embers.
			if ((emberFrequencyRandom && Random.Range(0f, 1f) < emberFrequency*Time.deltaTime*60) || (!emberFrequencyRandom && frequencyCounter > emberFrequency)) {
				frequencyCounter = 0;
				float deviation = Random.Range(-12f, 12f);
				GameObject obj = Instantiate(ember, new Vector3(myTransform.position.x+Random.Range(-emberXOriginRange, emberXOriginRange), myTransform.position.y+Random.Range(-emberYOriginRange, emberYOriginRange), myTransform.position.z), myTransform.rotation*Quaternion.Euler(0, 0, deviation)) as GameObject;
				// The force is rotated by the same angle as the spawn, so embers fly along the
				// fire's orientation. The prefab needs a Rigidbody2D.
				Vector3 direction = myTransform.rotation*Quaternion.Euler(0, 0, deviation)*new Vector3(Random.Range(emberXForceMin, emberXForceMax), Random.Range(emberYForceMin, emberYForceMax), 0);
				obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(direction.x, direction.y), ForceMode2D.Impulse);
			}
		}

		if (light != null) {
			light.intensity = intensity+flickerModifier+glowModifier;
		}
	}
}
