/// <summary>
/// A ColumnSetBase whose base constructor receives one fixed looked-up string and nothing else.
/// </summary>
internal sealed class LiteralSegment : ColumnSetBase
{
    internal LiteralSegment() : base(StringTable2.Lookup(-2076439799))
    {
    }
}
