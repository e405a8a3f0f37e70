/*
 * Applies a preferred width from an evaluation result to a table cell or a shape. A cell receives
 * any width found unchanged. A shape takes a percent width relative to its section's content
 * width, or a width in points that clears its relative width. Negative values, other width types
 * and missing widths change nothing.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class PreferredWidthApplier : FilteredSelector
{
    /// <summary>
    /// The checker accepts cells, shapes, or values of the PreferredWidth kind.
    /// </summary>
    internal PreferredWidthApplier() : base(StringTable2.Lookup(-2076904362), false, ValueKind3.PreferredWidth, ArrayHelper3.AnyOf(new IFlagChecker[] { ArrayHelper3.CellChecker, ArrayHelper3.ShapeChecker, ArrayHelper3.OfKinds(new ValueKind3[] { ValueKind3.PreferredWidth }) }))
    {
    }

    internal override void ApplyPreferredWidth(EvalResult result, ZenbeMex.Tables.CellFormat cellFormat)
    {
        var preferredWidth = TableWidthHelper.ReadPreferredWidth(result);
        if (preferredWidth != null)
        {
            cellFormat.PreferredWidth = preferredWidth;
        }
    }

    internal override void ApplyPreferredWidth(EvalResult result, Shape shape)
    {
        var preferredWidth = TableWidthHelper.ReadPreferredWidth(result);
        if (preferredWidth == null)
        {
            return;
        }

        switch (preferredWidth.Type)
        {
            case PreferredWidthType.Percent:
                {
                    // The shape must sit inside a section, since the content width comes from that
                    // section's page setup.
                    var section = (ZenbeMex.Section)shape.GetAncestor(NodeType.Section);
                    if (preferredWidth.Value >= 0)
                    {
                        shape.GetRelativeSize().SetPercentWidth(preferredWidth.Value);
                        // The absolute width follows the stored percent: a content width of 468 at
                        // 50 percent gives 468*50/100 = 234.
                        shape.SetWidth((section.PageSetup.GetContentWidth() * shape.GetRelativeSize().GetPercentWidth()) / 100);
                    }

                    break;
                }
            case PreferredWidthType.Points:
                {
                    if (preferredWidth.Value >= 0)
                    {
                        shape.SetWidth(preferredWidth.Value);
                        // Clearing the relative width keeps the point width from being overridden
                        // by an earlier percent.
                        shape.GetRelativeSize().SetRelativeWidth(0);
                    }

                    break;
                }
        }
    }
}
