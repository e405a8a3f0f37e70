/*
 * Node enumerator that also serves as the printer callback during a walk, moving its cursor at
 * block boundaries and at table events. At a block start it moves past the current node's first
 * leaf unless that leaf is the current node. At a block end it moves before the enclosing body or
 * container. Table events get special handling when the range ends inside a structured document
 * tag range start.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class SdtRangeEnumerator : NodeEnumerator, IPrinter
{
	internal SdtRangeEnumerator(NodeRange start)
	  : base(start, false)
	{
	}

	private Node GetStartNode()
	{
		return NodeEnumerator.GetFirstLeaf(GetCurrentNode());
	}

	private Node GetEndNode()
	{
		if (GetCurrentNode().NodeType == NodeType.Body)
		{
			return GetCurrentNode();
		}
		// A header or footer maps to its section's body, and any other node to its container.
		return GetCurrentNode().NodeType == NodeType.HeaderFooter ? ((Section)GetCurrentNode().ParentNode).Body : NodeEnumerator.GetContainer(GetCurrentNode());
	}

	private bool EndsInsideSdtRange()
	{
		return GetRange().IsEndInsideNode() && GetRange().EndCursor().GetNode().NodeType == NodeType.StructuredDocumentTagRangeStart;
	}

	private bool IsAtRangeStart()
	{
		return EndsInsideSdtRange() && IsEntering() && GetCurrentNode().NodeType == NodeType.StructuredDocumentTagRangeStart;
	}

	private bool IsAtRangeEnd()
	{
		if (!EndsInsideSdtRange() || GetCurrentNode().NodeType != NodeType.StructuredDocumentTagRangeEnd)
		{
			return false;
		}
		// Matches only the range end that belongs to the start holding the range's end cursor,
		// compared by reference.
		return (object)((StructuredDocumentTagRangeStart)GetRange().EndCursor().GetNode()).RangeEnd == (object)(StructuredDocumentTagRangeEnd)GetCurrentNode();
	}

	void IPrinter.Print(WalkEvent walkEvent)
	{
		switch (walkEvent)
		{
			case WalkEvent.BlockLevel:
				{
					Node start = GetStartNode();
					if ((object)start != GetCurrentNode())
					{
						MoveTo(NodeCursor.AfterNode(start));
					}
					break;
				}
			case WalkEvent.BlockLevelEnd:
				{
					Node node = GetEndNode();
					if ((object)node != GetCurrentNode())
					{
						MoveTo(NodeCursor.BeforeNode(node));
					}
					break;
				}
			case WalkEvent.Table:
				{
					if (IsAtRangeStart())
					{
						// Entering that range start walks onward from the current cursor with this
						// enumerator as the printer.
						GetCursor().Walk(null, true, true, true, false, true, this);
						break;
					}
					if (IsAtRangeEnd())
					{
						Node end = GetRange().EndCursor().GetNode();
						MoveTo(NodeCursor.AfterNode(end));
					}
					break;
				}
		}
	}
}
