/*
 * Calculates a set of formula cells identified by long keys, keeping for each an evaluation state
 * and the ranges recorded while it was calculated. During a calculation AddRange collects ranges
 * into the current buffer, which is then stored for that cell. When a result changes a cell's
 * output area, InvalidateRange reopens every finished cell whose recorded ranges touch that area
 * or its dependents, and ResolveAll then scans again from the first cell. The state counter limits
 * how often one cell can be reopened.
 */
using System;

internal sealed class CalcScheduler
{
	/// <summary>
	/// Holds range sets keyed by the id given to AddRange, as parallel Entries and Indices arrays
	/// with the same starting size.
	/// </summary>
	private sealed class SegmentBuffer : ObjectListBase
	{
		internal RectangleSet[] Entries;

		internal int[] Indices;

		internal SegmentBuffer(int a)
		{
			Entries = new RectangleSet[a];
			Indices = new int[a];
		}
	}

	internal readonly bool IsCacheEnabled;

	private readonly int maxIterations;

	/// <summary>
	/// Must be sorted ascending, because ResolveKey locates a cell with Array.BinarySearch, and
	/// ResolveKey must only be given keys present here.
	/// </summary>
	private readonly long[] cellKeys;

	/// <summary>
	/// A state from 0 to maxIterations means the cell still needs calculating; calculation turns it
	/// into −state − 1 and reopening negates it, so a cell moves 0, −1, 1, −2, 2 and so on and is
	/// no longer calculated once the positive value exceeds maxIterations.
	/// </summary>
	private readonly int[] states;

	/// <summary>
	/// The ranges recorded during each cell's last calculation, or null when none were recorded or
	/// the cell has been reopened.
	/// </summary>
	private readonly SegmentBuffer[] segments;

	private SegmentBuffer current;

	/// <summary>
	/// Set by InvalidateRange when it reopens a finished cell; ResolveAll answers by restarting its
	/// scan.
	/// </summary>
	private bool restart;

	internal CalcScheduler(FormulaContext context, bool cacheEnabled, long[] cells)
	{
		IsCacheEnabled = cacheEnabled;
		// An iteration count of 0 or 1 falls back to 100.
		maxIterations = ((context.IterationCount > 1) ? context.IterationCount : 100);
		current = new SegmentBuffer(Math.Min(context.Sheets.Count, 4));
		cellKeys = cells;
		states = new int[cells.Length];
		segments = new SegmentBuffer[cells.Length];
	}

	public void ResetStack()
	{
		current.Reset(1);
	}

	/// <summary>
	/// Calculates one cell on demand, possibly while another cell's calculation is still collecting
	/// ranges.
	/// </summary>
	internal void ResolveKey(long longCode, EvalContext ce)
	{
		int index = Array.BinarySearch(cellKeys, longCode);
		int state = states[index];
		if (state < 0 || state > maxIterations)
		{
			return;
		}
		// Ranges already being collected for an outer calculation are set aside and a fresh buffer
		// collects this cell's ranges, so the two sets stay apart.
		SegmentBuffer saved = null;
		if (current.Count() > 0)
		{
			saved = current;
			current = new SegmentBuffer(Math.Min(ce.akqh.Sheets.Count, 4));
		}
		// The cell runs in a copy of the context with akpv set and its sheet selected through
		// akqj.
		EvalContext context = new EvalContext(ce);
		context.akpv = true;
		context.akqj(FormulaCell2.auqp(longCode));
		object result = ((FormulaCell4)context.akpt.aier[FormulaCell2.aurc(longCode)]).Calculate(context, context.akqo());
		if (result != null)
		{
			UpdateResultRange(index, result, context);
		}
		states[index] = -state - 1;
		// With no outer buffer, the recorded ranges are passed to aykq of a new buffer that
		// becomes this cell's segment; with one, current becomes the segment, is passed to the
		// outer buffer's aykq, and the outer buffer is restored as current.
		if (current.Count() > 0)
		{
			if (saved == null)
			{
				saved = new SegmentBuffer(current.anol);
				saved.aykq(current);
				segments[index] = saved;
			}
			else
			{
				current.TryGrow(0, 0);
				segments[index] = current;
				saved.aykq(current);
				current = saved;
			}
		}
		else if (saved != null)
		{
			current = saved;
		}
	}

	/// <summary>
	/// Calculates each pending cell in key order with one shared reader; a non-empty buffer is
	/// stored as that cell's segment and replaced, so the next cell starts empty.
	/// </summary>
	internal void ResolveAll(EvalContext ce)
	{
		BinaryReader2 reader = ce.akqo();
		for (int i = 0; i < cellKeys.Length; i++)
		{
			int state = states[i];
			if (state < 0 || state > maxIterations)
			{
				continue;
			}
			long key = cellKeys[i];
			ce.akqj(FormulaCell2.auqp(key));
			object result = ((FormulaCell4)ce.akpt.aier[FormulaCell2.aurc(key)]).Calculate(ce, reader);
			if (result != null)
			{
				UpdateResultRange(i, result, ce);
			}
			states[i] = -state - 1;
			if (current.Count() > 0)
			{
				segments[i] = current;
				current = new SegmentBuffer(Math.Min(ce.akqh.Sheets.Count, 4));
			}
			else
			{
				segments[i] = null;
			}
			if (restart)
			{
				// Setting i to −1 lets the loop increment resume at index 0, so reopened cells
				// earlier in the array are calculated again.
				i = -1;
				restart = false;
			}
		}
	}

