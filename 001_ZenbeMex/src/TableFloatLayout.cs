/*
 * Computes where a floating table's range of rows goes inside its anchor, a page, a cell or
 * another container, and how many of those rows fit. MeasureBounds drives the work: ComputeLeft
 * sets the horizontal position, and ComputeTop calls ComputeVerticalStart and ApplyPageFit, which
 * may shorten the range through PlaceNextElement or SetLastElement. Heights are therefore measured
 * again afterwards. Many rules switch on the section's legacy-layout setting. The padding cache
 * lives here and is dropped by ClearLayoutCache, while the HorizontalPlacement object is stored on
 * the section.
 */
using System;
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Places a floating table relative to its page, column, cell or anchoring paragraph.
/// </summary>
internal sealed partial class TableFloatLayout : FloatingLayoutBase
{
    private LayoutCache layoutCache;

    /// <summary>
    /// A null first or last element is replaced by the left border of the section's first row or
    /// the right border of its last row.
    /// </summary>
    private TableFloatLayout(TableLayoutNode table, ParagraphNode3 first, ParagraphNode3 last)
        : base(table, table.GetLayoutState().GetOwner(), ResolveFirst(table, first), ResolveLast(table, last))
    {
        Initialize();
    }

    /// <summary>
    /// SpacingLimit returns this value, converted from 17.999 points to layout units.
    /// </summary>
    private static readonly int SpacingLimitValue = UnitConverter.PointsToUnits(17.999);

    internal static readonly int HalfSpacing = UnitConverter.PointsToUnits(0.5);

    internal static readonly int ThreeQuarterSpacing = UnitConverter.PointsToUnits(0.75);

    internal override void LayoutChildren()
    {
        TableLayouter layouter = new TableLayouter();
        // Walks forwards through rows from the first element and stops once the last element
        // has been laid out; a null row ends the walk early.
        for (StyledNode node = (StyledNode)FirstElement(); node != null; node = (StyledNode)((ParagraphNode3)node).NextRow())
        {
            // Every row is attached to the first element's container and given this layout as its
            // style data before the layouter runs.
            node.AttachTo(FirstElement().GetContainer());
            ParagraphNode3 row = (ParagraphNode3)node;
            row.SetStyleData(this);
            layouter.LayoutTable(row);
            // Layout can detach the current last element; it is then reset to the right border of
            // the section's last row so the loop still has a stop point.
            if (!LastElement().HasParent())
            {
                SetLastElement(GetSection().GetLastRow().GetRightBorder());
            }

            if ((object)node == (object)LastElement())
            {
                break;
            }
        }
    }

    internal override int ElementId()
    {
        return 21595;
    }

    internal TableLayoutNode GetSection()
    {
        return (TableLayoutNode)GetOwnerNode();
    }

    internal override bool IsParagraphRelative
    {
        get
        {
            // Outside legacy layout, only paragraph-relative tables anchored at the top qualify;
            // legacy layout accepts anything except a first element that is an end marker inside
            // an end-marker container.
            if (!GetSection().GetSettings().IsLegacyLayout())
            {
                return GetPosition().GetRelativeVertical() == RelativeVerticalPosition.Paragraph && IsAnchorAtTop();
            }

            return IsNotAtEnd();
        }
    }

    internal bool CanFitWrapped()
    {
        if (!IsRowLayout())
        {
            return false;
        }

        // Only row layouts placed relative to the paragraph with a negative vertical offset pass
        // this check; cells then defer to CanPlaceNested.
        if (!(GetPosition().GetRelativeVertical() == RelativeVerticalPosition.Paragraph && GetPosition().GetVerticalOffset() < 0))
        {
            return false;
        }

        if (IsInCell())
        {
            return CanPlaceNested();
        }

        return GetSection().GetSettings().IsLegacyLayout() && IsNotAtEnd();
    }

    internal override void ClearLayoutCache()
    {
        base.ClearLayoutCache();
        // Dropping the cache makes the next GetLayoutCache rebuild it with the current horizontal
        // alignment.
        layoutCache = null;
    }

    internal override int SpacingLimit()
    {
        return SpacingLimitValue;
    }

