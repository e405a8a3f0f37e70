/*
 * Steps through the nodes of a range using a FieldFormat2 cursor that is created on the first
 * MoveNext at the range's start point. After that, each call advances the cursor until the range's
 * end point is reached. The filter defaults to DefaultTraversalFilter. Clone copies the inner
 * cursor, so the copy and the original move independently.
 */
using ZenbeMex;

/// <summary>
/// Moves a cursor through the nodes of a range.
/// </summary>
internal sealed class NodeCursor2
{
	internal NodeCursor2(NodeRange range, FieldFormat2.ITraversalFilter filter = null)
	{
		mRange = range;
		mFilter = filter ?? new DefaultTraversalFilter();
	}

	internal bool MoveNext(bool skipChildren)
	{
		// Ranges sitting at a boundary or lying inside a single run yield no nodes.
		if (mRange.AtBoundary() || mRange.IsRangeWithinRun())
		{
			return false;
		}

		if (GetCursor() == null)
		{
			SetCursor(new FieldFormat2(mRange.StartPoint().GetNode(), mRange.StartPoint().GetOffset(), mFilter));
			// When the start lies inside the range, the first call reports the start node without
			// moving.
			if (mRange.IsStartInside())
			{
				return true;
			}
		}

		if (IsAtEnd())
		{
			return false;
		}

		bool moved = GetCursor().MoveNext(null, true, true, true, !skipChildren, true);
		// Only one extra step is taken past a node that should be skipped.
		if (moved && !IsAtEnd() && GetCursor().ShouldSkip())
		{
			moved = GetCursor().MoveNext(null, true, true, true, !skipChildren, true);
		}

		if (!moved)
		{
			return false;
		}

		if (!IsAtEnd())
		{
			return true;
		}

		// At the end point, the call succeeds only when it is entering a composite node.
		return GetCursor().IsEntering() && GetCursor().GetNode().IsComposite;
	}

	internal FieldFormat2 GetCursor()
	{
		return mCursor;
	}

	private void SetCursor(FieldFormat2 cursor)
	{
		mCursor = cursor;
	}

	internal void ResetCursor()
	{
		SetCursor(null);
	}

	internal NodeCursor2 Clone()
	{
		NodeCursor2 clone = (NodeCursor2)MemberwiseClone();
		if (GetCursor() != null)
		{
			clone.SetCursor(GetCursor().Clone());
		}

		return clone;
	}

	private bool IsAtEnd()
	{
		return mRange.EndPoint().IsReachedBy(GetCursor());
	}

	protected bool IsAtBeginning()
	{
		return mRange.StartPoint().IsAt(GetCursor());
	}

	protected bool IsAtLimit()
	{
		return mRange.EndPoint().IsAt(GetCursor());
	}

	private FieldFormat2 mCursor;
	private readonly NodeRange mRange;
	private readonly FieldFormat2.ITraversalFilter mFilter;
}
