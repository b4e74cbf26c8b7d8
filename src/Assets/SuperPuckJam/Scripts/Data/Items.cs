/*
 * Data for found items and events, with shared text and price helpers. Ring and Pet take level,
 * item level and up to three named modifiers from FoundItem. GetTitle prefers nameCustom and
 * otherwise joins the non-empty name parts. GetDescription goes through Modifiers.Describe, which
 * writes a level header and then one line per modifier whose variable is set; Event writes the
 * same lines without the header.
 */
using System;
using System.Text;

namespace SuperPuckJamData
{
	// What rings and pets have in common: found in cases, levelled up to their maximum, sold and renamed
	[Serializable]
	public class FoundItem
	{
		public int id;
		public int iconNumber;
		public int imageNumber;
		/// <summary>
		/// Starts at 1 and rises by one per upgrade up to maxLevel; GetCost multiplies by it.
		/// </summary>
		public float level;
		public float itemLevel;
		public float maxLevel;
		/// <summary>
		/// A fraction for percentage-style variables (0.03 shows as +3%) and a plain amount
		/// otherwise; descriptions skip it when its variable is null or empty.
		/// </summary>
		public float modifierPrimary;
		public float modifierSecondary;
		public float modifierTertiary;
		public string modifierPrimaryVariable;
		public string modifierSecondaryVariable;
		public string modifierTertiaryVariable;
		public string nameCustom;
		public string namePrefix;
		public string nameSuffix;
		public string nameType;

		public float GetCost()
		{
			// Item level 2 at level 3 costs (100 + 150 × 2) × 3 = 1200.
			return Modifiers.Cost(itemLevel, level);
		}

		protected string DescribeModifiers()
		{
			return Modifiers.Describe(level, itemLevel, modifierPrimaryVariable, modifierPrimary, modifierSecondaryVariable, modifierSecondary, modifierTertiaryVariable, modifierTertiary);
		}
	}

	[Serializable]
	public class Ring : FoundItem
	{
		public string nameGem;
		public string nameMetal;

		public string GetTitle()
		{
			if (!string.IsNullOrEmpty(nameCustom))
			{
				return nameCustom;
			}
			// Empty parts drop out, so a ring of item level 4 or below, which has no suffix, reads
			// like "Lucky Iron Onyx Band".
			return Modifiers.Join(namePrefix, nameMetal, nameGem, nameType, nameSuffix);
		}

		public string GetDescription()
		{
			return DescribeModifiers();
		}
	}

	[Serializable]
	public class Pet : FoundItem
	{
		public string modifierSpecialType;
		public string modifierSpecialValue;
		public string movementType;
		public string nameName;
		public string namePrefixSecondary;

		public string GetTitle()
		{
			if (!string.IsNullOrEmpty(nameCustom))
			{
				return nameCustom;
			}
			// "the" is always present, as in "Nacho the Mighty Cat"; a secondary prefix is added
			// above item level 8 and a suffix above 4.
			return Modifiers.Join(nameName, "the", namePrefix, namePrefixSecondary, nameType, nameSuffix);
		}

		public string GetDescription()
		{
			string description = DescribeModifiers();
			if (!string.IsNullOrEmpty(modifierSpecialType))
			{
				// "specialFryCook" becomes "Ability: Fry Cook"; the newline always follows text,
				// since the modifier text starts with its level header.
				description += "\nAbility: " + Modifiers.Words(modifierSpecialType.Replace("special", ""));
			}
			return description;
		}
	}

	[Serializable]
	public class Event
	{
		public int id;
		public string eventId;
		public string name;
		public string title;
		public string message;
		public string imageUrl;
		public string linkUrl;
		public string displayMode;
		public bool active;
		public DateTime startDate;
		public DateTime expirationDate;
		public int iconNumber;
		public float modifierPrimary;
		public float modifierSecondary;
		public float modifierTertiary;
		public string modifierPrimaryVariable;
		public string modifierSecondaryVariable;
		public string modifierTertiaryVariable;
		public string modifierSpecialType;
		public string modifierSpecialValue;

		public string GetDescription()
		{
			StringBuilder text = new StringBuilder();
			// There is no level header, so an event with no modifiers and no special type
			// describes itself as an empty string.
			Modifiers.Line(text, modifierPrimaryVariable, modifierPrimary);
			Modifiers.Line(text, modifierSecondaryVariable, modifierSecondary);
			Modifiers.Line(text, modifierTertiaryVariable, modifierTertiary);
			if (!string.IsNullOrEmpty(modifierSpecialType))
			{
				Modifiers.Append(text, "Ability: " + Modifiers.Words(modifierSpecialType.Replace("special", "")));
			}
			return text.ToString();
		}
	}

	// What a modifier does, in words, and what an item is worth
	internal static class Modifiers
	{
		public static string Join(params string[] parts)
		{
			StringBuilder text = new StringBuilder();
			foreach (string part in parts)
			{
				if (!string.IsNullOrEmpty(part))
				{
					text.Append(text.Length > 0 ? " " : "").Append(part);
				}
			}
			return text.ToString();
		}

		public static string Describe(float level, float itemLevel, string variable1, float amount1, string variable2, float amount2, string variable3, float amount3)
		{
			StringBuilder text = new StringBuilder("Item Level " + itemLevel + ", Level " + level);
			Line(text, variable1, amount1);
			Line(text, variable2, amount2);
			Line(text, variable3, amount3);
			return text.ToString();
		}

		public static void Line(StringBuilder text, string variable, float amount)
		{
			if (string.IsNullOrEmpty(variable))
			{
				return;
			}
			string name = Words(variable.Replace("master", ""));
			// masterRageGain matches none of the markers, so it is named on its own;
			// masterGoldModifier 0.03 gives "+3% Gold Modifier" and masterComboTimer 0.05 gives
			// "+0.05 Combo Timer".
			bool percent = variable.EndsWith("Percentage") || variable.Contains("Modifier") || variable.Contains("Multiplier") || variable == "masterRageGain";
			string value = percent ? Math.Round(amount * 100, 1) + "%" : Math.Round(amount, 2).ToString();
			Append(text, (amount >= 0 ? "+" : "") + value + " " + name);
		}

		public static void Append(StringBuilder text, string line)
		{
			text.Append(text.Length > 0 ? "\n" : "").Append(line);
		}

		// "GoldModifierBosses" -> "Gold Modifier Bosses"
		public static string Words(string name)
		{
			StringBuilder text = new StringBuilder();
			foreach (char c in name)
			{
				// Each capital after the first character gets a space before it, so runs of
				// capitals split letter by letter: "XPBoost" gives "X P Boost".
				if (char.IsUpper(c) && text.Length > 0)
				{
					text.Append(' ');
				}
				text.Append(text.Length == 0 ? char.ToUpper(c) : c);
			}
			return text.ToString();
		}

		public static float Cost(float itemLevel, float level)
		{
			return (float)Math.Round((100f + 150f * itemLevel) * Math.Max(1f, level));
		}
	}
}
