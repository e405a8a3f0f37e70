/// <summary>
/// Gives the base selector a looked-up name, true, Default as its first choice, and a read-only
/// list of Default, Compatible and Legacy.
/// </summary>
internal sealed class DefaultShapeOptions : FilteredSelector
{
	internal DefaultShapeOptions()
		: base(StringTable2.Lookup(-2076429748), true, ValueKind3.Default, ArrayHelper3.AsReadOnlyList(new ValueKind3[] { ValueKind3.Default, ValueKind3.Compatible, ValueKind3.Legacy }))
	{
	}
}
