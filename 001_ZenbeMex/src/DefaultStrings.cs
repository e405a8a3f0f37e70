/// <summary>
/// A CompoundFilter built from four fixed strings looked up in StringTable2.
/// </summary>
internal sealed class DefaultStrings : CompoundFilter
{
    internal DefaultStrings()
        : base(StringTable2.Lookup(-2076940052), StringTable2.Lookup(-2076438592), StringTable2.Lookup(-2076438561), StringTable2.Lookup(-2076438551))
    {
    }
}
