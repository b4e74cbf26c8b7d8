/*
 * Drives an experience bar and a level number from the player profile, with a pulse effect that
 * speeds up as the bar fills. Each frame Update computes how far the player is through the current
 * level, unless the level-up animator state is playing or effectMode is on. In those cases the bar
 * draws whatever percentage already holds. LevelUp fires the animator trigger, and RaiseLevel
 * plays the level-up sounds and effects. RaiseLevel also bumps the shown level, and in realMode it
 * bumps the stored perceived level as well.
 */
using UnityEngine;
using SuperPuckJamData;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour 
{
	/// <summary>
	/// 0–1 is the normal fill, and values up to 2 draw the bar emptying from the opposite end.
	/// </summary>
	[RangeAttribute(0, 2)]
	public float percentage;
	
	public Image fillBar;
	public Text level;
	
	public ButtonEffect effect;
	
	public Animator animator;
	public ParticleSystem sparkles;
	public ParticleSystemController sparklesController;
	
	public bool inGameMode;
	public bool realMode;
	public bool effectMode;
	
	public float currentLevel;
	
	private void Start()
	{
		// Zero means no level was set in the inspector, so the profile's perceived level is used.
		if(currentLevel == 0)
		{
			currentLevel = GameCore.core.profile.perceivedLevel;
		}
		
		level.text = currentLevel.ToString();
		sparklesController = sparkles.GetComponent<ParticleSystemController>();
	}

	private void Update () 
	{
		// While the level-up state plays, percentage is not recomputed or clamped here. This lets
		// a value above 1 reach the drawing code below.
		if(!animator.GetCurrentAnimatorStateInfo(0).IsName("Level-LevelUp") && !effectMode)
		{
			if(!inGameMode)
			{
				// Fraction of the way from the previous level's threshold to the next one. With
				// thresholds 100 and 300 and 200 experience, this gives 0.5. The title screen uses
				// perceived values, and in-game mode uses the actual level and experience.
				percentage = ( 
					GameCore.core.profile.perceivedExperience - 
					GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.perceivedLevel -1) 
				)    /
				(
					GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.perceivedLevel) - 
					GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.perceivedLevel -1)
				); 
			}
			else
			{
				percentage = ( 
					GameCore.core.profile.experience - 
					GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.level -1) 
				)    /
				(
					GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.level) - 
					GameCore.core.GetNextLevelExperience((int)GameCore.core.profile.level -1)
				); 
				
				currentLevel = GameCore.core.profile.level;
			}
			
			if(percentage > 1)
			{
				percentage = 1;
			}
		}
		
		// Above 1 the fill flips to the other origin and shrinks. For example, 1.25 shows a bar
		// 0.75 full, drawn from the far end.
		if(percentage > 1)
		{
			fillBar.fillOrigin = 1;
			fillBar.fillAmount = 2 - percentage;
			
			// At exactly 1 this gives 0.1, the same as the branch below, so the pulse speed has no
			// jump. At 2 it reaches 0.33.
			effect.buttonPulseSpeed = percentage * (0.35f + percentage * 0.65f) * 0.1f;
		}
		else
		{
			fillBar.fillOrigin = 0;
			fillBar.fillAmount = percentage;
			
			effect.buttonPulseSpeed = percentage * 0.1f;
		}
		
		level.text = currentLevel.ToString();
	}
	
	public void LevelUp(bool RealMode = false, bool EffectMode = false)
	{
		realMode = RealMode;
		effectMode = EffectMode;
		
		// Unscaled time lets the level-up animation run even when the game's time scale is zero.
		animator.SetTimeUpdateMode(UnityEngine.Experimental.Director.DirectorUpdateMode.UnscaledGameTime);
		
		animator.SetTrigger("LevelUp");
	}
	
	public void RaiseLevel()
	{
		sparklesController.Play(250);
		GameCore.core.PlaySound("LevelUp");
		GameCore.core.PlaySound("OrchestraStab2", 0.75f);
		GameCore.core.PlaySound("Clap");
		
		// Shows the next level before any stored value changes. In realMode the profile's
		// perceived level is then raised to match, and the title screen is notified.
		level.text = (GameCore.core.profile.perceivedLevel + 1).ToString();
		
		if(SpecialEffectController.specialEffects != null)
		{
			SpecialEffectController.specialEffects.CameraFlash(2, 3);
		}
		
		GameCore.core.FlashForeground(0, 0.2f, Color.white, 0.6f);
		
		if(realMode)
		{
			GameCore.core.profile.perceivedLevel++;
			currentLevel = GameCore.core.profile.perceivedLevel;
			
			TitleScreenController.title.ApplyLevelUp("Level-" + GameCore.core.profile.perceivedLevel.ToString());
		}
		else
		{
			// Outside realMode only the displayed counter moves, and the profile stays untouched.
			currentLevel++;
		}
	}
	
	public void SetLevel()
	{
		GameCore.core.PlaySound("Charge", 1.5f);
		level.text = GameCore.core.profile.perceivedLevel.ToString();
	}
}
