/*
 * Works out where a comment's range sits on a page and lays out its parts. Layout walks the nodes
 * after the comment field with a cursor and lays out one ChartAxisLayoutCache each time the owner
 * node changes. GetCommentBounds builds the rectangles. A story with no previous sibling gets one
 * slot from its own line. Otherwise each end that lies on another page is clipped to the balloon's
 * page by FindBoundaryEntity, and the range is measured by GetRangeBounds. Extra per-line slots
 * are added when the range starts on another page inside a vertically merged table cell.
 */
#pragma warning disable CS0109

internal sealed partial class CommentRangeLayout : LayoutElement
{
    internal CommentRangeLayout(CommentFieldInfo field) : base(field)
    {
    }

    internal override void Layout(DocumentVisitor4 visitor)
    {
        visitor.BeginVisit(this);
        // Only a change of owner node starts a new child layout, so a run of nodes sharing an
        // owner gives one child. For example, nodes A1 and A2 (owner A) then B1 (owner B) give two
        // children, placed at A1 and B1.
        LayoutNode2 lastLine = null;
        CommentFieldInfo nodeAncestor = (CommentFieldInfo)GetSource();
        NodeCursor3 cursor = new NodeCursor3(nodeAncestor);
        while (cursor.MoveNext())
        {
            // The walk ends at the field's own shape, so nodes after the shape are never laid out.
            if (cursor.GetCurrent() == nodeAncestor.GetShape())
                break;

            if (lastLine == null || cursor.GetCurrent().GetOwnerNode() != lastLine.GetOwnerNode())
            {
                lastLine = cursor.GetCurrent();
                ChartAxisLayoutCache gridAdapter = new ChartAxisLayoutCache(cursor.GetCurrent());
                // The child is placed at the current node's left edge and the cursor's current Y,
                // converted to float units.
                gridAdapter.SetPosition(UnitConverter.ToFloat(new System.Drawing.Point(cursor.GetCurrent().Left(), cursor.GetCurrentY())));
                gridAdapter.Layout(visitor);
            }
        }

        visitor.EndVisit(this);
    }

    internal CommentFieldInfo GetTable() => (CommentFieldInfo)GetSource();

    /// <summary>
    /// The origin is always 0,0, so these bounds carry only the element's size.
    /// </summary>
    internal override System.Drawing.RectangleF Bounds => new System.Drawing.RectangleF(0, 0, this.GetWidth(), this.GetHeight());

    /// <summary>
    /// True when the story has no next sibling, or when that sibling lies on the balloon's page.
    /// </summary>
    internal bool IsStartOfRow(BalloonLayoutElement balloon)
    {
        CommentStory story = this.GetRowInfo();
        return story.NextSibling4() == null || story.NextSibling4().AsPage() == balloon.GetLayoutNode();
    }

    /// <summary>
    /// Mirrors IsStartOfRow but tests the previous sibling.
    /// </summary>
    internal bool IsEndOfRow(BalloonLayoutElement balloon)
    {
        CommentStory story = this.GetRowInfo();
        return story.PrevSibling() == null || story.PrevSibling().AsPage() == balloon.GetLayoutNode();
    }

    internal PageNode GetOwner() => GetSource().AsPage();

    internal bool IsFirstRow() => this.GetRowInfo().IsMarked();

    internal bool IsLastRow() => this.GetRowInfo().IsFlagged2();

    /// <summary>
    /// Most members here go through this cast of the source's span parent to BoxMetrics, so they
    /// all need that parent to be one.
    /// </summary>
    internal CommentStory GetRowInfo() => ((BoxMetrics)GetSource().GetSpanParent()).Story;

    /// <summary>
    /// Returns null when the story or its owner is null, thanks to the null-conditional chain.
    /// </summary>
    internal ZenbeMex.Comment GetComment() => this.GetRowInfo()?.GetOwner()?.GetComment();

