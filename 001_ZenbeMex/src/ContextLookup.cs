/*
 * Static lookups over a layout tree and the document nodes behind it, used to find neighbouring
 * cells, lines and spans around frames and tables. Most helpers rest on one test: HasWrap, on a
 * frame layout or on a paragraph's shading, decides whether a node is skipped or counted.
 * CountSpannedCells returns 0, 1 or a negative code; IsMultiCellSpan, HasSpanMarkers and
 * FindNextEntity read that code in different ways. GetNextSpan and GetPreviousSpan join spans into
 * chains that stop wherever the shading object changes, and FindStartEdge and FindEndEdge follow
 * those chains to their ends.
 */
using System;

internal class ContextLookup
{
    internal static LayoutCell FindFollowingCell(LayoutCell cell, CompositeNode5 container)
    {
        // With no cell, the search starts from the first layout item of the container, or of the
        // nearest earlier sibling that has children.
        LayoutEntity start = cell != null ? cell.NextItem() : FindFirstLayoutItem(container);

        if (start == null)
            return null;

        // A row starts the scan at its table style's paragraph style; any other entity starts at
        // its parent node. The scan then moves forward through the siblings.
        for (DocumentNode node = start.Kind() == DocumentPartKinds.Row ? ((RowNode)start).GetTableStyle().GetParagraphStyle() : start.GetParent(); node != null; node = node.NextSibling())
        {
            switch (node.NodeKind())
            {
                case NodeOwnerKind.Inline:
                    ParagraphStyle inline = (ParagraphStyle)node;
                    // An inline node qualifies only when neither its frame layout nor its first
                    // span's shading wraps.
                    if (!inline.GetFrameFormat().GetLayout().HasWrap())
                    {
                        ContainerNode4 span = FindFirstSpanInLine(inline);
                        if (!span.GetParagraphFormat().GetShading().HasWrap())
                        {
                            return span.GetFirstCell();
                        }
                    }
                    break;
                case NodeOwnerKind.Paragraph:
                    ContainerNode4 paragraph = (ContainerNode4)node;
                    if (!paragraph.GetParagraphFormat().GetShading().HasWrap())
                    {
                        return paragraph.GetFirstCell();
                    }
                    break;
            }
        }

        return null;
    }

    private static LayoutEntity FindNextEntity(LayoutEntity entity)
    {
        // Returns the previous entity directly for a line that does not start a new story, and for
        // a row whose parent is not complete.
        if (entity.IsLastChild())
            return null;

        if (entity.Kind() == DocumentPartKinds.Line && !entity.StartsNewStory() || entity.Kind() == DocumentPartKinds.Row && !entity.GetParent().IsComplete())
        {
            return entity.PreviousEntity();
        }

        // A count of 0 gives the owner's next item, which assumes the entity is a LayoutCell; a
        // negative count gives null. A count of 1 gives the previous entity only when a next span
        // exists.
        int count = CountSpannedCells(entity);

        if (count == 0)
            return ((LayoutCell)entity).GetOwner().ItemAfter(entity);
        else if (count < 0)
            return null;

        if (GetNextSpan(entity.Kind() == DocumentPartKinds.Line ? (ContainerNode4)entity.GetParent() : FindFirstSpanInLine((ParagraphStyle)entity.GetParent().GetParent())) != null)
        {
            return entity.PreviousEntity();
        }

        return null;
    }

    internal static int GetColumnIndex(LayoutEntity entity)
    {
        LayoutEntity next = FindNextEntity(entity);
        if (next != null)
        {
            // Lines report their TextBottom, other entities their Bottom.
            return next.Kind() == DocumentPartKinds.Line ? ((ParagraphContext)next).TextBottom() : next.Bottom();
        }

        // Int32.MinValue marks "no next entity", so callers must test for it.
        return System.Int32.MinValue;
    }