    internal bool IsSplitAcrossPages()
    {
        if (GetAnchor().GetSettings().IsSimpleLayout())
        {
            return false;
        }

        if (!FirstElement().GetStory().AllowsSplit())
        {
            return false;
        }

        // A parent with more than one column blocks splitting only outside a cell: two columns
        // outside a cell gives false, but inside one gives true.
        bool multiColumn = ((BoundsInfo)FirstElement().GetParentNode().GetLayoutInfo()).GetColumns().Count() > 1 && !IsInCell();
        return !multiColumn;
    }

    /// <summary>
    /// UpdateFitAt passes this result to SetDoesNotFit, so true marks the table as not fitting;
    /// only legacy, on-page, single-column, non-paragraph-relative tables can return true.
    /// </summary>
    internal bool FitsWithinLine(int position)
    {
        if (!FirstElement().GetSettings().IsLegacyLayout())
        {
            return false;
        }

        if (!IsOnPage())
        {
            return false;
        }

        if (((LayoutColumn)FirstElement().FindAncestor(LayoutElementKinds.Column)).GetMarker().GetColumns().Count() > 1)
        {
            return false;
        }

        if (GetPosition().GetRelativeVertical() == RelativeVerticalPosition.Paragraph)
        {
            return false;
        }

        int contentTop = GetContentTop();
        if (!IsInCell())
        {
            ParagraphNode3 last = (ParagraphNode3)LastElement();
            // When the range ends at the table's last right-border cell and the page holds the
            // whole height from the content top, the table is left as fitting: end 10000, content
            // top 2000 and height 5000 give 8000 >= 5000, so false.
            if ((object)last == (object)last.Table().GetRowNode().GetLastRow().GetRightBorderCell())
            {
                PageNode page = (PageNode)GetAnchor();
                int height = LastElement().Bottom() - FirstElement().Top();
                if (page.EndPosition() - contentTop >= height)
                {
                    return false;
                }
            }
        }

        return position < contentTop;
    }

    internal void AdjustRectToParent()
    {
        if (!HasBounds())
        {
            return;
        }

        // Left, top and width are kept; height runs from the first top to the last bottom plus the
        // table width when there is a table offset, so top 100, bottom 600 and width 20 give 520.
        int height = LastElement().Bottom() - FirstElement().Top();
        ParagraphNode3 first = (ParagraphNode3)FirstElement();
        if (first.HasTableOffset())
        {
            height += first.GetParentTable().GetTotalWidth();
        }

        LayoutRect bounds = GetBounds();
        LayoutRect adjusted = new LayoutRect(bounds.Left(), bounds.Top(), bounds.Width(), height);
        SetBounds(adjusted);
    }

    internal bool PlaceNextElement(int available)
    {
        // A negative space is treated as 0.
        available = Math.Max(available, 0);
        ParagraphNode3 row, lastFitting, next;
        int used = 0;
        lastFitting = null;
        for (row = (ParagraphNode3)FirstElement(); row != null; row = row.NextRow())
        {
            // A row counts as fitting when the height used so far plus its trailing space fits,
            // and its full height is then added: with 1000 available, height 400 and trailing 450,
            // rows one and two fit at 450 and 850, and row three at 1250 goes to TryFit with 200
            // left.
            if (used + row.TrailingSpace() <= available)
            {
                used += row.Height();
                lastFitting = row;
                if ((object)row == (object)LastElement())
                {
                    break;
                }

                continue;
            }

            int remaining = available - used;
            LayoutState3 state = Justifier.TryFit(row, remaining, true);
            if (state != LayoutState3.NotFitted && state != LayoutState3.Empty)
            {
                lastFitting = row;
            }

            // If even the first row cannot be partly fitted, the method returns false and
            // LastElement is left unchanged.
            if (lastFitting == null)
            {
                break;
            }

            SetLastElement(lastFitting);
            next = lastFitting.NextRow();
            // A following row that still shares this layout's style data gets its own layout, and
            // its cells are invalidated so they are measured again.
            if (next != null && (object)next.GetStyleData() == (object)lastFitting.GetStyleData())
            {
                next.SetStyleData((FloatingLayoutBase)CreateLayoutFor(next));
            }

            ResetCellLayouts(next);
            break;
        }

        return lastFitting != null;
    }

