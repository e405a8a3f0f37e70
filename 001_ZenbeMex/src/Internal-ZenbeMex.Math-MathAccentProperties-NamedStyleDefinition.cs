/// <summary>
/// Named format fixed to a string-table name, flag true, no length unit and no items.
/// </summary>
internal sealed class NamedStyleDefinition : NamedFormat
{
	internal NamedStyleDefinition()
		: base(StringTable.Get(1247611245), true, (LengthUnit?)null, ArrayBuilder.Empty)
	{
	}
}
