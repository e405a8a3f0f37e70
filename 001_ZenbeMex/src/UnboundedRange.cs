/// <summary>
/// Element node whose limit is int.MaxValue and whose minimum and maximum are both unbounded. It
/// creates a RangeBlock at its level and is allowed only while it is not closed. It treats another
/// node as equal only when their kinds and levels match and this node is neither closed nor nested.
/// </summary>
internal sealed class UnboundedRange : ElementNode
{
    public UnboundedRange(MarkdownDelimiterParser parser, int position) : 
        base(parser, position, 2147483647)
    {
    }

    internal override BlockBase2 CreateValue()
    {
        return new RangeBlock(this.GetLevel());
    }

    internal override bool IsEqualTo(ElementNode other)
    {
        // Only this node's closed and nested state is checked; the other node contributes just its
        // kind and level.
        if ((this.GetKind() != other.GetKind()))
        {
            return false;
        }

        if (this.IsClosed())
        {
            return false;
        }

        if ((this.GetLevel() != other.GetLevel()))
        {
            return false;
        }

        return (this.IsNested() == false);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override NodeKind GetKind()
    {
        return NodeKind.Unbounded;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override RangeBound GetMinimum()
    {
        return RangeBound.UnboundedMinimum;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override RangeBound GetMaximum()
    {
        return RangeBound.UnboundedMaximum;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override bool IsAllowed()
    {
        return (this.IsClosed() == false);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override int GetLimit()
    {
        return 2147483647;
    }
}
