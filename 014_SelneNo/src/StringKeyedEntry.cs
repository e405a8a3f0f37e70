/// <summary>
/// The entry keyed by the string form of its key.
/// </summary>
internal sealed class StringKeyedEntry : TextHeightAdjuster
{
    /// <summary>
    /// The entry is keyed by the string form of key.
    /// </summary>
    public StringKeyedEntry(KeyHolder key, LoadContext2 context)
        : base(key.ToString(), context)
    {
    }
}
