/// <summary>
/// Styled change that exposes result text, a FieldResult and a flag telling whether a field result
/// value exists.
/// </summary>
internal interface BreakNode : IStyledChange
{
	string GetResultText();

	FieldResult GetFieldResult();

	bool HasFieldResultValue();
}
