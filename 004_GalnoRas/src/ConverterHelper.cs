/// <summary>
/// Builds a supports statement from an at-rule's tokens and nested rules, or returns null when no
/// query results.
/// </summary>
internal static class ConverterHelper
{
	internal static SupportsStatement ConvertSource(AtKeywordRule rule)
	{
		FeatureQuery query = FeatureQuery.JoinTokens(rule.Items);
		if (query == null)
		{
			return null;
		}
		SupportsStatement statement = new SupportsStatement(query);
		CssStylesheetParser.ParseNestedRules(rule.Provider, statement, null);
		return statement;
	}
}