    /// <summary>
    /// Climbs one level from spans, lines and rows and two levels from cells, stopping at the first
    /// other kind. The cast throws if that entity is not a LayoutItem4.
    /// </summary>
    internal static LayoutItem4 GetCellOf(LayoutEntity entity)
    {
        while (true)
        {
            switch (entity.Kind())
            {
                case DocumentPartKinds.Span:
                case DocumentPartKinds.Line:
                case DocumentPartKinds.Row:
                    entity = entity.Parent();
                    continue;
                case DocumentPartKinds.Cell:
                    entity = entity.Parent().Parent();
                    continue;
            }

            break;
        }

        return (LayoutItem4)entity;
    }

    /// <summary>
    /// Returns the outermost line or row passed while climbing. For a span in a line in a cell in a
    /// row, the row is returned; if no line or row is passed, the result is null.
    /// </summary>
    internal static LayoutCell FindLastRowNode(LayoutEntity entity)
    {
        LayoutEntity found = null;
        while (true)
        {
            switch (entity.Kind())
            {
                case DocumentPartKinds.Span:
                case DocumentPartKinds.Cell:
                    entity = entity.Parent();
                    continue;
                case DocumentPartKinds.Line:
                case DocumentPartKinds.Row:
                    found = entity;
                    entity = entity.Parent();
                    continue;
            }

            break;
        }

        return (LayoutCell)found;
    }

    /// <summary>
    /// Follows each first layout's container owner until it reaches a Paragraph node. Every node
    /// passed on the way must be a ParagraphStyle, or the cast throws.
    /// </summary>
    internal static ContainerNode4 FindFirstSpanInLine(ParagraphStyle style)
    {
        DocumentNode node = style;
        while (node != null)
        {
            node = ((ParagraphStyle)node).FirstLayout().GetContainer().GetOwnerNode();
            if (node.NodeKind() == NodeOwnerKind.Paragraph)
                return (ContainerNode4)node;
        }

        return null;
    }

    internal static LayoutEntity FindFirstLayoutItem(CompositeNode5 node)
    {
        // Walks backwards through earlier siblings until one has a first child.
        for (; node != null && (node.FirstChild() == null); node = node.PreviousSibling2())
        {
        }

        if (node != null)
            return node.FirstChild();

        return null;
    }

    internal static bool IsMultiCellSpan(LayoutEntity entity)
    {
        // True only for a count of 1, since the negative row codes fail this test.
        return (CountSpannedCells(entity) >= 1);
    }

    internal static bool HasSpanMarkers(LayoutEntity entity)
    {
        // Unlike IsMultiCellSpan, the negative row codes also count here.
        return (CountSpannedCells(entity) != 0);
    }

    /// <summary>
    /// Applies the same visibility tests as FindFollowingCell, but returns the node itself instead
    /// of its first cell.
    /// </summary>
    internal static DocumentNode FindFirstVisibleNode(DocumentNode node)
    {
        for (DocumentNode current = node; current != null; current = current.NextSibling())
        {
            switch (current.NodeKind())
            {
                case NodeOwnerKind.Inline:
                    FrameFormat frame = (FrameFormat)current.GetFormat();
                    if (!frame.GetLayout().HasWrap() && !FindFirstSpanInLine((ParagraphStyle)current).GetParagraphFormat().GetShading().HasWrap())
                        return current;
                    break;
                case NodeOwnerKind.Paragraph:
                    ParagraphFormat2 paragraphFormat = (ParagraphFormat2)current.GetFormat();
                    if (!paragraphFormat.GetShading().HasWrap())
                        return current;
                    break;
            }
        }
        return null;
    }

    internal static RangeKind ClassifyNode(object node)
    {
        ShapeLayout3 layout = ShapeLayout3.FromSource(node);
        TextboxNode textbox = node as TextboxNode;
        bool inCell;
        // Textboxes count as in a cell when they are anchored inline, style nodes when their first
        // layout entity's parent is a cell; any other node never does.
        if (textbox != null)
        {
            inCell = textbox.IsAnchoredInline();
        }
        else
        {
            ParagraphStyle inline = node as ParagraphStyle;
            inCell = (inline != null && inline.FirstLayout().GetLayoutEntity().Parent().Kind() == DocumentPartKinds.Cell);
        }

        if (inCell)
        {
            if (!layout.WrapsTextAround())
                return RangeKind.InlineInCell;

            return RangeKind.WrappedInCell;
        }

        // HasCellContent is called, and the node cast, only when the layout wraps text.
        if (layout.WrapsTextAround() && !HasCellContent((LayoutNode5)node))
        {
            return RangeKind.Wrapped;
        }


        return RangeKind.Inline;
    }

