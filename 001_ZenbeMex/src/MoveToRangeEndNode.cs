/*
 * Document node that reports NodeType.MoveToRangeEnd and locates its start node by id.
 */
using ZenbeMex;

internal sealed class MoveToRangeEndNode : NodeBase4
{
	internal MoveToRangeEndNode(DocumentBase doc, int id, BoundaryKind kind)
		: base(doc, id, kind)
	{
	}

	internal MoveToRangeStartNode ResolveMoveTarget()
	{
		// A found node of another type makes the cast throw; null passes through.
		return (MoveToRangeStartNode)NodeFinder.FindBookmarkById(Document, eeix());
	}

	/// <summary>
	/// Visits through the move-to range end callback.
	/// </summary>
	public override bool Accept(DocumentVisitor visitor)
	{
		return Node.VisitorActionToBool(visitor.VisitMoveToRangeEnd(this));
	}

	public override NodeType NodeType
	{
		get
		{
			return NodeType.MoveToRangeEnd;
		}
	}
}
