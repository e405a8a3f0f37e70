/*
 * Decides whether a table row or text line, together with its previous sibling, may be taken as a
 * range to move, overriding SelectionRuleBase hooks for column and cell layouts. AcceptsLine and
 * AcceptsCellInRange follow the same path. CanSelectPair checks the node and its predecessor.
 * FindRangeStart walks forward through eligible following nodes inside one boundary to find where
 * the range starts. Checks on the boundary then decide whether the start and predecessor are
 * passed to TrySelectRange. Eligibility comes from IsMovable: a line qualifies when its paragraph
 * keeps with next, and a row is judged by the first child of its first unskipped cell.
 */
using System;

/// <summary>
/// This class mostly overrides base class behavior.
/// </summary>
internal sealed class RangeSelectionValidator : SelectionRuleBase
{
    public RangeSelectionValidator()
        : base()
    {
    }

    internal override bool Accepts(LayoutNode node)
    {
        // Only column nodes take part in this rule.
        return node.Kind() == LayoutElementKinds.Column;
    }

    internal override bool AcceptsRange(StyledNode node, bool isInclusive)
    {
        // Eligible nodes use the column line logic. All other nodes keep the base behaviour.
        if (IsEligible(node))
        {
            return AcceptsLine(node, isInclusive);
        }
        return base.AcceptsRange(node, isInclusive);
    }

    internal override bool AcceptsLine(StyledNode node, bool isInclusive)
    {
        StyledNode previous = node.GetPreviousSibling();
        if (!CanSelectPair(node, previous))
        {
            return false;
        }

        // The range start is searched only inside the enclosing column.
        LayoutColumn column = (LayoutColumn)node.FindAncestor(LayoutElementKinds.Column);
        StyledNode start = FindRangeStart(node, column);
        if (!IsBoundaryAllowed(start, previous, node))
        {
            return false;
        }
        return TrySelectRange(start, previous, isInclusive);
    }

    internal override bool AcceptsRow(ParagraphNode3 row, bool isInclusive)
    {
        // A row that ends the story is refused before the base check runs.
        if (row.EndsStory())
        {
            return false;
        }
        return base.AcceptsRow(row, isInclusive);
    }

    /// <summary>
    /// Works like AcceptsLine but is bounded by the cell. It also refuses zero-width characters and
    /// may replace the predecessor with the anchor row.
    /// </summary>
    internal override bool AcceptsCellInRange(CellNode cell, StyledNode node, bool isInclusive)
    {
        StyledNode previous = node.GetPreviousSibling();
        if (!CanSelectPair(node, previous))
        {
            return false;
        }

        if (CharWidths.IsZeroWidth(((LayoutNode2)node).GetCharFormat().Width))
        {
            return false;
        }

        StyledNode start = FindRangeStart(node, cell);
        if (start.Kind() == LayoutElementKinds.Row)
        {
            // A row cannot serve as the start here, so its first content is used instead.
            start = ((ParagraphNode3)start).GetFirstContent();
        }

        if (start.IsEndMarker() && isInclusive)
        {
            // An inclusive selection that starts at an end marker is measured from the row of the
            // cell's anchor, not from the sibling.
            previous = cell.GetAnchor().GetRow();
        }
        return TrySelectRange(start, previous, isInclusive);
    }

    internal override bool IsContentful(StyledNode node)
    {
        if (node.Kind() == LayoutElementKinds.Row && node.GetContainer().Kind() == LayoutElementKinds.Column)
        {
            ParagraphNode3 row = (ParagraphNode3)node;
            // Only a fixed, repeated, uncontinued row that is not an end marker and sits directly
            // in a column, in a table needing width recalculation, gets this rule. It counts as
            // contentful exactly when the table's first row begins with an end marker.
            if (row.GetStatus().IsFixed() && row.GetParentTable().NeedsWidthRecalc() && !row.IsEndMarker()
                && !row.IsContinued() && row.GetLogicalRow().GetRowFormat().IsRepeated())
            {
                return row.GetParentTable().GetFirstRow().GetFirstFragment().IsEndMarker();
            }
        }
        return base.IsContentful(node);
    }

