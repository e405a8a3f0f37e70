/// <summary>
/// A filter that matches a node by its zero-based position among its parent's children, tested by
/// an ArithmeticProgression. A node without a parent, or one not found by reference in the child
/// array, never matches. GetPrefix and GetSuffix place the progression's expression between
/// looked-up strings.
/// </summary>
internal sealed class IndexedReference : FilterBase
{
    private readonly ArithmeticProgression progression;

    internal IndexedReference(ArithmeticProgression progression)
    {
        this.progression = progression;
    }

    internal override bool ContainsAt(INode2 node, MatchContext context)
    {
        INode2 parent = node.Parent2();
        if (parent == null)
            return false;
        INode2[] children = parent.GetChildren();
        for (int index = 0; index < children.Length; ++index)
        {
            if (children[index] == node)
                return this.progression.Matches(index);
        }
        return false;
    }

    internal override string GetSuffix()
    {
        return StringTable2.Lookup(-2076428636) + (object)this.progression.ToExpression() + StringTable2.Lookup(-2076844136);
    }

    protected override string GetPrefix()
    {
        return StringTable2.Lookup(-2076428598) + (object)this.progression.ToExpression() + StringTable2.Lookup(-2076844136);
    }
}
