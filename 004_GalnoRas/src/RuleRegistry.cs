/*
 * Appends suffix-rewriting path resolvers to a caller-supplied list in two fixed-order groups; the
 * nested rule rewrites a trailing "ied" preceded by a non-vowel into "y".
 */
using System.Collections.Generic;

internal static partial class RuleRegistry
{
    /// <summary>
    /// Registers the first group of suffix rules.
    /// </summary>
    public static void RegisterFirstGroup(List<PathResolver> rules)
    {
        rules.Add(new SuffixRuleFirst());
        rules.Add(new EndsWithIedRule());
        rules.Add(new SuffixRuleFifth());
        rules.Add(new SuffixRuleSixth());
    }

    /// <summary>
    /// Registers the second group of suffix rules.
    /// </summary>
    public static void RegisterSecondGroup(List<PathResolver> rules)
    {
        rules.Add(new SuffixRuleSeventh());
        rules.Add(new SuffixRuleThird());
        rules.Add(new SuffixRuleFourth());
        rules.Add(new SuffixRuleSecond());
    }

    private sealed class EndsWithIedRule : PathResolver
    {
        protected override bool CanProcess(string name)
        {
            var endIndex = name.Length;
            // Requires four or more characters so that the character before "ied" exists; "lied"
            // passes with 'l' in that place, while "ied" alone fails.
            if (endIndex > 3)
            {
                var c4 = name[endIndex - 1];
                var c3 = name[endIndex - 2];
                var c2 = name[endIndex - 3];
                var c1 = name[endIndex - 4];
                // A character marked in LetterClasses.Vowels just before "ied" rejects the name.
                if (!LetterClasses.Vowels[c1])
                {
                    if (c2 == 'i' && c3 == 'e' && c4 == 'd')
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected override string Process(string name)
        {
            var v = name;
            // Relies on CanProcess having passed: drops the last three characters and appends "y",
            // so "cried" becomes "cr" + "y" = "cry".
            return v.Substring(0, v.Length - 3) + "y";
        }
    }
}
