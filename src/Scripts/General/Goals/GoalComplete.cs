/*
 * Fills the first slot of a goal-completion panel with a goal's name, gold reward and counter
 * text, or with free text for boss and special messages; only index 0 of each array is ever
 * written.
 */
using UnityEngine.UI;
using UnityEngine;
using SuperPuckJamData;

public class GoalComplete : MonoBehaviour {
    public Button[] goalButtons;
    public Text[] goalNames;
    public Text[] goalStatuses;
    public Text[] goalGold;
    public Image background;
    
    public void Refresh(Goal goal)
    {
        goalButtons[0].gameObject.SetActive(false);
        int index = 0;
        goalButtons[index].gameObject.SetActive(true);
        goalNames[index].text = goal.name;
        // The reward is scaled by the game-wide goal gold modifier and then rounded, so gold 40
        // with a modifier of 1.25 shows 50.
        goalGold[index].text = Mathf.Round(goal.gold * GameController.game.masterGoldModifierGoals).ToString();
        // When a secondary counter is named, both targets are summed. The same total fills both
        // sides, so the status always reads as full, e.g. targets 3 and 2 give 5/5.
        if (goal.counterSecondaryName != null && goal.counterSecondaryName != string.Empty)
        {
            goalStatuses[index].text = (goal.counterPrimaryGoal + goal.counterSecondaryGoal).ToString() + "/"
                + (goal.counterPrimaryGoal + goal.counterSecondaryGoal).ToString();
        }
        else
        {
            goalStatuses[index].text = (goal.counterPrimaryGoal).ToString() + "/"
                + (goal.counterPrimaryGoal).ToString();
        }
    }
    
    /// <summary>
    /// Reuses the name and status texts for a boss message, with the title shown in the status
    /// slot.
    /// </summary>
    public void RefreshBoss(string MainText, string TitleText)
    {
        goalNames[0].text = MainText;
        goalStatuses[0].text = TitleText;
    }

    public void RefreshSpecial(string Text)
    {
        goalNames[0].text = Text;
    }
}
