/// <summary>
/// Node kind with arity 2 whose values are new luk instances.
/// </summary>
internal sealed class PairNode : TypeSymbol
{
    public PairNode(MarkdownDelimiterParser parser, int index)
        : base(parser, index)
    {
    }

    internal override BlockBase2 CreateValue()
    {
        return new luk();
    }

    internal override bool IsCompatibleWith(ElementNode other)
    {
        // Both nodes must report apta() of at least 2 before the base comparison runs; for example
        // 1 and 3 fails at once.
        if (apta() < 2 || other.apta() < 2)
        {
            return false;
        }
        return base.IsCompatibleWith(other);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeKind GetKind()
    {
        return NodeKind.Pair;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetArity()
    {
        return 2;
    }
}
