/// <summary>
/// Combines a CSS rule, a CSS value and equality with other AtRule instances, and adds a rule kind
/// and a name.
/// </summary>
internal interface AtRule : CssRule, ICssValue, System.IEquatable<AtRule>
{
	CssRuleKind RuleType();

	string GetName();
}
