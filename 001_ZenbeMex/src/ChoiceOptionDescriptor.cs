/// <summary>
/// Configures the base selector with a looked-up name, false, ValueKind3.Start and a list holding
/// Start and End.
/// </summary>
internal sealed class ChoiceOptionDescriptor : FilteredSelector
{
	internal ChoiceOptionDescriptor()
		: base(StringTable2.Lookup(-2076439871), false, ValueKind3.Start, ArrayHelper3.ToList(new ValueKind3[] { ValueKind3.Start, ValueKind3.End }))
	{
	}
}
