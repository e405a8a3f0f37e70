/*
 * Static queries and edits on a ZenbeMex document tree: they classify nodes by NodeType, find
 * ancestors, count positions among siblings, move children between composite nodes, and read or
 * set table cell merge flags. The table helpers share GetCellIndex and GetCellAt, which locate a
 * cell by its position in a row so that the same column can be followed down later rows through
 * NextRow. IndexOfChild and PreviousContentSibling ignore the range marker types listed by
 * IsSkippableNodeType. HasPageBreak relies on IsContentNode, which in turn uses IsSpecialNode.
 */
using nta = global::ZenbeMex;

/// <summary>
/// This helper class contains methods that simplify working with ZenbeMex nodes.
/// </summary>
internal static class WordNodeHelpers
{
    /// <summary>
    /// True only when the direct parent is a Paragraph; deeper ancestors are not checked, and a
    /// node without a parent gives false.
    /// </summary>
    internal static bool IsInsideComment(nta.Node node)
    {
        var parentNode = node.ParentNode;
        return parentNode != null && parentNode.NodeType == nta.NodeType.Paragraph;
    }

    /// <summary>
    /// The search starts at the parent, so the node itself is never returned. A Shape that cannot
    /// hold an image is passed over and the walk continues upward, giving null once the root is
    /// passed.
    /// </summary>
    internal static nta.Node FindDrawingAncestor(nta.Node node)
    {
        for (var parentNode = node.ParentNode; parentNode != null; parentNode = parentNode.ParentNode)
            if (parentNode.NodeType == nta.NodeType.Shape && ((nta.Drawing.Shape)parentNode).CanHaveImage)
                return parentNode;

        return null;
    }

    internal static nta.CompositeNode WrapChildrenUntil(nta.CompositeNode node, nta.Node stopNode, DocumentTreeEditor editor, NodeRangeMover mover)
    {
        // The copy produced by the editor is placed before node, then every child ahead of
        // stopNode moves into it, leaving node to begin at stopNode. For example, children [a, b,
        // s, c] with stopNode s give the copy [a, b] while node keeps [s, c].
        var oldParagraph = (nta.CompositeNode)editor.CloneNode(node, false, mover);
        try
        {
            // An ArgumentException from the insert is ignored, so the children are still moved
            // into the copy even when it could not be placed before node.
            node.ParentNode.InsertBefore(oldParagraph, node);
        }
        catch (System.ArgumentException)
        {
        }
        while (node.FirstChild != stopNode)
            oldParagraph.AppendChild(node.FirstChild);
        return oldParagraph;
    }

    /// <summary>
    /// Repeatedly prepending the parent's last child keeps the original order: parent [a, b] and
    /// child [x] give child [a, b, x]. The loop ends only because each move removes the node from
    /// parent.
    /// </summary>
    internal static void PrependChildrenFrom(nta.CompositeNode parent, nta.CompositeNode child)
    {
        while (parent.HasChildNodes)
            child.PrependChild(parent.LastChild);
    }

    /// <summary>
    /// This is the same move, appended instead: parent [a, b] and child [x] give child [x, a, b].
    /// </summary>
    internal static void AppendChildrenFrom(nta.CompositeNode parent, nta.CompositeNode child)
    {
        while (parent.HasChildNodes)
            child.AppendChild(parent.FirstChild);
    }

    /// <summary>
    /// Gives the zero-based position found by walking PreviousCell, so the third cell in a row
    /// gives 2. Merged cells still count as separate positions.
    /// </summary>
    internal static int GetCellIndex(nta.Tables.Cell cell)
    {
        var prevCell = cell.PreviousCell;
        var count = 0;

        while (prevCell != null)
        {
            ++count;
            prevCell = prevCell.PreviousCell;
        }

        return count;
    }

