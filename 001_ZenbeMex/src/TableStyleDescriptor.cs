/// <summary>
/// Fixed NamedFormat built from a table string, true, TextSymbol178, and an array of TextSymbol179
/// then TextSymbol178.
/// </summary>
internal sealed class TableStyleDescriptor : NamedFormat
{
    internal TableStyleDescriptor() : base(StringTable.cgza(1247207694), true, Value2.TextSymbol178, ArrayBuilder.alaj(new Value2[]
    {
        Value2.TextSymbol179,
        Value2.TextSymbol178
    }))
    {
    }
}
