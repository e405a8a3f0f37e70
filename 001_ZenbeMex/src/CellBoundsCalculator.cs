/*
 * Computes, in its constructor, the limits, offsets and span used to lay out a paragraph inside a
 * table cell. It reads the row's height limit and border widths, then takes one of two paths. For
 * a rotated cell it finds the paragraph's first part and derives a padded, clamped span along the
 * anchor. Otherwise it takes indent and border offsets from the cell format and leaves the span
 * empty. Cell spacing, the starting position and the layout limit are set last on both paths.
 */
using System;
using ZenbeMex;

internal sealed partial class CellBoundsCalculator
{
    private int _position;
    private readonly ParagraphNode3 _paragraph;
    private readonly bool _exceedsLimit;
    private readonly ParagraphNode3 _firstParagraph;
    private readonly bool _allowsOverflow;
    private readonly int _cellSpacing;
    private readonly int _top;
    private int _limit;
    private LayoutBase2 _layout;
    private Span _currentSpan;
    private readonly int _containerLeft;
    private readonly int _containerWidth;
    private readonly int _leftBorderOffset;
    private readonly int _rightBorderOffset;
    private readonly int _leftIndent;
    private readonly int _tableWidth;
    private readonly Span _bounds;

    internal CellBoundsCalculator(ParagraphNode3 paragraph)
    {
        _paragraph = paragraph;
        _tableWidth = TableLayout.GetTotalWidth(GetTable());
        int start, end;
        ParagraphNode3 first;
        // Rows with an exact height use the container's available height, and other rows use the
        // row's measured offset converted to layout units. _exceedsLimit records whether the
        // paragraph is taller than this limit.
        int limit = paragraph.GetRowProperties().HasExactHeight()
            ? paragraph.GetContainer().GetAvailableHeight()
            : UnitConverter.ToLayoutUnits(RowLayoutFitter.MeasureOffset(paragraph.GetRowNode()));
        _exceedsLimit = paragraph.GetHeight() > limit;
        _containerLeft = paragraph.GetContainer().Left;
        _containerWidth = paragraph.GetContainer().GetWidth();
        TableCell cell = GetTable().GetLeadCell();
        int leftBorder = TableLayoutMath.GetBorderWidth(cell.GetFirstCell(), BorderType.Left);
        int rightBorder = TableLayoutMath.GetBorderWidth(cell.GetLastCell().GetCellNode(), BorderType.Right);
        int innerBorder = TableLayoutMath.GetBorderWidth(cell.GetFirstCell(), BorderType.Right);
        // Overflow is allowed only when the row permits it and the paragraph is outside a header
        // or footer.
        _allowsOverflow = paragraph.GetRowProperties().AllowsOverflow() && !IsInHeaderFooter();
        if (IsRotated())
        {
            first = paragraph;
            while (!first.IsFirstPart())
            {
                first = (ParagraphNode3)first.GetPreviousPart();
            }
            _firstParagraph = first;
            _leftIndent = 0;
            _leftBorderOffset = -leftBorder / 2;
            _rightBorderOffset = -rightBorder / 2;
            // A reversed anchor puts the span at its far end. With anchor top 100, height 500 and
            // rotated width 200, start is 400 and end is 600; without reversal they are 100 and
            // 300. _top keeps the start from before padding and clamping.
            start = GetAnchor().IsReversed()
                ? GetAnchor().GetTop() + GetAnchor().GetHeight() - GetRotatedWidth()
                : GetAnchor().GetTop();
            end = start + GetRotatedWidth();
            _top = start;
            start += GetStartPadding();
            end -= GetEndPadding();
            start = Math.Max(start, GetMinimumStart());
            end = Math.Min(end, GetMaximumEnd());
            _bounds = new Span(start, end);
        }
        else
        {
            _firstParagraph = paragraph;
            _leftBorderOffset = TableLayoutMath.ComputeLeftOffset(GetTable().GetLeadCell().GetFirstCell());
            _rightBorderOffset = TableLayoutMath.ComputeRightEdge(GetCellParagraph().GetOwnerCell().GetLastCell().GetCellNode());
            CellFormat2 cellFormat = GetCellParagraph().GetParent().GetRowFormat().GetCellFormat();
            _leftIndent = cellFormat.GetLeftPadding();
            if (GetCellParagraph().GetOwnerCell().IsLeadingIndentApplied())
            {
                // An applied leading indent replaces the left padding: left border width plus
                // twice the indent plus the inner border. For example, border 10, indent 5 and
                // inner border 4 give 24.
                _leftIndent = GetLeftBorderWidth() + paragraph.GetOwnerCell().GetLeadingIndent() * 2 + innerBorder;
            }
            _top = paragraph.GetTop() - paragraph.GetSpacingBefore();
            _bounds = Span.Empty;
        }
        _cellSpacing = GetAnchor().HasCellSpacing() ? GetTable().GetCellSpacing() : 0;
        // The position starts at int.MinValue. Header and footer containers take their limit from
        // the row layout, and other containers use their bottom when HasContainerLimit holds, or
        // 1073741823 otherwise.
        SetPosition(int.MinValue);
        SetLimit(GetCellParagraph().GetContainer().GetKind() == LayoutElementKinds.HeaderFooter
            ? ((TableRowLayout)GetCellParagraph().GetContainer()).GetLayoutLimit()
            : HasContainerLimit() ? GetCellParagraph().GetContainer().GetBottom() : 1073741823);
    }
}
