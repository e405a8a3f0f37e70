/// <summary>
/// Pairs a long key with an int value and reports a fixed label from StringTable.
/// </summary>
internal sealed class LongKeyedEntry : EntryBase
{
    internal LongKeyedEntry(long key, int value)
        : base(key, value)
    {
    }

    internal override string GetLabel()
    {
        return StringTable.DecodeString(2109588276);
    }
}
