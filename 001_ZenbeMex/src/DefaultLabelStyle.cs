/// <summary>
/// A CompoundFilter preset whose four constructor arguments all come from fixed string-table
/// entries.
/// </summary>
internal sealed class DefaultLabelStyle : CompoundFilter
{
	internal DefaultLabelStyle()
		: base(StringTable2.Lookup(-2076939501), StringTable2.Lookup(-2076442117), StringTable2.Lookup(-2076442157), StringTable2.Lookup(-2076442141))
	{
	}
}
