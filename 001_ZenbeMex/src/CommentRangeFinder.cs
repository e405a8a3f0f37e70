/*
 * Finds the start and end markers of one comment range by walking a node tree with a visitor.
 * FindRange records the wanted id, and the two visit methods fill the shared start and end fields.
 * The walk stops once both markers are found. Callers read the markers through the getters after
 * FindRange returns true.
 */
using System;
using System.Diagnostics;
using ZenbeMex;

internal sealed class CommentRangeFinder : DocumentVisitor
{
	/// <summary>
	/// Returns true only when both markers were found. Throws if only one was found, so a range is
	/// never half-built.
	/// </summary>
	internal bool FindRange(Node d, int e)
	{
		this.rangeId = e;
		d.Accept(this);
		// Being unequal means exactly one marker turned up, for example a start with no matching
		// end.
		if ((this.rangeStart != null) != (this.rangeEnd != null))
		{
			throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076784445), e));
		}
		return this.rangeStart != null;
	}

	public override VisitorAction VisitCommentRangeStart(CommentRangeStart d)
	{
		if (d.Id == this.rangeId)
		{
			// A second start with the same id is treated as corrupt data instead of being
			// overwritten.
			if (this.rangeStart != null)
			{
				throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076784445), this.rangeId));
			}
			this.rangeStart = d;
			// Stops only if the end was already seen; otherwise the walk continues to look for the
			// end.
			if (this.rangeEnd != null)
			{
				return VisitorAction.Stop;
			}
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd d)
	{
		if (d.Id == this.rangeId)
		{
			if (this.rangeEnd != null)
			{
				throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076784445), this.rangeId));
			}
			this.rangeEnd = d;
			if (this.rangeStart != null)
			{
				return VisitorAction.Stop;
			}
		}
		return VisitorAction.Continue;
	}

	internal CommentRangeStart GetStartNode()
	{
		return this.rangeStart;
	}

	internal CommentRangeEnd GetEndNode()
	{
		return this.rangeEnd;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int rangeId;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CommentRangeStart rangeStart;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CommentRangeEnd rangeEnd;
}
