/*
 * Static helpers that navigate a layout tree of rows, lines, spans, cells, tables and paragraph
 * boxes. They climb container or span-parent chains, step between sibling cells with PreviousCell
 * and NextCell, and descend nested tables with FirstCell. CountMerged returns 1, 0 or a negative
 * value that encodes nesting depth; FindPreviousEntity, GetOrdinal, IsMergeHead and HasMerge
 * depend on that result. Most lookups test a frame or layout-state ewop() flag to decide whether
 * to stop or keep walking.
 */
using System;

internal sealed class TableHelper2
{
    /// <summary>
    /// Starts from the node's previous sibling, or from the first range reachable from item when
    /// node is null. It then follows dnwt() links from the enclosing container and returns the
    /// first line of the first qualifying box. It returns null when there is no start or no match.
    /// </summary>
    internal static StyledNode ResolveCell(StyledNode node, CellItem item)
    {
        LayoutEntity2 entity = ((node != null) ? node.GetPreviousSibling() : FindFirstRange(item));
        if (entity == null)
        {
            return null;
        }
        // A row starts from its table's parent table; any other entity starts from its span
        // parent.
        CellClone current = ((entity.Kind() == LayoutElementKinds.Row) ? ((ParagraphNode3)entity).Table().GetParentTable() : entity.GetSpanParent());
        while (current != null)
        {
            NodeKind9 kind = current.aqwx();
            // Only Paragraph and Cmd kinds are tested; nodes of other kinds are skipped during the
            // walk.
            if (kind != NodeKind9.Paragraph)
            {
                if (kind == NodeKind9.Cmd)
                {
                    ParagraphBox box = (ParagraphBox)current;
                    if (!box.GetFormat().Frame().ewop())
                    {
                        return box.GetFirstLine();
                    }
                }
            }
            else
            {
                TableLayoutNode table = (TableLayoutNode)current;
                // A table qualifies only when its own layout-state flag and its first cell's frame
                // flag are both false.
                if (!table.GetLayoutState().aneu().ewop())
                {
                    ParagraphBox cell = FirstCell(table);
                    if (!cell.GetFormat().Frame().ewop())
                    {
                        return cell.GetFirstLine();
                    }
                }
            }
            current = current.dnwt();
        }
        return null;
    }

    /// <summary>
    /// Returns the entity before this one, or null when none should count. That covers end markers,
    /// negative merge counts, and positive counts whose cell has no previous cell in the same
    /// group.
    /// </summary>
    private static LayoutEntity2 FindPreviousEntity(LayoutEntity2 entity)
    {
        if (entity.IsEndMarker())
        {
            return null;
        }
        // Ordinary lines, and rows whose span parent's dnwy() is false, take their plain previous
        // sibling without consulting the merge count.
        if ((entity.Kind() == LayoutElementKinds.Line && !entity.StartsNewStory()) || (entity.Kind() == LayoutElementKinds.Row && !entity.GetSpanParent().dnwy()))
        {
            return entity.PreviousSibling();
        }
        // A zero count asks the parent container's ahvb for the preceding entity.
        int merged = CountMerged(entity);
        if (merged == 0)
        {
            return ((StyledNode)entity).GetParentContainer().ahvb(entity);
        }
        if (merged < 0)
        {
            return null;
        }
        // For a line, the box tested is its span parent; for a row, it is the first cell of the
        // table two span-parent levels up.
        if (PreviousCell((entity.Kind() == LayoutElementKinds.Line) ? ((ParagraphBox)entity.GetSpanParent()) : FirstCell((TableLayoutNode)entity.GetSpanParent().GetSpanParent())) != null)
        {
            return entity.PreviousSibling();
        }
        return null;
    }

    /// <summary>
    /// Returns int.MinValue when there is no previous entity, so it sorts below any real value.
    /// Otherwise a previous line gives its dhgv() and any other kind gives its Bottom().
    /// </summary>
    internal static int GetOrdinal(LayoutEntity2 entity)
    {
        LayoutEntity2 previous = FindPreviousEntity(entity);
        if (previous != null)
        {
            if (previous.Kind() != LayoutElementKinds.Line)
            {
                return previous.Bottom();
            }
            return ((LayoutNode2)previous).dhgv();
        }
        return int.MinValue;
    }

