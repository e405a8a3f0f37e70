/// <summary>
/// Wraps another filter and inverts its match result, reports the wrapped filter's kind, and embeds
/// its description between fixed table strings.
/// </summary>
internal sealed class NegatedFilter2 : FilterBase
{
    private readonly ContentBase2 inner;

    internal NegatedFilter2(ContentBase2 inner)
    {
        this.inner = inner;
    }

    internal override bool Matches(INode2 node, MatchContext context)
    {
        return !inner.Matches(node, context);
    }

    internal override MatchKind Kind() { return inner.Kind(); }

    internal override string Describe() { return StringTable2.Lookup(-2076428621) + inner.Describe() + StringTable2.Lookup(-2076844136); }

    protected override string DescribeInternal() { return StringTable2.Lookup(-2076428625) + inner.Describe() + StringTable2.Lookup(-2076844136); }
}
