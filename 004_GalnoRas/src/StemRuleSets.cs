/*
 * Appends two groups of four rule objects to caller-supplied lists in a fixed order, keeping
 * existing entries. It also defines a rule that replaces a final "ier" preceded by a non-vowel
 * with "y".
 */
using System.Collections.Generic;

static partial class StemRuleSets
{
	public static void AddFirstRuleSet(List<PathResolver> rules)
	{
		List<PathResolver> list;
		(list = rules).Add(new StemRuleSets.FirstSetFirstRule());
		list.Add(new StemRuleSets.IerToYRule());
		list.Add(new StemRuleSets.FirstSetThirdRule());
		rules.Add(new StemRuleSets.FirstSetFourthRule());
	}

	public static void AddSecondRuleSet(List<PathResolver> rules)
	{
		List<PathResolver> list;
		(list = rules).Add(new StemRuleSets.SecondSetFirstRule());
		list.Add(new StemRuleSets.SecondSetSecondRule());
		list.Add(new StemRuleSets.SecondSetThirdRule());
		rules.Add(new StemRuleSets.SecondSetFourthRule());
	}

	private sealed class IerToYRule : PathResolver
	{
		protected override bool CanProcess(string word)
		{
			int length = word.Length;
			// Requiring more than three characters ensures that the fourth-last index exists.
			if (length > 3)
			{
				char last = word[length - 1];
				char secondLast = word[length - 2];
				char thirdLast = word[length - 3];
				char fourthLast = word[length - 4];
				// For example, "copier" has 'p' before "ier" and qualifies, while "dossier" does
				// not, because 's' precedes "ier" only when the letter before it is checked as a
				// non-vowel.
				if (!LetterClasses.Vowels[(int)fourthLast] && thirdLast == 'i' && secondLast == 'e' && last == 'r')
				{
					return true;
				}
			}
			return false;
		}

		protected override string Process(string word)
		{
			// The last three characters are dropped and "y" is added, so "copier" becomes "copy".
			return word.Substring(0, word.Length - 3) + "y";
		}
	}
}
