/*
 * Handles traversal commands. Skip does nothing, while MoveToSibling and MoveToContainer compute a
 * target and issue a move only if it differs from the current node. On Start, it calls F on L() at
 * a tagged range start and moves back to the start node at that start's matching end.
 */
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Rendering;
using ZenbeMex.Shared;

namespace ZenbeMex.Platform;

internal sealed class TagRangeVisitor : t9, c9
{
	internal TagRangeVisitor(RUF d)
		: base(d, false)
	{
	}

	private Node GetSiblingTarget()
	{
		return t9.j(s());
	}

	private Node GetContainerTarget()
	{
		if (s().NodeType == NodeType.Body)
		{
			return s();
		}
		if (s().NodeType == NodeType.HeaderFooter)
		{
			// A header or footer has no body of its own, so the container target is the body of
			// its section.
			return ((Section)s().ParentNode).Body;
		}
		return t9.p(s());
	}

	private bool IsInsideTagRange()
	{
		if (r().F() && r().s().O()
			.NodeType == NodeType.StructuredDocumentTagRangeStart)
		{
			return true;
		}
		return false;
	}

	private bool IsAtRangeStart()
	{
		return IsInsideTagRange() && O() && s().NodeType == NodeType.StructuredDocumentTagRangeStart;
	}

	private bool IsAtMatchingRangeEnd()
	{
		if (!IsInsideTagRange() || s().NodeType != NodeType.StructuredDocumentTagRangeEnd)
		{
			return false;
		}
		StructuredDocumentTagRangeStart obj = (StructuredDocumentTagRangeStart)r().s().O();
		StructuredDocumentTagRangeEnd objB = (StructuredDocumentTagRangeEnd)s();
		// Reference equality matches only the end paired with the start held by r(), so the end of
		// a different range is ignored.
		return object.ReferenceEquals(obj.RangeEnd, objB);
	}

	void c9.c9iFd(SX d)
	{
		switch (d)
		{
		case SX.Skip:
			break;
		case SX.MoveToSibling:
		{
			Node newSiblingNode = GetSiblingTarget();
			if (!object.ReferenceEquals(newSiblingNode, s()))
			{
				i(kX.m(newSiblingNode));
			}
			break;
		}
		case SX.MoveToContainer:
		{
			Node newSiblingNode = GetContainerTarget();
			if (!object.ReferenceEquals(newSiblingNode, s()))
			{
				i(kX.b(newSiblingNode));
			}
			break;
		}
		case SX.Start:
			if (IsAtRangeStart())
			{
				L().F(null, true, true, true, false, true, this);
			}
			else if (IsAtMatchingRangeEnd())
			{
				i(kX.m(r().s().O()));
			}
			break;
		}
	}
}
