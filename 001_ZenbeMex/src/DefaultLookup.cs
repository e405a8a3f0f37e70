/// <summary>
/// Lookup table preloaded with the table from Defaults.GetDefaultTable, adding nothing else.
/// </summary>
internal sealed class DefaultLookup : LookupTableBase
{
    public DefaultLookup() : base(Defaults.GetDefaultTable())
    {
    }
}
