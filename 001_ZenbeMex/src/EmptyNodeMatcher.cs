/*
 * Filter that matches a node only when it has no first child and its text has length zero.
 */
#pragma warning disable SA1402

internal sealed class EmptyNodeMatcher : FilterBase
{
    public EmptyNodeMatcher()
    {
    }

    internal override bool abrj(INode2 node, MatchContext context)
    {
        return node.FirstChild() == null && node.GetText().Length == 0;
    }

    internal override string abrk()
    {
        return StringTable2.Lookup(-2076426279);
    }

    protected override string abrl()
    {
        return StringTable2.Lookup(-2076426284);
    }
}
