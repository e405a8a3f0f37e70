/*
 * Builds a SupportsClause from a CSS at-rule: it returns null when the rule's sections yield no
 * feature query, otherwise it parses the header's nested rules into the new clause.
 */
#nullable disable
internal static class DocumentLoader8
{
  internal static SupportsClause CreateSource(CssAtRule rule)
  {
    FeatureQuery2 query = FeatureQuery2.FromItems(rule.Sections());
    if (query == null)
      return (SupportsClause) null;
    SupportsClause clause = new SupportsClause(query);
    CssRuleParser.ParseNestedRules(rule.Header(), (ElementGroup) clause, (ItemCollection3) null);
    return clause;
  }
}
