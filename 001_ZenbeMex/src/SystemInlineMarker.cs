/*
 * A system-type document node that stores a markup level and an integer. The constructor's type
 * argument goes into Depth, which stays writable while MarkupLevelValue is fixed.
 */
using System.Diagnostics;

using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class SystemInlineMarker : Node
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly MarkupLevel MarkupLevelValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Depth;

    internal SystemInlineMarker(DocumentBase doc, int type, MarkupLevel level) : base(doc)
    {
        Depth = type;
        MarkupLevelValue = level;
    }

    public override NodeType NodeType => NodeType.System;

    public override bool Accept(DocumentVisitor visitor)
    {
        // Returns true without calling any method on the visitor.
        return true;
    }
}
