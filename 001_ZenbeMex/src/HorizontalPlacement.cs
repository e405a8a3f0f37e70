/*
 * Computes, from the first row of a floating table's section, a start position, a shift and an x
 * offset that aligns a shape left, right or centre. The constructor does all the work: it reads
 * the cell's margins and spacing through CellEdgeInfo and picks negated border-based values for
 * mirrored formats or text-based values otherwise. It then calls CalculateAlignX, which merges the
 * margins per alignment through CombineMargins.
 */
using ZenbeMex.Drawing;

/// <summary>
/// Helper class that calculates horizontal position of a shape in a cell.
/// </summary>
internal sealed class HorizontalPlacement
{

    #region Private Methods

    /// <summary>
    /// Calculate the horizontal position from the specified settings.
    /// </summary>
    internal HorizontalPlacement(TableFloatLayout layout, HorizontalAlignment alignment)
    {
        TableCell cell = layout.GetSection().GetFirstRow();
        CellEdgeInfo pos = new CellEdgeInfo(cell);

        // For mirrored formats, positions are measured from the border and negated, so the start
        // becomes the negative outer start margin.
        if (cell.GetFormat().IsMirrored())
        {
            SetComputedStart(-pos.GetOuterMargins().GetStart().GetFromBorder());
            int right = pos.GetSpacing().GetFromBorder();
            // Spacing below ThreeQuarterSpacing is kept as it is; otherwise the larger of the
            // spacing and ThreeQuarterSpacing is used. Either way the shift is negative.
            if (pos.HasSpacing() && right < TableFloatLayout.ThreeQuarterSpacing)
                SetVerticalShift(-right);
            else
                SetVerticalShift(-System.Math.Max(right, TableFloatLayout.ThreeQuarterSpacing));
        }
        else
        {
            // Otherwise, positions are measured from the text and keep their sign.
            SetComputedStart(pos.GetOuterMargins().GetStart().GetFromText());
            SetVerticalShift(pos.GetSpacing().GetFromText());
        }

        mAlignX = CalculateAlignX(layout, alignment, pos);
    }

    internal int ComputedStart()
    {
        return mColX0;
    }

    private void SetComputedStart(int value)
    {
        mColX0 = value;
    }

    internal int VerticalShift()
    {
        return mColX1;
    }

    private void SetVerticalShift(int value)
    {
        mColX1 = value;
    }

    internal int GetAlignedOffset()
    {
        return mAlignX;
    }

    private static int CalculateAlignX(TableFloatLayout layout, HorizontalAlignment horzAlignment, CellEdgeInfo po)
    {
        int alignX;
        CellMargins pos = CombineMargins(po, horzAlignment);

        TableLayoutNode sect = layout.GetSection();

        bool fromCellLeftBorder = sect.GetFormat().IsMirrored();
        bool isAbsolutePosPage = layout.GetPosition().GetRelativeHorizontalPosition() == RelativeHorizontalPosition.Page;
        // A right-aligned shape with no cell spacing in a section that is not fixed width reserves
        // ThreeQuarterSpacing on the right when it is page-relative or mirrored; in every other
        // case the reserve is 0.
        int cellSpacing = (isAbsolutePosPage || fromCellLeftBorder) && !po.HasSpacing() && !sect.IsFixedWidth()
                && horzAlignment == HorizontalAlignment.Right
                ? TableFloatLayout.ThreeQuarterSpacing : 0;
        int colLeft, colRight;
        if (fromCellLeftBorder)
        {
            colLeft = -pos.GetStart().GetFromBorder();
            // Max keeps at least the reserve on the right; for example, an end border of 10 with a
            // reserve of 15 gives colRight -15.
            colRight = -System.Math.Max(pos.GetEnd().GetFromBorder(), cellSpacing);
        }
        else
        {
            colLeft = pos.GetStart().GetFromText();
            colRight = pos.GetEnd().GetFromText() - cellSpacing;
        }

        // A fixed-width section ignores the left column margin.
        if (sect.IsFixedWidth())
        {
            colLeft = 0;
        }
        switch (horzAlignment)
        {
            case HorizontalAlignment.Left:
                alignX = -colLeft;
                // Page-relative left alignment adds the page's left offset, and for non-mirrored
                // formats also the end margin's total.
                if (isAbsolutePosPage)
                {
                    alignX += layout.GetPosition().GetLeftOffset();

                    if (!fromCellLeftBorder)
                        alignX += pos.GetEnd().GetTotal();
                }
                break;
            case HorizontalAlignment.Right:
                alignX = colRight;
                if (isAbsolutePosPage)
                {
                    alignX -= layout.GetPosition().GetRightOffset();
                    if (!fromCellLeftBorder)
                        alignX -= pos.GetStart().GetTotal();
                }
                break;
            case HorizontalAlignment.Center:
                // Integer division truncates toward zero; for example, colLeft 5 and colRight 20
                // give (20-5)/2 = 7.
                alignX = (colRight - colLeft) / 2;
                break;
            // Any other alignment falls back to the left value without page offsets.
            default:
                alignX = -colLeft;
                break;
        }

        return alignX;
    }

    private static CellMargins CombineMargins(CellEdgeInfo pos, HorizontalAlignment horzAlignment)
    {
        CellMargins combPos = new CellMargins();

        // Left pairs the outer start with the inner end; Center and Right take the spacing as the
        // end, with the outer or inner start respectively; other alignments set only the start.
        switch (horzAlignment)
        {
            case HorizontalAlignment.Left:
                combPos.SetStart(pos.GetOuterMargins().GetStart());
                combPos.SetEnd(pos.GetInnerMargins().GetEnd());
                break;
            case HorizontalAlignment.Center:
                combPos.SetStart(pos.GetOuterMargins().GetStart());
                combPos.SetEnd(pos.GetSpacing());
                break;
            case HorizontalAlignment.Right:
                combPos.SetStart(pos.GetInnerMargins().GetStart());
                combPos.SetEnd(pos.GetSpacing());
                break;
            default:
                combPos.SetStart(pos.GetOuterMargins().GetStart());
                break;
        }
        return combPos;
    }

    #endregion
    private readonly int mAlignX;
    private int mColX0;
    private int mColX1;
}
