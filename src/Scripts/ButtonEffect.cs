/*
 * Pulses the colors of UI Images, or SpriteRenderers in sprite mode, and of child Texts between
 * their captured colors and a pulse color. Initialize, run from Awake, gathers the renderers on
 * this object and its children and records their starting colors in parallel arrays. Update then
 * moves separate button and text counters in a triangle wave between 0 and 1, using the delta from
 * GameCore's timeScaleIndependentUpdate, and lerps each color by its counter. In UI mode, pulsing
 * pauses while an attached Button is not interactable. The other public methods restart the phase,
 * set colors directly, toggle the pulse flags, or play one pulse through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;

public class ButtonEffect : MonoBehaviour {
	public float buttonPulseSpeed;
	public float buttonPulseOffset;
	public float textPulseSpeed;
	public float textPulseOffset;
	
	public bool pulseText;
	public bool pulseButton;
	public bool spriteMode;
	
	Text[] text;
	Image[] image;
	SpriteRenderer[] sprite;
	Button button;
	float buttonPulseCount;
	float buttonPulsePolarity = 1;
	Color[] imageOriginalColor;
	float textPulseCount;
	float textPulsePolarity = 1;
	Color[] textOriginalColor;
	public Color textPulseColor;
	public Color buttonPulseColor;
	
	void Awake() {
		Initialize();
	}
	
	public void Initialize() {
		text = GetComponentsInChildren<Text>();
		if (spriteMode) {
			// imageOriginalColor is indexed in step with sprite here and with image below, so the
			// color array must be rebuilt whenever its renderer array is.
			sprite = GetComponents<SpriteRenderer>().Concat(GetComponentsInChildren<SpriteRenderer>()).ToArray();
			imageOriginalColor = new Color[sprite.Length];
			
			for (int i = 0; i < sprite.Length; i++) {
				imageOriginalColor[i] = sprite[i].color;
			}
		}
		else {
			image = GetComponents<Image>().Concat(GetComponentsInChildren<Image>()).ToArray();
			button = GetComponent<Button>();
			imageOriginalColor = new Color[image.Length];
			
			for (int i = 0; i < image.Length; i++) {
				imageOriginalColor[i] = image[i].color;
			}
		}
		
		textOriginalColor = new Color[text.Length];
		
		for (int i = 0; i < text.Length; i++) {
			textOriginalColor[i] = text[i].color;
		}
		
		// The offsets set the starting phase, so buttons given different offsets pulse out of step
		// with one another.
		buttonPulseCount = buttonPulseOffset;
		
		textPulseCount = textPulseOffset;
	}
	
	void Update() {
		if (spriteMode) {
			if (pulseButton) {
				// The factor of 60 makes speed a per-frame step at 60 fps: speed 0.02 moves 1.2
				// per second, about 1.67 s for a full 0-1-0 cycle. The counter can overshoot 0 or
				// 1 by one step, and Color.Lerp clamps t to 0..1.
				buttonPulseCount += buttonPulseSpeed*60f*GameCore.core.timeScaleIndependentUpdate.deltaTime*buttonPulsePolarity;
				if (buttonPulseCount <= 0) {
					buttonPulsePolarity = 1;
				}
				else if (buttonPulseCount >= 1) {
					buttonPulsePolarity = -1;
				}
				
				for (int i = 0; i < sprite.Length; i++) {
					sprite[i].color = Color.Lerp(imageOriginalColor[i], buttonPulseColor, buttonPulseCount);
				}
			}
			
			if (pulseText) {
				textPulseCount += textPulseSpeed*60f*GameCore.core.timeScaleIndependentUpdate.deltaTime*textPulsePolarity;
				if (textPulseCount <= 0) {
					textPulsePolarity = 1;
				}
				else if (textPulseCount >= 1) {
					textPulsePolarity = -1;
				}
				
				for (int i = 0; i < text.Length; i++) {
					text[i].color = Color.Lerp(textOriginalColor[i], textPulseColor, textPulseCount);
				}
			}
		}
		else {
			// With no Button, it always pulses; a non-interactable Button freezes the colors at
			// their current values.
			if (button == null || button.interactable) {
				if (pulseButton) {
					buttonPulseCount += buttonPulseSpeed*60f*GameCore.core.timeScaleIndependentUpdate.deltaTime*buttonPulsePolarity;
					if (buttonPulseCount <= 0) {
						buttonPulsePolarity = 1;
					}
					else if (buttonPulseCount >= 1) {
						buttonPulsePolarity = -1;
					}
					
					for (int i = 0; i < image.Length; i++) {
						image[i].color = Color.Lerp(imageOriginalColor[i], buttonPulseColor, buttonPulseCount);
					}
				}
				
				if (pulseText) {
					textPulseCount += textPulseSpeed*60f*GameCore.core.timeScaleIndependentUpdate.deltaTime*textPulsePolarity;
					if (textPulseCount <= 0) {
						textPulsePolarity = 1;
					}
					else if (textPulseCount >= 1) {
						textPulsePolarity = -1;
					}
					
					for (int i = 0; i < text.Length; i++) {
						text[i].color = Color.Lerp(textOriginalColor[i], textPulseColor, textPulseCount);
					}
				}
			}
		}
	}
	
	public void Reset() {
		buttonPulseCount = buttonPulseOffset;
		buttonPulsePolarity = 1;
		
		textPulseCount = textPulseOffset;
		textPulsePolarity = 1;
		
		// Only the array for the active mode is built, so the others stay null and are skipped.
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
	
	/// <summary>
	/// Restarts the phase like Reset, but shows the full pulse colors, the look of a counter at 1.
	/// </summary>
	public void ResetOn() {
		buttonPulseCount = buttonPulseOffset;
		buttonPulsePolarity = 1;
		
		textPulseCount = textPulseOffset;
		textPulsePolarity = 1;
		
		if (text != null) {
			for (int i = 0; i < text.Length; i++) {
				text[i].color = textPulseColor;
			}
		}
		
		if (image != null) {
			for (int i = 0; i < image.Length; i++) {
				image[i].color = buttonPulseColor;
			}
		}
		
		if (sprite != null) {
			for (int i = 0; i < sprite.Length; i++) {
				sprite[i].color = buttonPulseColor;
			}
		}
	}
	
	public void SetColor(Color color) {
		if (text != null) {
			for (int i = 0; i < text.Length; i++) {
				text[i].color = color;
			}
		}
		
		if (image != null) {
			for (int i = 0; i < image.Length; i++) {
				image[i].color = color;
			}
		}
		
		if (sprite != null) {
			for (int i = 0; i < sprite.Length; i++) {
				sprite[i].color = color;
			}
		}
	}
	
	/// <summary>
	/// Leaves the colors as they are; the overload below then sets them to one color.
	/// </summary>
	public void Stop() {
		pulseText = false;
		pulseButton = false;
	}
	
	public void Stop(Color color) {
		Stop();
		SetColor(color);
	}
	
	public void StartAll() {
		pulseText = true;
		pulseButton = true;
	}
	
	public void Pulse() {
		StartCoroutine(PulseSub());
	}
	
	/// <summary>
	/// Plays a single button-color pulse, leaving texts alone: the counter rises from 0.15, turns
	/// at 1, and the loop ends once it reaches 0 or less, after which the original colors come
	/// back. If pulseButton is on, Update advances the same counter in the same frames.
	/// </summary>
	public IEnumerator PulseSub() {
		buttonPulseCount = 0.15f;
		buttonPulsePolarity = 1;
			
		while (buttonPulseCount > 0) {
			buttonPulseCount += buttonPulseSpeed*60f*GameCore.core.timeScaleIndependentUpdate.deltaTime*buttonPulsePolarity;
			if (buttonPulseCount >= 1) {
				buttonPulsePolarity = -1;
			}
			
			if (spriteMode) {
				for (int i = 0; i < sprite.Length; i++) {
					sprite[i].color = Color.Lerp(imageOriginalColor[i], buttonPulseColor, buttonPulseCount);
				}
			}
			else {
				for (int i = 0; i < image.Length; i++) {
					image[i].color = Color.Lerp(imageOriginalColor[i], buttonPulseColor, buttonPulseCount);
				}
			}
			
			yield return 0;
		}
		
		if (spriteMode) {
			for (int i = 0; i < sprite.Length; i++) {
				sprite[i].color = imageOriginalColor[i];
			}
		}
		else {
			for (int i = 0; i < image.Length; i++) {
				image[i].color = imageOriginalColor[i];
			}
		}
	}
}
