/*
 * Works out, for one table row, the horizontal range and the vertical limits that its cells are
 * laid out within. The constructor reads the row, its parent story and the border widths of the
 * first and last cells. It then takes one of two paths. A streaming row walks back to the first
 * row of its group and clamps an allowed interval. Any other row takes its insets from the cell
 * borders and its bottom padding from the table borders. Both paths end by setting the cell
 * spacing, the start and the height limit.
 */
using System;
using ZenbeMex;

/// <summary>
/// Lays out the cells of a table row.
/// </summary>
internal sealed partial class CellLayout2
{
    private int mCurrentIndex;
    private readonly RowNode mRow;
    private readonly bool mForceOverflow;
    private readonly RowNode mFirstRow;
    private readonly bool mHasLeftPageBorder;
    private readonly int mCellSpacing;
    private readonly int mRowLeft;
    private int mCurrentPosition;
    private PositionedList mItems;
    private Interval mCurrentRange;
    private readonly int mColumnX;
    private readonly int mColumnWidth;
    private readonly int mLeftPaddingPlusLeftMargin;
    private readonly int mRightPaddingPlusRightMargin;
    private readonly int mBottomPadding;
    private readonly int mAvailableWidth;
    private readonly Interval mAllowedRange;

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <param name="ep">The row that this layout is going to work with.</param>
    internal CellLayout2(RowNode ep)
    {
        this.mRow = ep;
        // The widest inner column width comes from the first box measurer, before any of the
        // row-specific branches below.
        mAvailableWidth = LayoutColumnWidthCalculator.DetermineMaximumInnerColumnWidth(GetFirstBoxMeasurer());

        int maxWidth = ep.GetColumnInfo().IsFootnoteColumn()
            ? ep.GetParentStory().GetNarrowedWidth()
            : UnitConverter4.ToLayoutUnits(PreferredWidthResolver.GetPreferredWidth(ep.GetRow()));
        // The row overflows when it is wider than the maximum. A footnote column uses the story's
        // narrowed width, and any other column uses the row's preferred width in layout units. For
        // example, a row 12000 wide against a maximum of 11000 sets mForceOverflow.
        mForceOverflow = ep.GetWidth() > maxWidth;

        mColumnX = ep.GetParentStory().ColumnX;
        mColumnWidth = ep.GetParentStory().GetColumnWidth();

        CellContext context = GetFirstBoxMeasurer().GetContext();
        int borderLeft = BorderMeasure.GetBorderWidth(context.GetFirstCellNode(), BorderType.Left);
        int borderRight = BorderMeasure.GetBorderWidth(context.GetLastCellNode().GetCell(), BorderType.Right);
        int firstCellBorderRight = BorderMeasure.GetBorderWidth(context.GetFirstCellNode(), BorderType.Right);

        // The left page border is kept only in the last initial section column, and only when the
        // row is not streaming at the end of the page.
        mHasLeftPageBorder = ep.GetColumnInfo().IsLastInitialSectionColumn() && !IsRowStreamingAtEndOfPage();
        if (IsRowStreaming())
        {
            // Steps back through previous siblings until it reaches the first row of the group.
            // Each previous node is cast to RowNode.
            RowNode firstRow = ep;
            while (!firstRow.IsFirstInGroup())
                firstRow = (RowNode)firstRow.GetPrevious();
            mFirstRow = firstRow;

            mBottomPadding = 0;
            // The insets are minus half of each border width, truncated toward zero, so a left
            // border of 41 gives -20.
            mLeftPaddingPlusLeftMargin = -borderLeft / 2;
            mRightPaddingPlusRightMargin = -borderRight / 2;

            // A right-to-left cell is placed against the right edge of the reference row: rowLeft
            // + rowWidth - cellWidth. For example, 1000 + 8000 - 2000 = 7000.
            int left = GetReferenceRow().IsRightToLeft()
                ? GetReferenceRow().GetLeft() + GetReferenceRow().GetWidth() - GetCellWidth()
                : GetReferenceRow().GetLeft();
            int right = left + GetCellWidth();
            mRowLeft = left;
            // The indents shrink the range first. The result is then clamped by the minimum left
            // and the maximum right.
            left += GetLeftIndent();
            right -= GetRightIndent();
            left = Math.Max(left, GetMinLeft());
            right = Math.Min(right, GetMaxRight());
            mAllowedRange = new Interval(left, right);
        }
        else
        {
            mFirstRow = ep;
            mLeftPaddingPlusLeftMargin = BorderMeasure.GetLeftInset(GetFirstBoxMeasurer().GetContext().GetFirstCellNode());
            mRightPaddingPlusRightMargin = BorderMeasure.GetRightInset(GetLastRow().GetCellContext().GetLastCellNode().GetCell());

            BorderSet borders = GetLastRow().GetTable().GetFormat().GetBorders();
            mBottomPadding = borders.BottomPadding;
            if (GetLastRow().GetCellContext().IsSpacingApplied())
                mBottomPadding = GetBorderSpacing() + ep.GetCellContext().GetSpacing() * 2 + firstCellBorderRight;

            // The row's left edge here excludes its indent, and non-streaming rows get no allowed
            // interval.
            mRowLeft = ep.GetLeft() - ep.GetIndent();
            mAllowedRange = Interval.Empty;
        }

        // Cell spacing is nonzero only when the reference row has spacing.
        mCellSpacing = GetReferenceRow().HasCellSpacing() ? GetFirstBoxMeasurer().GetSpacing() : 0;
        SetStart(int.MinValue);
        // The limit is the fit limit for a header or footer story. Otherwise it is the story
        // height when height is limited, and the fixed value 1073741823 in every other case.
        SetLimit(GetLastRow().GetParentStory().GetSectionKind() == DocumentPartKinds.HeaderFooter
            ? ((LayoutRow)GetLastRow().GetParentStory()).GetFitLimit()
            : IsHeightLimited() ? GetLastRow().GetParentStory().GetHeight() : 1073741823);
    }
}
