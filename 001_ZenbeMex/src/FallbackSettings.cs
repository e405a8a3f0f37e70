/// <summary>
/// Passes four fixed strings from StringTable2 to the TripleKeyBase constructor and adds no other
/// behaviour.
/// </summary>
internal sealed class FallbackSettings : TripleKeyBase
{
    internal FallbackSettings() : base(StringTable2.Lookup(-2076440568), StringTable2.Lookup(-2076440521), StringTable2.Lookup(-2076440496), StringTable2.Lookup(-2076440081))
    {
    }
}
