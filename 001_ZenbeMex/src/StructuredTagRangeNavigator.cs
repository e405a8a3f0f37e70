/*
 * Moves a node enumerator over a range in response to IVisitTarget move actions. It handles
 * specially the case where the range ends at a structured document tag range start. ToStart places
 * the cursor before the normalized current node, and ToEnd places it after an end node derived
 * from the current node. Next either advances past such a range start once the enumerator has
 * reached its end, or steps back before the range's end node when the current node is the matching
 * range end.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class StructuredTagRangeNavigator : NodeEnumerator, IVisitTarget
{
    internal StructuredTagRangeNavigator(NodeRange range) : base(range, false)
    {
    }

    private Node GetRangeStartNode()
    {
        return NodeEnumerator.NormalizeNode(GetCurrentNode());
    }

    private Node GetRangeEndNode()
    {
        // A body is its own end node, and a header or footer maps to its section's body. Any other
        // node maps to the first node of its container.
        if (GetCurrentNode().NodeType == NodeType.Body)
            return GetCurrentNode();

        if (GetCurrentNode().NodeType == NodeType.HeaderFooter)
            return ((Section)GetCurrentNode().ParentNode).Body;

        return NodeEnumerator.GetFirstNodeOfContainer(GetCurrentNode());
    }

    private bool EndsAtRangeStart()
    {
        return GetRangeSource().IsEndInside() && GetRangeSource().EndPoint().GetNode().NodeType == NodeType.StructuredDocumentTagRangeStart;
    }

    private bool IsAtRangeStart()
    {
        // True only when the range ends at a range start, the enumerator is at its end, and the
        // current node is a range start.
        return EndsAtRangeStart() && IsAtEnd() && GetCurrentNode().NodeType == NodeType.StructuredDocumentTagRangeStart;
    }

    private bool IsAtMatchingRangeEnd()
    {
        if (!EndsAtRangeStart() || GetCurrentNode().NodeType != NodeType.StructuredDocumentTagRangeEnd)
            return false;

        StructuredDocumentTagRangeStart rangeStart = (StructuredDocumentTagRangeStart)GetRangeSource().EndPoint().GetNode();
        StructuredDocumentTagRangeEnd rangeEnd = (StructuredDocumentTagRangeEnd)GetCurrentNode();

        // The match is by reference: the current end must be the one paired with the start node at
        // the range's end point.
        return rangeStart.RangeEnd == rangeEnd;
    }

    #region IVisitTarget Members
    void IVisitTarget.Visit(MoveAction action)
    {
        switch (action)
        {
            case MoveAction.ToStart:
            {
                Node start = GetRangeStartNode();
                // The cursor is replaced only when the target differs, so a repeated ToStart
                // leaves it unchanged.
                if (start != GetCurrentNode())
                    SetCursor(FieldFormat2.CreateBefore(start));
                break;
            }
            case MoveAction.ToEnd:
            {
                Node end = GetRangeEndNode();
                if (end != GetCurrentNode())
                    SetCursor(FieldFormat2.CreateAfter(end));
                break;
            }
            case MoveAction.Next:
                if (IsAtRangeStart())
                    GetCursor().Advance(null, true, true, true, false, true, this);
                else if (IsAtMatchingRangeEnd())
                    SetCursor(FieldFormat2.CreateBefore(GetRangeSource().EndPoint().GetNode()));
                break;
        }
    }
#endregion
}
