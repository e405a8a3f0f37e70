/// <summary>
/// Subclass of CompoundFilter whose base is given four StringTable2 lookups by fixed keys.
/// </summary>
internal sealed class ComponentDescriptor : CompoundFilter
{
	internal ComponentDescriptor() : base(StringTable2.Lookup(-2076428991), StringTable2.Lookup(-2076441818), StringTable2.Lookup(-2076441851), StringTable2.Lookup(-2076441785))
	{
	}
}
