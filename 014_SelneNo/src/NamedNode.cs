/// <summary>
/// Wraps another ValueBase: display text comes from the wrapped value, assigning text always throws
/// CodedException 9, and two NamedNode objects are equivalent when their wrapped values are Equal.
/// </summary>
internal sealed class NamedNode : ValueBase
{
    private ValueBase inner;

    public NamedNode(ValueBase value) : base(3)
    {
        inner = value;
    }

    public override string ToDisplayString()
    {
        return inner.ToDisplayString();
    }

    public override void AssignText(string text)
    {
        throw new CodedException((ushort)9);
    }

    protected override bool IsEquivalentTo(ValueBase other)
    {
        var node = other as NamedNode;
        if (node == null)
        {
            return false;
        }

        if (ReferenceEquals(this, node))
        {
            return true;
        }

        return inner.Equals(node.inner);
    }
}