    private void ResetCellLayouts(LayoutEntity2 entity)
    {
        // Does nothing for a null entity, for an entity that is not a row, or for one outside a
        // column container.
        if (!(entity is ParagraphNode3) || !(entity.GetContainer() is LayoutColumn))
        {
            return;
        }

        for (CellNode cell = ((ParagraphNode3)entity).FirstCellNode(); !cell.IsRowEnd(); cell = cell.NextSibling() as CellNode)
        {
            cell.GetContentLayout().Invalidate();
            cell.GetBorderLayout().Invalidate();
        }
    }

    private bool ShouldMoveWhole(int available, int fullAvailable)
    {
        ParagraphNode3 first = (ParagraphNode3)FirstElement();
        if (first.GetSettings().IsLegacyLayout())
        {
            return false;
        }

        CellFormatProps props = first.Table().GetCellProperties();
        // A row height counts only when the height rule is not Auto, and the larger of it and the
        // minimum height is what must fit.
        int exactHeight = props.GetHeightRule() == HeightRule.Auto ? 0 : props.GetHeight();
        int required = Math.Max(first.MinimumHeight(), exactHeight);
        bool fitsFull = fullAvailable >= first.TrailingSpace();
        bool tooTall = required > available;
        bool movable = IsSplitAcrossPages() || (object)FirstElement() == (object)LastElement();
        // The whole range moves only when the first row's trailing space fits from the content
        // top, the needed height exceeds the space at the current top, and splitting is allowed or
        // the range is one element: needed 800, available 500, full 1200 and trailing 700 give
        // true.
        return fitsFull & tooTall & movable;
    }

    private void CheckFitsOnPage(LayoutRect bounds)
    {
        // Fixed, off-page, non-row and header-row ranges are never flagged here.
        if (IsFixed())
        {
            return;
        }

        if (!IsOnPage())
        {
            return;
        }

        ParagraphNode3 first = (ParagraphNode3)FirstElement();
        if (!first.IsTableRow())
        {
            return;
        }

        if (first.IsHeaderRow())
        {
            return;
        }

        PageNode page = (PageNode)GetAnchor();
        bool fits = bounds.Bottom() <= page.EndPosition();
        SetDoesNotFit(!fits);
    }

    protected override void LayoutRowElement(LayoutRect bounds, bool checkPage)
    {
        if (IsInCell())
        {
            return;
        }

        // Inside a cell nothing is checked; otherwise the optional page-bottom check runs before
        // the position-based check of the top edge.
        if (checkPage)
        {
            CheckFitsOnPage(bounds);
        }

        UpdateFitAt(bounds.Top());
    }

    private void UpdateFitAt(int position)
    {
        if (IsFixed())
        {
            return;
        }

        SetDoesNotFit(FitsWithinLine(position));
    }

    protected override bool CanWrapNext()
    {
        // Returns false only for main-text tables positioned relative to their paragraph.
        return !IsInMainText() || GetPosition().GetRelativeVertical() != RelativeVerticalPosition.Paragraph;
    }

    private bool IsInMainText()
    {
        return GetSection().GetStory().GetStoryType() == StoryType.MainText;
    }

    private bool IsNotAtEnd()
    {
        return !(FirstElement().IsEndMarker() && FirstElement().GetContainer().IsEndMarker());
    }

    protected override LayoutRect MeasureBounds()
    {
        ParagraphNode3 first = (ParagraphNode3)FirstElement();
        int height;
        LayoutRect result;
        TableCell cell = first.Table();
        int width = TableLayout.GetLeadingWidth(cell);
        LayoutRect proposed;
        int adjustedHeight;
        int left = ComputeLeft(width);
        height = LastElement().Bottom() - FirstElement().Top();
        // The fit flag is cleared before ComputeTop because ApplyPageFit sets it again and may
        // shorten the range, so height is measured again right after.
        SetDoesNotFit(false);
        int top = ComputeTop(height);
        height = LastElement().Bottom() - FirstElement().Top();
        if (first.HasTableOffset())
        {
            height += cell.GetRowNode().GetTotalWidth();
        }

        proposed = new LayoutRect(left, top, width, height);
        result = FitBounds(proposed);
        // When FitBounds moves the top, the page fit is redone at the new top with a content top
        // of 0, and only a changed height replaces the result's height.
        if (!IsFixed() && proposed.Top() != result.Top())
        {
            adjustedHeight = ApplyPageFit(height, 0, result.Top());
            if (height != adjustedHeight)
            {
                result = new LayoutRect(result.Left(), result.Top(), result.Width(), adjustedHeight);
            }
        }

        return result;
    }

