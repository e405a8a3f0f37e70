/// <summary>
/// An exception whose message comes from a fixed StringTable2 entry.
/// </summary>
internal sealed class TextPlaceholder : ExceptionBase
{
    internal TextPlaceholder() : base(StringTable2.Lookup(-2076438909))
    {
    }
}
