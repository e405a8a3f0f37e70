/// <summary>
/// A content-less node whose NodeKind is LinkedRange. It matches a non-null RangeEnd node only
/// while its own aopu() is false and ContainerNode3.HasValidToken approves.
/// </summary>
internal sealed class LinkedNodeAdapter : CompositeNodeBase
{
    internal LinkedNodeAdapter(Context context, int index)
        : base(context, index)
    {
    }

    internal override bool IsMatchingNode(Block3 node)
    {
        return node != null && node.NodeKind() == NodeType2.RangeEnd && !this.aopu() && ContainerNode3.HasValidToken(this, node);
    }

    internal override Block2 CreateMatcher()
    {
        return new ContainerNode3();
    }

    /// <summary>
    /// Returns aopr() only when it is a RangeStart, its aopu() is false and its ebcd() + 1 equals
    /// this node's ebce(); otherwise it returns null.
    /// </summary>
    internal ContextItem GetLinkedPartner()
    {
        Block3 partner = (Block3)this.aopr();
        if (partner == null || partner.aopu())
        {
            return null;
        }

        if (partner.NodeKind() != NodeType2.RangeStart)
        {
            return null;
        }

        if (partner.ebcd() + 1 != this.ebce())
        {
            return null;
        }

        return (ContextItem)(object)partner;
    }

    internal override NodeType2 NodeKind()
    {
        return NodeType2.LinkedRange;
    }

    protected override bool HasContent()
    {
        return false;
    }
}
