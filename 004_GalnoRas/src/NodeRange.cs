/*
 * Describes a span of document nodes by a start cursor and an end cursor and enumerates the nodes
 * between them; its predicates compare the two cursors' nodes, positions and parents.
 */
using ZenbeMex;
using System.Collections;
using System.Collections.Generic;

internal sealed class NodeRange : IEnumerable<Node>
{
	private readonly DocumentNodeCursor _start;
	private readonly DocumentNodeCursor _end;

	internal NodeRange(DocumentNodeCursor start, DocumentNodeCursor end)
	{
		_start = start;
		_end = end;
	}

	internal static readonly NodeRange Empty = new NodeRange(DocumentNodeCursor.Empty, DocumentNodeCursor.Empty);

	public IEnumerator<Node> GetEnumerator()
	{
		return new NodeEnumerator2(this);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	internal bool ReachedEnd()
	{
		if (_start.IsNull())
		{
			return true;
		}
		return _end.IsNull();
	}

	internal bool StartsBeforeEnd()
	{
		return _start.IsSameNode(_end);
	}

	internal bool SharesParent()
	{
		return _start.GetNode().ParentNode == _end.GetNode().ParentNode;
	}

	internal bool StartNotBlank()
	{
		return !_start.IsAtEnd();
	}

	internal bool EndNotBlank()
	{
		return !_end.IsAtStart();
	}

	internal DocumentNodeCursor GetStart()
	{
		return _start;
	}

	internal DocumentNodeCursor GetEnd()
	{
		return _end;
	}

	/// <summary>
	/// When the end node is not a run, this reports whether both cursors sit at the same position.
	/// For a run, different nodes give false. On one node, a start index below the end index gives
	/// start.IsAtEnd, while an equal or greater index, say 3 and 3, gives true.
	/// </summary>
	internal bool IsReversed()
	{
		if (GetEnd().GetNode().NodeType != NodeType.Run)
		{
			return _start.IsAtSamePosition(_end);
		}
		if (!_start.IsSameNode(_end))
		{
			return false;
		}
		if (_start.GetIndex() < _end.GetIndex())
		{
			return _start.IsAtEnd();
		}
		return true;
	}
}
