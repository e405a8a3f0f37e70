/*
 * Lays out one row or two of a math element. Each item is measured, placed in the frame and added
 * to the bounds, and then the frame heights are updated unless the frame is fixed. A single item
 * is centred vertically and can grow the frame. Otherwise the first two items get Top and Bottom
 * tab alignment, and their heights become the two row heights once together they reach the total
 * height.
 */
using System;

internal sealed class RowLayoutPass : LayoutPass
{
    internal RowLayoutPass(MathContext box, LayoutSettings style, ZenbeMex.Math.OfficeMath officeMath)
        : base(box, style, officeMath)
    {
    }

    internal override void ArrangeItems()
    {
        for (int i = 0; i < GetItems().Count; i++)
        {
            LayoutItem2 node = GetItems()[i];

            node.Measure();

            // A single row gets no shift; otherwise the item's own height is passed as the shift.
            float shiftRelativeToPart = IsSingleRow() ? 0f : node.GetHeight();

            GetFrame().PlaceRow(shiftRelativeToPart, node.GetBaseline(), i);

            UpdateBounds(node);
        }

        UpdateFrameHeights();
    }

    internal override float GetItemOffset(int rowIndex, LayoutItem2 row)
    {
        if (!IsSingleRow())
            return base.GetItemOffset(rowIndex, row);

        // Centres the single row in the frame. For example, a total of 20 and a row of 12 give 4;
        // a row taller than the frame gives 0.
        return Math.Max(0f, (GetLayoutFrame().GetTotalHeight() - row.GetHeight()) / 2f);
    }

    internal override ScriptLevel GetTabAlignment(int rowIndex)
    {
        if (!IsSingleRow() && rowIndex < 2)
            return rowIndex == 0 ? ScriptLevel.Top : ScriptLevel.Bottom;

        return base.GetTabAlignment(rowIndex);
    }

    private void UpdateFrameHeights()
    {
        if (GetLayoutFrame().IsFixed())
            return;

        if (IsSingleRow())
        {
            GetLayoutFrame().SetHeight(Math.Max(GetLayoutFrame().GetHeight(), GetItems()[0].GetHeight()));
            return;
        }

        // This path needs at least two items; with none, index 0 is out of range.
        float rowAbove = GetItems()[0].GetHeight();
        float rowBelow = GetItems()[1].GetHeight();

        // For example, with a total of 20, rows of 8 and 10 leave the frame as it is, while rows
        // of 12 and 10 become the two row heights.
        if (rowAbove + rowBelow < GetLayoutFrame().GetTotalHeight())
            return;

        GetLayoutFrame().GetRowHeights()[0] = rowAbove;
        GetLayoutFrame().GetRowHeights()[1] = rowBelow;
    }

    private LayoutFrame GetLayoutFrame()
    {
        // The cast requires the frame to be a LayoutFrame; any other frame throws
        // InvalidCastException.
        return (LayoutFrame)GetFrame();
    }

    private bool IsSingleRow()
    {
        return GetItems().Count == 1;
    }
}
