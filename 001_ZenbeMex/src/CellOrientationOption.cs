/// <summary>
/// Apply sets a cell format's Orientation by parsing the value's text when its kind is 0 and leaves
/// the format unchanged for any other kind; the base receives a looked-up name, true, TextSymbol114
/// and nine symbols.
/// </summary>
internal sealed class CellOrientationOption : NamedFormat
{
    internal CellOrientationOption() : base(StringTable.Get(1247614527), true, Value2.TextSymbol114, ArrayBuilder.Create(new Value2[] { Value2.TextSymbol114, Value2.TextSymbol115, Value2.TextSymbol116, Value2.TextSymbol108, Value2.TextSymbol109, Value2.TextSymbol110, Value2.TextSymbol111, Value2.TextSymbol112, Value2.TextSymbol113 }))
    {
    }

    internal override void Apply(MergeResult d, ZenbeMex.Tables.CellFormat e)
    {
        Value2 @as = d.GetValue();
        switch (@as.GetKind())
        {
            case 0:
                e.Orientation = BorderHelper2.ParseTextOrientation(@as.GetText());
                break;
        }
    }
}