    internal System.Collections.Generic.IList<System.Drawing.RectangleF> GetRectangles(BalloonLayoutElement balloon)
    {
        System.Drawing.RectangleF bounds, anchorBounds;
        // Page positions are always requested here. Both out rectangles are discarded and only the
        // slot rectangles are returned.
        var slots = this.GetCommentBounds(balloon, true, out bounds, out anchorBounds);
        var rectangles = new System.Collections.Generic.List<System.Drawing.RectangleF>();

        foreach (LayoutSlot slot in slots)
            rectangles.Add(slot.GetBounds());

        return rectangles;
    }

    internal System.Collections.Generic.IList<LayoutSlot> GetCommentBounds(BalloonLayoutElement balloon, bool usePagePosition, out System.Drawing.RectangleF bounds, out System.Drawing.RectangleF anchorBounds)
    {
        CommentStory story = this.GetRowInfo();
        System.Collections.Generic.IList<LayoutSlot> slots;
        var first = story.PrevSibling();
        var last = story.NextSibling4();
        slots = new System.Collections.Generic.List<LayoutSlot>();

        // With no previous sibling, the story is measured on its own line. Both out values get the
        // anchor rectangle, while the slot gets the rectangle built from the chosen origin.
        if (first == null)
        {
            System.Drawing.RectangleF singleAnchor, singleBounds;
            GetSingleBounds(story, usePagePosition, out singleBounds, out singleAnchor);
            slots.Add(new LayoutSlot(story, singleBounds));
            bounds = singleAnchor;
            anchorBounds = singleAnchor;
            return slots;
        }

        // This is computed before first is replaced, so the merged-cell test below still reflects
        // where the range really starts.
        bool startsOnOtherPage = first.AsPage() != balloon.GetLayoutNode();

        if (startsOnOtherPage)
            first = FindBoundaryEntity(this.GetRowInfo(), balloon, true);

        if (last.AsPage() != balloon.GetLayoutNode())
            last = FindBoundaryEntity(this.GetRowInfo(), balloon, false);

        slots = GetRangeBounds(first, last, usePagePosition, out bounds, out anchorBounds);

        // The merged-cell rectangles use the story's own siblings, not the ends clipped to this
        // page.
        if (IsInVerticallyMergedCell((LayoutEntity)story.PrevSibling()) && startsOnOtherPage)
            foreach (LayoutSlot slot in GetMergedCellRectangles((LayoutEntity)story.PrevSibling(), (LayoutEntity)story.NextSibling4()))
                slots.Add(slot);

        return slots;
    }

    private static void GetSingleBounds(CommentStory story, bool usePagePosition, out System.Drawing.RectangleF bounds, out System.Drawing.RectangleF anchorBounds)
    {
        LayoutNode2 line = story.GetLine();
        System.Drawing.Point position;
        int height = line.ContentHeight();
        // The anchor always uses the page position. The bounds origin is either that same position
        // or one relative to the line's container.
        position = GetPagePosition((LayoutEntity2)story);
        CellNode cell;
        System.Drawing.Point origin = usePagePosition ? position : GetRelativePosition(line, (LayoutEntity2)story);
        cell = line.AsCell();

        // The table-cell adjustment moves only the anchor position. Height is passed by ref, so a
        // changed height affects both rectangles.
        if (story.IsMarked() && cell != null)
            position = AdjustForTableCell(position, line, cell, ref height);

        bounds = UnitConverter.ToFloat(new System.Drawing.Rectangle(origin.X, origin.Y, story.Width(), height));
        anchorBounds = UnitConverter.ToFloat(new System.Drawing.Rectangle(position.X, position.Y, story.Width(), height));
    }

