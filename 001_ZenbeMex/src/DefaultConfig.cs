/// <summary>
/// Passes five looked-up table strings to the ResourceBase constructor and adds nothing else.
/// </summary>
internal sealed class DefaultConfig : ResourceBase
{
    internal DefaultConfig() : base(StringTable2.Lookup(-2076429212), StringTable2.Lookup(-2076439525), StringTable2.Lookup(-2076439463), StringTable2.Lookup(-2076439396), StringTable2.Lookup(-2076439344))
    { }
}