    private int ComputeLeft(int width)
    {
        int left;
        if (IsInCell())
        {
            left = ComputeLeftPosition(width);
        }
        else
        {
            left = ComputeLeftPosition(width, 0);
            left = AlignHorizontally(left, width);
        }

        // The alignment indent is added after the cell or page position, so it applies in both
        // cases.
        left += ComputeAlignmentIndent();
        return left;
    }

    private int AlignHorizontally(int left, int width)
    {
        HorizontalPlacement placement = GetPlacement();
        left += placement.GetAlignedOffset();
        // Fixed-width sections get no shift; others shift by the negated computed start, and only
        // left or unaligned tables use it, while right-aligned ones are clamped to the reference
        // width.
        int shift = GetSection().IsFixedWidth() ? 0 : -placement.ComputedStart();
        int limit = width - placement.VerticalShift();
        HorizontalAlignment alignment = GetPosition().GetAlignment();
        if (alignment == HorizontalAlignment.Right)
        {
            left = ClampPosition(left, limit, GetReferenceArea().Width());
        }
        else if (alignment == HorizontalAlignment.Left || alignment == HorizontalAlignment.None)
        {
            left = ApplyOffset(left, shift);
        }

        return left;
    }

    private int ComputeTop(int height)
    {
        int start = ComputeVerticalStart(height);
        if (IsRowLayout())
        {
            int top = ComputeTopPosition(start);
            if (!IsInCell() && GetSection().GetSettings().IsLegacyLayout() && GetPosition().GetRelativeVertical() != RelativeVerticalPosition.Paragraph)
            {
                // The return value is discarded here; the call is made for its updates to the last
                // element and the fit flag.
                ApplyPageFit(start, GetContentTop(), top);
            }

            return top;
        }

        // Non-row ranges start at the anchor's content offset, or at the page start when the
        // anchor is a page.
        if (GetAnchor().Kind() != LayoutElementKinds.Page)
        {
            return GetAnchor().ContentOffset;
        }

        return ((PageNode)GetAnchor()).StartPosition();
    }

    internal bool IsRowLayout()
    {
        return ((ParagraphNode3)FirstElement()).IsTableRow();
    }

    private int ComputeVerticalStart(int height)
    {
        if (IsInCell())
        {
            // Returns the height ApplyPageFit reports, or the given height inside a cell;
            // ComputeTop passes that value to ComputeTopPosition.
            return height;
        }

        int contentTop, top;
        if (IsRowLayout())
        {
            contentTop = GetContentTop();
            top = contentTop;
            // With content top 300 and vertical offset -500, non-legacy layout gives max(-200, 0)
            // = 0, legacy anchored at the top ignores the offset and gives 300, and legacy
            // otherwise gives -200.
            if (GetPosition().GetRelativeVertical() == RelativeVerticalPosition.Paragraph && IsSplitAcrossPages())
            {
                if (GetSection().GetSettings().IsLegacyLayout())
                {
                    int offset = GetPosition().GetVerticalOffset();
                    if (GetPosition().GetVerticalOffset() < 0 && IsAnchorAtTop())
                    {
                        offset = 0;
                    }

                    top = contentTop + offset;
                }
                else
                {
                    top = Math.Max(contentTop + GetPosition().GetVerticalOffset(), 0);
                }
            }
        }
        else
        {
            contentTop = ((PageNode)GetAnchor()).StartPosition();
            ParagraphNode3 first = (ParagraphNode3)FirstElement();
            if (first.HasTableOffset())
            {
                // Page-anchored non-row ranges start below the page start by the table's total
                // width when the first row has a table offset.
                contentTop += first.Table().GetRowNode().GetTotalWidth();
            }

            top = contentTop;
        }

        return ApplyPageFit(height, contentTop, top);
    }

