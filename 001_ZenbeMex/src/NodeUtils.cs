using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

/// <summary>
/// Static utility methods for Node classes.
/// </summary>
internal static class NodeUtils
{
    /// <summary>
    /// The length of text in a Run or 0 for structural boundaries, otherwise 1.
    /// </summary>
    internal static int GetNodeLength(Node d)
    {
        if (d.NodeType == NodeType.Run)
            return d.GetText().Length;
        // Boundary nodes take up no length, and every other non-run node counts as one position.
        return IsBoundaryNode(d) ? 0 : 1;
    }

    internal static bool IsSameOrContained(Node d, Node e)
    {
        return d == e || d.fgzg(e);
    }

    /// <summary>
    /// Finds the nearest ancestor of the specified node type, or returns the node itself
    /// when there is no such ancestor.
    /// </summary>
    internal static Node GetAncestorOrSelf(Node d, NodeType e)
    {
        Node ancestor = d.GetAncestor(e);
        return ancestor ?? d;
    }

    /// <summary>
    /// Returns true if a node is a descendant or grand-child of a given node type.
    /// </summary>
    internal static bool HasAncestorOfType(Node d, NodeType e)
    {
        // GetAncestorOrSelf falls back to the node itself when no such ancestor exists, so getting
        // anything other than the node back means an ancestor was found.
        return d != GetAncestorOrSelf(d, e);
    }

