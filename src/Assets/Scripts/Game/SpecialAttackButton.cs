/*
 * Runs one HUD button, either a special attack or an item slot. While unlocked, Update refills a
 * cooldown timer, shows it as the background's fill, and pulses the button and background colors
 * toward light tints. Attack buttons ask the isAvailable callback about attackNumber each frame.
 * When one becomes ready it plays a starburst and a sound once, and pressing it calls onPress and
 * restarts the cooldown. Item buttons instead toggle GameController's saveItem flag or use the
 * held savedItem. Interactability also follows the game's paused and attackEnabled flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackButton : MonoBehaviour
{
	/// <summary>
	/// Set in Start as an offset from the button's position; it is where the ready starburst
	/// appears.
	/// </summary>
	public Vector3 myCenter;
	private Color colorWhiteLight = new Color(1, 1, 1, 0.8f);
	private Color colorGoldenrodLight = new Color(GameCore.colorGoldenrod.r, GameCore.colorGoldenrod.g, GameCore.colorGoldenrod.b, 1f);
	private Color colorHalfClear = new Color(1, 1, 1, 0.6f);
	public float backgroundPulseSpeed;
	public float backgroundPulseOffset;
	public float buttonPulseSpeed;
	public float buttonPulseOffset;
	public float cooldownTime;
	public float cooldownTimer;
	public Image image;
	public Image background;
	public Image buttonImage;
	public Sprite spriteLock;
	public Button button;
	/// <summary>
	/// For unlocked attack buttons this is invoked every frame, so it must be assigned before
	/// Update runs.
	/// </summary>
	public System.Func <int, bool> isAvailable;
	public System.Action <int> onPress;
	public bool isItemButton;
	public bool isLocked = true;
	public int attackNumber;
	/// <summary>
	/// Latches the ready state so the starburst, the sound and the dimming each fire once per
	/// transition, not every frame.
	/// </summary>
	private bool lastAvailable;
	private Color colorOriginalButton;
	private Color colorOriginalBackground;
	private Color colorOriginalBackgroundLight;
	/// <summary>
	/// Either 1 or -1; it flips at the ends so the pulse counts sweep back and forth between 0 and
	/// 1.
	/// </summary>
	private float backgroundPulsePolarity = 1f;
	private float buttonPulsePolarity = 1f;
	private float backgroundPulseCount;
	private float buttonPulseCount;
	
	void Start ()
	{
		button = GetComponent<Button>();
		buttonImage = GetComponent<Image>();
		
		colorOriginalButton = buttonImage.color;
		colorOriginalBackground = background.color;
		// The locked look uses the original background at half its alpha.
		colorOriginalBackgroundLight = new Color(background.color.r, background.color.g, background.color.b, background.color.a / 2f);
		
		// The offsets let several buttons pulse out of phase.
		backgroundPulseCount = backgroundPulseOffset;
		buttonPulseCount = buttonPulseOffset;
		// The timer starts full, so an attack is ready as soon as it is unlocked.
		cooldownTimer = cooldownTime;
		
		// Attack buttons stay unclickable until Update finds them ready; item buttons are
		// clickable at once.
		button.interactable = isItemButton;
		
		// A button at (3, 2, 0) gets its center at (2.45, 1.4, 0).
		myCenter = transform.position + new Vector3(-0.55f, -0.6f, 0);
		
		if (isLocked)
		{
			background.color = colorOriginalBackgroundLight;
			image.sprite = spriteLock;
			image.color = Color.white;
		}
	}
	
	void Update ()
	{
		if (!isLocked)
		{
			// The fill is the fraction of the cooldown elapsed; with cooldownTime 10 and timer 5
			// the background is half filled.
			background.fillAmount = cooldownTimer / cooldownTime;
			
			if (cooldownTimer >= cooldownTime)
			{
				cooldownTimer = cooldownTime;
			}
			else
			{
				// The cooldown advances with Time.deltaTime, while the pulses below use GameCore's
				// own delta.
				cooldownTimer += Time.deltaTime;
			}
			
			// At speed 0.02 and 60 frames per second each frame adds 0.02, so one sweep from 0 to
			// 1 takes 50 frames. The count can overshoot 0 or 1 slightly before the polarity
			// flips; Color.Lerp clamps it.
			backgroundPulseCount += backgroundPulseSpeed * 60 * GameCore.core.timeScaleIndependentUpdate.deltaTime * backgroundPulsePolarity;
			
			if (backgroundPulseCount <= 0)
			{
				backgroundPulsePolarity = 1;
			}
			else if (backgroundPulseCount >= 1)
			{
				backgroundPulsePolarity = -1;
			}
			
			buttonPulseCount += buttonPulseSpeed * 60 * GameCore.core.timeScaleIndependentUpdate.deltaTime * buttonPulsePolarity;
			
			if (buttonPulseCount <= 0)
			{
				buttonPulsePolarity = 1;
			}
			else if (buttonPulseCount >= 1)
			{
				buttonPulsePolarity = -1;
			}
			
			// The dark red dimming only happens on the transition from available, because it is
			// guarded by lastAvailable.
			if (!isItemButton && !isAvailable(attackNumber))
			{
				if (lastAvailable)
				{
					background.color = new Color(0.5f, 0.1f, 0.1f, 0.6f);
					button.interactable = false;
					lastAvailable = false;
					image.color = colorHalfClear;
				}
			}
			else if ( (cooldownTimer >= cooldownTime && !isItemButton) || (isItemButton && (GameController.game.saveItem || GameController.game.savedItem != null)) )
			{
				if (!lastAvailable && !isItemButton)
				{
					SpecialEffectController.specialEffects.InstantiateStarburstSpecial(myCenter);
					GameCore.core.PlaySound("Weapon");
					
					lastAvailable = true;
					image.color = Color.white;
				}
				
				// The button face pulses only for attack buttons or for item buttons holding an
				// item; the background pulses in both cases.
				if (!isItemButton || (isItemButton && GameController.game.savedItem != null) )
				{
					buttonImage.color = Color.Lerp(colorOriginalButton, colorWhiteLight, buttonPulseCount);
				}
				background.color = Color.Lerp(colorOriginalBackground, colorGoldenrodLight, backgroundPulseCount);
				
				// This is recomputed every frame, so pausing or disabling attacks immediately
				// locks a ready button.
				if (GameController.game.paused || !GameController.game.attackEnabled)
				{
					button.interactable = false;
				}
				else
				{
					button.interactable = true;
				}
			}
		}
	}
	
	public void SetToItem (Item item)
	{
		// The held item's sprite replaces the lock, with the same starburst and sound as an attack
		// becoming ready.
		image.sprite = item.collectSprite;
		SpecialEffectController.specialEffects.InstantiateStarburstSpecial(myCenter);
		GameCore.core.PlaySound("Weapon");
		image.color = Color.white;
	}
	
	public void ButtonPressed ()
	{
		if (isItemButton)
		{
			// Using a held item puts the slot back to the lock sprite and original colors and
			// clears the saveItem flag.
			if (GameController.game.savedItem != null)
			{
				image.sprite = spriteLock;
				GameController.game.UseItem(GameController.game.savedItem, true);
				background.color = colorOriginalBackground;
				buttonImage.color = colorOriginalButton;
				cooldownTimer = 1;
				GameController.game.saveItem = false;
			}
			else if (GameController.game.masterAllowItemGrab)
			{
				// Pressing with no held item toggles item saving; turning it off restores the
				// background color.
				GameController.game.saveItem = !GameController.game.saveItem;
				if (!GameController.game.saveItem)
				{
					background.color = colorOriginalBackground;
				}
			}
		}
		else if (cooldownTimer >= cooldownTime)
		{
			lastAvailable = false;
			cooldownTimer = 0;
			button.interactable = false;
			image.color = colorHalfClear;
			buttonImage.color = colorOriginalButton;
			background.color = colorOriginalBackground;
			onPress(attackNumber);
			
			// With masterSpecialTimerResetPercentage 0.1 there is a 10% chance to refill at once.
			// Because lastAvailable was cleared, the next Update plays the ready starburst again.
			if (Random.Range(0f, 1f) < GameController.game.masterSpecialTimerResetPercentage)
			{
				DisplayController.display.FlashSpecial("Instant Reset!", 0, 3);
				cooldownTimer = cooldownTime;
			}
		}
	}
}
