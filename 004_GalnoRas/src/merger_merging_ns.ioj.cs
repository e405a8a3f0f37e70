/// <summary>
/// Builds a MediaRule from a CSS at-rule: queries parsed from the rule's sections, then nested
/// rules parsed from its header into it.
/// </summary>
internal static class DocumentFactory4
{
    internal static MediaRule BuildLoadSettings(CssAtRule rule)
    {
        MediaRule mediaRule = new MediaRule();
        ValueCollection2 tokens = ValueCollection2.ParseTokens(rule.Sections());
        mediaRule.Queries(tokens);
        CssRuleParser.ParseNestedRules(rule.Header(), (ElementGroup)mediaRule, null);
        return mediaRule;
    }
}
