/*
 * Sets right padding on a table or cell format from an evaluated value. Both overloads use the
 * base class parser and change RightPadding only when parsing succeeds, leaving the existing
 * padding otherwise.
 */
using ZenbeMex.Tables;

internal sealed class RightPaddingOption : PaddingApplierBase
{
    internal RightPaddingOption() : base(StringTable2.Lookup(-2076441863))
    {
    }

    internal override void ApplyRightPadding(EvalResult result, Table table)
    {
        double padding;
        if (PaddingApplierBase.TryParsePadding(result.GetValue(), out padding))
            table.RightPadding = padding;
    }

    internal override void ApplyRightPadding(EvalResult result, CellFormat cellFormat)
    {
        double padding;
        if (PaddingApplierBase.TryParsePadding(result.GetValue(), out padding))
            cellFormat.RightPadding = padding;
    }
}