    internal static bool HasCellContent(LayoutNode5 node)
    {
        DocumentNode current = node.GetParent();
        ParagraphStyle inline = null;
        ContainerNode4 paragraph = null;
        // Walks every ancestor, so a later match overwrites an earlier one and the outermost
        // inline and paragraph ancestors are the ones kept.
        while (current != null)
        {
            switch (current.NodeKind())
            {
                case NodeOwnerKind.Inline:
                    inline = (ParagraphStyle)current;
                    break;
                case NodeOwnerKind.Paragraph:
                    paragraph = (ContainerNode4)current;
                    break;
            }

            current = current.GetParent();
        }

        bool result = false;
        if (paragraph != null)
            result = paragraph.GetParagraphFormat().GetShading().HasWrap();
        if (inline != null)
            result = result || inline.GetFrameFormat().GetLayout().HasWrap();

        return result;
    }

    internal static LayoutEntity FindStartEdge(ContainerNode4 span)
    {
        ContainerNode4 last = span;
        // Follows GetNextSpan to the last span of the chain before taking its edge.
        for (ContainerNode4 current = span; current != null; current = GetNextSpan(current))
        {
            last = current;
        }

        // A span directly under a section takes its edge from the first layout of its line
        // ancestor instead of from itself.
        if (last.GetParent().NodeKind() == NodeOwnerKind.Section)
            return FindLineAncestor(last).FirstLayout().FirstEntity();
        else
            return last.FirstEntity();
    }

    internal static LayoutEntity FindEndEdge(ContainerNode4 span)
    {
        ContainerNode4 last = span;
        for (ContainerNode4 current = span; current != null; current = GetPreviousSpan(current))
        {
            last = current;
        }

        if (last.GetParent().NodeKind() == NodeOwnerKind.Section)
            return FindLineAncestor(last).LastLayout().LastEntity();
        else
            return last.LastEntity();
    }

    internal static ContainerNode4 GetPreviousSpan(ContainerNode4 span)
    {
        DocumentNode node = span;

        // Under a section, the walk climbs two levels at a time while the parent is a section,
        // then one more level, and compares siblings at that level.
        if (node.GetParent().NodeKind() == NodeOwnerKind.Section)
        {
            while (node.GetParent().NodeKind() == NodeOwnerKind.Section)
            {
                node = node.GetParent().GetParent();
            }

            node = node.GetParent();
        }

        if (node.NextSibling() == null)
            return null;

        ContainerNode4 sibling;
        if (node.NextSibling() is ContainerNode4)
        {
            sibling = (ContainerNode4)node.NextSibling();
        }
        else
        {
            sibling = FindFirstSpanInLine((ParagraphStyle)node.NextSibling());
        }

        // Shading is compared by reference, so separate but equal shading objects still break the
        // chain.
        if (!object.ReferenceEquals(sibling.GetParagraphFormat().GetShading(), span.GetParagraphFormat().GetShading()))
            return null;

        if (sibling.GetParagraphFormat().EndsFrame())
            return null;

        return sibling;
    }

    internal static ContainerNode4 GetNextSpan(ContainerNode4 span)
    {
        // The check is made on the starting span, while the sibling found here is not checked for
        // a frame end.
        if (span.GetParagraphFormat().EndsFrame())
            return null;

        DocumentNode node = span;

        if (node.GetParent().NodeKind() == NodeOwnerKind.Section)
        {
            while (node.GetParent().NodeKind() == NodeOwnerKind.Section)
            {
                node = node.GetParent().GetParent();
            }

            node = node.GetParent();
        }

        if (node.PreviousSibling() == null)
            return null;

        ContainerNode4 sibling;
        if (node.PreviousSibling() is ContainerNode4)
        {
            sibling = (ContainerNode4)node.PreviousSibling();
        }
        else
        {
            sibling = FindFirstSpanInLine((ParagraphStyle)node.PreviousSibling());
        }

        if (!object.ReferenceEquals(sibling.GetParagraphFormat().GetShading(), span.GetParagraphFormat().GetShading()))
            return null;

        return sibling;
    }

