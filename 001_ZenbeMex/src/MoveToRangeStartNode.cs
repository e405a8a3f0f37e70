/*
 * A marker node that passes all constructor arguments unchanged to MoveMarkerBase and reports
 * NodeType.MoveToRangeStart. Accept lets the visitor handle it through bdws and turns the returned
 * action into a boolean.
 */
using System;

/// <summary>
/// MoveToRange start mark.
/// </summary>
internal sealed class MoveToRangeStartNode : MoveMarkerBase
{
    internal MoveToRangeStartNode(ZenbeMex.DocumentBase doc, int pelnelinIdx, string controlName, string forwardName, DateTime changeTime, BoundaryKind author)
        : base(doc, pelnelinIdx, controlName, forwardName, changeTime, author)
    {
    }

    public override ZenbeMex.NodeType NodeType
    {
        get { return ZenbeMex.NodeType.MoveToRangeStart; }
    }

    public override bool Accept(ZenbeMex.DocumentVisitor visitor)
    {
        return ZenbeMex.Node.VisitorActionToBool(visitor.bdws(this));
    }
}
