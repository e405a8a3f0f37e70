/// <summary>
/// Adapts a SyntaxNode to BaseNode, caching the node's id when it is built while Size and
/// IsExported are read from the node each time.
/// </summary>
internal sealed class NodeWrapper : BaseNode
{
    private readonly SyntaxNode node;
    private readonly int identity;

    internal NodeWrapper(SyntaxNode node)
    {
        this.node = node;
        identity = node.GetId();
    }

    internal SyntaxNode GetNode()
    {
        return node;
    }

    internal override int Size
    {
        get { return GetNode().Size; }
    }

    internal override int GetIdentity()
    {
        return identity;
    }

    internal override bool IsExported
    {
        get { return GetNode().IsExported; }
    }
}