    /// <summary>
    /// Returns the unchanged position when the cell has no table or no following line is found.
    /// Otherwise it chooses between three cases: a line outside any cell, a line in the same span
    /// as an inner table, or a row-based position.
    /// </summary>
    private static System.Drawing.Point AdjustForTableCell(System.Drawing.Point position, LayoutNode2 line, CellNode cell, ref int height)
    {
        TableCell table = cell.GetCellNode().Table();
        if (FormatHelper.IsNull(table))
            return position;

        line = FindTableLine(line, cell.GetCellNode().Table().GetRowNode());
        if (line == null)
            return position;

        // The following line is not in a cell, so its page position and content height are used.
        if (line.GetContainer().Kind() != LayoutElementKinds.Cell)
        {
            height = line.ContentHeight();
            return GetPagePosition(line);
        }

        var tableNode = table.GetRowNode();
        // For an inner table whose line shares the table's span parent, the full line height is
        // used rather than the content height.
        if (tableNode.IsInnerTable() && line.GetContainer().GetSpanParent() == tableNode.GetSpanParent())
        {
            height = line.Height();
            return GetPagePosition(line);
        }

        int left;
        System.Drawing.Point rowPosition = GetPagePosition((LayoutEntity2)((CellNode)line.GetContainer()).GetRow());
        // Left comes from the row when the table's layout state is active or the table is inner.
        // Otherwise it comes from the enclosing column.
        if (tableNode.GetLayoutState().IsActive() || tableNode.IsInnerTable())
            left = rowPosition.X;
        else
            left = ((LayoutColumn)line.FindAncestor(LayoutElementKinds.Column)).Left();

        height = line.GetContainer().Height();

        var parentTable = ((TableCellNode)line.GetContainer().GetSpanParent()).Table().GetRowNode();
        // Height becomes 0 when the line's cell belongs to a different table and this table has a
        // last row.
        if (parentTable != null && parentTable != tableNode && !FormatHelper.IsNull(tableNode.GetLastRow()))
            height = 0;

        return new System.Drawing.Point(left, rowPosition.Y);
    }

    /// <summary>
    /// Takes the line after the given one. When there is none and the table is inner, it climbs to
    /// the outer table through the first row's left border cell, and recurses outward when the
    /// outer table has no line.
    /// </summary>
    private static LayoutNode2 FindTableLine(LayoutNode2 line, TableLayoutNode table)
    {
        line = LayoutNode2.GetFollowing(line);
        if (line == null && table.IsInnerTable())
        {
            TableLayoutNode outerTable = ((CellNode)table.GetFirstRow()
                .GetLeftBorderCell().GetContainer()).GetRow().Table().GetRowNode();

            line = LayoutNode2.GetForTable(outerTable);
            if (line == null)
                return FindTableLine(null, outerTable);
        }

        return line;
    }

    /// <summary>
    /// Walks lines from the first entity's line while they sit in a cell of a table with a vertical
    /// merge start. Each accepted line gives one slot spanning start.Left to end.Right, with
    /// start's height, offset relative to the cell. For example, start.Left 100 and end.Right 340
    /// give width 240.
    /// </summary>
    private static System.Collections.Generic.IList<LayoutSlot> GetMergedCellRectangles(LayoutEntity first, LayoutEntity last)
    {
        var slots = new System.Collections.Generic.List<LayoutSlot>();
        LayoutNode2 line = first.GetLine();

        while (line.GetContainer().Kind() == LayoutElementKinds.Cell && ((CellNode)line.GetContainer())
            .GetRow().Table().HasVerticalMergeStart())
        {
            // Lines ending in either of these two entity kinds get no slot, but the walk carries
            // on to the next line.
            if (line.GetLastEntity().EntityKind != 21586 && line.GetLastEntity().EntityKind != 21595)
            {
                // Only the line that holds first starts at first; other lines start at their first
                // entity. The same rule applies to last at the end.
                LayoutEntity start = line == first.GetContainer() ? first : line.GetFirstEntity();
                LayoutEntity end = line == last.GetContainer() ? last : line.GetLastEntity();
                int height = start.Height();
                int width = end.Right() - start.Left();
                System.Drawing.Point offset = LayoutEntity2.ComputeOffset(start, System.Drawing.Point.Empty, LayoutElementKinds.Cell, true, false);
                System.Drawing.Rectangle
                    rectangle = new System.Drawing.Rectangle(
                        offset.X,
                        offset.Y,
                        width,
                        height);

                slots.Add(
                    new LayoutSlot(start, UnitConverter.ToFloat(rectangle)));

                // The walk stops after the line holding last.
                if (line == last.GetContainer())
                    break;
            }

            line = line.GetNextLine();
        }

        return slots;
    }

