/*
 * Finds the longest run of consecutive text rows whose fragments fit between the caller's vertical
 * separators and turns that run into a table layout. TextGrid groups the text areas into rows.
 * FindLongestSegment tests each row with ApproveRow, which walks the row's rectangles left to
 * right with a RectangleCursor, taking one column at a time through CollectColumn. CreateLayout
 * then places horizontal boundaries between the rows of the winning segment. The result pairs the
 * separators with those boundaries, and it is null when no row qualifies.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Templates;

internal sealed partial class TableLayoutBuilder
{
	public static TemplateTableLayout BuildLayout(IEnumerable<PageTextArea> textAreas, Size bounds, TemplateTableParameters parameters)
	{
		// Two separators bound the first column, so fewer than two cannot describe a table.
		if (parameters == null || parameters.VerticalSeparators == null || parameters.VerticalSeparators.Count < 2)
		{
			throw new InvalidOperationException("Table parameters not specified or insufficient.");
		}
		TextGrid stas = TextGrid.Create(bounds, textAreas);
		List<RectangleList>[] approvedColumns = new List<RectangleList>[stas.GetColumnCount()];
		ColumnSegment column = FindLongestSegment(parameters, stas, approvedColumns);
		if (column == null)
		{
			return null;
		}

		return CreateLayout(parameters, stas, column);
	}

	static ColumnSegment FindLongestSegment(TemplateTableParameters parms, TextGrid stas, List<RectangleList>[] approvedColumns)
	{
		ColumnSegment current = null;
		ColumnSegment longest = null;
		// Rows that pass ApproveRow extend the current segment, and a row that fails closes it.
		// The closed segment replaces longest only if its apc() is strictly greater, so on a tie
		// the earlier segment wins.
		for (int ri = 0; ri < stas.GetColumnCount(); ri++)
		{
			RectangleGroup row = stas[ri];
			List<RectangleList> cols = ApproveRow(row, parms);
			approvedColumns[ri] = cols;
			if (cols.Count > 0)
			{
				current = EnsureSegment(current, ri);
				current.etg();
			}
			else
			{
				longest = SelectLongest(current, longest);
				current = null;
			}
			if (current != null)
			{
				if (row.GetHeight() != null)
				{
					current.apc(row.GetHeight().Value);
				}
				// Gaps are measured only from the segment's second row on, between this row's top
				// and the previous row's bottom.
				if (ri > current.apb())
				{
					double? topRegionsDistance = stas[ri].MinTop() - stas[ri - 1].MaxBottom();
					double dist = topRegionsDistance.Value;
					AddGap(current, dist);
				}
				// No failing row follows the last row, so an open segment is compared with longest
				// here.
				if (ri == stas.GetColumnCount() - 1)
				{
					if (longest == null || current.apc() > longest.apc())
					{
						longest = current;
					}
				}
			}
		}
		return longest;
	}

	static void AddGap(ColumnSegment column, double dist)
	{
		// A gap is recorded only when it is less than twice eti(); with eti() of 5, a gap of 9 is
		// kept and a gap of 10 is dropped.
		if (dist < column.eti() * 2)
		{
			column.apb(dist);
		}
	}

	static ColumnSegment SelectLongest(ColumnSegment current, ColumnSegment longest)
	{
		if (current != null)
		{
			if (longest == null || current.apc() > longest.apc())
			{
				longest = current;
			}
		}
		return longest;
	}

	static ColumnSegment EnsureSegment(ColumnSegment current, int ri)
	{
		if (current == null)
		{
			current = new ColumnSegment(ri, 0);
		}
		return current;
	}

	static TemplateTableLayout CreateLayout(TemplateTableParameters parms, TextGrid stas, ColumnSegment column)
	{
		// The separators are copied unchanged; the second list holds the horizontal boundaries,
		// from the top of the first row to the bottom of the last.
		List<double> columns0 = new List<double>();
		foreach (double col in parms.VerticalSeparators)
		{
			columns0.Add(col);
		}
		List<double> columns = new List<double>();
		columns.Add(stas[column.apb()].MinTop().Value);
		// The loop walks the rows from apb() to apb() + apc() - 1 and looks at the gap between
		// each pair of adjacent rows.
		for (int ri = column.apb() + 1; ri < column.apb() + column.apc(); ri++)
		{
			double left = stas[ri - 1].MaxBottom().Value;
			double right = stas[ri].MinTop().Value;
			double dist = right - left;
			// The gap size chooses the boundary. With eti() and eth() both 10, a gap of 15 (more
			// than 12) adds both edges, a gap of 9 (at least 8) adds the midpoint left + 4.5, and
			// a gap of 5 adds nothing, so those rows merge.
			if (dist > column.eti() * 1.2)
			{
				columns.Add(left);
				columns.Add(right);
			}
			else if (dist >= column.eth() * 0.8)
			{
				columns.Add(left + dist / 2);
			}
		}
		columns.Add(stas[column.apb() + column.apc() - 1].MaxBottom().Value);

		return new TemplateTableLayout(columns0, columns);
	}

	static List<RectangleList> ApproveRow(RectangleGroup row, TemplateTableParameters parms)
	{
		RectangleCursor enumerator = new RectangleCursor(row.GetRectangles());
		// The cursor starts at position -1, so it is advanced once before etf() is read.
		enumerator.aow();
		List<RectangleList> results = new List<RectangleList>();
		for (int exi = 1; exi < parms.VerticalSeparators.Count && enumerator.etf() != null; exi++)
		{
			double left = parms.VerticalSeparators[exi - 1];
			double right = parms.VerticalSeparators[exi];
			// Each pair of adjacent separators is one column, and exi - 1 is that column's index
			// in the RectangleList.
			List<Rectangle> seq = CollectColumn(enumerator, left, right);
			if (seq == null)
			{
				// A fragment that straddles a separator rejects the whole row, not just that
				// column.
				return new List<RectangleList>();
			}
			if (seq.Count > 0)
			{
				results.Add(new RectangleList(exi - 1, 1, seq));
			}
		}
		double lastColumnRight = parms.VerticalSeparators[parms.VerticalSeparators.Count - 1];
		// Any fragment still left whose Left lies beyond the last separator also rejects the row.
		do
		{
			if (enumerator.etf() != null && enumerator.etf().Left > lastColumnRight)
			{
				return new List<RectangleList>();
			}
		} while (enumerator.aow());
		return results;
	}

	static List<Rectangle> CollectColumn(RectangleCursor rest, double left, double right)
	{
		bool last = false;
		List<Rectangle> results = new List<Rectangle>();
		// Fragments that sit inside [left, right] are collected and the cursor moves on. The first
		// fragment that does not sit there stops the walk without advancing, so the next column
		// starts from it.
		do
		{
			Rectangle frag = rest.etf();
			bool isLeft = LayoutTolerances.Default.ContainsHorizontally(frag, left);
			bool isRight = LayoutTolerances.Default.ContainsHorizontally(frag, right);
			last = isRight;
			if (isLeft || last)
			{
				// A fragment lying across either separator returns null, which ApproveRow treats
				// as a rejected row.
				return null;
			}
			if (LayoutTolerances.Default.IsLeftOverlap(frag, left, right))
			{
				results.Add(frag);
				// In a do-while, continue jumps to the aow() condition, which advances the cursor.
				continue;
			}
			else
			{
				return results;
			}
		} while (rest.aow());
		return results;
	}

	private sealed partial class RectangleCursor
	{
		readonly IList<Rectangle> _fragments;
		int _position;

		public RectangleCursor(IList<Rectangle> fragments)
		{
			_fragments = fragments;
			_position = -1;
		}
	}

	private sealed partial class ColumnSegment
	{
		readonly List<double> _heights = new List<double>();
		readonly List<double> _gaps = new List<double>();
		readonly int _topRow;
		int _rowCount;

		public ColumnSegment(int topRow, int rowCount)
		{
			_topRow = topRow;
			_rowCount = rowCount;
		}
	}
}
