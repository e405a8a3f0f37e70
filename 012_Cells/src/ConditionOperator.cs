/// <summary>
/// Eleven operators. None sits at 6, between the comparisons and the match operators.
/// </summary>
internal enum ConditionOperator
{
	LessOrEqual,
	LessThan,
	Equal,
	GreaterThan,
	NotEqual,
	GreaterOrEqual,
	None,
	BeginsWith,
	EndsWith,
	Contains,
	NotContains
}
