/// <summary>
/// ResourceBase fixed to five names from StringTable2 lookups; it adds no members of its own.
/// </summary>
internal sealed class ResourceNames : ResourceBase
{
    internal ResourceNames()
        : base(StringTable2.Lookup(-2076429297), StringTable2.Lookup(-2076429257), StringTable2.Lookup(-2076428859), StringTable2.Lookup(-2076429037), StringTable2.Lookup(-2076428867))
    {
    }
}