    /// <summary>
    /// Returns null when the row has fewer than index + 1 cells, and the span loops treat that null
    /// as the end of the merge.
    /// </summary>
    private static nta.Tables.Cell GetCellAt(nta.Tables.Row row, int index)
    {
        var cell = row.FirstCell;
        for (var i = 0; cell != null && i < index; i++)
            cell = cell.NextCell;
        return cell;
    }

    /// <summary>
    /// Only None, which gives 1, and First are accepted; a cell marked Previous throws. For First,
    /// rows below are counted while their cell at the same index is Previous. For example, First in
    /// row 0, Previous in rows 1 and 2 and None in row 3 gives 3. The last row or a row that is too
    /// short also ends the count.
    /// </summary>
    internal static int GetVerticalSpan(nta.Tables.Cell cell)
    {
        var count = 0;
        switch (cell.CellFormat.VerticalMerge)
        {
            case nta.Tables.CellMerge.None:
                count = 1;
                break;
            case nta.Tables.CellMerge.First:
                var row = cell.ParentRow;
                var cellIdx = GetCellIndex(cell);
                do
                {
                    ++count;
                    row = row.NextRow;
                    cell = row != null ? GetCellAt(row, cellIdx) : null;
                } while (cell != null && cell.CellFormat.VerticalMerge == nta.Tables.CellMerge.Previous);

                break;
            default:
                throw new System.InvalidOperationException();
        }
        return count;
    }

    /// <summary>
    /// Counts the First cell plus the Previous cells that directly follow it in the same row, so
    /// First, Previous, Previous, None gives 3. As in GetVerticalSpan, a Previous cell throws
    /// InvalidOperationException.
    /// </summary>
    internal static int GetHorizontalSpan(nta.Tables.Cell cell)
    {
        var count = 0;
        switch (cell.CellFormat.HorizontalMerge)
        {
            case nta.Tables.CellMerge.None:
                count = 1;
                break;
            case nta.Tables.CellMerge.First:
                do
                {
                    ++count;
                    cell = cell.NextCell;
                } while (cell != null && cell.CellFormat.HorizontalMerge == nta.Tables.CellMerge.Previous);

                break;
            default:
                throw new System.InvalidOperationException();
        }
        return count;
    }

    /// <summary>
    /// With bp false, the two cells are joined vertically. With bp true and endCell starting a
    /// vertical merge, the pair at the same indexes in every row of that merge is joined
    /// horizontally, and endCell's vertical flag is cleared. With bp true in any other case, only
    /// this one pair is joined horizontally.
    /// </summary>
    internal static void SetMergeState(nta.Tables.Cell startCell, nta.Tables.Cell endCell, bool bp)
    {
        if (!bp)
        {
            startCell.CellFormat.VerticalMerge = nta.Tables.CellMerge.First;
            endCell.CellFormat.VerticalMerge = nta.Tables.CellMerge.Previous;
        }
        else if (endCell.CellFormat.VerticalMerge == nta.Tables.CellMerge.First)
        {
            var row = endCell.ParentRow;
            var endCellIdx = GetCellIndex(endCell);
            var startCellIdx = GetCellIndex(startCell);

            // The loop stops at the table's last row, at a row too short to reach endCell's index,
            // or at the first row whose cell there does not continue the vertical merge.
            do
            {
                startCell.CellFormat.HorizontalMerge = nta.Tables.CellMerge.First;
                endCell.CellFormat.HorizontalMerge = nta.Tables.CellMerge.Previous;
                endCell.CellFormat.VerticalMerge = nta.Tables.CellMerge.None;
                row = row.NextRow;
                if (row == null)
                    break;

                endCell = GetCellAt(row, endCellIdx);
                startCell = GetCellAt(row, startCellIdx);
            } while (endCell != null && endCell.CellFormat.VerticalMerge == nta.Tables.CellMerge.Previous);
        }
        else
        {
            startCell.CellFormat.HorizontalMerge = nta.Tables.CellMerge.First;
            endCell.CellFormat.HorizontalMerge = nta.Tables.CellMerge.Previous;
        }
    }

