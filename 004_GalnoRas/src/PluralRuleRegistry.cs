using System.Collections.Generic;

/// <summary>
/// Registers word ending rules.
/// </summary>
internal static partial class PluralRuleRegistry
{
    /// <summary>
    /// Adds the default rules.
    /// </summary>
    /// <param name="matchers">The rules.</param>
    public static void AddDefaultRules(List<PathResolver> matchers)
    {
        // Appends to the caller's list without clearing it, so a second call adds the same rules
        // again, and their order is kept.
        matchers.Add(new nwt());
        matchers.Add(new IestSuffixRule());
        matchers.Add(new nwx());
        matchers.Add(new nwy());
    }

    /// <summary>
    /// Adds the alternate rules.
    /// </summary>
    /// <param name="matchers">The rules.</param>
    public static void AddAlternateRules(List<PathResolver> matchers)
    {
        matchers.Add(new nwr());
        matchers.Add(new nwv());
        matchers.Add(new nww());
        matchers.Add(new nwu());
    }
}
