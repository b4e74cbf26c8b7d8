/*
 * Shows a combo message popup that grows, shrinks, drifts down, fades out and hides itself.
 * Initialize, run from Awake, records the original colors and deactivates the object. Flash sets
 * both messages, puts the RectTransform at a random anchored position and runs the animation as a
 * coroutine the caller starts. Each Flash stores a random key in keyComboFlash, and a later Flash
 * overwrites it. The older run then sees the mismatch, stops, and skips the final reset and hide,
 * leaving the object to the newer run.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;

public class ComboEffect : MonoBehaviour {
	public bool spriteMode;
	public Text messageText;
	public Text subMessageText;
	
	Text[] text;
	Image[] image;
	SpriteRenderer[] sprite;
	Color[] imageOriginalColor;
	Color[] textOriginalColor;
	float keyComboFlash;
	RectTransform myRectTransform;
	WaitForSeconds wait = new WaitForSeconds(0.03f);
	
	void Awake() {
		Initialize();
	}
	
	public void Initialize() {
		myRectTransform = gameObject.GetComponent<RectTransform>();
		
		text = GetComponentsInChildren<Text>();
		if (spriteMode) {
			sprite = GetComponents<SpriteRenderer>().Concat(GetComponentsInChildren<SpriteRenderer>()).ToArray();
			imageOriginalColor = new Color[sprite.Length];
			
			for (int i = 0; i < sprite.Length; i++) {
				imageOriginalColor[i] = sprite[i].color;
			}
		}
		else {
			image = GetComponents<Image>().Concat(GetComponentsInChildren<Image>()).ToArray();
			imageOriginalColor = new Color[image.Length];
			
			for (int i = 0; i < image.Length; i++) {
				imageOriginalColor[i] = image[i].color;
			}
		}
		
		textOriginalColor = new Color[text.Length];
		
		for (int i = 0; i < text.Length; i++) {
			textOriginalColor[i] = text[i].color;
		}
		
		gameObject.SetActive(false);
	}
	
	public IEnumerator Flash(float Scale, string Message, string SubMessage, float DelayFactor = 1) {
		Reset();
		float key = Random.Range(0f, 10000f);
		keyComboFlash = key;
		
		// Base size grows by 4 per combo step and stops at 125: Scale 10 gives 85. comboMult stops
		// at 25.
		float start = 45 + Scale*4;
		if (start > 125) {
			start = 125;
		}
	
		float comboMult = Scale;
		if (comboMult > 25) {
			comboMult = 25;
		}
	
		myRectTransform.anchoredPosition = GameCore.RandomVector2(-800, -690, -225, -155);
	
		messageText.text = Message;
		subMessageText.text = SubMessage;
		gameObject.SetActive(true);
	
		// Counts i from 1 up to about 3 in steps of 0.4. For Scale 10 the size is (15*i+85)*0.012,
		// so from 1.2 up to 1.56, and then back down in the next loop.
		for (float i = 1; i <= 3; i += 0.4f) {
			myRectTransform.localScale = new Vector3((i*(10+comboMult*0.5f)+start)*0.012f, (i*(10+comboMult*0.5f)+start)*0.012f, 1);
			yield return 0;
			if (key != keyComboFlash) {
				break;
			}
			myRectTransform.Translate(0, -0.0025f, 0);
		}
		for (float i = 3; i >= 1; i -= 0.4f) {
			myRectTransform.localScale = new Vector3((i*(10+comboMult*0.5f)+start)*0.012f, (i*(10+comboMult*0.5f)+start)*0.012f, 1);
			yield return 0;
			if (key != keyComboFlash) {
				break;
			}
			myRectTransform.Translate(0, -0.0025f, 0);
		}
	
		// Shrinks over about 29 waits of 0.03 s at DelayFactor 1, ending at start*0.012; a larger
		// DelayFactor shortens this phase.
		for (float i = 1; i >= 0; i -= 0.035f*DelayFactor) {
			myRectTransform.localScale = new Vector3((i*(10+comboMult*0.5f)+start)*0.012f, (i*(10+comboMult*0.5f)+start)*0.012f, 1);
			yield return wait;
			if (key != keyComboFlash) {
				break;
			}
			myRectTransform.Translate(0, -0.005f, 0);
		}
		
		for (float i = 1; i >= 0; i -= 0.1f) {
			// The key is checked before any color changes, so a superseded run never touches
			// colors that a newer Flash has just reset.
			if (key != keyComboFlash) {
				break;
			}
			
			// Fades to clear in 11 steps. In sprite mode the texts are not faded.
			if (spriteMode) {
				for (int j = 0; j < sprite.Length; j++) {
					sprite[j].color = Color.Lerp(imageOriginalColor[j], Color.clear, 1f-i);
				}
			}
			else {
				for (int j = 0; j < image.Length; j++) {
					image[j].color = Color.Lerp(imageOriginalColor[j], Color.clear, 1f-i);
				}
				
				for (int j = 0; j < text.Length; j++) {
					text[j].color = Color.Lerp(textOriginalColor[j], Color.clear, 1f-i);
				}
			}
			
			yield return wait;
			myRectTransform.Translate(0, -0.005f, 0);
		}
	
		if (key == keyComboFlash) {
			Reset();
			gameObject.SetActive(false);
		}
	}

	public void Reset() {
		if (text != null) {
			for (int i = 0; i < text.Length; i++) {
				text[i].color = textOriginalColor[i];
			}
		}
		
		if (image != null) {
			for (int i = 0; i < image.Length; i++) {
				image[i].color = imageOriginalColor[i];
			}
		}
		
		if (sprite != null) {
			for (int i = 0; i < sprite.Length; i++) {
				sprite[i].color = imageOriginalColor[i];
			}
		}
	}
}
