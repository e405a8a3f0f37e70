/*
 * Sets a table cell's text orientation from the parsed value, converting its raw string only when
 * that value's cjkm() result is RtfPropertyRight.None.
 */
using ZenbeMex.Tables;

// Parser for text direction in RTF document.
internal sealed class CellOrientationFilter : FilteredSelector
{
    internal CellOrientationFilter()
        : base("txbxtwno", true, ValueKind3.cjhg, ArrayHelper3.CombineRuleArray(new ValueKind3[]
        {
            ValueKind3.cjhg, ValueKind3.cjhh, ValueKind3.cjhi, ValueKind3.cjha, ValueKind3.cjhb,
            ValueKind3.cjhc, ValueKind3.cjhd, ValueKind3.cjhe, ValueKind3.cjhf
        }))
    {
    }

    internal override void ApplyCellFormat(EvalResult lexAnalyzer, CellFormat format)
    {
        ValueKind3 path = lexAnalyzer.abbo();
        // Any other cjkm() result leaves Orientation unchanged, and the cast assumes the value is
        // a StringArgument.
        if (path.cjkm() == RtfPropertyRight.None)
            format.Orientation = FontSizeCalculator.bkhr(((StringArgument) path).GetRawValue());
    }
}