    /// <summary>
    /// A line stops the walk when it is fixed and its paragraph can split. Otherwise the walk
    /// restarts from the paragraph's first line, or from the boundary's first child if that line
    /// lies elsewhere. A fixed row in a column stops the walk unless it ends the story inside the
    /// boundary. Each recursion moves to the next following node, so the depth equals the number of
    /// eligible nodes in a row.
    /// </summary>
    private StyledNode FindRangeStart(StyledNode node, LayoutNode boundary)
    {
        if (node.Kind() == LayoutElementKinds.Line)
        {
            LayoutNode2 line = (LayoutNode2)node;
            if (line.GetStatus().IsFixed() && CanSplitParagraph(current, line.GetParagraph()))
            {
                return line;
            }

            LayoutNode2 firstLine = line.GetParagraph().GetFirstLine();
            // Casting to object forces reference comparison, so an overloaded == cannot change the
            // result.
            node = (object)firstLine.GetContainer() == (object)boundary ? (StyledNode)firstLine : boundary.GetFirstChild();
        }
        else
        {
            ParagraphNode3 row = (ParagraphNode3)node;
            if (row.GetHead().GetStatus().IsFixed() && boundary.Kind() == LayoutElementKinds.Column)
            {
                // The row counts as ending outside when it is continued and its table's last row
                // places its last child in another container.
                bool endsOutside = row.IsContinued()
                    && (object)row.GetLogicalRow().GetParentTable().GetLastRow().GetLastChild().GetContainer() != (object)boundary;
                if (!row.EndsStory() || endsOutside)
                {
                    return row;
                }
            }
        }

        StyledNode following = GetFollowingNode(node);
        // The walk stops at the end of the chain or when it would leave the boundary.
        if (following == null || (object)following.GetContainer() != (object)boundary)
        {
            return node;
        }

        if (!IsEligible(following))
        {
            return node;
        }
        return FindRangeStart(following, boundary);
    }

    /// <summary>
    /// A fixed start is always allowed. A line start is refused only when the predecessor is a
    /// blank line. Rows from different grand-owners are allowed only if the rows after them cannot
    /// move. A row predecessor is otherwise allowed.
    /// </summary>
    private bool IsBoundaryAllowed(StyledNode start, StyledNode previous, StyledNode node)
    {
        if (start.GetStatus().IsFixed())
        {
            return true;
        }

        if (start.Kind() == LayoutElementKinds.Line)
        {
            return !(previous.Kind() == LayoutElementKinds.Line && ((LayoutNode2)previous).IsBlank());
        }

        if (previous.Kind() == LayoutElementKinds.Row && node.Kind() == LayoutElementKinds.Row
            && (object)start.GetOwner().GetOwner() != (object)previous.GetOwner().GetOwner()
            && (object)start.GetOwner().GetOwner() != (object)node.GetOwner().GetOwner())
        {
            return !AreFollowersMovable((ParagraphNode3)start);
        }

        if (previous.Kind() == LayoutElementKinds.Row)
        {
            return true;
        }

        ParagraphNode3 row = (ParagraphNode3)start;
        TableLayoutNode table = row.GetLogicalRow().GetParentTable();
        CellClone owner = row.GetContainer().GetFirstItem().GetOwner().GetOwner();
        LayoutColumn column = (LayoutColumn)row.FindAncestor(LayoutElementKinds.Column);
        // A row start is refused only when three things hold at once: its table is the owner of
        // the column's first item, that table's last row ends with a start marker, and the column
        // begins the story.
        return (object)table != (object)owner || !table.GetLastRow().GetLastFragment().IsStartMarker() || !column.IsStoryStart();
    }

