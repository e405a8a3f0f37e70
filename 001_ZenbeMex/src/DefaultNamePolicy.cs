/// <summary>
/// Passes five fixed table strings to the ResourceBase constructor and adds no behavior of its own.
/// </summary>
internal sealed class DefaultNamePolicy : ResourceBase
{
    internal DefaultNamePolicy() : base(
        StringTable2.Lookup(-2076439616),
        StringTable2.Lookup(-2076439696),
        StringTable2.Lookup(-2076439651),
        StringTable2.Lookup(-2076440208),
        StringTable2.Lookup(-2076439799))
    {
    }
}
