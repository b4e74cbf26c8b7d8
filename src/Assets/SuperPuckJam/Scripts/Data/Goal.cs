/*
 * Holds a goal's three counters and targets. The Updated methods add to a counter, and the Set
 * methods raise it to a new best without ever lowering it. Both go through Change, which fires
 * GoalComplete only on the change that first makes all three targets met.
 */
using System;
using System.Text.Json.Serialization;

namespace SuperPuckJamData
{
	// A goal counts up to one, two or three targets; when a change completes it, it tells GoalComplete.
	[Serializable]
	public class Goal
	{
		public int id;
		public int index;
		public int iconNumber;
		public string name;
		public string description;
		public float gold;
		public string counterPrimaryName;
		public string counterSecondaryName;
		public string counterPrimaryVariable;
		public string counterSecondaryVariable;
		public string counterTertiaryVariable;
		public float counterPrimary;
		public float counterSecondary;
		public float counterTertiary;
		public float counterPrimaryGoal;
		public float counterSecondaryGoal;
		public float counterTertiaryGoal;

		/// <summary>
		/// Ignored by JSON, so a goal read from saved data has no callback until one is attached.
		/// </summary>
		[JsonIgnore]
		public Action<Goal> GoalComplete;

		public bool Complete()
		{
			// An unused counter with a target of 0 passes as long as it stays at 0 or above.
			return counterPrimary >= counterPrimaryGoal && counterSecondary >= counterSecondaryGoal && counterTertiary >= counterTertiaryGoal;
		}

		public void PrimaryUpdated(float Amount) { Change(ref counterPrimary, counterPrimary + Amount); }
		public void SecondaryUpdated(float Amount) { Change(ref counterSecondary, counterSecondary + Amount); }
		public void TertiaryUpdated(float Amount) { Change(ref counterTertiary, counterTertiary + Amount); }

		public void PrimarySet(float Amount) { Change(ref counterPrimary, Math.Max(counterPrimary, Amount)); }
		public void SecondarySet(float Amount) { Change(ref counterSecondary, Math.Max(counterSecondary, Amount)); }
		public void TertiarySet(float Amount) { Change(ref counterTertiary, Math.Max(counterTertiary, Amount)); }

		private void Change(ref float counter, float value)
		{
			bool wasComplete = Complete();
			counter = value;
			// With a target of 10, a counter at 9 plus 1 fires once; later additions find the goal
			// already complete and stay silent.
			if (!wasComplete && Complete() && GoalComplete != null)
			{
				GoalComplete(this);
			}
		}
	}
}
