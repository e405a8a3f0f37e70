/*
 * Keeps one DiagramShape per cell in a list sorted by the shared FormatUtilities comparer, so each
 * lookup is a binary search with a reused probe shape whose Width carries the row and Height the
 * column. Add and its address overloads create a shape only when none exists at the cell, and
 * register its drawing with the sheet's ork() collection; removals take the drawing back out. Row,
 * column and cell-range shifts move each shape's cell and its drawing's position together, and
 * some of them re-sort the list afterwards. Copy and paste routines clear the target area first,
 * then add shapes at translated cells linked to their sources.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class AnchorCollection : CollectionBase
{
	/// <summary>
	/// Probe reused by FindIndex: its row and column are overwritten before each search, and its
	/// row also serves as the sort flag that ResetAndSort reads.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DiagramShape searchKey;

	/// <summary>
	/// Owning sheet; its ork() collection receives the drawing of every shape that Add creates.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private Worksheet3 sheet;

	internal AnchorCollection(Worksheet3 sheet)
	{
		this.sheet = sheet;
		searchKey = new DiagramShape();
	}

	internal Worksheet3 GetSheet()
	{
		return sheet;
	}

	/// <summary>
	/// Finds or creates the shape at the cell, then adds the text and format to its entries; the
	/// value returned is the index atft gives within those entries, not the shape's position in
	/// this list.
	/// </summary>
	public int SetEntry(int row, int column, string text, CellFormat6 format)
	{
		int index = Add(row, column);
		DiagramShape shape = this[index];
		index = shape.GetEntries().atft(text, format);
		_ = shape.GetEntries()[index];
		return index;
	}

	public int SetEntryByAddress(string address, string text, CellFormat6 format)
	{
		// bbyy splits the address into row and column for the numeric overload; the other address
		// overloads do the same.
		DateConverter3.bbyy(address, out var row, out var column);
		return SetEntry(row, column, text, format);
	}

	/// <summary>
	/// Returns null when no shape sits at the cell.
	/// </summary>
	public CellValue3 GetValue(int row, int column)
	{
		return Find(row, column)?.GetEntries();
	}

	public CellValue3 GetValueByAddress(string address)
	{
		DateConverter3.bbyy(address, out var row, out var column);
		return GetValue(row, column);
	}

	/// <summary>
	/// Calling twice for one cell returns the existing shape's index and creates nothing.
	/// </summary>
	public int Add(int row, int column)
	{
		FormatUtilities.ValidateCell(row, column);
		int index = FindIndex(row, column);
		if (index > -1)
		{
			return index;
		}
		// A miss from BinarySearch is the complement of the insertion point, so -3 becomes 2 and
		// the new shape keeps the list sorted.
		index = -index - 1;
		DiagramShape shape = new DiagramShape(this, row, column);
		shape.UpdateLayout();
		InnerList.Insert(index, shape);
		// Registration happens only on this creation path, so a repeat Add for the same cell does
		// not register a second drawing.
		sheet.ork().Register(shape.Drawing());
		return index;
	}

	public int AddByAddress(string address)
	{
		DateConverter3.bbyy(address, out var row, out var column);
		return Add(row, column);
	}

	/// <summary>
	/// The new shape goes at the range's bhlw row and bhly column.
	/// </summary>
	internal int AddFromReference(string reference)
	{
		CellRange6 range = CellRange6.bhma(reference);
		return Add(range.bhlw, range.bhly);
	}

	[IndexerName("cdey")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public DiagramShape this[int index] => (DiagramShape)InnerList[index];

	public DiagramShape FindByAddress(string address)
	{
		DateConverter3.bbyy(address, out var row, out var column);
		int index = FindIndex(row, column);
		if (index < 0)
		{
			return null;
		}
		return (DiagramShape)InnerList[index];
	}

	public DiagramShape Find(int row, int column)
	{
		FormatUtilities.ValidateCell(row, column);
		int index = FindIndex(row, column);
		if (index < 0)
		{
			return null;
		}
		return (DiagramShape)InnerList[index];
	}

	/// <summary>
	/// Returns the ArrayList.BinarySearch result: the match index, or a negative complement of the
	/// insertion point when no shape is at the cell.
	/// </summary>
	internal int FindIndex(int row, int column)
	{
		searchKey.Width(row);
		searchKey.Height(column);
		return InnerList.BinarySearch(searchKey, FormatUtilities.GetSharedInstance());
	}

	/// <summary>
	/// Inserts at the sorted position; a shape whose key is already present is skipped without
	/// error.
	/// </summary>
	internal void InsertSorted(DiagramShape shape)
	{
		int index = InnerList.BinarySearch(shape, FormatUtilities.GetSharedInstance());
		if (index < 0)
		{
			index = -index - 1;
			InnerList.Insert(index, shape);
		}
	}

	/// <summary>
	/// Shapes are tested against range by their cell before moving; the list is re-sorted only if
	/// at least one key changed, since moved keys can break the binary-search order.
	/// </summary>
	internal void OffsetWithin(CellRange6 range, int rowOffset, int columnOffset)
	{
		bool moved = false;
		for (int i = Count - 1; i > -1; i--)
		{
			DiagramShape shape = (DiagramShape)InnerList[i];
			if (range.bhmd(shape.Width(), shape.Height()))
			{
				int row = shape.Width();
				int column = shape.Height();
				shape.Width(row + rowOffset);
				shape.Height(column + columnOffset);
				// Left moves by rowOffset and top by columnOffset, each clamped at zero: left 3
				// with rowOffset -5 becomes 0.
				int position = shape.Drawing().GetLeft() + rowOffset;
				position = ((position < 0) ? 0 : position);
				shape.Drawing().SetLeft(position);
				position = shape.Drawing().GetTop() + columnOffset;
				position = ((position < 0) ? 0 : position);
				shape.Drawing().SetTop(position);
				moved = true;
			}
		}
		if (moved)
		{
			InnerList.Sort(FormatUtilities.GetSharedInstance());
		}
	}

	/// <summary>
	/// Removes by reference without touching the sheet's drawings.
	/// </summary>
	internal void RemoveItem(DiagramShape shape)
	{
		InnerList.Remove(shape);
	}

	public void RemoveByAddress(string address)
	{
		DateConverter3.bbyy(address, out var row, out var column);
		RemoveEntry(row, column);
	}

	/// <summary>
	/// Does nothing when no shape is at the cell; otherwise the list entry goes first, then the
	/// drawing is removed from the sheet's collection at its position in its owner.
	/// </summary>
	public void RemoveEntry(int row, int column)
	{
		int index = FindIndex(row, column);
		if (index >= 0)
		{
			DiagramShape shape = (DiagramShape)InnerList[index];
			InnerList.RemoveAt(index);
			sheet.ork().RemoveAndShift(shape.Drawing().FindIndexInOwner());
		}
	}

	internal void RemoveIndex(int index)
	{
		InnerList.RemoveAt(index);
	}

	internal void ClearAll()
	{
		InnerList.Clear();
	}

	/// <summary>
	/// Also removes every bgkw-kind shape from the sheet's collection, walking backwards so each
	/// removal does not shift shapes not yet visited.
	/// </summary>
	public void ResetAll()
	{
		InnerList.Clear();
		ShapeCollection2 shapes = sheet.ork();
		for (int i = shapes.Count - 1; i >= 0; i--)
		{
			if (shapes[i].GetKind() == ShapeKind4.bgkw)
			{
				shapes.RemoveAndShift(i);
			}
		}
	}

	/// <summary>
	/// Shapes inside the destination area are removed first; then each source shape inside the
	/// source area is recreated at its translated cell and linked to it with ConnectTo.
	/// </summary>
	internal void CopyRange(CellRange4 source, CellRange4 destination, bool transpose, CopyContext context)
	{
		for (int i = Count - 1; i > -1; i--)
		{
			DiagramShape shape = this[i];
			if (destination.Area().bhmd(shape.Width(), shape.Height()))
			{
				GetSheet().ork().RemoveRecursive(shape.Drawing());
			}
		}
		ArrayList sourceList = source.army().ord().InnerList;
		if (sourceList.Count < 1)
		{
			return;
		}
		// When copying within this collection, a snapshot is read so shapes inserted by Add do not
		// shift the list being iterated.
		if (source.army().ord() == this)
		{
			sourceList = new ArrayList(sourceList);
		}
		if (transpose)
		{
			// Transposing swaps the offsets: with source corner (2,3) and destination corner
			// (10,20), a shape at (4,6) lands at row 10+6-3=13, column 20+4-2=22.
			int sourceRow = source.Area().bhlw;
			int sourceColumn = source.Area().bhly;
			int destinationRow = destination.Area().bhlw;
			int destinationColumn = destination.Area().bhly;
			for (int i = sourceList.Count - 1; i > -1; i--)
			{
				DiagramShape shape = (DiagramShape)sourceList[i];
				if (source.Area().bhmd(shape.Width(), shape.Height()))
				{
					int index = Add(destinationRow + shape.Height() - sourceColumn, destinationColumn + shape.Width() - sourceRow);
					this[index].ConnectTo(shape, context);
				}
			}
		}
		else
		{
			// A plain copy adds the corner difference, so the same shape lands at (12,23).
			int rowOffset = destination.Area().bhlw - source.Area().bhlw;
			int columnOffset = destination.Area().bhly - source.Area().bhly;
			for (int i = sourceList.Count - 1; i > -1; i--)
			{
				DiagramShape shape = (DiagramShape)sourceList[i];
				if (source.Area().bhmd(shape.Width(), shape.Height()))
				{
					int row = shape.Width() + rowOffset;
					int column = shape.Height() + columnOffset;
					int index = Add(row, column);
					this[index].ConnectTo(shape, context);
				}
			}
		}
	}

	/// <summary>
	/// Matches shapes by their Height value: sourceStart 2 with count 3 covers 2..4,
	/// destinationStart 10 covers 10..12, and the offset is 8; shapes already in the destination
	/// span are removed first.
	/// </summary>
	internal void PasteRows(AnchorCollection source, int sourceStart, int destinationStart, int count)
	{
		int sourceEnd = sourceStart + count - 1;
		int destinationEnd = destinationStart + count - 1;
		for (int i = Count - 1; i > -1; i--)
		{
			DiagramShape shape = (DiagramShape)InnerList[i];
			if (shape.Height() >= destinationStart && shape.Height() <= destinationEnd)
			{
				sheet.ork().RemoveRecursive(shape.Drawing());
			}
		}
		if (source.Count < 1)
		{
			return;
		}
		ArrayList sourceList = source.InnerList;
		// Same snapshot rule as in CopyRange.
		if (source == this)
		{
			sourceList = new ArrayList(sourceList);
		}
		int offset = destinationStart - sourceStart;
		for (int i = sourceList.Count - 1; i > -1; i--)
		{
			DiagramShape shape = (DiagramShape)sourceList[i];
			if (shape.Height() >= sourceStart && shape.Height() <= sourceEnd)
			{
				int index = Add(shape.Width(), shape.Height() + offset);
				this[index].Model().bibz(shape.Model(), null);
			}
		}
	}

	internal void ShiftRows(int start, int count)
	{
		if (count == 0)
		{
			return;
		}
		for (int i = 0; i < Count; i++)
		{
			DiagramShape shape = this[i];
			if (start > shape.Width())
			{
				continue;
			}
			// A deletion removes rows start through start-count-1: start 5 and count -2 removes
			// rows 5 and 6, and row 9 becomes 7; RemoveAt shortens the list, so i steps back to
			// revisit the slot.
			if (count < 0 && shape.Width() >= start && shape.Width() < start - count)
			{
				RemoveAt(i);
				sheet.ork().RemoveRecursive(shape.Drawing());
				i--;
				continue;
			}
			// When the row would pass 1048575 this shape is left unchanged, but shapes earlier in
			// the list have already moved.
			if (shape.Width() + count > 1048575)
			{
				throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187699836));
			}
			shape.Width(shape.Width() + count);
			// Only drawings with raw anchor 0 have their position adjusted, by the span abpg
			// measures from start to start plus the size of the shift.
			if (shape.Drawing().GetRawAnchor() == 0)
			{
				int offset = LayoutMath.abpg(shape.Drawing(), start, 0, (count < 0) ? (start - count) : (start + count), 0);
				if (count < 0)
				{
					SpreadsheetRange drawing = shape.Drawing();
					drawing.akyt(drawing.alcf() - offset);
				}
				else
				{
					SpreadsheetRange drawing = shape.Drawing();
					drawing.akyt(drawing.alcf() + offset);
				}
			}
		}
	}

	/// <summary>
	/// Column counterpart of ShiftRows, with 16383 as the ceiling and abph, akzg and alcg in place
	/// of the row calls.
	/// </summary>
	internal void ShiftColumns(int start, int count)
	{
		if (count == 0)
		{
			return;
		}
		for (int i = 0; i < Count; i++)
		{
			DiagramShape shape = this[i];
			if (start > shape.Height())
			{
				continue;
			}
			// As in ShiftRows, a removed shape is skipped so it is not shifted.
			if (count < 0 && start - count > shape.Height())
			{
				RemoveAt(i);
				sheet.ork().RemoveRecursive(shape.Drawing());
				i--;
				continue;
			}
			if (shape.Height() + count > 16383)
			{
				throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187699836));
			}
			shape.Height(shape.Height() + count);
			if (shape.Drawing().GetRawAnchor() == 0)
			{
				int offset = LayoutMath.abph(shape.Drawing(), start, 0, (count < 0) ? (start - count) : (start + count), 0);
				if (count < 0)
				{
					SpreadsheetRange drawing = shape.Drawing();
					drawing.akzg(drawing.alcg() - offset);
				}
				else
				{
					SpreadsheetRange drawing = shape.Drawing();
					drawing.akzg(drawing.alcg() + offset);
				}
			}
		}
	}

	/// <summary>
	/// Any kind other than these four leaves the collection unchanged.
	/// </summary>
	internal void ShiftCells(CellRange6 range, int count, ShiftKind kind)
	{
		switch (kind)
		{
		case ShiftKind.bhyv:
			ShiftCellsDown(range, count, kind);
			break;
		case ShiftKind.bhza:
			ShiftCellsRight(range, count, kind);
			break;
		case ShiftKind.bhyz:
			DeleteShiftUp(range, count, kind);
			break;
		case ShiftKind.bhyx:
			DeleteShiftLeft(range, count, kind);
			break;
		}
	}

	/// <summary>
	/// Acts on shapes in rows bhlw..bhlx at or right of column bhly: those up to bhlz have their
	/// drawing removed from the sheet and i steps back, the rest move left by count and their top
	/// drops by count, clamped at zero.
	/// </summary>
	private void DeleteShiftLeft(CellRange6 range, int count, ShiftKind kind)
	{
		for (int i = 0; i < Count; i++)
		{
			DiagramShape shape = this[i];
			int row = shape.Width();
			int column = shape.Height();
			if (row < range.bhlw || row > range.bhlx || column < range.bhly)
			{
				continue;
			}
			if (column <= range.bhlz)
			{
				sheet.ork().RemoveRecursive(shape.Drawing());
				i--;
				continue;
			}
			shape.Height(shape.Height() - count);
			int top = shape.Drawing().GetTop() - count;
			if (top < 0)
			{
				top = 0;
			}
			shape.Drawing().SetTop(top);
		}
	}

	/// <summary>
	/// Vertical counterpart of DeleteShiftLeft, changing the row and left instead, and re-sorting
	/// when any row changed.
	/// </summary>
	private void DeleteShiftUp(CellRange6 range, int count, ShiftKind kind)
	{
		bool moved = false;
		for (int i = 0; i < Count; i++)
		{
			DiagramShape shape = this[i];
			int row = shape.Width();
			int column = shape.Height();
			if (column < range.bhly || column > range.bhlz || row < range.bhlw)
			{
				continue;
			}
			if (row <= range.bhlx)
			{
				sheet.ork().RemoveRecursive(shape.Drawing());
				i--;
				continue;
			}
			shape.Width(row - count);
			int left = shape.Drawing().GetLeft() - count;
			if (left < 0)
			{
				left = 0;
			}
			shape.Drawing().SetLeft(left);
			moved = true;
		}
		if (moved)
		{
			InnerList.Sort(FormatUtilities.GetSharedInstance());
		}
	}

	/// <summary>
	/// Shapes in rows bhlw..bhlx at or right of column bhly move right by count; drawings with raw
	/// anchor 0 also shift by the span abph measures from bhly to bhly+count.
	/// </summary>
	private void ShiftCellsRight(CellRange6 range, int count, ShiftKind kind)
	{
		for (int i = 0; i < Count; i++)
		{
			DiagramShape shape = this[i];
			if (shape.Width() >= range.bhlw && shape.Width() <= range.bhlx && shape.Height() >= range.bhly)
			{
				shape.Height(shape.Height() + count);
				if (shape.Drawing().GetRawAnchor() == 0)
				{
					int offset = LayoutMath.abph(shape.Drawing(), range.bhly, 0, range.bhly + count, 0);
					SpreadsheetRange drawing = shape.Drawing();
					drawing.akzg(drawing.alcg() + offset);
				}
			}
		}
	}

	/// <summary>
	/// Shapes in columns bhly..bhlz at or below row bhlw move down by count, and the list is
	/// re-sorted because the new rows can change its order.
	/// </summary>
	private void ShiftCellsDown(CellRange6 range, int count, ShiftKind kind)
	{
		bool moved = false;
		for (int i = 0; i < Count; i++)
		{
			DiagramShape shape = this[i];
			if (shape.Width() >= range.bhlw && shape.Height() >= range.bhly && shape.Height() <= range.bhlz)
			{
				shape.Width(shape.Width() + count);
				if (shape.Drawing().GetRawAnchor() == 0)
				{
					int offset = LayoutMath.abpg(shape.Drawing(), range.bhlw, 0, range.bhlw + count, 0);
					SpreadsheetRange drawing = shape.Drawing();
					drawing.akyt(drawing.alcf() + offset);
				}
				moved = true;
			}
		}
		if (moved)
		{
			InnerList.Sort(FormatUtilities.GetSharedInstance());
		}
	}

	/// <summary>
	/// A negative probe row marks that the list needs sorting; any FindIndex call overwrites the
	/// row, so the mark lasts only until the next lookup.
	/// </summary>
	internal void ResetSearchKey()
	{
		searchKey.Width(-1);
	}

	internal bool IsSearchKeyEmpty()
	{
		return searchKey.Width() < 0;
	}

	/// <summary>
	/// Sorts only while the mark is set, then sets the row to 0 so a second call does not sort
	/// again.
	/// </summary>
	internal void ResetAndSort()
	{
		if (searchKey.Width() < 0)
		{
			searchKey.Width(0);
			InnerList.Sort(FormatUtilities.GetSharedInstance());
		}
	}
}
