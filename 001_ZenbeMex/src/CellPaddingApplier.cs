/// <summary>
/// Sets right padding on tables and cell formats from the merge result's raw value, assigning
/// RightPadding only when ValueParserBase.TryGetValue parses it, so an unparsable value leaves the
/// existing padding unchanged.
/// </summary>
internal sealed class CellPaddingApplier : ValueParserBase {
    internal CellPaddingApplier() : base(StringTable.GetString(1247615957 )) {
    }

    internal override void ApplyTablePadding(MergeResult result, ZenbeMex.Tables.Table table) {
        double padding;
        if (ValueParserBase.TryGetValue(result.GetRawValue(), out padding)) {
            table.RightPadding = padding;
        }
    }

    internal override void ApplyCellPadding(MergeResult result, ZenbeMex.Tables.CellFormat format) {
        double padding;
        if (ValueParserBase.TryGetValue(result.GetRawValue(), out padding)) {
            format.RightPadding = padding;
        }
    }
}