    /// <summary>
    /// Climbs containers one level for rows, lines and spans, and two levels for cells. It stops at
    /// the first entity of another kind, which is cast to LayoutNode.
    /// </summary>
    internal static LayoutNode ToCell(LayoutEntity2 entity)
    {
        while (true)
        {
            switch (entity.Kind())
            {
            case LayoutElementKinds.Row:
            case LayoutElementKinds.Line:
            case LayoutElementKinds.Span:
                entity = entity.GetContainer();
                continue;
            case LayoutElementKinds.Cell:
                entity = entity.GetContainer().GetContainer();
                continue;
            }
            return (LayoutNode)entity;
        }
    }

    /// <summary>
    /// Climbs like ToCell but remembers each row or line it passes, so the result is the outermost
    /// one; null when none is met before a stopping kind.
    /// </summary>
    internal static StyledNode GetLastRow(LayoutEntity2 entity)
    {
        LayoutEntity2 last = null;
        while (true)
        {
            switch (entity.Kind())
            {
            case LayoutElementKinds.Cell:
            case LayoutElementKinds.Span:
                entity = entity.GetContainer();
                continue;
            case LayoutElementKinds.Row:
            case LayoutElementKinds.Line:
                last = entity;
                entity = entity.GetContainer();
                continue;
            }
            return (StyledNode)last;
        }
    }

    /// <summary>
    /// Descends through the first row of each nested table until the first child is a Cmd node, and
    /// returns that node as the table's first cell.
    /// </summary>
    internal static ParagraphBox FirstCell(TableLayoutNode table)
    {
        CellClone current = table;
        while (current != null)
        {
            current = ((TableLayoutNode)current).GetFirstRow().epfh().GetFirst();
            if (current.aqwx() == NodeKind9.Cmd)
            {
                return (ParagraphBox)current;
            }
        }
        return null;
    }

    /// <summary>
    /// Follows eziu() links until an item with a non-null eziq() appears; null when the chain ends
    /// first.
    /// </summary>
    internal static LayoutEntity2 FindFirstRange(CellItem item)
    {
        while (item != null && item.eziq() == null)
        {
            item = item.eziu();
        }
        if (item != null)
        {
            return item.eziq();
        }
        return null;
    }

    /// <summary>
    /// Only positive counts qualify; the negative counts from rows in flagged tables do not.
    /// </summary>
    internal static bool IsMergeHead(LayoutEntity2 entity)
    {
        return CountMerged(entity) >= 1;
    }

    /// <summary>
    /// Unlike IsMergeHead, negative counts also qualify here.
    /// </summary>
    internal static bool HasMerge(LayoutEntity2 entity)
    {
        return CountMerged(entity) != 0;
    }

    /// <summary>
    /// Applies the same tests as ResolveCell's walk, but starts at node itself and returns the
    /// qualifying node rather than its first line.
    /// </summary>
    internal static CellClone FindVisibleNode(CellClone node)
    {
        CellClone result = node;
        while (result != null)
        {
            switch (result.aqwx())
            {
            case NodeKind9.Paragraph:
                if (!((ShadingProperties)result.dnwq()).aneu().ewop() && !FirstCell((TableLayoutNode)result).GetFormat().Frame().ewop())
                {
                    return result;
                }
                break;
            case NodeKind9.Cmd:
                if (!((ParagraphFormat3)result.dnwq()).Frame().ewop())
                {
                    return result;
                }
                break;
            }
            result = result.dnwt();
        }
        return null;
    }

    /// <summary>
    /// A value is nested when it is a LinkedShape with eeob() set, or a table whose first row's
    /// epfl() sits directly in a Cell. Nested values give Cell or Both depending on format.ewoq().
    /// Other values give Body unless ewoq() is true and HasVisibleContent is false, which gives
    /// Frame.
    /// </summary>
    internal static NodeKind6 ClassifyKind(object value)
    {
        FrameFormat2 format = FrameFormat2.ewnv(value);
        LinkedShape shape = value as LinkedShape;
        bool nested;
        if (shape == null)
        {
            TableLayoutNode table = value as TableLayoutNode;
            nested = table != null && table.GetFirstRow().epfl().GetContainer().Kind() == LayoutElementKinds.Cell;
        }
        else
        {
            nested = shape.eeob();
        }
        if (nested)
        {
            return (!format.ewoq()) ? NodeKind6.Cell : NodeKind6.Both;
        }
        // The cast to LayoutEvents runs only when ewoq() is true, because of short-circuit
        // evaluation.
        return (!format.ewoq() || HasVisibleContent((LayoutEvents)value)) ? NodeKind6.Body : NodeKind6.Frame;
    }

