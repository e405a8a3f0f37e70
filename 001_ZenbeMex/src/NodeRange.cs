/*
 * Describes a stretch of a document between two NodeCursor positions, optionally limited to a
 * column block of a table when it is built from a column bookmark. ExtractRun and ExtractNode
 * split runs at the edges and move the range's cursors so its ends fall between nodes. Other
 * members answer questions about the ends, such as shared ancestors, whether the range covers one
 * node and which node follows the start, and enumerate or walk the nodes between them.
 */
using ZenbeMex;
using ZenbeMex.Tables;
using System;
using System.Collections;
using System.Collections.Generic;
internal sealed class NodeRange : IEnumerable<Node>, IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly NodeCursor start;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly NodeCursor end;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Node table;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int startOffset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int endOffset;
    internal NodeRange(Node startNode, Node endNode) : this(startNode, true, endNode, true)
    {
    }
    internal NodeRange(Node startNode, bool includeStart, Node endNode, bool includeEnd) : this(startNode, includeStart, endNode, includeEnd, (BookmarkStart)null)
    {
    }
    /// <summary>
    /// includeStart puts the start cursor before startNode, otherwise after it; includeEnd puts the
    /// end after endNode, otherwise before it, so an inclusive end takes in the whole node.
    /// </summary>
    internal NodeRange(Node startNode, bool includeStart, Node endNode, bool includeEnd, BookmarkStart bookmarkStart) : this(includeStart ? NodeCursor.Before(startNode) : NodeCursor.After(startNode), includeEnd ? NodeCursor.After(endNode) : NodeCursor.Before(endNode), bookmarkStart)
    {
    }
    internal NodeRange(NodeCursor start, NodeCursor end) : this(start, end, (BookmarkStart)null)
    {
    }
    internal NodeRange(NodeCursor start, NodeCursor end, BookmarkStart bookmarkStart)
    {
        this.start = start;
        this.end = end;
        table = null;
        startOffset = -1;
        endOffset = -1;
        // Column limits apply only to a column bookmark inside a table; otherwise table stays null
        // and both offsets stay -1.
        if (bookmarkStart != null && bookmarkStart.IsColumn())
        {
            table = bookmarkStart.GetAncestor(NodeType.Table);
            if (GetTable() != null)
            {
                startOffset = bookmarkStart.GetFirstColumn();
                endOffset = bookmarkStart.GetLastColumn();
            }
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly NodeRange Empty = new NodeRange(NodeCursor.Empty, NodeCursor.Empty);
    internal Run ExtractRun()
    {
        Run value = null;
        // A start inside a run, not at its end, splits the run at the start position; the cursor
        // is then normalized and moved to the start of its node.
        if (StartCursor().GetNode().NodeType == NodeType.Run && !StartCursor().IsAtEnd())
        {
            Run run = (Run)StartCursor().GetNode();
            int position = StartCursor().GetPosition();
            value = run.SplitStart(position);
            StartCursor().Normalize();
            StartCursor().MoveToStart();
            // When both ends were in that run, the end offset shifts by the characters cut off.
            // E.g. start 3 and end 7 in one run give an end of 4 after the split; an end position
            // of -1 is left alone.
            if (StartsBeforeEnd() && EndCursor().GetPosition() != -1)
            {
                end.SetPosition(end.GetPosition() - position);
            }
        }
        // An end inside a run past position 0 splits the run there, and the cursor moves to the
        // end of the node it then points at.
        if (EndCursor().GetNode().NodeType == NodeType.Run && EndCursor().GetPosition() > 0)
        {
            ((Run)EndCursor().GetNode()).SplitEnd(EndCursor().GetPosition());
            EndCursor().Normalize();
            EndCursor().MoveToEnd();
        }
        // Null when the start was not inside a run.
        return value;
    }
    internal void WalkRange(DocumentVisitor visitor, INodeMerger merger, VisitOptions options)
    {
        NodeRangeWalker walker = new NodeRangeWalker(this, visitor, merger, options);
        try
        {
            walker.Walk();
        }
        finally
        {
            // Disposes the walker even when Walk throws.
            if (walker != null)
            {
                ((IDisposable)walker).Dispose();
            }
        }
    }
    internal Node ExtractNode()
    {
        // Runs are split first so the range edges fall between nodes before the removal
        // notification goes out.
        ExtractRun();
        // Read before the notification. This is the end node itself when the end cursor is at its
        // start, and otherwise the node adjacent to it.
        Node result = GetAdjacentEndNode();
        ChangeNotifier.Notify(this, ChangeKind2.Removed, false);
        return result;
    }
    private Node GetAdjacentEndNode()
    {
        Node node = EndCursor().GetNode();
        if (EndCursor().IsAtStart())
        {
            return node;
        }
        return node.GetAdjacentNode();
    }
    internal bool HasCommonAncestor(NodeType nodeType)
    {
        return GetCommonAncestor(nodeType) != null;
    }
    /// <summary>
    /// Returns an ancestor of the given type only when both ends share the same one; null if either
    /// end has none or they differ.
    /// </summary>
    internal CompositeNode GetCommonAncestor(NodeType nodeType)
    {
        CompositeNode ancestor = StartCursor().GetNode().GetAncestor(nodeType);
        if (ancestor == null)
        {
            return null;
        }
        CompositeNode ancestor2 = EndCursor().GetNode().GetAncestor(nodeType);
        if (ancestor2 == null)
        {
            return null;
        }
        if (ancestor != ancestor2)
        {
            return null;
        }
        return ancestor;
    }
    internal bool HasSameAncestorType(NodeType nodeType)
    {
        // True whenever the two lookups return the same value, null included, so ends with no such
        // ancestor also count as equal.
        return NodeFilter2.FindAncestor(StartCursor().GetNode(), nodeType) == NodeFilter2.FindAncestor(EndCursor().GetNode(), nodeType);
    }
    public IEnumerator<Node> GetEnumerator()
    {
        return new NodeEnumerator(this);
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    internal bool IsAtStructureBoundary()
    {
        // A null node at either end counts as a boundary, and GetDocument then returns null.
        if (!StartCursor().IsNodeNull())
        {
            return EndCursor().IsNodeNull();
        }
        return true;
    }
    internal bool StartsBeforeEnd()
    {
        return StartCursor().IsInSameNode(EndCursor());
    }
    internal bool HaveSameParent()
    {
        return StartCursor().GetNode().ParentNode == EndCursor().GetNode().ParentNode;
    }
    internal bool IsStartInsideNode()
    {
        return !StartCursor().IsAtEnd();
    }
    internal bool IsEndInsideNode()
    {
        return !EndCursor().IsAtStart();
    }
    internal NodeCursor StartCursor()
    {
        return start;
    }
    internal NodeCursor EndCursor()
    {
        return end;
    }
    internal DocumentBase GetDocument()
    {
        if (IsAtStructureBoundary())
        {
            return null;
        }
        return StartCursor().GetNode().Document;
    }
    internal bool HasTable()
    {
        return GetTable() != null;
    }
    internal Node GetTable()
    {
        return table;
    }
    internal int GetStartOffset()
    {
        return startOffset;
    }
    internal int GetEndOffset()
    {
        return endOffset;
    }
    internal Node GetNextStartNode()
    {
        // Works on a clone so the range's own start cursor does not move; a start at the end of
        // its node steps to the next node.
        NodeCursor cursor = StartCursor().Clone();
        if (!IsStartInsideNode())
        {
            cursor.MoveNext(true);
        }
        return cursor.GetNode();
    }
    internal bool IsSingleNodeRange()
    {
        // For a run end, different nodes give false. In the same run, a start before the end gives
        // true only if the start is at the run's end, and a start at or after the end gives true.
        // Other node types need identical cursors.
        if (end.GetNode().NodeType == NodeType.Run)
        {
            if (StartCursor().IsInSameNode(EndCursor()))
            {
                if (StartCursor().GetPosition() < EndCursor().GetPosition())
                {
                    return StartCursor().IsAtEnd();
                }
                return true;
            }
            return false;
        }
        return StartCursor().IsSameAs(EndCursor());
    }
    /// <summary>
    /// Finds the outermost node after the start. It steps past the start if needed, takes the node
    /// there as the candidate, then walks forward, replacing the candidate with its parent whenever
    /// the walk lands on that parent, and stops at the end node.
    /// </summary>
    internal Node GetNextNode()
    {
        NodeCursor cursor = StartCursor().Clone();
        Node startNode = cursor.GetNode();
        if (!IsStartInsideNode() && !cursor.MoveNext(true))
        {
            // Null when there is no position after the start.
            return null;
        }
        Node node = startNode;
        // If the first node is the end node and the end is not inside it, the start node is kept
        // only when the start is inside it; otherwise the result is null.
        if (cursor.GetNode() != EndCursor().GetNode() || IsEndInsideNode())
        {
            node = cursor.GetNode();
        }
        else if (!IsStartInsideNode())
        {
            return null;
        }
        while (cursor.MoveNext(true))
        {
            bool atEnd = cursor.GetNode() == EndCursor().GetNode();
            // Reaching the end node when the end is not inside it returns the candidate before any
            // further climb.
            if (atEnd && !IsEndInsideNode())
            {
                return node;
            }
            if (node.ParentNode == cursor.GetNode())
            {
                node = cursor.GetNode();
            }
            if (atEnd)
            {
                return node;
            }
        }
        return node;
    }
}
