/*
 * Fills rule lists for a stemmer, appending four primary rules and four secondary ones in a fixed
 * order. IngRule strips a trailing "ing" together with one letter of a repeated consonant that
 * follows a vowel.
 */
using System.Collections.Generic;

internal static partial class StemmingRules
{
	public static void AddPrimaryRules(List<PathResolver> rules)
	{
		rules.Add(new PrimaryRuleOne());
		rules.Add(new IngRule());
		rules.Add(new PrimaryRuleTwo());
		rules.Add(new PrimaryRuleThree());
	}

	public static void AddSecondaryRules(List<PathResolver> rules)
	{
		rules.Add(new SecondaryRuleOne());
		rules.Add(new SecondaryRuleTwo());
		rules.Add(new SecondaryRuleThree());
		rules.Add(new SecondaryRuleFour());
	}

	private sealed class IngRule : PathResolver
	{
		protected override bool CanProcess(string word)
		{
			int length = word.Length;
			// Six letters are read back from the end, so shorter words are rejected. For example,
			// "running" has vowel u, then a repeated n, then ing, and Process cuts the last four
			// chars to give "run".
			if (length > 5)
			{
				char last = word[length - 1];
				char second = word[length - 2];
				char third = word[length - 3];
				char fourth = word[length - 4];
				char fifth = word[length - 5];
				char sixth = word[length - 6];
				if (LetterClasses.Vowels[sixth] && LetterClasses.Consonants[fifth] && fourth == fifth && third == 'i' && second == 'n' && last == 'g')
				{
					return true;
				}
			}
			return false;
		}

		protected override string Process(string word)
		{
			return word.Substring(0, word.Length - 4);
		}
	}
}
