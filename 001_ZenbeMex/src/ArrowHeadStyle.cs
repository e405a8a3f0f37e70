/// <summary>
/// Represents the types of arrowheads that are available.
/// </summary>
internal enum ArrowHeadStyle
{
	/// <summary>
	/// None holds zero, so a default-initialized style draws no arrowhead.
	/// </summary>
	None,
	Arrow,
	Stealth,
	Diamond,
	Oval,
	Open,
	Custom
}
