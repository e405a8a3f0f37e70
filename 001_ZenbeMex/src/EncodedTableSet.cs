internal sealed partial class EncodedTableSet
    : ValueBase
{
    /// <summary>
    /// The eight table fields are readonly references only: they point at the caller's own arrays,
    /// so the array contents can still change after construction.
    /// </summary>
    internal readonly byte[] primaryTable;
    internal readonly byte[] secondaryTable;
    internal readonly byte[] tertiaryTable;
    internal readonly byte[] quaternaryTable;
    internal readonly byte[] fallbackTable;
    internal readonly byte[] auxTable;
    internal readonly byte[] extraTable;
    internal readonly byte[] finalTable;
    private readonly EncodedTableSet.jpx kind;
    /// <summary>
    /// Stores each argument unchanged, with no null or length checks, and passes true and the cache
    /// entry to the ValueBase constructor.
    /// </summary>
    internal EncodedTableSet(CacheEntryData cacheEntry, byte[] primary, byte[] secondary, byte[] tertiary, byte[] quaternary, byte[] fallback,
        byte[] aux, byte[] extra, byte[] final, EncodedTableSet.jpx tableKind)
        : base(true, cacheEntry)
    {
        primaryTable = primary;
        secondaryTable = secondary;
        tertiaryTable = tertiary;
        quaternaryTable = quaternary;
        fallbackTable = fallback;
        auxTable = aux;
        extraTable = extra;
        finalTable = final;
        kind = tableKind;
    }
}
