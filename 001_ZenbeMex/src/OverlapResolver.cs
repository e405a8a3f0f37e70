/*
 * Works on pairs of SpanTracker row ranges whose row heights come from the options object, which
 * must be set through Options(value) before any other call. CanResolve and Resolve pick a tracker
 * that may move and align an entry of the other tracker to the movable tracker's first entry.
 * Overlaps and TrimOverlap find a row at which to split two trackers that partly overlap and cut
 * their entries' spans there. Resolve and TrimOverlap each work out their choice again rather than
 * reuse the earlier check.
 */
using System;

internal sealed class OverlapResolver
{
	private LayoutOptions4 options;

	internal bool CanResolve(SpanTracker first, SpanTracker second)
	{
		return FindMovable(first, second) != null;
	}

	internal void Resolve(SpanTracker first, SpanTracker second)
	{
		// Uses the movable tracker's first entry as anchor and stops at the first entry of the
		// other tracker whose parent starts at or after the anchor or reaches past its start. That
		// parent is aligned to the anchor, with the flag true when the movable center (measure
		// plus half the anchor size) lies before the other center; the movable tracker is then
		// marked closed and not started.
		SpanTracker movable = FindMovable(first, second);
		ILayoutNode anchor = movable.GetEntries()[0];
		SpanTracker other = ((first == movable) ? second : first);
		foreach (ILayoutNode item in other.GetEntries())
		{
			ILayoutParent parent = item.GetLayoutParent();
			if (!(parent.GetStart() >= anchor.GetStart()) && !(parent.GetStart() + parent.GetSpan() > anchor.GetStart()))
			{
				continue;
			}
			ILayoutParent anchorParent = anchor as ILayoutParent;
			double movableCenter = movable.Measure(null) + anchorParent.GetSize() / 2.0;
			double otherCenter = other.Measure(parent) + parent.GetSize() / 2.0;
			parent.AlignTo(anchorParent.GetAnchor(), movableCenter < otherCenter);
			movable.SetIsStarted(false);
			movable.SetIsClosed(true);
			movable.SetIsMarked(true);
			break;
		}
	}

	/// <summary>
	/// A result of 0 counts as no overlap, just as -1 does.
	/// </summary>
	internal bool Overlaps(SpanTracker first, SpanTracker second)
	{
		return FindSplitRow(first, second) > 0;
	}

	/// <summary>
	/// Upper entries that end past the split row are cut to end there. Lower entries that start
	/// before it move to start there and lose the same amount; for example, start 3 span 5 with
	/// split row 5 becomes start 5 span 3.
	/// </summary>
	internal void TrimOverlap(SpanTracker first, SpanTracker second)
	{
		int splitRow = FindSplitRow(first, second);
		SpanTracker upper = ((first.GetRowStart() < second.GetRowStart()) ? first : second);
		SpanTracker lower = ((upper == second) ? first : second);
		foreach (ILayoutNode item in upper.GetEntries())
		{
			if (item.GetStart() + item.GetSpan() > splitRow)
			{
				item.SetSpan(splitRow - item.GetStart());
			}
		}
		foreach (ILayoutNode item2 in lower.GetEntries())
		{
			if (item2.GetStart() < splitRow)
			{
				item2.SetSpan(item2.GetSpan() - (splitRow - item2.GetStart()));
				item2.SetStart(splitRow);
			}
		}
	}

	/// <summary>
	/// No tracker may move when the rows between the two starts are taller than the fixed limit.
	/// Otherwise a tracker with no owner or an unfixed owner may move; if both may, the one with
	/// the smaller first entry moves, and equal sizes choose second.
	/// </summary>
	private SpanTracker FindMovable(SpanTracker first, SpanTracker second)
	{
		if (Options().GetRowsHeight(Math.Min(first.GetRowStart(), second.GetRowStart()), Math.Max(first.GetRowStart(), second.GetRowStart())) > 19.84251968503937)
		{
			return null;
		}
		bool firstFree = first.GetOwner() == null || !first.GetOwner().IsFixed();
		bool secondFree = second.GetOwner() == null || !second.GetOwner().IsFixed();
		if (firstFree && secondFree)
		{
			double firstSize = ((ILayoutParent)first.GetEntries()[0]).GetSize();
			double secondSize = ((ILayoutParent)second.GetEntries()[0]).GetSize();
			if (!(firstSize < secondSize))
			{
				return second;
			}
			return first;
		}
		if (firstFree)
		{
			return first;
		}
		if (secondFree)
		{
			return second;
		}
		return null;
	}

	/// <summary>
	/// Returns -1 when either row range contains the other. It then walks rows from the lower
	/// tracker's start and scores the squared height shares above and below each row. A row is
	/// skipped while the upper share is under 0.6. The search returns the row before the current
	/// one once the lower share drops under 0.6 after a score was kept, or once the score rises,
	/// and it returns lastRow if no such row is found.
	/// </summary>
	private int FindSplitRow(SpanTracker first, SpanTracker second)
	{
		if ((first.GetRowStart() >= second.GetRowStart() && first.GetRowLast() <= second.GetRowLast()) || (second.GetRowStart() >= first.GetRowStart() && second.GetRowLast() <= first.GetRowLast()))
		{
			return -1;
		}
		int lastRow;
		SpanTracker upper = ((first.GetRowStart() < second.GetRowStart()) ? first : second);
		int upperStart = upper.GetRowLast() - upper.CountRows() + 1;
		lastRow = ((upper == second) ? first : second).GetRowStart() + ((upper == second) ? first : second).GetRowEnd() - 1;
		if (upperStart >= lastRow)
		{
			return -1;
		}
		double bestScore = double.MaxValue;
		int row;
		int upperLast = upper.GetRowLast();
		int lowerStart = ((upper == second) ? first : second).GetRowStart();
		double upperHeight = Options().GetRowsHeight(upperStart, upperLast + 1);
		double lowerHeight = Options().GetRowsHeight(lowerStart, lastRow + 1);
		for (row = Math.Max(upperStart + 1, lowerStart); row <= lastRow; row++)
		{
			double upperRatio = Options().GetRowsHeight(upperStart, row) / upperHeight;
			if (upperRatio < 0.6)
			{
				continue;
			}
			double lowerRatio = Options().GetRowsHeight(row, lastRow + 1) / lowerHeight;
			if (lowerRatio < 0.6)
			{
				if (!MathUtil.AreEqual(bestScore, double.MaxValue))
				{
					return row - 1;
				}
				return -1;
			}
			double score = upperRatio * upperRatio + lowerRatio * lowerRatio;
			if (bestScore < score)
			{
				return row - 1;
			}
			bestScore = score;
		}
		return lastRow;
	}

	internal LayoutOptions4 Options()
	{
		return options;
	}

	internal void Options(LayoutOptions4 value)
	{
		options = value;
	}
}