    internal static ParagraphStyle FindLineAncestor(DocumentNode node)
    {
        for (DocumentNode current = node; current != null; current = current.GetParent())
        {
            // Returns the first inline ancestor, or the node itself, whose parent is not a table
            // cell.
            if ((current.NodeKind() == NodeOwnerKind.Inline) && !(current.GetParent() is TableCell))
                return current as ParagraphStyle;
        }

        return null;
    }

    internal static int CountSpannedCells(LayoutEntity entity)
    {
        // An inactive layout source always counts as 0.
        if (!entity.GetLayoutSource().IsActive())
            return 0;

        switch (entity.Kind())
        {
            case DocumentPartKinds.Line:
                ParagraphContext line = (ParagraphContext)entity;
                // A line counts 1 only when its paragraph shading wraps and it has no cell
                // ancestor.
                if (!line.GetParagraph().GetParagraphFormat().GetShading().HasWrap() || line.FindAncestor(DocumentPartKinds.Cell) != null)
                    return 0;
                return 1;
            case DocumentPartKinds.Row:
                RowNode row = (RowNode)entity;
                int depth = 0;
                // Depth counts the cell levels above the row, climbing two levels per step.
                for (LayoutEntity current = row; current != null && current.Parent().Kind() == DocumentPartKinds.Cell; current = current.Parent().Parent())
                {
                    depth++;
                }

                if (!row.GetTableStyle().GetParagraphStyle().GetFrameFormat().GetLayout().HasWrap())
                {
                    if (depth != 0 || !FindFirstSpanInLine(row.GetTableStyle().GetParagraphStyle()).GetParagraphFormat().GetShading().HasWrap())
                        return 0;
                    return 1;
                }
                // A wrapped frame gives -1 - depth. For example, a top-level row gives -1, and a
                // row nested in two cells gives -3.
                return -1 - depth;
        }

        return 0;
    }

    internal static bool IsEmptyHeaderFooter(EditContext context)
    {
        switch (context.GetRangeKind())
        {
            // WrappedInCell is always true; any other kind is true only when the entity is outside
            // every header and footer.
            case RangeKind.WrappedInCell:
                return true;
            default:
                return (context.GetEntity().FindAncestor(DocumentPartKinds.HeaderFooter) == null);
        }
    }

    internal static int GetNestingLevel(ParagraphContext line)
    {
        ParagraphContext previous = line;
        // Steps back to the nearest earlier line in the same column object, and stops early at an
        // entity that is not a ParagraphContext.
        do
        {
            previous = previous.PreviousEntity() as ParagraphContext;
        }
        while (previous != null && !object.ReferenceEquals(line.GetColumn(), previous.GetColumn()));

        int top = line.Top();
        // With top 500, an earlier line ending at 480 gives that line's TextBottom, while one
        // ending at 520 gives 500.
        if (previous != null && previous.Bottom() < top)
            return previous.TextBottom();
        else
            return top;
    }

    internal static bool HasFlagBetween(LayoutNode11 first, LayoutNode11 last)
    {
        bool found = false;
        // The last node is excluded, and equal first and last nodes give false. The walk also ends
        // at null if last is never reached.
        for (LayoutNode11 current = first; !object.ReferenceEquals(current, last) && current != null; current = current.NextNode())
        {
            found = current.IsFlagged();
            if (found)
            {
                break;
            }
        }
        return found;
    }

    internal static bool IsInsideRange(ParagraphContext line)
    {
        // Because the last node is not examined, a line whose only flagged node is its last one
        // gives false.
        return line != null && HasFlagBetween(line.FirstNode(), line.LastNode());
    }
}