    /// <summary>
    /// Returns the number of table ancestors the node has.
    /// </summary>
    internal static int CountEnclosingTables(Node d)
    {
        int count = 0;

        while (d != null)
        {
            if (d.NodeType == NodeType.Table)
                count++;

            // The climb stops at a shape, group shape, comment or footnote, so tables outside such
            // a story are not counted. A paragraph in a table inside a footnote that itself sits
            // in a table gives 1.
            d = d.ParentNode;
            if (d != null)
            {
                switch (d.NodeType)
                {
                    case NodeType.GroupShape:
                    case NodeType.Shape:
                    case NodeType.Comment:
                    case NodeType.Footnote:
                        d = null;
                        break;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Returns true if the node is a range marker or a markup node.
    /// </summary>
    internal static bool IsBoundaryNode(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
            case NodeType.EditableRangeStart:
            case NodeType.EditableRangeEnd:
            case NodeType.MoveFromRangeStart:
            case NodeType.MoveFromRangeEnd:
            case NodeType.MoveToRangeStart:
            case NodeType.MoveToRangeEnd:
            // SmartTag and StructuredDocumentTag count here, unlike IsBoundaryType, which has the
            // structured tag range markers instead.
            case NodeType.SmartTag:
            case NodeType.StructuredDocumentTag:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True for a run with non-blank text or for any node that is not a boundary node.
    /// </summary>
    internal static bool IsVisibleContent(Node d)
    {
        return d.NodeType == NodeType.Run ? !StringHelper.brpw(d.GetText()) : !IsBoundaryNode(d);
    }

    /// <summary>
    /// True when a node is not visible content.
    /// </summary>
    internal static bool IsBlankContent(Node d)
    {
        return !IsVisibleContent(d);
    }

    /// <summary>
    /// True for bookmark start or bookmark end.
    /// </summary>
    internal static bool IsBookmarkMarker(Node d)
    {
        return d.NodeType == NodeType.BookmarkStart || d.NodeType == NodeType.BookmarkEnd;
    }

    internal static bool HasBoundaryType(Node d)
    {
        return IsBoundaryType(d.NodeType);
    }

    internal static bool IsBoundaryType(NodeType d)
    {
        switch (d)
        {
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
            case NodeType.EditableRangeStart:
            case NodeType.EditableRangeEnd:
            case NodeType.MoveFromRangeStart:
            case NodeType.MoveFromRangeEnd:
            case NodeType.MoveToRangeStart:
            case NodeType.MoveToRangeEnd:
            case NodeType.StructuredDocumentTagRangeStart:
            case NodeType.StructuredDocumentTagRangeEnd:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true if the node is the root of a story.
    /// </summary>
    internal static bool IsRootLevelNode(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.Document:
            case NodeType.HeaderFooter:
            case NodeType.GroupShape:
            case NodeType.Shape:
            case NodeType.Comment:
            case NodeType.Footnote:
            case NodeType.GlossaryDocument:
                return true;

            // Among System nodes, only a footnote separator is a story root.
            case NodeType.System:
                return d is FootnoteSeparator;

            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true if the node matches block-level markup.
    /// </summary>
    internal static bool IsBlockLevelMarkup(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.Table:
            case NodeType.Paragraph:
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
            case NodeType.EditableRangeStart:
            case NodeType.EditableRangeEnd:
            case NodeType.MoveFromRangeStart:
            case NodeType.MoveFromRangeEnd:
            case NodeType.MoveToRangeStart:
            case NodeType.MoveToRangeEnd:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                return true;
            case NodeType.StructuredDocumentTag:
                return ((StructuredDocumentTag)d).Level == MarkupLevel.Block;

            case NodeType.System:
                return d is SystemBlockMarker || d is SystemInlineMarker;

            default:
                return false;
        }
    }

    internal static bool IsRowLevelMarkup(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.Row:
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
            case NodeType.EditableRangeStart:
            case NodeType.EditableRangeEnd:
            case NodeType.MoveFromRangeStart:
            case NodeType.MoveFromRangeEnd:
            case NodeType.MoveToRangeStart:
            case NodeType.MoveToRangeEnd:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                return true;
            case NodeType.StructuredDocumentTag:
                return ((StructuredDocumentTag)d).Level == MarkupLevel.Row;

            default:
                return false;
        }
    }

    internal static bool IsCellLevelMarkup(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.Cell:
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
            case NodeType.EditableRangeStart:
            case NodeType.EditableRangeEnd:
            case NodeType.MoveFromRangeStart:
            case NodeType.MoveFromRangeEnd:
            case NodeType.MoveToRangeStart:
            case NodeType.MoveToRangeEnd:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                return true;
            case NodeType.StructuredDocumentTag:
                return ((StructuredDocumentTag)d).Level == MarkupLevel.Cell;

            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true if the node represents the lowest sensitive inline level for the markup.
    /// </summary>
    internal static bool IsInlineLevelMarkup(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
            case NodeType.EditableRangeStart:
            case NodeType.EditableRangeEnd:
            case NodeType.MoveFromRangeStart:
            case NodeType.MoveFromRangeEnd:
            case NodeType.MoveToRangeStart:
            case NodeType.MoveToRangeEnd:
            case NodeType.GroupShape:
            case NodeType.Shape:
            case NodeType.Comment:
            case NodeType.Footnote:
            case NodeType.Run:
            case NodeType.FieldStart:
            case NodeType.FieldSeparator:
            case NodeType.FieldEnd:
            case NodeType.FormField:
            case NodeType.SpecialChar:
            case NodeType.SmartTag:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
            case NodeType.OfficeMath:
            case NodeType.SubDocument:
                return true;

            case NodeType.System:
                return d is SystemBlockMarker || d is SystemInlineMarker;

            case NodeType.StructuredDocumentTag:
                return ((StructuredDocumentTag)d).Level == MarkupLevel.Inline;

            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true when the node is a group shape or a shape.
    /// </summary>
    internal static bool IsTableBoundary(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.GroupShape:
            case NodeType.Shape:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true when the node and the markup are of the same level.
    /// </summary>
    internal static bool MatchesMarkupLevel(IMarkupInfo d, Node e)
    {
        // Structured tag range markers never match a markup level.
        if (e.NodeType == NodeType.StructuredDocumentTagRangeStart || e.NodeType == NodeType.StructuredDocumentTagRangeEnd)
            return false;

        // A node that carries its own markup level is compared directly and skips the type tables
        // below.
        if (e is IMarkupInfo)
            return d.GetMarkupLevel() == ((IMarkupInfo)e).GetMarkupLevel();

        switch (d.GetMarkupLevel())
        {
            case MarkupLevel.Block:
                return IsBlockLevelMarkup(e);
            case MarkupLevel.Cell:
                return IsCellLevelMarkup(e);
            case MarkupLevel.Inline:
                return IsInlineLevelMarkup(e);
            case MarkupLevel.Row:
                return IsRowLevelMarkup(e);
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true for any node type apart from Any and the markup types.
    /// </summary>
    internal static bool IsNonTagType(NodeType d)
    {
        return d != NodeType.Any && !IsStructuredTagType(d);
    }

    /// <summary>
    /// Returns true if the node is one of the markup types.
    /// </summary>
    internal static bool IsStructuredTagType(NodeType d)
    {
        return d == NodeType.StructuredDocumentTag || d == NodeType.SmartTag;
    }

    /// <summary>
    /// Returns true when the node is a tagged or untagged markup.
    /// </summary>
    internal static bool IsStructuredTagNode(Node d)
    {
        return d != null && IsStructuredTagType(d.NodeType);
    }

    /// <summary>
    /// Returns true when the node is a structured document tag or one of its range markers.
    /// </summary>
    internal static bool IsStructuredTagMarker(Node d)
    {
        return d != null && (d.NodeType == NodeType.StructuredDocumentTag || d.NodeType == NodeType.StructuredDocumentTagRangeStart || d.NodeType == NodeType.StructuredDocumentTagRangeEnd);
    }

    /// <summary>
    /// Returns true when the node is of type <see cref="NodeType.OfficeMath"/>.
    /// </summary>
    internal static bool IsOfficeMathNode(Node d)
    {
        return d != null && d.NodeType == NodeType.OfficeMath;
    }

    /// <summary>
    /// Gets the first child node of the node if the node is a markup (recursively),
    /// otherwise gets the node itself.
    /// </summary>
    internal static Node FindFirstContentNode(Node d, bool e)
    {
        Node result = null;
        // Siblings are walked forward until one gives a result, so an empty tag, or a
        // non-composite node when e is true, makes the search move on to the next sibling.
        for (Node current = d; current != null && result == null; current = current.NextSibling)
            if (IsStructuredTagNode(current))
            {
                var composite = (CompositeNode)current;
                result = e ? composite.fcoe() : composite.fcoc();
            }
            else
                result = (e && !current.IsComposite) ? null : current;
        return result;
    }

    /// <summary>
    /// Gets the last child node of a node if the node is a markup (recursively),
    /// otherwise gets the node itself.
    /// </summary>
    internal static Node FindLastContentNode(Node d, bool e)
    {
        Node result = null;
        // Mirrors FindFirstContentNode, walking backward through previous siblings.
        for (Node current = d; current != null && result == null; current = current.PreviousSibling)
            if (IsStructuredTagNode(current))
            {
                var composite = (CompositeNode)current;
                result = e ? composite.fcof() : composite.fcod();
            }
            else
                result = (e && !current.IsComposite) ? null : current;
        return result;
    }

    internal static Table AsTable(Node d)
    {
        return (d.NodeType == NodeType.Table) ? (Table)d : (Table)d.fgzf(NodeType.Table);
    }

    /// <summary>
    /// Returns the index of the specified node among its siblings.
    /// </summary>
    internal static int GetChildIndex(Node d)
    {
        CompositeNode parent = d.ParentNode;
        if (parent == null)
            return 0;
        int index = 0;
        // The node must be a child of its parent, or this loop runs off the end of the sibling
        // list.
        for (Node current = parent.FirstChild; current != d; current = current.NextSibling)
            ++index;
        return index;
    }

    /// <summary>
    /// Returns the number of nodes from the node up to the root, both included.
    /// </summary>
    internal static int GetDepth(Node d)
    {
        // Counts the node itself, so a node with no parent has depth 1.
        var depth = 0;
        for (; d != null; d = d.ParentNode)
            ++depth;
        return depth;
    }

    /// <summary>
    /// Goes up the specified number of levels and returns the ancestor found.
    /// If level exceeds number of levels up to the root, null is returned.
    /// </summary>
    internal static Node GetAncestorAtDepth(Node d, int e)
    {
        Node parent = d;
        // A level of 0 returns the node itself.
        while (e > 0 && parent != null)
        {
            parent = parent.ParentNode;
            --e;
        }
        return parent;
    }

    /// <summary>
    /// Returns true when the two nodes have the same enclosing node.
    /// </summary>
    internal static bool HaveSameEnclosingNode(Node d, Node e)
    {
        return d.fgzf(NodeType.Any) == e.fgzf(NodeType.Any);
    }

    /// <summary>
    /// Returns the text rotation angle of the node, taken from its enclosing shape,
    /// its paragraph frame or its cell.
    /// </summary>
    internal static float GetTextRotation(Node d)
    {
        var parentShape = (Shape)d.GetAncestor(NodeType.Shape);
        // An enclosing shape takes precedence over paragraph and cell settings.
        if (parentShape != null)
            return (float)RotationCalculator.dnhu(parentShape);

        var paragraph = (Paragraph)d.GetAncestor(NodeType.Paragraph);
        if (paragraph == null)
            return 0;

        // The frame orientation is used only when the paragraph has frame formatting; otherwise
        // the enclosing cell decides, and a paragraph outside a cell gets 0.
        TextOrientation orientation = paragraph.fhfa().GetTextOrientation();
        if (!paragraph.fhfa().IsFrameFormat())
        {
            var cell = (Cell)d.GetAncestor(NodeType.Cell);
            if (cell == null)
                return 0;
            orientation = cell.fisv().agvu();
        }

        switch (orientation)
        {
            // Downward maps to 90 degrees and upward to 270; any other orientation gives 0.
            case TextOrientation.Downward:
                return 90;
            case TextOrientation.Upward:
                return 270;
            default:
                return 0;
        }
    }

    internal static void InsertIntoAncestor(Node d, Node e)
    {
        Node parent = e;
        // Climbs from e until it finds an ancestor whose parent accepts d, and then d is inserted
        // through that ancestor.
        while (parent.ParentNode != null)
        {
            if (parent.ParentNode.ajjh(d))
                break;
            parent = parent.ParentNode;
        }

        // Reaching the root without finding such an ancestor throws.
        if (parent.ParentNode == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076771149));

        parent.fgzb(d);
    }

    /// <summary>
    /// Returns the node itself if it matches, or the first matching child node recursively;
    /// otherwise returns null.
    /// </summary>
    internal static Node FindDescendantMatching(Node d, NodeMatcher e)
    {
        if (e.MatchesNode(d))
            return d;

        // Children are searched depth first in document order, so the first match in that order is
        // returned.
        if (d.IsComposite)
            foreach (Node child in ((CompositeNode)d).GetChildNodes(NodeType.Any, false))
            {
                Node found = FindDescendantMatching(child, e);
                if (found != null)
                    return found;
            }
        return null;
    }

    internal static Paragraph GetFirstParagraph(Node d)
    {
        return FindParagraph(d, true);
    }

    internal static Paragraph GetLastParagraph(Node d)
    {
        return FindParagraph(d, false);
    }

    private static Paragraph FindParagraph(Node d, bool e)
    {
        // An index of -1 picks the last paragraph.
        int index = e ? 0 : -1;
        Node result = null;
        Node current = d;
        do
        {
            CompositeNode candidate = e ? current.fgzg() : current.fgzf();
            // The search stops at the first paragraph found, whether it is a sibling itself or a
            // paragraph nested inside one.
            while (result == null && candidate != null)
            {
                if (candidate.NodeType == NodeType.Paragraph)
                    result = candidate;
                else if (candidate.IsComposite)
                    result = ((CompositeNode)candidate).GetChild(NodeType.Paragraph, index, true);
                candidate = e ? candidate.fgzg() : candidate.fgzf();
            }
        }
        while (ShouldContinueSearch(result, current = current.fgyy()));
        return (Paragraph)result;
    }

    private static bool ShouldContinueSearch(Node d, Node e)
    {
        if (d != null)
            return false;
        if (e == null)
            return false;
        return IsBlockLevelMarkup(e) || IsCellLevelMarkup(e) || IsRowLevelMarkup(e);
    }

    internal static bool IsSoleCellParagraph(Paragraph d)
    {
        var cell = d.fgyy() as Cell;
        // True only when the paragraph is both the first and the last paragraph of its cell.
        return cell != null && cell.FirstParagraph == d && cell.LastParagraph == d;
    }

    /// <summary>
    /// Resets the boundary kind of markers around the node that are not next to a structured tag marker.
    /// </summary>
    /// <param name="d">A node.</param>
    /// <param name="e">True to look at the node's own children instead of its siblings.</param>
    internal static void UpdateBoundaryMarkers(Node d, bool e)
    {
        var composite = d as CompositeNode;

        // Update the previous siblings of the specified node.
        if (!HasAdjacentTagMarker(composite != null & e ? composite.FirstChild : d.NextSibling, true))
            ResetBoundaryKind(d.PreviousSibling, BoundaryKind.BeforeAndAtLocation, false);

        // Update the next siblings of the specified node.
        if (!HasAdjacentTagMarker(composite != null & e ? composite.LastChild : d.PreviousSibling, false))
            ResetBoundaryKind(d.NextSibling, BoundaryKind.AfterAndAtLocation, true);

        if (composite != null)
        {
            // Update the leading children of the node.
            if (!HasAdjacentTagMarker(composite.PreviousSibling, false))
                if (composite.fgzc() != null || composite.ParentNode.NodeType != NodeType.StructuredDocumentTag)
                    ResetBoundaryKind(composite.FirstChild, BoundaryKind.AfterAndAtLocation, true);

            // Update the trailing children of the node.
            if (!HasAdjacentTagMarker(composite.NextSibling, true))
                if (composite.fgzh() != null || composite.ParentNode.NodeType != NodeType.StructuredDocumentTag)
                    ResetBoundaryKind(composite.LastChild, BoundaryKind.BeforeAndAtLocation, false);
        }
    }

    private static bool HasAdjacentTagMarker(Node d, bool e)
    {
        Node next;
        for (; d != null; d = next)
        {
            if (IsStructuredTagMarker(d)) return true;
            // The scan passes only over boundary markers; the first node of any other kind ends
            // it.
            if (!HasBoundaryType(d)) break;
            next = e ? d.NextSibling : d.PreviousSibling;
        }
        return false;
    }

    private static void ResetBoundaryKind(Node d, BoundaryKind e, bool x)
    {
        Node next;
        // Walks a run of consecutive boundary markers and clears only those whose kind equals e.
        for (; d != null && HasBoundaryType(d); d = next)
        {
            var holder = d as IHolder;
            if (holder != null && holder.awjo() == e)
                holder.awjo(BoundaryKind.NoneLocation);
            next = x ? d.NextSibling : d.PreviousSibling;
        }
    }
}
