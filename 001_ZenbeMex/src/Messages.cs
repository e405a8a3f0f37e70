/// <summary>
/// Passes four string-table entries, in a fixed order, to the TripleKeyBase constructor.
/// </summary>
internal sealed class Messages : TripleKeyBase
{
    internal Messages()
        : base(StringTable2.Lookup(-2076439772), StringTable2.Lookup(-2076439624), StringTable2.Lookup(-2076439696), StringTable2.Lookup(-2076440133))
    {
    }
}
