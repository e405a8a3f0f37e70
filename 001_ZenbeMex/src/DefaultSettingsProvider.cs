/// <summary>
/// A CompoundFilter whose four constructor arguments all come from StringTable2 lookups.
/// </summary>
internal sealed class DefaultSettingsProvider : CompoundFilter
{
	internal DefaultSettingsProvider()
		: base(StringTable2.Lookup(-2076428952), StringTable2.Lookup(-2076441727), StringTable2.Lookup(-2076441760), StringTable2.Lookup(-2076441694))
	{
	}
}