    private int ApplyPageFit(int height, int contentTop, int top)
    {
        if (IsInCell())
        {
            return height;
        }

        if (!IsOnPage())
        {
            return height;
        }

        bool fits;
        int available;
        PageNode page = (PageNode)GetAnchor();
        bool split = IsSplitAcrossPages();
        int fullAvailable;
        bool rowNotParagraph = IsRowLayout() && GetPosition().GetRelativeVertical() != RelativeVerticalPosition.Paragraph;
        // Row ranges not positioned relative to the paragraph and not split are limited by the
        // page bottom; all others use the page end position.
        int limit = split || !rowNotParagraph ? page.EndPosition() : page.Bottom();
        // available is measured from the proposed top and fullAvailable from the content top: a
        // limit of 10000 with top 9000 leaves 1000.
        available = limit - top;
        fullAvailable = limit - contentTop;
        if (ShouldMoveWhole(available, fullAvailable))
        {
            SetLastElement(FirstElement());
        }
        else if (split && available >= 0 && !CanFitWrapped())
        {
            fits = PlaceNextElement(available);
            if (GetPosition().GetRelativeVertical() == RelativeVerticalPosition.Paragraph && GetPosition().GetVerticalOffset() < 0 && !GetSection().GetSettings().IsLegacyLayout())
            {
                int placedHeight = LastElement().Top() + LastElement().TrailingSpace() - FirstElement().Top();
                // Outside legacy layout, a paragraph-relative table with a negative offset also
                // fails when the rows placed exceed the space from the content top.
                fits = fits && !(placedHeight > fullAvailable);
            }

            if (!fits)
            {
                // A failed placement still counts as fitting when the table is not
                // paragraph-relative, and the range is then cut down to its first element.
                fits = GetPosition().GetRelativeVertical() != RelativeVerticalPosition.Paragraph;
                if (fits)
                {
                    SetLastElement(FirstElement());
                }
            }

            SetDoesNotFit(!fits);
        }
        else
        {
            bool fitsHeight = available >= height;
            SetDoesNotFit(!fitsHeight);
        }

        MarkNextRow((ParagraphNode3)LastElement());
        // Returns the height from the first element's top to the last element's top plus its
        // trailing space, measured after any shortening above.
        return LastElement().Top() + LastElement().TrailingSpace() - FirstElement().Top();
    }

    private void MarkNextRow(ParagraphNode3 row)
    {
        LayoutEntity2 next = row.NextSibling();
        if (next == null || next.Kind() != LayoutElementKinds.Row)
        {
            return;
        }

        ParagraphNode3 nextRow = (ParagraphNode3)next;
        // The following row is flagged for layout only when both rows share the same grandparent.
        if ((object)nextRow.GetParentNode().GetParentNode() == (object)row.GetParentNode().GetParentNode())
        {
            nextRow.SetFlag(ChangeFlags.Layout);
        }
    }

    private int ComputeAlignmentIndent()
    {
        if (GetSection().GetSettings().IsLegacyLayout())
        {
            return 0;
        }

        if (GetSection().IsFixedWidth())
        {
            return 0;
        }

        // Right-aligned tables are indented by the whole available width, so 1000 units gives
        // 1000.
        int indent = GetSection().GetLayoutState().GetAvailableWidth();
        HorizontalAlignment alignment = GetHorizontalAlignment();
        if (alignment == HorizontalAlignment.Center)
        {
            // A centred table is indented by half the available width. For example, 1000 units
            // gives 500, and a left-aligned table gets 0.
            indent /= 2;
        }
        else if (alignment != HorizontalAlignment.Right)
        {
            indent = 0;
        }

        return indent;
    }

    protected override LayoutRect InflateBounds(LayoutRect bounds)
    {
        int left = GetLayoutCache().LeftPadding();
        int right = GetLayoutCache().RightPadding();
        int top = GetPosition().GetDistanceTop();
        // Widens by the cached left and right padding and grows by the top and bottom distances:
        // left 100, width 500 and padding 10 and 20 give left 90 and width 530.
        int width = bounds.Width() + left + right;
        return new LayoutRect(bounds.Left() - left, bounds.Top() - top, width, bounds.Height() + top + GetPosition().GetDistanceBottom());
    }

