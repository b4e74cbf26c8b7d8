/*
 * Drives a three-slot panel that cycles between the current game type's goals, a weekly special
 * goal and the active events, reusing the same slot buttons for goals and events. SwitchModes
 * slides the panel out with Transition, calls one of the Set*Mode methods to rebuild the content
 * while it is off to the side, then slides it back in. Slot contents come from
 * GameCore.core.profile: currentGoals for the active game type, activeSpecialGoals for the weekly
 * view, and the events dictionary that Refresh builds. ShowDetails swaps the slots for a detail
 * card and records the open item in detailIndex, which the Hide* methods reset to -1. Separate
 * coroutines fade single goals in and out on an unscaled timer and scale the whole panel in and
 * out frame by frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SuperPuckJamData;

public class GoalPanel : MonoBehaviour
{
	public Text goalPanelTitle;
	public RectTransform myTransform;
	public RectTransform goalPanel;
	public Button goalDetail;
	public Button goalDismiss;
	public GameObject goalWeeklyNo;
	public GameObject goalWeeklyWrongMode;

	public Button[] goalButtons;		//|0|1|2|
	public Text[] goalNames;			//Displays either goal or event names
	public Text[] goalStatuses;		//Displays goal progress, not currently used for events
	public Text[] goalGold;				//Used for both goals and events
	public Image[] goalGoldImage;		//Used for both goals and events

	public Text goalDetailTitle;
	public Text goalDetailProgress;
	public Text goalDetailDescription;
	public Text goalDetailGold;
	public Text goalDetailVariable1;
	public Text goalDetailVariable2;
	public Text goalDetailVariableProgress1;
	public Text goalDetailVariableProgress2;

	public GameObject eventsNo;
	public Button eventDetail;
	public Text eventTitle;
	public Text eventDescription;
	public Image eventImage;

	/// <summary>
	/// Tracks the state that AnimateIn and AnimateAway last asked for, not the progress of the
	/// scale animation, so a second call in the same direction is skipped.
	/// </summary>
	public bool isVisible;
	/// <summary>
	/// When true, SwitchModes ignores requests; SwitchModesOverride does not check this flag.
	/// </summary>
	public bool processMode;
	public GoalSelectorMode mode;	//0: Normal, 1: Weekly, 2: Events
	public Image background;
	public Sprite goldSprite;

	/// <summary>
	/// Filled by Refresh with keys 0, 1, 2... in profile order; each key is also the slot index
	/// into goalButtons and the other slot arrays.
	/// </summary>
	public Dictionary<int, Event> events = new Dictionary<int, Event>();
	/// <summary>
	/// -1 means no detail is open, 0 to 2 is an open slot, and -10000 marks the weekly goal view.
	/// </summary>
	public int detailIndex = -1;

	/// <summary>
	/// Per-frame offset used by Transition; it is multiplied by the direction, so with the default
	/// -1 the panel moves +1.65 in x each frame.
	/// </summary>
	private Vector3 movement = new Vector3(-1.65f, 0f, 0f);

	/// <summary>
	/// Caches the gold icon from the first slot before RefreshEvents replaces slot sprites with
	/// store icons, so RefreshGoals can put it back.
	/// </summary>
	private void Awake()
	{
		if (goalGoldImage.Length > 0)
		{
			goldSprite = goalGoldImage[0].sprite;
		}
	}

	/// <summary>
	/// Returns null unless a regular goal slot is open; the weekly marker -10000 fails the &gt; -1
	/// test, so the weekly view also yields null.
	/// </summary>
	public Goal GetActiveGoal()
	{
		if (detailIndex > -1)
		{
			// currentGoals is indexed first by the game type's integer value, then by slot.
			return GameCore.core.profile.currentGoals[(int)GameCore.core.gameType][detailIndex];
		}
		return null;
	}

	public void SwitchModes(int Direction = -1)
	{
		if (processMode == true) { return; }
		StartCoroutine(SwitchModesSub(Direction));
	}

	public void SwitchModesOverride(int Direction = -1)
	{
		StartCoroutine(SwitchModesSub(Direction));
	}

	/// <summary>
	/// Slides out, swaps the content while hidden, then slides back in; a positive Direction cycles
	/// Normal to Weekly to Events and back to Normal, and zero or a negative value cycles the other
	/// way.
	/// </summary>
	public IEnumerator SwitchModesSub(int Direction = -1)
	{
		yield return StartCoroutine(Transition(Direction));
		if (Direction > 0)
		{
			switch (mode)
			{
				case GoalSelectorMode.Normal:
					SetWeeklyMode();
					break;
				case GoalSelectorMode.Weekly:
					SetEventsMode();
					break;
				case GoalSelectorMode.Events:
					SetNormalMode();
					break;
			}
		}
		else
		{
			switch (mode)
			{
				case GoalSelectorMode.Normal:
					SetEventsMode();
					break;
				case GoalSelectorMode.Weekly:
					SetNormalMode();
					break;
				case GoalSelectorMode.Events:
					SetWeeklyMode();
					break;
			}
		}
		// outMode false makes this the return leg, without the jump that Transition makes after
		// sliding out.
		yield return StartCoroutine(Transition(Direction, false));
	}

	public void SetNormalMode()
	{
		mode = GoalSelectorMode.Normal;

		// Event details close without reshowing event slots; HideGoalDetails(true) then
		// reactivates one slot per current goal before RefreshGoals fills them.
		HideEventDetails(false);
		HideGoalDetails(true);

		goalWeeklyNo.SetActive(false);
		goalWeeklyWrongMode.SetActive(false);

		if (eventsNo != null)
		{
			eventsNo.SetActive(false);
		}

		// The title shows the game type name in smaller text using rich-text size tags.
		goalPanelTitle.text = "Goals\n<size='23'>(" + GameCore.core.gameType.ToString() + ")</size>";
		StartCoroutine(RefreshGoals());
	}

	public void SetWeeklyMode()
	{
		mode = GoalSelectorMode.Weekly;

		HideEventDetails(false);

		if (eventsNo != null)
		{
			eventsNo.SetActive(false);
		}

		goalPanelTitle.text = "Weekly Goal";
		// The weekly view is a detail card opened with the -10000 marker rather than a slot list.
		ShowDetails( -10000);
	}

	public void SetEventsMode()
	{
		mode = GoalSelectorMode.Events;

		HideGoalDetails(false);

		goalWeeklyNo.SetActive(false);
		goalWeeklyWrongMode.SetActive(false);

		goalPanelTitle.text = "Events";
		// eventsNo is left to RefreshEvents, which activates it when there are no events; the
		// other two modes switch it off.
		RefreshEvents();
	}

	/// <summary>
	/// Moves the panel nine frames by movement times Direction, and on the way out then jumps 18
	/// steps back so the next nine-step call returns it to where it started. With Direction -1,
	/// nine steps add 14.85 in x, the jump subtracts 29.7, leaving the panel 14.85 left of its
	/// start; the in-leg then adds 14.85 and ends at the start.
	/// </summary>
	public IEnumerator Transition(int Direction = -1, bool outMode = true)
	{
		float i = 0f;
		while (i < 9f)
		{
			goalPanel.Translate(movement * Direction);
			yield return 0;
			i++;
		}
		if (outMode == true)
		{
			goalPanel.Translate(-movement * Direction * 18);
		}
	}

	//
	//Visibility
	//
	private void ShowDetails(int index)
	{
		// Analytics are logged only when GameController.game is set; the weekly marker gets its
		// own label.
		if (GameController.game != null)
		{
			if (mode == GoalSelectorMode.Events)
			{
				GameController.game.googleAnalytics.LogEvent("Function", "Use", "ShowEventDetail", index);
			}
			else
			{
				if (index == -10000)
				{
					GameController.game.googleAnalytics.LogEvent("Function", "Use", "ShowGoalDetailWeekly", index);
				}
				else
				{
					GameController.game.googleAnalytics.LogEvent("Function", "Use", "ShowGoalDetail", index);
				}
			}
		}

		// All three slots are hidden before the detail view appears; the Hide* methods bring them
		// back.
		detailIndex = index;
		for (int i = 0; i < 3; i++)
		{
			goalButtons[i].gameObject.SetActive(false);
			goalGold[i].gameObject.SetActive(false);
		}

		if (mode == GoalSelectorMode.Events)
		{
			eventDetail.gameObject.SetActive(true);

			// index has to be an existing key in events; slot clicks meet this because
			// RefreshEvents wires listeners only on slots that hold an event.
			Event evt = events[index];

			eventTitle.text = evt.title;

			// The event's own message takes priority over the generated description; the expiry
			// date is appended in either case.
			if (string.IsNullOrEmpty(evt.message) == true)
				eventDescription.text = evt.GetDescription();
			else
				eventDescription.text = evt.message;

			eventDescription.text += "\n\nEvent Ends: " + evt.expirationDate.ToShortDateString();

			eventImage.sprite = GameCore.core.storeIcons[evt.iconNumber];
		}
		else
		{
			
			// Opens the detail card for any regular slot, or for the weekly marker only in Classic
			// and only when at least one special goal is active; every other weekly case falls to
			// the placeholder branch below.
			if ((GameCore.core.gameType == GameType.Classic && index == -10000 && GameCore.core.profile.activeSpecialGoals.Count > 0) || index > -10000)
			{
				goalDetail.gameObject.SetActive(true);

				Goal goal;
				if (index == -10000)
				{
					// The weekly goal is read from activeSpecialGoals using the -10000 marker
					// itself as the index.
					goal = GameCore.core.profile.activeSpecialGoals[index];

				}
				else
				{
					goal = GameCore.core.profile.currentGoals[(int)GameCore.core.gameType][index];
				}

				ButtonEffect button = goalDetail.GetComponent<ButtonEffect>();
				// A completed goal enables and pulses the card's ButtonEffect; otherwise the
				// effect is stopped, reset and disabled.
				if (goal.Complete())
				{
					button.enabled = true;
					button.Reset();
					button.pulseButton = true;
					button.pulseText = true;
				}
				else
				{
					button.enabled = false;
					button.Stop();
					button.Reset();
				}

				goalDetailTitle.text = goal.name;

				// Ids from -9999 to -1 get the green card and, further down, the dismiss button;
				// every other id gets grey and no dismiss.
				if (goal.id < 0 && goal.id > -10000)
				{
					goalDetail.image.color = GameCore.colorGoalGreen;
				}
				else
				{
					goalDetail.image.color = GameCore.colorGoalGrey;
				}

				// Each counter is capped at its target before the two are summed, so overshooting
				// one counter can't hide a shortfall in the other. Example: primary 7 of 5 and
				// secondary 1 of 3 give 5 + 1, shown as 6/8, with "#0" dropping any fraction.
				float primary;
				if (goal.counterPrimary <= goal.counterPrimaryGoal)
				{
					primary = goal.counterPrimary;
				}
				else
				{
					primary = goal.counterPrimaryGoal;
				}

				float secondary;
				if (goal.counterSecondary <= goal.counterSecondaryGoal)
				{
					secondary = goal.counterSecondary;
				}
				else
				{
					secondary = goal.counterSecondaryGoal;
				}
				goalDetailProgress.text = (primary + secondary).ToString("#0") + "/" + (goal.counterPrimaryGoal + goal.counterSecondaryGoal);

				goalDetailDescription.text = goal.description;

				// Gold is scaled by the goal modifier of whichever controller exists, checking the
				// game scene first, then rounded: 40 gold at a modifier of 1.25 shows 50.
				if (GameController.game == null)
				{
					goalDetailGold.text = Mathf.Round(goal.gold * TitleScreenController.title.masterGoldModifierGoals).ToString();
				}
				else
				{
					goalDetailGold.text = Mathf.Round(goal.gold * GameController.game.masterGoldModifierGoals).ToString();
				}

				goalDetailVariable1.text = goal.counterPrimaryName;
				goalDetailVariableProgress1.text = primary.ToString("#0") + "/" + goal.counterPrimaryGoal;

				// The second counter row is blanked when the goal has no secondary name.
				if (goal.counterSecondaryName != null && goal.counterSecondaryName != string.Empty)
				{
					goalDetailVariable2.text = goal.counterSecondaryName;
					goalDetailVariableProgress2.text = secondary.ToString("#0") + "/" + goal.counterSecondaryGoal;
				}
				else
				{
					goalDetailVariable2.text = string.Empty;
					goalDetailVariableProgress2.text = string.Empty;
				}

				if (goal.id < 0 && goal.id > -10000)
				{
					goalDismiss.gameObject.SetActive(true);
				}
				else
				{
					goalDismiss.gameObject.SetActive(false);
				}
			}
			else
			{
				//Check for weekly goal
				if (GameCore.core.gameType == GameType.Classic)
				{
					// Classic without an active special goal shows the no-weekly-goal placeholder;
					// any other game type shows the wrong-mode placeholder.
					goalDetail.gameObject.SetActive(false);
					goalWeeklyNo.SetActive(true);
				}
				else
				{
					goalDetail.gameObject.SetActive(false);
					goalWeeklyWrongMode.SetActive(true);
				}
			}
		}
	}

	public void HideDetails()
	{
		// Weekly mode has no slot list to return to, so closing does nothing there.
		if (mode == GoalSelectorMode.Weekly) { return; }

		if (mode == GoalSelectorMode.Events)
		{
			HideEventDetails(true);
		}
		else
		{
			HideGoalDetails(true);
		}
	}

	public void HideEventDetails(bool showEvents)
	{
		// detailIndex is reset only when eventDetail is assigned.
		if (eventDetail != null)
		{
			detailIndex = -1;
			eventDetail.gameObject.SetActive(false);

			if (showEvents == true)
			{
				// Only slots that hold an event are reshown, each with its gold label.
				foreach (KeyValuePair<int, Event> kvp in events)
				{
					goalButtons[kvp.Key].gameObject.SetActive(true);
					goalGold[kvp.Key].gameObject.SetActive(true);
				}
			}
		}
	}

	public void HideGoalDetails(bool showGoals)
	{
		// Reshows one slot per current goal and sets its pulse to match completion; the keys of
		// currentGoals are used directly as slot indices, so they have to stay within 0 to 2.
		detailIndex = -1;
		goalDetail.gameObject.SetActive(false);

		if (showGoals == true)
		{
			foreach (KeyValuePair<int, Goal> kvp in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
			{
				goalButtons[kvp.Key].gameObject.SetActive(true);
				goalGold[kvp.Key].gameObject.SetActive(true);

				ButtonEffect button = goalButtons[kvp.Key].GetComponent<ButtonEffect>();
				if (kvp.Value.Complete())
				{
					button.Reset();
					button.pulseButton = true;
					button.pulseText = true;
				}
				else
				{
					button.Stop();
					button.Reset();
				}
			}
		}
	}
	//End visibility

	public IEnumerator Refresh()
	{
		//Update events
		events = new Dictionary<int, Event>();
		// Rebuilds events from scratch with keys 0, 1, 2... in profile order, keeping only active
		// events whose displayMode is null or contains "I".
		foreach(Event e in GameCore.core.profile.events)
		{
			if (e.active == true)
			{
				if (e.displayMode == null || e.displayMode.Contains("I"))
				{
					events.Add(events.Count, e);
				}
			}
		}

		// Always returns to the goals view; RefreshGoals is started but not awaited, so this
		// coroutine ends after one frame while goals may still be fading in.
		mode = GoalSelectorMode.Normal;
		StartCoroutine(RefreshGoals());
		yield return 0;
	}

	//NOTE: At the moment, Events are just reusing in-game goal elements
	//They're not actually goals
	public void RefreshEvents()
	{
		// Slots without an event are hidden here; filled slots are set up in the loop below.
		for (int i = 0; i < 3; i++)
		{
			if (events.ContainsKey(i) == false)
			{
				goalButtons[i].gameObject.SetActive(false);
				goalGold[i].gameObject.SetActive(false);
			}
		}

		// With no events, only the placeholder is shown and no listeners are changed.
		if (events.Count == 0)
		{
			eventsNo.SetActive(true);
			return;
		}

		foreach (KeyValuePair<int, Event> kvp in events)
		{
			goalButtons[kvp.Key].gameObject.SetActive(true);
			goalGold[kvp.Key].gameObject.SetActive(true);

			ButtonEffect button = goalButtons[kvp.Key].GetComponent<ButtonEffect>();

			button.Stop();
			button.Reset();

			goalNames[kvp.Key].text = kvp.Value.title;
			// Events reuse goal slots: the gold and status texts are blanked and the gold image
			// shows the event's store icon.
			goalGold[kvp.Key].text = string.Empty;
			goalStatuses[kvp.Key].text = string.Empty;
			goalGoldImage[kvp.Key].sprite = GameCore.core.storeIcons[kvp.Value.iconNumber];

			// Old listeners are removed first so repeated refreshes, or a switch from goals, don't
			// stack handlers; each slot then opens the details for its own fixed index.
			goalButtons[kvp.Key].onClick.RemoveAllListeners();
			if (kvp.Key == 0) { goalButtons[kvp.Key].onClick.AddListener(() => { ShowDetails(0); }); }
			if (kvp.Key == 1) { goalButtons[kvp.Key].onClick.AddListener(() => { ShowDetails(1); }); }
			if (kvp.Key == 2) { goalButtons[kvp.Key].onClick.AddListener(() => { ShowDetails(2); }); }

			goalButtons[kvp.Key].image.color = GameCore.colorGoalGrey;
		}
	}

	public IEnumerator RefreshGoals()
	{
		// Slots visible now are hidden and reshown at once below; slots hidden now are recorded as
		// empty and left for AnimateInGoal to reveal with a fade.
		List<int> emptySlots = new List<int>();
		int i;
		for (i = 0; i < 3; i++)
		{
			if (goalButtons[i].gameObject.activeSelf == true)
			{
				goalGold[i].gameObject.SetActive(false);
				goalButtons[i].gameObject.SetActive(false);
			}
			else
			{
				emptySlots.Add(i);
			}
		}

		foreach (KeyValuePair<int, Goal> kvp in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
		{
			// Goals in previously empty slots stay hidden here, but their text is still filled so
			// the fade-in shows current data.
			if (emptySlots.Contains(kvp.Key) == false)
			{
				goalButtons[kvp.Key].gameObject.SetActive(true);
				goalGold[kvp.Key].gameObject.SetActive(true);
			}

			float primary;
			if (kvp.Value.counterPrimary <= kvp.Value.counterPrimaryGoal)
			{
				primary = kvp.Value.counterPrimary;
			}
			else
			{
				primary = kvp.Value.counterPrimaryGoal;
			}

			float secondary;
			if (kvp.Value.counterSecondary <= kvp.Value.counterSecondaryGoal)
			{
				secondary = kvp.Value.counterSecondary;
			}
			else
			{
				secondary = kvp.Value.counterSecondaryGoal;
			}

			goalNames[kvp.Key].text = kvp.Value.name;
			goalGold[kvp.Key].text = Mathf.Round(kvp.Value.gold * (GameController.game == null ? TitleScreenController.title.masterGoldModifierGoals : GameController.game.masterGoldModifierGoals)).ToString();
			goalStatuses[kvp.Key].text = (primary + secondary).ToString("#0") + "/" + (kvp.Value.counterPrimaryGoal + kvp.Value.counterSecondaryGoal);
			// Restores the gold sprite that RefreshEvents may have replaced.
			goalGoldImage[kvp.Key].sprite = goldSprite;

			goalButtons[kvp.Key].onClick.RemoveAllListeners();
			if (kvp.Key == 0) { goalButtons[kvp.Key].onClick.AddListener(() => { ShowDetails(0); }); }
			if (kvp.Key == 1) { goalButtons[kvp.Key].onClick.AddListener(() => { ShowDetails(1); }); }
			if (kvp.Key == 2) { goalButtons[kvp.Key].onClick.AddListener(() => { ShowDetails(2); }); }

			// Any negative id gives a green slot; the detail card narrows this to -9999 through
			// -1.
			if (kvp.Value.id < 0)
			{
				goalButtons[kvp.Key].image.color = GameCore.colorGoalGreen;
			}
			else
			{
				goalButtons[kvp.Key].image.color = GameCore.colorGoalGrey;
			}

			ButtonEffect button = goalButtons[kvp.Key].GetComponent<ButtonEffect>();
			if (kvp.Value.Complete())
			{
				button.Reset();
				button.pulseButton = true;
				button.pulseText = true;
			}
			else
			{
				button.Stop();
				button.Reset();
			}
		}

		if (emptySlots.Count > 0)
		{
			// Animates only when there are more goals than slots that were visible. Example: one
			// empty slot leaves 2 visible; with 3 goals, 3 > 2, so the goal in the empty slot
			// fades in.
			if (GameCore.core.profile.currentGoals[(int)GameCore.core.gameType].Count > (3 - emptySlots.Count))
			{
				yield return StartCoroutine(AnimateInGoal(emptySlots));
			}
		}
	}

	/// <summary>
	/// Finds the slot holding this exact Goal object by reference and fades it out; a goal missing
	/// from the current list is ignored.
	/// </summary>
	public void AnimateAwayGoal(Goal goal)
	{
		foreach (KeyValuePair<int, Goal> kvp in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
		{
			if (kvp.Value == goal)
			{
				StartCoroutine(AnimateAwayGoalSub(kvp.Value, kvp.Key));
				return;
			}
		}
	}

	/// <summary>
	/// Brightens the slot to white while it rises, then fades it to clear while still rising, each
	/// step waiting 0.02 s of unscaled time so the animation runs even when the game is paused.
	/// Positions and colors are recorded first and restored after the slot is hidden, so the same
	/// objects can be faded in again later.
	/// </summary>
	public IEnumerator AnimateAwayGoalSub(Goal goal, int index)
	{
		RectTransform rect = goalButtons[index].GetComponent<RectTransform>();
		Vector3 originalPosition = rect.position;
		Vector3 originalPositionGold = goalGold[index].rectTransform.position;
		Text[] text = goalButtons[index].GetComponentsInChildren<Text>();
		Image[] image = goalButtons[index].GetComponentsInChildren<Image>();
		Color goldOriginalColor = goalGold[index].color;
		Color fadeInColor = Color.white;
		Color fadeOutColor = Color.clear;

		goalButtons[index].GetComponent<ButtonEffect>().Stop();

		Color[] textOriginalColor = new Color[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			textOriginalColor[i] = text[i].color;
		}

		Color[] imageOriginalColor = new Color[image.Length];
		for (int i = 0; i < image.Length; i++)
		{
			imageOriginalColor[i] = image[i].color;
		}

		// First phase: about 13 steps of 0.08 from the original colors to white, moving up 0.02
		// per step.
		for (float i = 0f; i <= 1f; i += .08f)
		{
			for (int j = 0; j < text.Length; j++)
			{
				text[j].color = Color.Lerp(textOriginalColor[j], fadeInColor, i);
			}
			goalGold[index].color = Color.Lerp(goldOriginalColor, fadeInColor, i);
			for (int j = 0; j < image.Length; j++)
			{
				image[j].color = Color.Lerp(imageOriginalColor[j], fadeInColor, i);
			}
			rect.Translate(0f, .02f, 0f);
			goalGold[index].rectTransform.Translate(0f, .02f, 0f);
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(.02f));
		}

		// Second phase: steps just under 0.1 from white to fully transparent, still moving up.
		for (float i = 0f; i <= 1f; i += .099999994f)
		{
			for (int j = 0; j < text.Length; j++)
			{
				text[j].color = Color.Lerp(fadeInColor, fadeOutColor, i);
			}
			goalGold[index].color = Color.Lerp(fadeInColor, fadeOutColor, i);
			for (int j = 0; j < image.Length; j++)
			{
				image[j].color = Color.Lerp(fadeInColor, fadeOutColor, i);
			}
			rect.Translate(0f, .02f, 0f);
			goalGold[index].rectTransform.Translate(0f, .02f, 0f);
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(.02f));
		}

		//REMOVE AND RESET
		goalButtons[index].gameObject.SetActive(false);
		goalGold[index].gameObject.SetActive(false);
		// The reset comes after hiding, so the jump back to the original position is never seen.
		rect.position = originalPosition;
		goalGold[index].rectTransform.position = originalPositionGold;
		for (int i = 0; i < text.Length; i++)
		{
			text[i].color = textOriginalColor[i];
		}
		for (int i = 0; i < image.Length; i++)
		{
			image[i].color = imageOriginalColor[i];
		}
		goalGold[index].color = goldOriginalColor;
	}

	/// <summary>
	/// Plays the sound, then, for each goal whose slot is listed, flashes it white and eases back
	/// to its own colors over about 15 steps, waiting 0.02 s of unscaled time per step. Listed
	/// slots are handled one after another, not at the same time.
	/// </summary>
	public IEnumerator AnimateInGoal(List<int> indexes)
	{
		foreach (KeyValuePair<int, Goal> kvp in GameCore.core.profile.currentGoals[(int)GameCore.core.gameType])
		{
			if (indexes.Contains(kvp.Key))
			{
				//Generate sound effect
				GameCore.core.PlaySoundPaused("OrchestraStab");

				//Make visible
				goalButtons[kvp.Key].gameObject.SetActive(true);
				goalGold[kvp.Key].gameObject.SetActive(true);

				//Grab children
				Text[] text = goalButtons[kvp.Key].GetComponentsInChildren<Text>();
				Image[] image = goalButtons[kvp.Key].GetComponentsInChildren<Image>();
				Color goldOriginalColor = goalGold[kvp.Key].color;

				Color[] textOriginalColor = new Color[text.Length];
				for (int i = 0; i < text.Length; i++)
				{
					textOriginalColor[i] = text[i].color;
				}

				Color[] imageOriginalColor = new Color[image.Length];
				for (int i = 0; i < image.Length; i++)
				{
					imageOriginalColor[i] = image[i].color;
				}

				//Fade in
				for (float i = 0f; i <= 1f; i += .066666666666f)
				{
					for (int j = 0; j < text.Length; j++)
					{
						text[j].color = Color.Lerp(Color.white, textOriginalColor[j], i);
					}
					goalGold[kvp.Key].color = Color.Lerp(Color.white, goldOriginalColor, i);
					for (int j = 0; j < image.Length; j++)
					{
						image[j].color = Color.Lerp(Color.white, imageOriginalColor[j], i);
					}
					yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(.02f));
				}

				//Ensure we return to regular colors
				for (int j = 0; j < text.Length; j++)
				{
					text[j].color = textOriginalColor[j];
				}
				for (int j = 0; j < image.Length; j++)
				{
					image[j].color = imageOriginalColor[j];
				}
				goalGold[kvp.Key].color = goldOriginalColor;
			}
		}
	}

	public void AnimateAwayWeeklyGoal(Goal goal)
	{
		StartCoroutine(AnimateAwayWeeklyGoalSub(goal));
	}

	/// <summary>
	/// Applies the same rise-and-fade as AnimateAwayGoalSub to the single detail card, which has no
	/// separate gold label to move or restore.
	/// </summary>
	public IEnumerator AnimateAwayWeeklyGoalSub(Goal goal)
	{
		RectTransform rect = goalDetail.GetComponent<RectTransform>();
		Vector3 originalPosition = rect.position;
		Text[] text = goalDetail.GetComponentsInChildren<Text>();
		Image[] image = goalDetail.GetComponentsInChildren<Image>();
		Color fadeInColor = Color.white;
		Color fadeOutColor = Color.clear;

		goalDetail.GetComponent<ButtonEffect>().Stop();

		Color[] textOriginalColor = new Color[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			textOriginalColor[i] = text[i].color;
		}

		Color[] imageOriginalColor = new Color[image.Length];
		for (int i = 0; i < image.Length; i++)
		{
			imageOriginalColor[i] = image[i].color;
		}

		for (float i = 0f; i <= 1f; i += .08f)
		{
			for (int j = 0; j < text.Length; j++)
			{
				text[j].color = Color.Lerp(textOriginalColor[j], fadeInColor, i);
			}

			for (int j = 0; j < image.Length; j++)
			{
				image[j].color = Color.Lerp(imageOriginalColor[j], fadeInColor, i);
			}

			rect.Translate(0f, .02f, 0f);
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(.02f));
		}

		for (float i = 0f; i <= 1f; i += .099999994f)
		{
			for (int j = 0; j < text.Length; j++)
			{
				text[j].color = Color.Lerp(fadeInColor, fadeOutColor, i);
			}
			for (int j = 0; j < image.Length; j++)
			{
				image[j].color = Color.Lerp(fadeInColor, fadeOutColor, i);
			}

			rect.Translate(0f, .02f, 0f);
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(.02f));
		}

		//REMOVE AND RESET
		rect.position = originalPosition;
		goalDetail.gameObject.SetActive(false);
		for (int i = 0; i < text.Length; i++)
		{
			text[i].color = textOriginalColor[i];
		}
		for (int i = 0; i < image.Length; i++)
		{
			image[i].color = imageOriginalColor[i];
		}
	}

	public void AnimateInWeeklyGoal()
	{
		StartCoroutine(AnimateInWeeklyGoalSub());
	}

	/// <summary>
	/// Fades in the no-weekly-goal placeholder with the same white flash and easing that
	/// AnimateInGoal uses.
	/// </summary>
	public IEnumerator AnimateInWeeklyGoalSub()
	{
		//Generate sound effect
		GameCore.core.PlaySoundPaused("OrchestraStab");

		//Make visible
		goalWeeklyNo.SetActive(true);

		//Grab children
		Text[] text = goalWeeklyNo.GetComponentsInChildren<Text>();
		Image[] image = goalWeeklyNo.GetComponentsInChildren<Image>();

		Color[] textOriginalColor = new Color[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			textOriginalColor[i] = text[i].color;
		}

		Color[] imageOriginalColor = new Color[image.Length];
		for (int i = 0; i < image.Length; i++)
		{
			imageOriginalColor[i] = image[i].color;
		}

		//Fade in
		for (float i = 0f; i <= 1f; i += .066666666666f)
		{
			for (int j = 0; j < text.Length; j++)
			{
				text[j].color = Color.Lerp(Color.white, textOriginalColor[j], i);
			}
			for (int j = 0; j < image.Length; j++)
			{
				image[j].color = Color.Lerp(Color.white, imageOriginalColor[j], i);
			}
			yield return StartCoroutine(GameCore.core.timeScaleIndependentUpdate.TimeScaleIndependentWaitForSeconds(.02f));
		}

		//Ensure we return to regular colors
		for (int j = 0; j < text.Length; j++)
		{
			text[j].color = textOriginalColor[j];
		}
		for (int j = 0; j < image.Length; j++)
		{
			image[j].color = imageOriginalColor[j];
		}
	}

	/// <summary>
	/// Force restarts the scale-in even when the panel is already marked visible; isVisible is set
	/// to true either way.
	/// </summary>
	public void AnimateIn(bool Force)
	{
		if (isVisible == false || Force == true)
		{
			StartCoroutine(AnimateInSub());
		}
		isVisible = true;
	}
	/// <summary>
	/// Starts the scale-down only when the panel is marked visible.
	/// </summary>
	public void AnimateAway()
	{
		if (isVisible == true)
		{
			StartCoroutine(AnimateAwaySub());
		}
		isVisible = false;
	}

	//0 - Completely invisible
	//1 - Completely visible
	private IEnumerator AnimateInSub()
	{
		gameObject.SetActive(true);

		// Scales from 0 to 1 in steps of 0.1, one per frame; the assignment after the loop snaps
		// to exactly 1 because accumulated float steps may miss it.
		for (float i = 0f; i < 1.1f; i += .1f)
		{
			gameObject.transform.localScale = new Vector3(i, i, 1f);
			yield return 0;
		}
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	private IEnumerator AnimateAwaySub()
	{
		// Shrinks in steps of 0.1 per frame and deactivates the object at the end; deactivating it
		// also stops any coroutines running on it.
		for (float i = 1f; i >= 0f; i -= .1f)
		{
			gameObject.transform.localScale = new Vector3(i, i, 1f);
			yield return 0;
		}
		gameObject.SetActive(false);
	}
}