    /// <summary>
    /// Walks left past trailing Previous cells, returning the cell that starts the last horizontal
    /// merge, or the last cell when it is unmerged; an empty row gives null.
    /// </summary>
    internal static nta.Tables.Cell GetLastUnmergedCell(nta.Tables.Row row)
    {
        var lastCell = row.LastCell;
        while (lastCell != null && lastCell.CellFormat.HorizontalMerge == nta.Tables.CellMerge.Previous)
            lastCell = lastCell.PreviousCell;
        return lastCell;
    }

    /// <summary>
    /// Returns true at the first child that counts as content, which is a non-blank run or any node
    /// that is not special, even when that child holds no page break character. Only runs are
    /// searched for PageBreak, and a paragraph with no children gives false.
    /// </summary>
    internal static bool HasPageBreak(nta.Paragraph node)
    {
        for (var current = node.FirstChild; current != null; current = current.NextSibling)
        {
            if (IsContentNode(current))
                return true;

            if (current.NodeType == nta.NodeType.Run &&
                TextUtilities.ContainsText(current.GetText(), nta.ControlChar.PageBreak, false))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Gives -1 for a null row or a row with no parent table; otherwise it gives the row's position
    /// among the table's children, not counting marker nodes.
    /// </summary>
    internal static int GetRowIndex(nta.Tables.Row row)
    {
        if (row == null || row.ParentTable == null)
            return -1;

        return IndexOfChild(row.ParentTable, row);
    }

    /// <summary>
    /// True only for a paragraph that is both the first and the last paragraph of its enclosing
    /// cell.
    /// </summary>
    internal static bool IsSingleParagraphCell(nta.Paragraph node)
    {
        if (!node.IsInCell)
            return false;

        if (!(((nta.Node)node).GetAncestor(nta.NodeType.Cell) is nta.Tables.Cell cell))
            return false;

        return cell.FirstParagraph == node && cell.LastParagraph == node;
    }

    internal static bool HasNoDocumentAncestor(nta.Node node)
    {
        return node.GetAncestor(nta.NodeType.Document) == null;
    }

    /// <summary>
    /// The position counts only children that are not skippable, and the match is the child that is
    /// nodeToFind or contains it. For example, children [BookmarkStart, P1, P2] with nodeToFind
    /// inside P2 give 1; when nothing matches, the result is -1.
    /// </summary>
    internal static int IndexOfChild(nta.CompositeNode parentNode, nta.Node nodeToFind)
    {
        var currentIndex = 0;
        for (var child = parentNode.FirstChild; child != null; child = child.NextSibling)
        {
            if (IsSkippableNodeType(child.NodeType))
                continue;

            if (IsSameOrDescendant(nodeToFind, child))
                return currentIndex;

            ++currentIndex;
        }

        return -1;
    }

    internal static bool IsSkippableNodeType(nta.NodeType nodeType)
    {
        switch (nodeType)
        {
            case nta.NodeType.BookmarkStart:
            case nta.NodeType.BookmarkEnd:
            case nta.NodeType.EditableRangeStart:
            case nta.NodeType.EditableRangeEnd:
            case nta.NodeType.MoveFromRangeStart:
            case nta.NodeType.MoveFromRangeEnd:
            case nta.NodeType.MoveToRangeStart:
            case nta.NodeType.MoveToRangeEnd:
            case nta.NodeType.StructuredDocumentTagRangeStart:
            case nta.NodeType.StructuredDocumentTagRangeEnd:
            case nta.NodeType.CommentRangeStart:
            case nta.NodeType.CommentRangeEnd:
                return true;
            default:
                return false;
        }
    }

    internal static bool IsTextLike(nta.Node node)
    {
        switch (node.NodeType)
        {
            case nta.NodeType.Document:
            case nta.NodeType.HeaderFooter:
            case nta.NodeType.GroupShape:
            case nta.NodeType.Shape:
            case nta.NodeType.Comment:
            case nta.NodeType.Footnote:
            case nta.NodeType.GlossaryDocument:
                return true;
            default:
                return false;
        }
    }

    internal static bool IsBlockNode(nta.Node node)
    {
        switch (node.NodeType)
        {
            case nta.NodeType.BookmarkStart:
            case nta.NodeType.BookmarkEnd:
            case nta.NodeType.EditableRangeStart:
            case nta.NodeType.EditableRangeEnd:
            case nta.NodeType.MoveFromRangeStart:
            case nta.NodeType.MoveFromRangeEnd:
            case nta.NodeType.MoveToRangeStart:
            case nta.NodeType.MoveToRangeEnd:
            case nta.NodeType.GroupShape:
            case nta.NodeType.Shape:
            case nta.NodeType.Comment:
            case nta.NodeType.Footnote:
            case nta.NodeType.Run:
            case nta.NodeType.FieldStart:
            case nta.NodeType.FieldSeparator:
            case nta.NodeType.FieldEnd:
            case nta.NodeType.FormField:
            case nta.NodeType.SpecialChar:
            case nta.NodeType.SmartTag:
            case nta.NodeType.CommentRangeStart:
            case nta.NodeType.CommentRangeEnd:
            case nta.NodeType.OfficeMath:
            case nta.NodeType.SubDocument:
                return true;
            case nta.NodeType.StructuredDocumentTag:
                // Structured document tags count only at inline level; any other level returns
                // false.
                return ((nta.Markup.StructuredDocumentTag)node).Level == nta.Markup.MarkupLevel.Inline;
            default:
                return false;
        }
    }

    internal static bool IsSpecialNode(nta.Node node)
    {
        switch (node.NodeType)
        {
            case nta.NodeType.BookmarkStart:
            case nta.NodeType.BookmarkEnd:
            case nta.NodeType.EditableRangeStart:
            case nta.NodeType.EditableRangeEnd:
            case nta.NodeType.MoveFromRangeStart:
            case nta.NodeType.MoveFromRangeEnd:
            case nta.NodeType.MoveToRangeStart:
            case nta.NodeType.MoveToRangeEnd:
            case nta.NodeType.SmartTag:
            case nta.NodeType.StructuredDocumentTag:
            case nta.NodeType.CommentRangeStart:
            case nta.NodeType.CommentRangeEnd:
                return true;
            default:
                return false;
        }
    }

    internal static bool IsStructuredOrField(nta.NodeType nodeType)
    {
        if (nodeType == nta.NodeType.StructuredDocumentTag)
            return true;

        return nodeType == nta.NodeType.SmartTag;
    }

    /// <summary>
    /// Steps back over marker nodes and returns null when no other node remains before node.
    /// </summary>
    internal static nta.Node PreviousContentSibling(nta.Node node)
    {
        do
        {
            node = node.PreviousSibling;
            if (node == null)
                break;
        } while (IsSkippableNodeType(node.NodeType));
        return node;
    }

    internal static bool IsDescendantOf(nta.Node child, nta.Node parent)
    {
        // The walk starts at the parent, so a node is never its own descendant, and the node !=
        // child check stops the walk if the parent chain leads back to the start.
        for (var node = child.ParentNode; node != null && node != child; node = node.ParentNode)
        {
            if (node == parent)
                return true;
        }

        return false;
    }

    private static bool IsSameOrDescendant(nta.Node nodeToFind, nta.Node child)
    {
        var node = nodeToFind;
        if (node == child)
            return true;

        return IsDescendantOf(nodeToFind, child);
    }

    /// <summary>
    /// A run counts when TextUtilities.IsBlank rejects its text; any other node counts unless
    /// IsSpecialNode lists its type.
    /// </summary>
    private static bool IsContentNode(nta.Node node)
    {
        if (node.NodeType == nta.NodeType.Run)
            return !TextUtilities.IsBlank(node.GetText());
        return !IsSpecialNode(node);
    }
}