	/// <summary>
	/// Takes the new result size from a cursor's row and column counts when caching is enabled, or
	/// otherwise from a packed long decoded by arol and arom.
	/// </summary>
	private void UpdateResultRange(int index, object result, EvalContext ce)
	{
		int columns;
		int rows;
		if (IsCacheEnabled)
		{
			ICursor cursor = (ICursor)result;
			int rowCount = cursor.RowCount();
			columns = cursor.ColumnCount();
			rows = rowCount;
		}
		else
		{
			long size = (long)result;
			int rowCount = Calculator.arol(size);
			columns = Calculator.arom(size);
			rows = rowCount;
		}
		long key = cellKeys[index];
		FormulaCell2.auqp(key);
		FormulaCell4 cell = (FormulaCell4)ce.akpt.aier[FormulaCell2.aurc(key)];
		CellRange6 range = cell.bnmh();
		// Invalidates the new area when the result grows, the old range when it shrinks, and both
		// when one dimension grows and the other shrinks; an old range with bhmg 3 and bhmh 2 and
		// a new 5 by 1 result clears rows auqm to auqm + 4 of column auqn and then the old range,
		// before ApplyResult stores the value.
		if (rows > range.bhmg())
		{
			InvalidateRange(CellRange6.bhma(cell.auqm, (int)cell.auqn, (int)(cell.auqm + rows - 1), (int)(cell.auqn + columns - 1)), ce);
			if (columns < range.bhmh())
			{
				InvalidateRange(range, ce);
			}
		}
		else if (rows < range.bhmg())
		{
			InvalidateRange(range, ce);
			if (columns > range.bhmh())
			{
				InvalidateRange(CellRange6.bhma(cell.auqm, (int)cell.auqn, (int)(cell.auqm + rows - 1), (int)(cell.auqn + columns - 1)), ce);
			}
		}
		else if (columns > range.bhmh())
		{
			InvalidateRange(CellRange6.bhma(cell.auqm, (int)cell.auqn, (int)(cell.auqm + rows - 1), (int)(cell.auqn + columns - 1)), ce);
		}
		else
		{
			InvalidateRange(range, ce);
		}
		cell.ApplyResult(ce, result);
	}

	/// <summary>
	/// Clears the range's dependents, then reopens finished cells whose ranges recorded under akqf
	/// intersect the range itself or the range of any dependent that wfv returns.
	/// </summary>
	private void InvalidateRange(CellRange6 range, EvalContext ce)
	{
		ce.akqh.ClearDependents(ce.akqf, range);
		for (int i = 0; i < cellKeys.Length; i++)
		{
			if (states[i] > -1 || segments[i] == null)
			{
				continue;
			}
			SegmentBuffer segment = segments[i];
			int found = segment.FindIndex(ce.akqf, -1, -1);
			if (found > -1 && segment.Entries[found].IntersectInto(range, null) > -1)
			{
				states[i] = -states[i];
				segments[i] = null;
				restart = true;
			}
		}
		SortedLongList dependents = ce.akpt.aier.bqrg.wfv(range);
		if (dependents == null || dependents.GetCount() <= 0)
		{
			return;
		}
		for (int j = dependents.GetCount() - 1; j > -1; j--)
		{
			long key = dependents[j];
			FormulaCell2 dependent = ce.akqh.Sheets[FormulaCell2.auqp(key)].opj().aier[FormulaCell2.aurc(key)];
			CellRange6 dependentRange;
			// A formula dependent counts only with area kind 0 and then uses its own range; any
			// other dependent uses its single cell.
			if (dependent.IsValueTrue())
			{
				FormulaCell4 formulaCell = (FormulaCell4)dependent;
				if (formulaCell.GetAreaKind() != 0)
				{
					continue;
				}
				dependentRange = formulaCell.bnmh();
			}
			else
			{
				dependentRange = CellRange6.bhmb(dependent.auqm, (int)dependent.auqn);
			}
			for (int i = 0; i < cellKeys.Length; i++)
			{
				if (states[i] > -1 || segments[i] == null)
				{
					continue;
				}
				SegmentBuffer segment2 = segments[i];
				int found2 = segment2.FindIndex(ce.akqf, -1, -1);
				if (found2 > -1 && segment2.Entries[found2].IntersectInto(dependentRange, null) > -1)
				{
					states[i] = -states[i];
					segments[i] = null;
					restart = true;
				}
			}
		}
	}

	/// <summary>
	/// FindIndex yields a match or a negative insertion point, so −3 means a new set is inserted at
	/// position 2.
	/// </summary>
	internal void AddRange(int id, CellRange6 range)
	{
		int found = current.FindIndex(id, -1, -1);
		if (found > -1)
		{
			current.Entries[found].IndexOfSpan(range);
			return;
		}
		RectangleSet rectangles = new SequenceMatcher(8);
		rectangles.IndexOfSpan(range);
		current.aykq(-found - 1, id, rectangles);
	}
}