    /// <summary>
    /// A paragraph cannot split when it has a single line, keeps its lines together, or keeps with
    /// next across containers while the previous column is empty. Under widow control it needs more
    /// than three lines it owns.
    /// </summary>
    private static bool CanSplitParagraph(LayoutNode node, ParagraphBox paragraph)
    {
        if ((object)paragraph.GetFirstLine() == (object)paragraph.GetLastLine())
        {
            return false;
        }

        if (paragraph.GetFormat().KeepLinesTogether())
        {
            return false;
        }

        if (paragraph.GetFormat().KeepWithNext()
            && (object)paragraph.GetFirstLine().GetContainer() != (object)paragraph.GetLastLine().GetContainer()
            && (node as LayoutColumn).PreviousColumn().IsEmpty())
        {
            return false;
        }

        if (paragraph.GetFormat().WidowControl())
        {
            int lineCount = 0;
            for (LayoutNode2 line = paragraph.GetFirstLine(); line != null && (object)line.GetOwner() == (object)paragraph; line = line.GetNextLine())
            {
                lineCount++;
                // With 3 lines the loop ends and returns false. At the 4th line the count becomes
                // 4 and the method returns true.
                if (lineCount > 3)
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false when the column's first child is not eligible. It then scans the later nodes
    /// in the same column. Eligible nodes are skipped, a non-eligible line fails at once, and a
    /// non-eligible row fails only if its owner is split.
    /// </summary>
    private bool AreFollowersMovable(ParagraphNode3 row)
    {
        LayoutColumn column = (LayoutColumn)row.GetContainer();
        if (!IsEligible(column.GetFirstChild()))
        {
            return false;
        }

        for (StyledNode following = GetFollowingNode(row);
             following != null && (object)following.GetContainer() == (object)column;
             following = GetFollowingNode(following))
        {
            if (IsEligible(following))
            {
                continue;
            }

            LayoutElementKinds kind = following.Kind();
            if (kind == LayoutElementKinds.Row)
            {
                if (following.GetOwner().IsSplit())
                {
                    return false;
                }
            }
            else if (kind == LayoutElementKinds.Line)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Non-line nodes always pass. A line fails only when it is not eligible and its paragraph is
    /// contiguous.
    /// </summary>
    private bool IsLineMovable(StyledNode node)
    {
        if (node.Kind() != LayoutElementKinds.Line)
        {
            return true;
        }

        bool isContiguous = ((ParagraphBox)node.GetOwner()).IsContiguous();
        if (!IsEligible(node) && isContiguous)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A pair qualifies when the node is eligible, the node is not a line that stays inside the
    /// story, a predecessor exists, that predecessor can move, and the predecessor cannot be
    /// removed.
    /// </summary>
    private bool CanSelectPair(StyledNode node, StyledNode previous)
    {
        if (!IsEligible(node))
        {
            return false;
        }

        if (node.Kind() == LayoutElementKinds.Line && !node.EndsStory())
        {
            return false;
        }

        if (previous == null)
        {
            return false;
        }

        if (!IsLineMovable(previous))
        {
            return false;
        }

        if (previous.CanRemove(null))
        {
            return false;
        }
        return true;
    }

    internal static bool IsEligible(StyledNode node)
    {
        // Eligibility is always judged against the node's own container.
        return IsMovable(node, node.GetContainer());
    }

    /// <summary>
    /// Takes the owner's following item; a row with none falls back to its table's following item.
    /// Cells and stories yield their last child, and tables yield the last child of their last row.
    /// Null means the chain has ended, and any other item kind throws.
    /// </summary>
    private static StyledNode GetFollowingNode(StyledNode node)
    {
        CellClone following = node.GetOwner().GetFollowing();
        if (following == null && node.Kind() == LayoutElementKinds.Row)
        {
            following = ((ParagraphNode3)node).GetLogicalRow().GetParentTable().GetFollowing();
        }

        if (following == null)
        {
            return null;
        }

        switch (following.GetNodeKind())
        {
            case NodeKind9.Cell:
            case NodeKind9.Story:
                return (StyledNode)following.GetLastChild();
            case NodeKind9.Table:
                return (StyledNode)((TableLayoutNode)following).GetLastRow().GetLastChild();
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2077219190));
        }
    }

    /// <summary>
    /// Only rows and lines are handled, and any other kind throws. A row recurses back into this
    /// method through its first cell, so nested tables are checked down to their first line.
    /// </summary>
    private static bool IsMovable(StyledNode node, CellItem container)
    {
        LayoutElementKinds kind = node.Kind();
        if (kind == LayoutElementKinds.Row)
        {
            return CanMoveRow((ParagraphNode3)node, container);
        }

        if (kind == LayoutElementKinds.Line)
        {
            return CanMoveLine((LayoutNode2)node);
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2077219337));
    }

    private static bool CanMoveLine(LayoutNode2 line)
    {
        // A line can move only when its paragraph keeps with next and IsFieldSupported is false
        // for it.
        return line.GetParagraph().GetFormat().KeepWithNext() && !IsFieldSupported(line);
    }

    private static bool CanMoveRow(ParagraphNode3 row, CellItem container)
    {
        // In an auto-fit table a row never moves out of a cell, and it moves out of a column only
        // when the table is nested.
        if (row.GetLogicalRow().GetParentTable().GetLayoutState().IsAutoFit())
        {
            if (container.Kind() == LayoutElementKinds.Cell)
            {
                return false;
            }

            if (!row.GetLogicalRow().GetParentTable().IsInnerTable() && container.Kind() == LayoutElementKinds.Column)
            {
                return false;
            }
        }

        ParagraphNode3 fragment = row.GetLogicalRow().GetFirstFragment();
        // For an unsplit logical row, the walk goes forward through its fragments to the one on
        // the same page as this row.
        if (!row.GetLogicalRow().IsSplit())
        {
            PageNode page = row.AsPage();
            while ((object)fragment.AsPage() != (object)page)
            {
                fragment = fragment.GetNextFragment();
            }
        }

        CellNode cell = fragment.GetFirstCell();
        // Skipped cells are passed over. If every cell is skipped, the row is not movable.
        while (cell != null && cell.IsSkipped())
        {
            cell = (CellNode)cell.NextSibling();
        }

        if (cell == null)
        {
            return false;
        }

        // A non-fixed cell in the starting row of a split row is refused here, when that row has
        // no previous link, sits in a column that is an end marker, and the column's first item is
        // another row of the same table.
        if (!cell.GetStatus().IsFixed()
            && cell.GetRow().GetContainer().Kind() == LayoutElementKinds.Column
            && cell.GetRow().GetContainer().IsEndMarker()
            && cell.GetRow().IsStartMarker()
            && fragment.PreviousLink() == null
            && fragment.GetOwner().IsSplit())
        {
            ParagraphNode3 nextRow = cell.GetColumn().GetFirstItem() as ParagraphNode3;
            if (nextRow != null && (object)cell.GetContainer() != (object)nextRow
                && (object)nextRow.GetParentTable() == (object)cell.GetParentTable())
            {
                return false;
            }
        }
        // The cell's first child is judged against the original container, not the cell's own one.
        return IsMovable(cell.GetFirstChild(), container);
    }
}