    /// <summary>
    /// Walks the whole span-parent chain, keeping the last (outermost) Cmd box and Paragraph table
    /// it meets. Returns true when that box's frame flag or that table's layout flag is set, and
    /// false when neither kind is found.
    /// </summary>
    internal static bool HasVisibleContent(LayoutEvents events)
    {
        TableLayoutNode table = null;
        ParagraphBox box = null;
        CellClone current = events.GetSpanParent();
        while (current != null)
        {
            NodeKind9 kind = current.aqwx();
            if (kind != NodeKind9.Paragraph)
            {
                if (kind == NodeKind9.Cmd)
                {
                    box = (ParagraphBox)current;
                }
            }
            else
            {
                table = (TableLayoutNode)current;
            }
            current = current.GetSpanParent();
        }
        bool result = false;
        if (box != null)
        {
            result = box.GetFormat().Frame().ewop();
        }
        if (table != null)
        {
            result = result || table.GetLayoutState().aneu().ewop();
        }
        return result;
    }

    /// <summary>
    /// Walks PreviousCell back to the first box of the group. If that box sits in a BlockRun,
    /// returns the first child of the enclosing row node's first row; otherwise returns the box's
    /// own first child.
    /// </summary>
    internal static LayoutEntity2 GetLeftEdge(ParagraphBox box)
    {
        ParagraphBox first = box;
        ParagraphBox current = box;
        while (current != null)
        {
            first = current;
            current = PreviousCell(current);
        }
        if (first.GetSpanParent().aqwx() == NodeKind9.BlockRun)
        {
            return FindRowNode(first).GetFirstRow().FirstChild();
        }
        return first.GetFirstChild();
    }

    /// <summary>
    /// Mirrors GetLeftEdge, using NextCell and last children.
    /// </summary>
    internal static LayoutEntity2 GetRightEdge(ParagraphBox box)
    {
        ParagraphBox last = box;
        ParagraphBox current = box;
        while (current != null)
        {
            last = current;
            current = NextCell(current);
        }
        if (last.GetSpanParent().aqwx() == NodeKind9.BlockRun)
        {
            return FindRowNode(last).GetLastRow().LastChild();
        }
        return last.GetLastChild();
    }

    /// <summary>
    /// The group ends at a box whose frame differs (compared with !=) or that suppresses line
    /// numbers, so such a box starts a new group. PreviousCell checks that flag on the box it
    /// starts from, which keeps both directions consistent.
    /// </summary>
    internal static ParagraphBox NextCell(ParagraphBox box)
    {
        CellClone node = box;
        // Inside BlockRun nesting, climbs two span-parent levels per BlockRun and then one more,
        // so the sibling step happens at the level of the outer cell.
        if (node.GetSpanParent().aqwx() == NodeKind9.BlockRun)
        {
            while (node.GetSpanParent().aqwx() == NodeKind9.BlockRun)
            {
                node = node.GetSpanParent().GetSpanParent();
            }
            node = node.GetSpanParent();
        }
        if (node.dnwt() == null)
        {
            return null;
        }
        // A sibling that is not a ParagraphBox is treated as a table and replaced by its first
        // cell.
        ParagraphBox next = ((node.dnwt() as ParagraphBox) ?? FirstCell((TableLayoutNode)node.dnwt()));
        if (next.GetFormat().Frame() != box.GetFormat().Frame())
        {
            return null;
        }
        if (next.GetFormat().SuppressLineNumbers())
        {
            return null;
        }
        return next;
    }

    internal static ParagraphBox PreviousCell(ParagraphBox box)
    {
        // A box that suppresses line numbers starts its group, so it has no previous cell.
        if (box.GetFormat().SuppressLineNumbers())
        {
            return null;
        }
        CellClone node = box;
        if (node.GetSpanParent().aqwx() == NodeKind9.BlockRun)
        {
            while (node.GetSpanParent().aqwx() == NodeKind9.BlockRun)
            {
                node = node.GetSpanParent().GetSpanParent();
            }
            node = node.GetSpanParent();
        }
        if (node.dnwv() == null)
        {
            return null;
        }
        ParagraphBox previous = ((node.dnwv() as ParagraphBox) ?? FirstCell((TableLayoutNode)node.dnwv()));
        if (previous.GetFormat().Frame() != box.GetFormat().Frame())
        {
            return null;
        }
        return previous;
    }

