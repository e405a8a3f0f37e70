/*
 * Walks the nodes of a NodeRange with a FieldFormat2 cursor. The cursor is created from the range
 * start on the first move and cleared by Reset. Each step advances the cursor, passing this object
 * as the IVisitTarget, so OnMove can reposition it when a block story starts or ends. CanVisitNode
 * skips nodes outside the start and end offsets whenever the range has a boundary table.
 * GetNextNodeFiltered returns the current node or a clone, depending on scope, with runs trimmed
 * to the range edges.
 */
using ZenbeMex;
using ZenbeMex.XAttr;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Enumerates the nodes of the specified node range.
/// </summary>
internal class NodeEnumerator : IEnumerator<Node>, IVisitTarget
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NodeRange _range;
    /// <summary>
    /// Null until the first move and after Reset; GetCurrentNode returns null in that state.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldFormat2 _cursor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool _isOneOnly;

    internal NodeEnumerator(NodeRange range) : this(range, false) { }

    protected NodeEnumerator(NodeRange range, bool isOneOnly)
    {
        _range = range;
        _isOneOnly = isOneOnly;
    }

    public void Dispose() {}

    internal bool MoveNextNode()
    {
        return MoveNextNodeOrSkip(true);
    }

    /// <summary>
    /// Returns true if found the node.
    /// </summary>
    internal bool MoveNextNodeOrSkip(bool deleted)
    {
        return MoveNextNodeCore(deleted, true);
    }

    /// <summary>
    /// Returns false without moving for a range at a boundary or one lying inside a single run. On
    /// the first call the cursor starts at the range start, and that start node is returned at once
    /// if it lies inside and passes CheckStop.
    /// </summary>
    internal bool MoveNextNodeCore(bool deleted, bool allowExtended)
    {
        if (GetRangeSource().AtBoundary() || GetRangeSource().IsRangeWithinRun())
            return false;

        if (GetCursor() == null)
        {
            SetCursor(GetRangeSource().StartPoint().Clone());
            if (GetRangeSource().IsStartInside() && CheckStop())
                return true;
        }

        if (CheckStop(true))
            return false;

        do
        {
            Node node = GetCurrentNode();

            // With allowExtended, the cursor keeps moving past node-end positions and past the
            // node it started on, so each successful call lands on a different node. The outer
            // loop repeats until the node is visitable, or at once when _isOneOnly is set.
            do
            {
                if (!GetCursor().MoveNext(null, true, deleted, true, !allowExtended, true, this))
                    return false;

                if (CheckStop(allowExtended))
                    return false;
            } while (allowExtended && (GetCursor().IsAtNodeEnd() || GetCurrentNode() == node));
        } while (!CheckStop());

        return true;
    }

    /// <summary>
    /// Stops only when the cursor sits exactly at the range end. From there it stops if the end is
    /// not inside and the cursor isn't also at the start, or at a node end when extended. When not
    /// extended, it stops once the cursor has reached the end point.
    /// </summary>
    private bool CheckStop(bool allowExtended)
    {
        if (!IsAtEnd())
            return false;

        if (!IsAtStart() && !GetRangeSource().IsEndInside())
            return true;

        if (GetCursor().IsAtNodeEnd() && allowExtended)
            return true;

        if (!allowExtended && GetCursor().HasReached(GetRangeSource().EndPoint()))
            return true;

        return false;
    }

    private bool CheckStop()
    {
        return _isOneOnly || ShouldVisitCurrent();
    }

    protected bool ShouldVisitCurrent()
    {
        return CanVisitNode(GetCurrentNode());
    }

    /// <summary>
    /// Every node is visitable when there is no boundary table, and so is the boundary table
    /// itself. Otherwise the node must be nested under the boundary table. Rows qualify unless they
    /// carry a boundary type. Cells qualify by their child index within the StartOffset to
    /// EndOffset span.
    /// </summary>
    protected bool CanVisitNode(Node node)
    {
        if (!GetRangeSource().HasBoundaryTable() || node == GetRangeSource().BoundaryTable())
            return true;

        // Climbs through nested tables until the boundary table is reached, leaving current as the
        // outermost node directly under it.
        Node current = node;
        while (true)
        {
            Node table = current.GetAncestor(NodeType.Table);
            if (table == null)
                return false;

            if (table == GetRangeSource().BoundaryTable())
                break;

            current = table;
        }

        if (current.GetNodeKind() == NodeKind5.Row)
            return !NodeUtils.HasBoundaryType(current);

        Node cell = current.GetNodeKind() == NodeKind5.Cell ? current : current.GetAncestor(NodeType.Cell);
        if (cell == null)
            return false;

        // Nested cells are lifted to the outermost cell, so the index tested is the one under the
        // boundary table's row.
        while (cell.ParentNode.GetNodeKind() == NodeKind5.Cell)
            cell = cell.ParentNode;

        // A boundary cell is replaced by the next content node, and the end index shrinks by one.
        // Example: offsets 1 to 3 accept index 2 normally, but only indexes 1 to 2 after a
        // boundary cell.
        bool isBoundary = NodeUtils.HasBoundaryType(cell);
        if (isBoundary)
        {
            cell = cell.GetNextContentNode();
            if (cell == null)
                return false;
        }

        int endIndex = GetRangeSource().EndOffset() - (isBoundary ? 1 : 0);
        int index = cell.ParentNode.IndexOfChild(cell, true);
        return index >= GetRangeSource().StartOffset() && index <= endIndex;
    }

    /// <summary>
    /// Children of the nodes matched here are checked with CanVisitNode when cloning; deeper
    /// descendants are copied unfiltered.
    /// </summary>
    private bool IsBoundaryTableNode(Node node)
    {
        if (!GetRangeSource().HasBoundaryTable())
            return false;

        Node boundaryTable = GetRangeSource().BoundaryTable();
        return node == boundaryTable ||
               NodeUtils.IsRowLevelMarkup(node) && !NodeUtils.HasBoundaryType(node) && node.GetParentTable() == boundaryTable;
    }

    internal Node GetNextNodeFiltered(INodeMerger merger, ScopeKind3 scope)
    {
        bool clone = ShouldClone(scope);
        bool cloneChildren = ShouldCloneChildren(scope);
        return GetNextNodeWithFormat(GetCurrentNode(), merger, null, clone, cloneChildren);
    }

    protected Node GetNextNodeWithFormat(Node node, INodeMerger merger, INodeReplacer replacer, bool clone, bool cloneChildren)
    {
        Node result = CloneNode(node, replacer, clone, cloneChildren, true);
        if (result == null)
            return null;

        // Runs are cut to the range edges. Example: text "abcdef" with the cursor at the start
        // point, offset 2, and not at the end gives startIndex 2 and length 4. If the end point is
        // also on this run at offset 4, the length is 2. A whole-run span keeps the node as is.
        if (node.NodeType == NodeType.Run)
        {
            FieldFormat2 start = GetRangeSource().StartPoint();
            FieldFormat2 end = GetRangeSource().EndPoint();
            Run run = (Run) result;
            int startIndex = IsAtStart() ? start.GetOffset() : 0;
            int length = (IsAtEnd() ? (end.IsAtNodeEnd() ? run.Text.Length : end.GetOffset()) : run.Text.Length) - startIndex;
            if (length < run.Text.Length)
                result = run.GetSubRun(startIndex, length, !clone);
        }

        if (merger != null)
            result = merger.MergeNodes(node, result, cloneChildren, replacer);

        return result;
    }

    private Node CloneNode(Node node, INodeReplacer replacer, bool clone, bool cloneChildren, bool checkVisit)
    {
        if (checkVisit && !CanVisitNode(node))
            return null;

        if (IsNodeFiltered(node))
            return null;

        if (!clone)
            return node;

        Node result = node.CloneWith(false, replacer);
        if (cloneChildren && node.IsComposite)
        {
            CompositeNode source = (CompositeNode) node;
            CompositeNode target = (CompositeNode) result;
            checkVisit = IsBoundaryTableNode(node);
            for (Node child = source.FirstChild; child != null; child = child.NextSibling)
            {
                Node childClone = CloneNode(child, replacer, true, true, checkVisit);
                if (childClone != null)
                    target.AppendChildInternal(childClone);
            }
        }

        return result;
    }

    protected virtual bool IsNodeFiltered(Node node)
    {
        return false;
    }

    /// <summary>
    /// Deep always clones. Shallow clones only runs, so trimming can work on a copy, and
    /// ShouldCloneChildren never copies children for Shallow. Unknown scopes throw in both methods.
    /// </summary>
    private bool ShouldClone(ScopeKind3 scope)
    {
        switch (scope)
        {
            case ScopeKind3.Deep:
                return true;
            case ScopeKind3.Shallow:
                return GetCurrentNode().NodeType == NodeType.Run;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076994422));
        }
    }

    private static bool ShouldCloneChildren(ScopeKind3 scope)
    {
        switch (scope)
        {
            case ScopeKind3.Deep:
                return true;
            case ScopeKind3.Shallow:
                return false;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076994425));
        }
    }

    protected virtual void OnPositionChanged(MoveAction action)
    {}

    protected static Node NormalizeNode(Node node)
    {
        if (node == null)
            return null;

        if (node.NodeType == NodeType.Body)
            return node.ParentNode;

        return node;
    }

    protected static Node GetFirstNodeOfContainer(Node node)
    {
        if (node == null)
            return null;
        switch (node.NodeType)
        {
            case NodeType.Body:
                Body body = (Body) node;
                return body.FirstChild ?? body.NextPreOrder(body.Document);

            case NodeType.HeaderFooter:
                Body parentBody = ((Section) node.ParentNode).Body;
                return parentBody != null ? parentBody.FirstChild : null;
        }
        return node;
    }

    bool System.Collections.IEnumerator.MoveNext()
    {
        return MoveNextNode();
    }

    /// <summary>
    /// Clearing the cursor makes the next move start again from the range start.
    /// </summary>
    public void Reset()
    {
        SetCursor(null);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Node System.Collections.Generic.IEnumerator<Node>.Current
    {
        get { return GetCurrentNode(); }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    object System.Collections.IEnumerator.Current
    {
        get { return GetCurrentNode(); }
    }

    /// <summary>
    /// Ending a block story moves the cursor to the end of a Body's parent. Starting one moves it
    /// to the first content reached from a Body or header/footer. An empty Body with no following
    /// node puts the cursor at its end. Subclasses are notified through OnPositionChanged after
    /// either case.
    /// </summary>
    void IVisitTarget.OnMove(MoveAction action)
    {
        switch (action)
        {
            case MoveAction.EndBlockStory:
                Node nodeStart = NormalizeNode(GetCurrentNode());

                if (nodeStart != GetCurrentNode())
                    SetCursor(FieldFormat2.AtNodeEnd(nodeStart));

                break;

            case MoveAction.StartBlockStory:
                Node nodeEnd = GetFirstNodeOfContainer(GetCurrentNode());

                if (GetCurrentNode().NodeType == NodeType.Body && nodeEnd == null)
                    GetCursor().SetAtEnd();
                else if (nodeEnd != GetCurrentNode())
                    SetCursor(FieldFormat2.AtNodeStart(nodeEnd));

                break;
        }

        OnPositionChanged(action);
    }

    private bool IsAtStart()
    {
        return GetRangeSource().StartPoint().IsSamePosition(GetCursor());
    }

    protected bool IsAtEnd()
    {
        return GetRangeSource().EndPoint().IsSamePosition(GetCursor());
    }

    internal NodeRange GetRangeSource()
    {
        return _range;
    }

    [DisplayName]
    internal Node GetCurrentNode()
    {
        if (GetCursor() == null)
            return null;

        return GetCursor().GetNode();
    }

    internal FieldFormat2 GetCursor()
    {
        return _cursor;
    }

    internal void SetCursor(FieldFormat2 cursor)
    {
        _cursor = cursor;
    }
}
