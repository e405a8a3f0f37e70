using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Markup;

/// <summary>
/// A system-typed document node that stores a markup index and level. Accept returns true without
/// calling the visitor, so visitors pass over it.
/// </summary>
internal sealed class MarkupNode : Node
{
    internal MarkupNode(DocumentBase doc, int markupIndex, MarkupLevel level)
        : base(doc)
    {
        this.markupIndex = markupIndex;
        markupLevel = level;
    }

    public override NodeType NodeType
    {
        get
        {
            return NodeType.System;
        }
    }

    public override bool Accept(DocumentVisitor visitor)
    {
        return true;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly MarkupLevel markupLevel;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int markupIndex;
}
