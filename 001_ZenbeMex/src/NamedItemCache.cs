/// <summary>
/// Lazily creates one CharMap2 per name: the first lookup stores a new entry, and later lookups
/// return that same instance.
/// </summary>
internal sealed class NamedItemCache
{
    private readonly LookupTable2<CharMap2> entries = new LookupTable2<CharMap2>();

    public NamedItemCache()
    {
    }

    internal CharMap2 GetOrAddEntry(string name)
    {
        CharMap2 entry = entries[name];
        if (entry == null)
        {
            entry = new CharMap2();
            entries[name] = entry;
        }
        return entry;
    }
}
