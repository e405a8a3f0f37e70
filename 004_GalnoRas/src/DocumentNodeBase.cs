using System;
using AW = ZenbeMex;
using ZenbeMex;

/// <summary>
/// Base class for nodes that are entirely internal to the library 
/// (i.e. not convenient for users to access) and are never exposed to the public API.
/// </summary>
abstract class DocumentNodeBase : AW.CompositeNode
{
    internal abstract void SetParentNode(AW.Node node);

    internal abstract AW.Node GetParentNode();

    internal abstract NodeKind2 GetNodeRecord();

    /// <summary>
    /// These nodes refuse visitors, so any visitor walk that reaches one throws.
    /// </summary>
    public override bool Accept(AW.DocumentVisitor visitor)
    {
        throw new NotSupportedException();
    }

    public override AW.VisitorAction AcceptStart(AW.DocumentVisitor visitor)
    {
        throw new NotSupportedException();
    }

    public override AW.VisitorAction AcceptEnd(AW.DocumentVisitor visitor)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Every child must itself be a DocumentNodeBase, or the cast throws InvalidCastException.
    /// </summary>
    internal virtual void UpdateTree()
    {
        for (Node child = FirstChild; child != null; child = child.NextSibling)
            ((DocumentNodeBase)child).UpdateTree();
    }

    public override NodeType NodeType
    {
        get { return NodeType.System; }
    }

}
