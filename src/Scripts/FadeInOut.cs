/*
 * Fades child Texts and Images between fixed colors and their captured colors, on a wait that
 * ignores time scale. FadeIn goes from fadeInColor to the captured colors, and FadeOut goes from
 * the captured colors to fadeOutColor. When fadeOutScaleFactor is above zero, the transform also
 * scales between its current size and that factor times the size. Awake captures the colors. Pass
 * InitColors only while the elements show their resting colors, because whatever is captured
 * becomes the fade target.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour {
	public bool fadeText;
	public bool fadeImages;
	public Color fadeInColor = Color.white;
	public Color fadeOutColor = Color.clear;
	public float fadeOutScaleFactor;
	Text[] text;
	Image[] image;
	Color[] imageOriginalColor;
	Color[] textOriginalColor;
	
	void Awake() {
		text = GetComponentsInChildren<Text>();
		// GetComponentsInChildren also returns components on this object itself.
		image = GetComponentsInChildren<Image>();
		
		InitializeColors();
	}
	
	public void Reset() {
		
	}
	
	public void FadeIn(float FadeTime = 0.5f, float Delay = 0, bool InitColors = false) {
		if (InitColors) {
			InitializeColors();
		}
		StartCoroutine(FadeInSub(FadeTime, Delay));
	}
	
	public void FadeOut(float FadeTime, float Delay = 0, bool InitColors = false) {
		if (InitColors) {
			InitializeColors();
		}
		StartCoroutine(FadeOutSub(FadeTime, Delay));
	}
	
	IEnumerator FadeInSub(float FadeTime, float Delay) {
		if (Delay > 0) {
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(Delay));
		}
		
		Transform me = transform;
		float scale = me.localScale.x;
		
		// Each 0.015 s wait adds 0.015/FadeTime, and the loop runs one step past 1 so the last
		// frame reaches t ≥ 1. FadeTime 0.5 gives steps of 0.03 and 35 frames.
		for (float i = 0; i < 1 + 0.015f/FadeTime; i += 0.015f/FadeTime) {
			for (int j = 0; j < text.Length; j++) {
				text[j].color = Color.Lerp(fadeInColor, textOriginalColor[j], i);
			}
			
			for (int j = 0; j < image.Length; j++) {
				image[j].color = Color.Lerp(fadeInColor, imageOriginalColor[j], i);
			}
			
			if (fadeOutScaleFactor > 0) {
				// Goes from the scaled size back to the size read at the start. Only x is read, so
				// y is set equal to x and z to 1.
				float s = Mathf.Lerp(scale, fadeOutScaleFactor*scale, 1-i);
				me.localScale = new Vector3(s, s, 1);
			}
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.015f));
		}
	}
	
	IEnumerator FadeOutSub(float FadeTime, float Delay) {
		if (Delay > 0) {
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(Delay));
		}
		
		Transform me = transform;
		float scale = me.localScale.x;
		
		for (float i = 0; i < 1 + 0.015f/FadeTime; i += 0.015f/FadeTime) {
			for (int j = 0; j < text.Length; j++) {
				text[j].color = Color.Lerp(textOriginalColor[j], fadeOutColor, i);
			}
			
			for (int j = 0; j < image.Length; j++) {
				image[j].color = Color.Lerp(imageOriginalColor[j], fadeOutColor, i);
			}
			
			if (fadeOutScaleFactor > 0) {
				float s = Mathf.Lerp(scale, fadeOutScaleFactor*scale, i);
				me.localScale = new Vector3(s, s, 1);
			}
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(0.015f));
		}
	}
	
	public void InitializeColors() {
		textOriginalColor = new Color[text.Length];
		
		for (int i = 0; i < text.Length; i++) {
			textOriginalColor[i] = text[i].color;
		}
		
		imageOriginalColor = new Color[image.Length];
		
		for (int i = 0; i < image.Length; i++) {
			imageOriginalColor[i] = image[i].color;
		}
	}
}
