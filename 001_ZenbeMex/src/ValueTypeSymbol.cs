/// <summary>
/// A type symbol of rank 2 whose builder is a TypeBuilder2 and whose kind is Value. It matches a
/// node only when both have arity of at least 2 and the base check also passes.
/// </summary>
internal sealed class ValueTypeSymbol : TypeSymbol
{
    public ValueTypeSymbol(MarkdownDelimiterParser parser, int position) : base(parser, position)
    {
    }

    internal override BlockBase2 CreateBuilder()
    {
        return new TypeBuilder2();
    }

    internal override bool IsCompatibleWith(ElementNode node)
    {
        if (GetArity() < 2 || node.GetArity() < 2) return false;
        return base.IsCompatibleWith(node);
    }

    internal override NodeKind GetKind()
    {
        return NodeKind.Value;
    }

    protected override int GetRank()
    {
        return 2;
    }
}