    private static bool IsInVerticallyMergedCell(LayoutEntity entity)
    {
        CellNode cell = entity.AsCell();
        return cell != null && cell.GetRow().Table().HasVerticalMergeStart();
    }

    private static LayoutEntity FindBoundaryEntity(CommentStory story, BalloonLayoutElement balloon, bool fromStart)
    {
        // By default the boundary is the page's first or last non-empty column. A cell on this
        // page is preferred when the story's end lies in a table cell.
        LayoutNode boundary = FindBoundaryColumn(balloon.GetLayoutNode(), fromStart);
        CellNode storyCell = fromStart ? story.PrevSibling().AsCell() : story.NextSibling4().AsCell();

        if (storyCell != null)
        {
            CellNode pageCell = FindCellOnPage(balloon, storyCell, fromStart);
            if (pageCell != null)
                boundary = pageCell;
        }

        LayoutNode2 line = boundary.GetBoundaryLine(fromStart, true);

        return fromStart ? line.GetFirstEntity() : line.GetLastEntity();
    }

    private static LayoutColumn FindBoundaryColumn(PageNode page, bool fromStart)
    {
        LayoutColumn column = fromStart ? page.FirstSegment() : page.LastSegment();

        // The loop ends only when it reaches a non-empty column.
        while (column.IsEmpty())
            column = fromStart ? column.NextColumn() : column.PreviousColumn();

        return column;
    }

    /// <summary>
    /// Steps cell by cell, forward or backward. At a row's end, an inner table climbs to its
    /// containing cell; otherwise the walk moves to the next or previous row's first or last cell.
    /// Returns null when no row is left.
    /// </summary>
    private static CellNode FindCellOnPage(BalloonLayoutElement balloon, CellNode cell, bool fromStart)
    {
        while (true)
        {
            CellNode previous = cell;
            cell = fromStart ? cell.NextCell() : cell.PreviousCell();

            if (cell == null)
            {
                if (previous.GetCellNode().Table().GetRowNode().IsInnerTable())
                {
                    // The containing cell becomes previous on the next pass, so the walk resumes
                    // beside the containing cell.
                    cell = (CellNode)previous.GetRow().GetContainer();
                    continue;
                }

                TableCellNode row = fromStart ? previous.GetCellNode().GetNextRowCell() : previous.GetCellNode().GetPreviousRowCell();
                if (row == null)
                    return null;

                cell = fromStart ? row.GetFirstCell() : row.GetLastCell();
            }

            // Merged cells with no content are passed over.
            if (cell.IsMerged() && cell.IsEmpty())
                continue;

            if (cell.AsPage() == balloon.GetLayoutNode())
                break;
        }

        // The cell found on the page is moved past empty siblings in the same direction.
        while (cell.IsEmpty())
            cell = fromStart ? (CellNode)cell.NextSibling() : (CellNode)cell.PreviousSibling();

        return cell;
    }

    private static System.Drawing.Point GetRelativePosition(LayoutNode2 line, LayoutEntity2 entity)
    {
        // For an anchored line, the entity's offset is simply added to the line's left and top.
        if (line.GetAnchor() != null)
            return new System.Drawing.Point(entity.Left() + line.Left(), entity.Top() + line.Top());

        // Otherwise the offset is taken relative to the nearest column, cell, header/footer or
        // text box ancestor.
        LayoutElementKinds kind = line.FindAncestor(LayoutElementKinds.Column | LayoutElementKinds.Cell | LayoutElementKinds.HeaderFooter | LayoutElementKinds.TextBox).Kind();
        return LayoutEntity2.ComputeOffset(entity, System.Drawing.Point.Empty, kind, true, false);
    }

    private static System.Drawing.Point GetPagePosition(LayoutEntity2 entity) => LayoutEntity2.ComputeOffset(entity, System.Drawing.Point.Empty, LayoutElementKinds.Page, true, false);
}
