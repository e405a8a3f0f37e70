/// <summary>
/// Represents a Child-kind node at a parser position; it accepts no other node and answers
/// adjacency questions about its neighbours. IsLeftSibling and IsRightSibling look at the next
/// node. They return true only when that node is not last, is an active Left or Right node, and
/// ends one past this position; for example, position 5 matches a next node whose GetEnd is 6.
/// IsNestedAfterParent looks two nodes back for an active Child node exactly two positions earlier.
/// </summary>
internal sealed class ChildNode : AxisScale
{
    internal ChildNode(MarkdownDelimiterParser parser, int position)
        : base(parser, position)
    {
    }

    internal override bool Accepts(ElementNode node)
    {
        return false;
    }

    internal override NodeKind Kind
    {
        get
        {
            return NodeKind.Child;
        }
    }

    internal bool IsLeftSibling()
    {
        if (GetNext() == null || GetNext().IsLast())
        {
            return false;
        }
        ElementNode node = (ElementNode)(object)GetNext();
        if (node.Kind != NodeKind.Left || !node.IsActive())
        {
            return false;
        }
        return node.GetEnd() - 1 == GetPosition();
    }

    internal bool IsRightSibling()
    {
        if (GetNext() == null || GetNext().IsLast())
        {
            return false;
        }
        ElementNode node = (ElementNode)(object)GetNext();
        if (node.Kind != NodeKind.Right || !node.IsActive())
        {
            return false;
        }
        return node.GetEnd() - 1 == GetPosition();
    }

    internal bool IsNestedAfterParent()
    {
        if (GetPrevious() == null || GetPrevious().IsLast() || GetPrevious().GetPrevious() == null)
        {
            return false;
        }
        ElementNode node = (ElementNode)(object)GetPrevious().GetPrevious();
        if (node.Kind != NodeKind.Child || !node.IsActive())
        {
            return false;
        }
        return node.GetPosition() + 2 == GetPosition();
    }

    protected override bool IsNotLast
    {
        get
        {
            return !IsLast();
        }
    }
}
