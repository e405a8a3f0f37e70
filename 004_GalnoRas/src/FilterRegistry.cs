/*
 * Collects two fixed lists of PathResolver rules at construction and applies them to a word,
 * adding each non-null result to a caller's dictionary. The constructor fills the first array from
 * the primary or first-group methods of six registries. It fills the second from their secondary
 * counterparts in the same registry order, so resolvers run in that order. Both Add methods leave
 * existing keys and their values untouched and add new keys with the value false.
 */
using System.Collections.Generic;

internal sealed class FilterRegistry
{
    private readonly PathResolver[] syllableRuleExceptions;
    private readonly PathResolver[] hyphenationRuleExceptions;

    public FilterRegistry()
    {
        var syllableRuleExceptionsList = new List<PathResolver>();
        NounInflectionRules.AddPrimaryRules(syllableRuleExceptionsList);
        RuleRegistry.RegisterFirstGroup(syllableRuleExceptionsList);
        StemmingRules.AddPrimaryRules(syllableRuleExceptionsList);
        StemRuleSets.AddFirstRuleSet(syllableRuleExceptionsList);
        PluralRuleRegistry.AddDefaultRules(syllableRuleExceptionsList);
        ConverterRegistry.AddPrimaryConverters(syllableRuleExceptionsList);
        // ToArray copies the filled list, so the resolver arrays are not changed after
        // construction.
        this.syllableRuleExceptions = syllableRuleExceptionsList.ToArray();

        var hyphenationRuleExceptionsList = new List<PathResolver>();
        NounInflectionRules.AddSecondaryRules(hyphenationRuleExceptionsList);
        RuleRegistry.RegisterSecondGroup(hyphenationRuleExceptionsList);
        StemmingRules.AddSecondaryRules(hyphenationRuleExceptionsList);
        StemRuleSets.AddSecondRuleSet(hyphenationRuleExceptionsList);
        PluralRuleRegistry.AddAlternateRules(hyphenationRuleExceptionsList);
        ConverterRegistry.AddSecondaryConverters(hyphenationRuleExceptionsList);
        this.hyphenationRuleExceptions = hyphenationRuleExceptionsList.ToArray();
    }

    public void AddMatchingNames(string word, Dictionary<string, bool> dict)
    {
        for (int i = 0; i < syllableRuleExceptions.Length; i++)
        {
            string st = this.syllableRuleExceptions[i].ResolveIfValid(word);
            // A null from ResolveIfValid means the rule gave no result; a string produced by
            // several rules is added once.
            if (st != null)
            {
                if (!dict.ContainsKey(st))
                {
                    dict.Add(key: st, value: false);
                }
            }
        }
    }

    public void AddExtraMatchingNames(string word, Dictionary<string, bool> dict)
    {
        for (int i = 0; i < hyphenationRuleExceptions.Length; i++)
        {
            string st = this.hyphenationRuleExceptions[i].ResolveIfValid(word);
            if (st != null)
            {
                if (!dict.ContainsKey(st))
                {
                    dict.Add(st, false);
                }
            }
        }
    }
}
