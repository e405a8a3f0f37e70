/*
 * Rule that serializes to text, is equatable to its own kind, and reports a rule kind and an
 * at-rule name.
 */
using System;

internal interface ComparisonBase2 : CssRule2, ITextSerializer, IEquatable<ComparisonBase2>
{
	CssRuleKind2 RuleKind();

	string AtRuleName();
}