    protected override int ClampToExactHeight(int top, int height)
    {
        CellFormatProps props = ((CellNode)GetAnchor()).GetRow().Table().GetCellProperties();
        int offset = GetAnchor().ContentOffset;
        // Applies only to an Exactly height rule and keeps the top at or below the content offset:
        // height 1000, offset 100, top 700 and table height 400 exceed 900, so top becomes
        // max(100, 500) = 500.
        if (props.GetHeightRule() == HeightRule.Exactly && top + height > props.GetHeight() - offset)
        {
            top = Math.Max(GetAnchor().ContentOffset, props.GetHeight() - offset - height);
        }

        return top;
    }

    protected override int ApplyBorderShift(int left, int width)
    {
        if (!IsInCell())
        {
            return left;
        }

        CellNode cell = (CellNode)GetAnchor();
        int halfBorder = TableLayoutMath.GetBorderWidth(cell.GetTableCellNode(), BorderType.Right) / 2;
        // The usable right limit is the cell width less half its right border, so 2000 with a 40
        // border gives 1980.
        int limit = cell.Width() - halfBorder;
        int right = ComputeRightEdge(width);
        return ClampPosition(left, right, limit);
    }

    private int ComputeRightEdge(int width)
    {
        TableCell cell;
        int overhang;
        TableCellNode lastNode;
        int leftBorder = TableLayoutMath.GetBorderWidth(((ParagraphNode3)FirstElement()).Table().GetRowNode().GetFirstRow().GetFirstCell(), BorderType.Left) / 2;
        int leftShift = Math.Max(0, leftBorder);
        overhang = 0;
        // Walks back through previous cells and keeps the largest amount by which any last cell's
        // right edge passes the width, never less than 0.
        for (cell = ((ParagraphNode3)FirstElement()).Table(); cell != null; cell = cell.GetPreviousCell())
        {
            lastNode = cell.GetLastCell().GetNextNode();
            int rightBorder = TableLayoutMath.GetBorderWidth(lastNode, BorderType.Right) / 2;
            int edge = lastNode.GetLeadingBorderWidth() + lastNode.GetCachedWidth() + rightBorder;
            overhang = Math.Max(overhang, edge - width);
        }

        // Width 1000, edges 1050 and 980 and a left border of 20 give 1000 + 10 + 50 = 1060.
        return width + leftShift + overhang;
    }

    private static LayoutEntity2 ResolveFirst(TableLayoutNode table, LayoutEntity2 first)
    {
        if (first != null)
        {
            return first;
        }

        return table.GetFirstRow().GetLeftBorder();
    }

    private static LayoutEntity2 ResolveLast(TableLayoutNode table, LayoutEntity2 last)
    {
        if (last != null)
        {
            return last;
        }

        return table.GetLastRow().GetRightBorder();
    }

    private HorizontalPlacement GetPlacement()
    {
        // The placement is created once per section with the alignment at that moment, then reused
        // by later calls.
        if (GetSection().GetBorderSet() == null)
        {
            GetSection().SetBorderSet(new HorizontalPlacement(this, GetHorizontalAlignment()));
        }

        return GetSection().GetBorderSet();
    }

    private LayoutCache GetLayoutCache()
    {
        if (layoutCache == null)
        {
            layoutCache = new LayoutCache(this, GetHorizontalAlignment());
        }

        return layoutCache;
    }

    internal override int GetContentTop()
    {
        ParagraphNode3 first = (ParagraphNode3)FirstElement();
        // Returns 0 unless the first row starts a new story inside a positioned parent.
        if (!first.StartsNewStory() || !first.GetParentNode().IsPositioned())
        {
            return 0;
        }

        Point origin;
        int offset;
        if (!IsInCell())
        {
            origin = FirstElement().GetContainer().GetOffset();
            offset = origin.Y;
        }
        else
        {
            offset = 0;
        }

        // Merged previous siblings are skipped, and the first non-merged one's bottom plus the
        // container offset is returned; with none, the container's content offset is used instead.
        for (LayoutEntity2 previous = FirstElement().PreviousSibling(); previous != null; previous = previous.PreviousSibling())
        {
            if (!TableHelper2.HasMerge(previous))
            {
                return previous.Bottom() + offset;
            }
        }

        return FirstElement().GetContainer().ContentOffset + offset;
    }
}
