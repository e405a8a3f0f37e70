/// <summary>
/// Entry holding a value, its counters and flags.
/// </summary>
internal sealed class IndexedEntry3
{
    private ValueObjectBase entry;
    /// <summary>
    /// Each entry gets its own new CounterSet from either constructor.
    /// </summary>
    private CounterSet metadata;
    /// <summary>
    /// Stays 0 with the one-argument constructor. The two-argument constructor sets it through
    /// SetFlags.
    /// </summary>
    private ulong flags;

    internal IndexedEntry3(ValueObjectBase entry)
    {
        this.entry = entry;
        metadata = new CounterSet();
    }

    internal IndexedEntry3(ValueObjectBase entry, ulong flags)
    {
        this.entry = entry;
        metadata = new CounterSet();
        SetFlags(flags);
    }

    public ValueObjectBase GetEntry()
    {
        return entry;
    }

    public CounterSet GetMetadata()
    {
        return metadata;
    }

    internal ulong GetFlags()
    {
        return flags;
    }

    internal void SetFlags(ulong value)
    {
        flags = value;
    }
}
