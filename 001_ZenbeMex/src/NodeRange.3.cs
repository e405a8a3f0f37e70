using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;

internal sealed class NodeRange : IEnumerable<Node>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly FieldFormat2 mStart;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly FieldFormat2 mEnd;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Node mTable;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int mTableRow;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int mTableCell;

	/// <summary>
	/// Represents an empty range.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly NodeRange Empty = new NodeRange(FieldFormat2.None, FieldFormat2.None);

	/// <summary>
	/// Creates a range that is not empty. Takes a start node and an end node.
	/// </summary>
	internal NodeRange(Node start, Node end)
		: this(start, includeStart: true, end, includeEnd: true)
	{
	}

	/// <summary>
	/// Creates a range that is not empty. Takes a start node and an end node.
	/// </summary>
	internal NodeRange(Node start, bool includeStart, Node end, bool includeEnd)
		: this(start, includeStart, end, includeEnd, null)
	{
	}

	/// <summary>
	/// Creates a range that is not empty. Takes a start node, an end node and a table bookmark start.
	/// </summary>
	internal NodeRange(Node start, bool includeStart, Node end, bool includeEnd, BookmarkStart tableBookmarkStart)
		: this(includeStart ? FieldFormat2.NodeStart(start) : FieldFormat2.NodeEnd(start), includeEnd ? FieldFormat2.NodeEnd(end) : FieldFormat2.NodeStart(end), tableBookmarkStart)
	{
	}

	/// <summary>
	/// Creates a range that is not empty. Takes a start position and an end position.
	/// </summary>
	internal NodeRange(FieldFormat2 start, FieldFormat2 end)
		: this(start, end, null)
	{
	}

	/// <summary>
	/// Creates a range that is not empty. Takes a start position and an end position.
	/// </summary>
	internal NodeRange(FieldFormat2 start, FieldFormat2 end, BookmarkStart tableBookmarkStart)
	{
		// Table row and cell are -1 unless the bookmark is a column bookmark inside a table.
		mStart = start;
		mEnd = end;
		mTable = null;
		mTableRow = -1;
		mTableCell = -1;
		if (tableBookmarkStart == null || !tableBookmarkStart.IsColumn())
		{
			return;
		}
		mTable = tableBookmarkStart.GetAncestor(NodeType.Table);
		// A column bookmark outside a table leaves the row and cell at -1.
		if (BoundaryTable() != null)
		{
			mTableRow = tableBookmarkStart.GetRowIndex();
			mTableCell = tableBookmarkStart.GetColumnIndex();
		}
	}

	/// <summary>
	/// Extracts a piece of text of the Run node under the start boundary position,
	/// and cuts the Run node under the end boundary position.
	/// </summary>
	internal Run ExtractRun()
	{
		// The result is null unless the start point lies inside a Run.
		Run res = null;
		if (StartPoint().GetNode().NodeType == NodeType.Run && !StartPoint().IsBeforeNode())
		{
			Run cur = (Run)StartPoint().GetNode();
			int start = StartPoint().GetOffset();
			res = cur.SplitAtOffset(start);
			StartPoint().ResetOffset();
			StartPoint().AdjustStart();
			// Splitting the start Run shifts offsets in the same Run; for example, a start of 3
			// and an end of 8 leave the end at 5.
			if (IsInSameRun() && EndPoint().GetOffset() != -1)
			{
				FieldFormat2 end = EndPoint();
				end.SetOffset(end.GetOffset() - start);
			}
		}
		// The end Run is cut only at an offset above zero, so an offset of 0 or -1 leaves it
		// whole.
		if (EndPoint().GetNode().NodeType == NodeType.Run && EndPoint().GetOffset() > 0)
		{
			((Run)EndPoint().GetNode()).TruncateAt(EndPoint().GetOffset());
			EndPoint().ResetOffset();
			EndPoint().AdjustEnd();
		}
		return res;
	}

	internal void Visit(DocumentVisitor visitor, INodeMerger merger, ScopeKind3 scope)
	{
		using (RangeVisitor rangeVisitor = new RangeVisitor(this, visitor, merger, scope))
		{
			rangeVisitor.Run();
		}
	}

	/// <summary>
	/// Splits the boundary runs, filters the range and returns its last node.
	/// </summary>
	internal Node TakeNode()
	{
		// The runs are split first, so the end node is known before the filter changes the range.
		ExtractRun();
		Node last = ExtractEndNode();
		NodeFilterBase.Apply(this, FilterOptions.Content, false);
		return last;
	}

	private Node ExtractEndNode()
	{
		Node last = EndPoint().GetNode();
		if (EndPoint().IsAfterNode())
		{
			return last;
		}
		return last.GetLeftExcludingComments();
	}

	internal bool HasCommonAncestor(NodeType ancestorType)
	{
		return FindCommonAncestor(ancestorType) != null;
	}

	/// <summary>
	/// Gets the first ancestor node of the given Node Type.
	/// The ancestor of the given node shall have the same boundary node for the range.
	/// </summary>
	internal CompositeNode FindCommonAncestor(NodeType ancestorType)
	{
		CompositeNode res = StartPoint().GetNode().GetAncestor(ancestorType);
		if (res == null)
		{
			return null;
		}
		CompositeNode ancestorTemp = EndPoint().GetNode().GetAncestor(ancestorType);
		if (ancestorTemp == null)
		{
			return null;
		}
		if (res != ancestorTemp)
		{
			return null;
		}
		return res;
	}

	internal bool HasSameParentOfType(NodeType nodeType)
	{
		return NodeUtils.GetAncestorOrSelf(StartPoint().GetNode(), nodeType) == NodeUtils.GetAncestorOrSelf(EndPoint().GetNode(), nodeType);
	}

	public IEnumerator<Node> GetEnumerator()
	{
		return new NodeEnumerator(this);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// The range counts as being at its boundary when either point is undefined, as in Empty.
	/// </summary>
	internal bool AtBoundary()
	{
		if (!StartPoint().IsUndefined())
		{
			return EndPoint().IsUndefined();
		}
		return true;
	}

	internal bool IsInSameRun()
	{
		return StartPoint().IsSameNode(EndPoint());
	}

	internal bool HasSameParentNode()
	{
		return StartPoint().GetNode().ParentNode == EndPoint().GetNode().ParentNode;
	}

	internal bool IsStartInside()
	{
		return !StartPoint().IsBeforeNode();
	}

	internal bool IsEndInside()
	{
		return !EndPoint().IsAfterNode();
	}

	internal FieldFormat2 StartPoint()
	{
		return mStart;
	}

	internal FieldFormat2 EndPoint()
	{
		return mEnd;
	}

	internal DocumentBase GetDocument()
	{
		if (AtBoundary())
		{
			return null;
		}
		return StartPoint().GetNode().Document;
	}

	internal bool HasBoundaryTable()
	{
		return BoundaryTable() != null;
	}

	internal Node BoundaryTable()
	{
		return mTable;
	}

	/// <summary>
	/// This returns the table row index, which is -1 when there is no boundary table.
	/// </summary>
	internal int StartOffset()
	{
		return mTableRow;
	}

	/// <summary>
	/// This returns the table cell index, which is -1 when there is no boundary table.
	/// </summary>
	internal int EndOffset()
	{
		return mTableCell;
	}

	internal Node TakeFirstNode()
	{
		FieldFormat2 position = StartPoint().Clone();
		if (!IsStartInside())
		{
			position.MoveNext(true);
		}
		return position.GetNode();
	}

	internal bool IsRangeWithinRun()
	{
		if (EndPoint().GetNode().NodeType == NodeType.Run)
		{
			// Inside one Run, a start offset at or past the end offset, or a start before the
			// node, counts as within the Run.
			return StartPoint().IsSameNode(EndPoint()) && (StartPoint().GetOffset() >= EndPoint().GetOffset() || StartPoint().IsBeforeNode());
		}
		return StartPoint().IsSamePosition(EndPoint());
	}

	internal Node NextNodeInRange()
	{
		FieldFormat2 position = StartPoint().Clone();
		Node next = position.GetNode();
		if (!IsStartInside())
		{
			if (!position.MoveNext(true))
			{
				return null;
			}
			if (position.GetNode() == EndPoint().GetNode() && !IsEndInside())
			{
				return null;
			}
			next = position.GetNode();
		}
		// The loop moves up to a parent node when the walk reaches it, and stops at the end node.
		while (position.MoveNext(true))
		{
			bool isEnd = position.GetNode() == EndPoint().GetNode();
			if (isEnd && !IsEndInside())
			{
				break;
			}
			if (next.ParentNode == position.GetNode())
			{
				next = position.GetNode();
			}
			if (isEnd)
			{
				break;
			}
		}
		return next;
	}
}
