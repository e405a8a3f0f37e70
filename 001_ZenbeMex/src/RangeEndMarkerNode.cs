/*
 * A document node of type MoveToRangeEnd that dispatches to the visitor's VisitMoveToRangeEnd. It
 * can also look up the node at its stored position in the document and cast that node to ArcShape.
 */
using ZenbeMex;

internal sealed class RangeEndMarkerNode : DocumentNodeBase
{
    internal RangeEndMarkerNode(DocumentBase document, int position, BookmarkFlags flags)
        : base(document, position, flags)
    {
    }

    internal ArcShape ResolveMoveTarget()
    {
        return (ArcShape)(object)NodeFinder.FindNode(Document, GetPosition());
    }

    public override bool Accept(DocumentVisitor visitor)
    {
        return Node.VisitorActionToBool(visitor.VisitMoveToRangeEnd((DocumentNodeBase)this));
    }

    public override NodeType NodeType
    {
        get
        {
            return NodeType.MoveToRangeEnd;
        }
    }
}
