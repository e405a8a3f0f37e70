/*
 * Provides one shared factory that builds SizedBaseNode and SizedNode objects, each given an empty
 * byte array.
 */
using System;

internal sealed class NodeFactory : NodeFactoryBase
{
    protected internal NodeFactory()
    {
    }

    public static readonly NodeFactory Instance = new NodeFactory();

    /// <summary>
    /// Ignores d and always uses 0 and 5.
    /// </summary>
    internal override BaseNode CreateEmpty(int d)
    {
        return new SizedBaseNode(0, 5, Array.Empty<byte>());
    }

    /// <summary>
    /// d is ignored; only v and c reach the node.
    /// </summary>
    internal override BaseNode Create(int d, int v, int c)
    {
        return new SizedBaseNode(v, c, Array.Empty<byte>());
    }

    internal sealed override Node CreateDefault()
    {
        return new SizedNode(0, 5, Array.Empty<byte>());
    }

    /// <summary>
    /// Unlike Create, d is passed through here as the first argument.
    /// </summary>
    internal sealed override Node CreateWith(int d, int v)
    {
        return new SizedNode(d, v, Array.Empty<byte>());
    }

    /// <summary>
    /// True for any NodeFactory instance.
    /// </summary>
    protected override bool IsSameType(NodeCategory d)
    {
        return d is NodeFactory;
    }

    protected override int GetKind()
    {
        return -1;
    }
}