    /// <summary>
    /// Returns the nearest Paragraph-kind node, starting with node itself, whose span parent is not
    /// a TableCellNode; null if the chain ends first.
    /// </summary>
    internal static TableLayoutNode FindRowNode(CellClone node)
    {
        for (CellClone current = node; current != null; current = current.GetSpanParent())
        {
            if (current.aqwx() == NodeKind9.Paragraph && !(current.GetSpanParent() is TableCellNode))
            {
                return (TableLayoutNode)current;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns 0 when aqxa().alxj() is false or the kind is neither line nor row. A line gives 1
    /// when its dhez() box's frame flag is set and it has no Cell ancestor.
    /// </summary>
    internal static int CountMerged(LayoutEntity2 entity)
    {
        if (!entity.aqxa().alxj())
        {
            return 0;
        }
        switch (entity.Kind())
        {
        case LayoutElementKinds.Line:
        {
            LayoutNode2 line = (LayoutNode2)entity;
            if (line.dhez().GetFormat().Frame().ewop() && line.FindAncestor(LayoutElementKinds.Cell) == null)
            {
                return 1;
            }
            return 0;
        }
        case LayoutElementKinds.Row:
        {
            ParagraphNode3 row = (ParagraphNode3)entity;
            // depth counts the enclosing cells, climbing two container levels per cell.
            int depth = 0;
            for (LayoutEntity2 current = row; current != null && current.GetContainer().Kind() == LayoutElementKinds.Cell; current = current.GetContainer().GetContainer())
            {
                depth++;
            }
            if (!row.Table().GetParentTable().GetLayoutState().aneu().ewop())
            {
                // In an unflagged table, only an unnested row whose first cell's frame flag is set
                // gives 1.
                if (depth == 0 && FirstCell(row.Table().GetParentTable()).GetFormat().Frame().ewop())
                {
                    return 1;
                }
                return 0;
            }
            // When the parent table's layout flag is set, the result is -1 - depth, so depth 2
            // gives -3 and callers can recover the depth as -1 - result.
            return -1 - depth;
        }
        default:
            return 0;
        }
    }

    /// <summary>
    /// True for Both; otherwise true only when bfhi() has no HeaderFooter ancestor.
    /// </summary>
    internal static bool IsHeaderOnly(FloatingLayoutBase layout)
    {
        if (layout.bfhm() != NodeKind6.Both)
        {
            return layout.bfhi().FindAncestor(LayoutElementKinds.HeaderFooter) == null;
        }
        return true;
    }

    /// <summary>
    /// Searches back for the nearest previous LayoutNode2 sibling with the same style data object;
    /// a sibling of another type ends the search. For example, with dheo() 100 and that sibling's
    /// Bottom() 80, the result is the sibling's dhgv(); a Bottom() of 120, or no sibling, gives
    /// 100.
    /// </summary>
    internal static int GetEffectiveHeight(LayoutNode2 line)
    {
        LayoutNode2 previous = line;
        do
        {
            previous = previous.PreviousSibling() as LayoutNode2;
        }
        while (previous != null && line.GetStyleData() != previous.GetStyleData());
        int height = line.dheo();
        if (previous == null || previous.Bottom() >= height)
        {
            return height;
        }
        return previous.dhgv();
    }

    /// <summary>
    /// Walks backwards with GetPrev from start, excluding end, and stops at the first display
    /// element; a start equal to end, or a null start, gives false.
    /// </summary>
    internal static bool AnyFlagBetween(LayoutEntity start, LayoutEntity end)
    {
        bool flag = false;
        for (LayoutEntity current = start; (object)current != end && current != null; current = current.GetPrev())
        {
            flag = current.IsDisplayElement();
            if (flag)
            {
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// A null line gives false; otherwise the range runs from dhfd() back towards dhfg().
    /// </summary>
    internal static bool HasSpanRange(LayoutNode2 line)
    {
        if (line != null)
        {
            return AnyFlagBetween(line.dhfd(), line.dhfg());
        }
        return false;
    }
}
