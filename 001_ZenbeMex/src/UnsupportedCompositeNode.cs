/*
 * Base for composite nodes, reported as system nodes, that refuse the visitor protocol: all three
 * accept methods throw NotSupportedException. VisitChildren instead walks the child list depth
 * first. A marked flag, hidden from the debugger view, is exposed through internal accessors.
 */
using System.Diagnostics;

/// <summary>
/// Base class for composite nodes that cannot be visited.
/// </summary>
internal abstract class UnsupportedCompositeNode : ZenbeMex.CompositeNode
{
    /// <summary>
    /// Initializes a new instance of this class with the given owner document.
    /// </summary>
    protected UnsupportedCompositeNode(ZenbeMex.Document doc) : base((ZenbeMex.DocumentBase)doc)
    {
    }

    internal abstract void AppendChildNode(ZenbeMex.Node node);

    internal abstract ZenbeMex.Node RemoveNode();

    internal abstract NodeFlags3 GetOwner();

    public override bool Accept(ZenbeMex.DocumentVisitor visitor)
    {
        throw new System.NotSupportedException();
    }

    public override ZenbeMex.VisitorAction AcceptStart(ZenbeMex.DocumentVisitor visitor)
    {
        throw new System.NotSupportedException();
    }

    public override ZenbeMex.VisitorAction AcceptEnd(ZenbeMex.DocumentVisitor visitor)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Every child must itself be an UnsupportedCompositeNode, because each one is cast before the
    /// recursion; any other node type throws InvalidCastException. Subclasses can override this
    /// method to act on each node.
    /// </summary>
    internal virtual void VisitChildren()
    {
        ZenbeMex.Node node = FirstChild;
        while (node != null)
        {
            ((UnsupportedCompositeNode)node).VisitChildren();
            node = node.NextSibling;
        }
    }

    /// <summary>
    /// Node type.
    /// </summary>
    public override ZenbeMex.NodeType NodeType
    {
        get { return ZenbeMex.NodeType.System; }
    }

    internal bool GetIsMarked()
    {
        return mIsMarked;
    }

    internal void SetIsMarked(bool value)
    {
        mIsMarked = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsMarked;
}
