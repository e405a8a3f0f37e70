using ZenbeMex.Tables;

/// <summary>
/// Maps a format value to the wrap-text setting of a cell.
/// </summary>
internal sealed class CellWrapText : NamedFormat
{
    internal CellWrapText() : base(StringTable.GetString(1247103586), true, Value2.TextSymbol014, ArrayBuilder.Create(new Value2[] { Value2.TextSymbol014, Value2.TextSymbol105, Value2.TextSymbol089, Value2.TextSymbol090, Value2.TextSymbol091 }))
    {
    }

    internal override void ApplyToCell(MergeResult result, CellFormat format)
    {
        // Wrap text is turned off only for TextSymbol089. Every other value turns it on.
        format.WrapText = !result.GetValue().MatchesValue(Value2.TextSymbol089);
    }
}
