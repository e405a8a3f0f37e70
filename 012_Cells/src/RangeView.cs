/*
 * Presents one row or column segment of stored cells, absolute indices start to end in the column
 * kept in valueTemplate.Style, as a cursor the formula engine can walk forward or backward. Each
 * logical position maps to an absolute index as index + start, or as end - index when reversed.
 * Reads go through the engine's lookups and range iterators. Load scans once for the first and
 * last stored indices, after which reads outside them return at once and a lone stored cell is
 * served from currentValue/currentCell. The bounds queries and ToArray call Load lazily, and all
 * of them share iterator and currentIndex with MoveNext, SeekTo and Reset.
 */
using System;

internal sealed class RangeView : IRangeCursor
{
	/// <summary>
	/// Absolute, inclusive first index of the segment; end is the inclusive last one.
	/// </summary>
	private readonly int start;

	private readonly int end;

	private readonly FormulaEngine engine;

	/// <summary>
	/// When true, logical position 0 maps to end and positions count downward.
	/// </summary>
	private readonly bool isReversed;

	/// <summary>
	/// When true, Height reports the segment length and Width reports 1, and positional calls take
	/// their index from the column argument.
	/// </summary>
	private readonly bool isRowRange;

	private bool pending;

	/// <summary>
	/// Set by Load, or when no range iterator could be created; firstFound and lastFound only mean
	/// something once this is true.
	/// </summary>
	private bool loaded;

	/// <summary>
	/// Shared by MoveNext, SeekTo, Reset, Load and ToArray; it is null once Load finds a single
	/// stored cell, and MoveNext then uses the cached path.
	/// </summary>
	private CellItem iterator;

	/// <summary>
	/// Carries the column in Style and is passed as the template to every lookup and extract.
	/// </summary>
	private readonly CellValue2 valueTemplate = new CellValue2();

	/// <summary>
	/// Absolute index of the first stored cell, or -1 if none; equals lastFound when exactly one
	/// cell is stored.
	/// </summary>
	private int firstFound = -1;

	private int lastFound = -1;

	/// <summary>
	/// Absolute index of the cursor's current entry, or -1 before the first successful move.
	/// </summary>
	private int currentIndex = -1;

	public RangeView(EvalContext context, Worksheet3 sheet, int column, int first, int last, bool rowRange, bool reversed)
		: base(context, sheet)
	{
		engine = sheet.GetWorkbook().GetCellData().Engine;
		// The column is narrowed to short, so it has to fit that range.
		valueTemplate.Style = (short)column;
		start = first;
		end = last;
		isRowRange = rowRange;
		isReversed = reversed;
	}

	public override ICursor Clone()
	{
		return CreateCopy(ownerContext, isRowRange, isReversed);
	}

	public override ICursor Rebase(EvalContext context)
	{
		return CreateCopy(context, isRowRange, isReversed);
	}

	private ICursor CreateCopy(EvalContext context, bool rowRange, bool reversed)
	{
		// The copy inherits the position and, when loaded, the found bounds, so it never has to
		// run Load again.
		RangeView copy = new RangeView(context, ownerSheet, valueTemplate.Style, start, end, rowRange, reversed);
		copy.CopyStateFrom(this);
		copy.currentIndex = currentIndex;
		if (loaded)
		{
			copy.loaded = true;
			copy.firstFound = firstFound;
			copy.lastFound = lastFound;
			if (lastFound > firstFound)
			{
				copy.iterator = engine.CreateRangeIterator(firstFound, lastFound, reversed);
			}
		}
		return copy;
	}

	public override ICursor Inverted()
	{
		return CreateCopy(ownerContext, !isRowRange, isReversed);
	}

	public override ICursor Mirrored()
	{
		return CreateCopy(ownerContext, isRowRange, !isReversed);
	}

	public override bool IsPending()
	{
		return pending;
	}

	public override void IsPending(bool value)
	{
		pending = value;
	}

	public override int Width()
	{
		// Example: a column range with start 3 and end 7 gives a width of 5.
		return isRowRange ? 1 : (end - start + 1);
	}

	public override int Height()
	{
		return isRowRange ? (end - start + 1) : 1;
	}

	public override int Extent()
	{
		return Width();
	}

	public override bool IsEmpty()
	{
		return false;
	}

	public override bool IsRowRange()
	{
		return isRowRange;
	}

	public override bool IsColumnRange()
	{
		return !isRowRange;
	}

	/// <summary>
	/// Maps the position to an absolute index, e.g. reversed with start 10 and end 14, position 1
	/// gives 13; once loaded, indices outside the stored bounds give null without a lookup.
	/// </summary>
	public override CellValue2 GetCell(int row, int column)
	{
		int index = (isRowRange ? column : row);
		index = ((!isReversed) ? (index + start) : (end - index));
		if (loaded)
		{
			if (index < firstFound || index > lastFound)
			{
				return null;
			}
			if (firstFound == lastFound)
			{
				// With one stored cell, every in-bounds index returns that cached value.
				return currentValue;
			}
		}
		return engine.LookupEntry(index, valueTemplate, lookupMode);
	}

	public override Cell2 ValueAt(int row, int column)
	{
		int index = (isRowRange ? column : row);
		return ValueAt(index);
	}

	/// <summary>
	/// Unlike GetCell, a missing cell comes back as ArgumentSentinels.Instance rather than null.
	/// </summary>
	public override Cell2 ValueAt(int index)
	{
		index = (isReversed ? (end - index) : (index + start));
		if (loaded)
		{
			if (index < firstFound || index > lastFound)
			{
				return ArgumentSentinels.Instance;
			}
			if (firstFound == lastFound)
			{
				if (currentCell != null)
				{
					return currentCell;
				}
				currentCell = CreateCurrentCell();
				return currentCell;
			}
		}
		// Always uses lookup mode 4, not the cursor's lookupMode.
		CellValue2 value = engine.LookupEntry(index, valueTemplate, 4);
		if (value == null)
		{
			return ArgumentSentinels.Instance;
		}
		return ToCellValue(value);
	}

	/// <summary>
	/// Rewinds the existing iterator; with one cached cell it only clears currentIndex; otherwise
	/// it builds an iterator, and a null result means nothing is stored.
	/// </summary>
	public override void Reset()
	{
		if (iterator != null)
		{
			iterator.Reset();
		}
		else if (loaded && lastFound == firstFound)
		{
			currentIndex = -1;
		}
		else
		{
			iterator = engine.CreateRangeIterator(start, end, isReversed);
			if (iterator == null)
			{
				loaded = true;
			}
		}
	}

	public override bool SeekTo(int row, int column)
	{
		int index = (isRowRange ? column : row);
		return SeekTo(index);
	}

	/// <summary>
	/// Once loaded, a target past the last stored cell in walk order fails, and a target before the
	/// first stored cell in walk order is moved forward to it.
	/// </summary>
	public override bool SeekTo(int index)
	{
		if (isReversed)
		{
			index = end - index;
		}
		else
		{
			index += start;
		}
		if (loaded)
		{
			if (isReversed ? index < firstFound : index > lastFound)
			{
				return false;
			}
			if (firstFound == lastFound)
			{
				// Clearing currentIndex lets the iterator-less MoveNext hand out the single cached
				// cell.
				currentIndex = -1;
				return true;
			}
			if (isReversed ? index > lastFound : index < firstFound)
			{
				index = isReversed ? lastFound : firstFound;
			}
			if (iterator == null)
			{
				iterator = engine.CreateRangeIterator(firstFound, lastFound, isReversed);
			}
		}
		else
		{
			if (iterator == null)
			{
				iterator = engine.CreateRangeIterator(start, end, isReversed);
				if (iterator == null)
				{
					// Marking loaded with the bounds still at -1 makes later reads treat the
					// segment as empty.
					loaded = true;
					return false;
				}
			}
		}
		iterator.MoveTo(index);
		// MoveTo only positions the iterator; the following MoveNext finds the next entry that
		// actually holds the column.
		return MoveNext();
	}

	public override bool MoveNext()
	{
		// Without an iterator only the single cached cell can be returned, and only once after a
		// reset.
		if (iterator == null)
		{
			if (firstFound == lastFound && currentIndex < firstFound)
			{
				currentIndex = firstFound;
				return true;
			}
			return false;
		}
		while (iterator.MoveNext())
		{
			ValueBuffer buffer = iterator.Current();
			int slot = buffer.IndexOf(valueTemplate.Style);
			// Entries are skipped unless the column has a slot with a nonzero handle.
			if (slot > -1 && buffer.GetHandle(slot) != 0)
			{
				// buffer.Capacity() is used as the entry's absolute index throughout this class.
				currentIndex = buffer.Capacity();
				currentValue = buffer.Extract(slot, valueTemplate, lookupMode);
				currentCell = null;
				return true;
			}
		}
		currentValue = null;
		return false;
	}

	/// <summary>
	/// The offset of the current entry from the logical start, or 0 for column ranges; FirstOffset
	/// is the mirror image.
	/// </summary>
	public override int StartIndex()
	{
		if (!isRowRange)
		{
			return 0;
		}
		if (!isReversed)
		{
			return currentIndex - start;
		}
		return end - currentIndex;
	}

	public override int FirstOffset()
	{
		if (isRowRange)
		{
			return 0;
		}
		if (!isReversed)
		{
			return currentIndex - start;
		}
		return end - currentIndex;
	}

	public override int LastOffset()
	{
		return isReversed ? (end - currentIndex) : (currentIndex - start);
	}

	public override ICursor Slice(int index)
	{
		// Once loaded and empty, this returns sentinel views shaped like the requested slice.
		if (loaded && lastFound < 0)
		{
			return isRowRange ? ((ICursor)new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, 1, end - start + 1)) : ((ICursor)new ScalarTensorWrapper(ArgumentSentinels.Instance, ValueKind4.Reference));
		}
		if (isRowRange)
		{
			return this;
		}
		return WrapCell(GetCell(index, 0));
	}

	/// <summary>
	/// Row ranges yield a narrower RangeView over the requested span; column ranges yield a single
	/// wrapped cell.
	/// </summary>
	public override ICursor SubRange(int row, int offset, int count, ValueKind4 kind)
	{
		if (loaded && lastFound < 0)
		{
			return isRowRange ? ((ICursor)new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, 1, count)) : ((ICursor)new ScalarTensorWrapper(ArgumentSentinels.Instance, ValueKind4.Reference));
		}
		if (isRowRange)
		{
			if (offset == 0 && count == end - start + 1)
			{
				return this;
			}
			if (isReversed)
			{
				// Example: start 10, end 19, reversed, offset 2 and count 3 give offset 17, so the
				// new range is 15 to 17, also reversed.
				offset = end - offset;
				// If the loaded bounds show the span holds no stored cell, an empty view is
				// returned.
				if (loaded && (offset < firstFound || offset - count >= lastFound))
				{
					return new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, 1, count);
				}
				return new RangeView(ownerContext, ownerSheet, valueTemplate.Style, offset - count + 1, offset, true, true);
			}
			// Example: start 10, offset 2 and count 3 give the range 12 to 14.
			offset += start;
			if (loaded && (offset > lastFound || offset + count <= firstFound))
			{
				return new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, 1, count);
			}
			return new RangeView(ownerContext, ownerSheet, valueTemplate.Style, offset, offset + count - 1, true, false);
		}
		return WrapCell(GetCell(row, 0));
	}

	public override ICursor TrimFront(int index)
	{
		if (loaded && lastFound < 0)
		{
			return isRowRange ? ((ICursor)new ScalarTensorWrapper(ArgumentSentinels.Instance, ValueKind4.Reference)) : ((ICursor)new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, end - start + 1, 1));
		}
		if (isRowRange)
		{
			return WrapCell(GetCell(0, index));
		}
		return this;
	}

	public override ICursor TrimBack(int column, int offset, int count, ValueKind4 kind)
	{
		if (loaded && lastFound < 0)
		{
			return isRowRange ? ((ICursor)new ScalarTensorWrapper(ArgumentSentinels.Instance, ValueKind4.Reference)) : ((ICursor)new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, count, 1));
		}
		if (isRowRange)
		{
			return WrapCell(GetCell(0, column));
		}
		if (offset == 0 && count == end - start + 1)
		{
			return this;
		}
		if (isReversed)
		{
			offset = end - offset;
			if (loaded && (offset < firstFound || offset - count >= lastFound))
			{
				return new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, count, 1);
			}
			return new RangeView(ownerContext, ownerSheet, valueTemplate.Style, offset - count + 1, offset, false, true);
		}
		offset += start;
		if (loaded && (offset > lastFound || offset + count <= firstFound))
		{
			return new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, count, 1);
		}
		return new RangeView(ownerContext, ownerSheet, valueTemplate.Style, offset, offset + count - 1, false, false);
	}

	/// <summary>
	/// The array covers only firstFound to lastFound, pre-filled with sentinels; the offset
	/// argument places it within the segment, e.g. start 10 and firstFound 12 give -2.
	/// </summary>
	public override ICursor ToArray(EvalContext context)
	{
		if (!loaded)
		{
			Load();
		}
		if (lastFound < 0)
		{
			return new EmptyView(ArgumentSentinels.Instance, ValueKind4.Reference, Width(), 1);
		}
		Cell2[] cells;
		if (firstFound == lastFound)
		{
			if (currentCell == null)
			{
				currentCell = CreateCurrentCell();
			}
			cells = new Cell2[1] { currentCell };
		}
		else
		{
			cells = new Cell2[lastFound - firstFound + 1];
			// Array covariance lets the Cell2[] be filled through object[].
			object[] items = cells;
			ArrayHelper.Fill(items, 0, cells.Length, ArgumentSentinels.Instance);
			// If iteration is in progress, the shared iterator is rewound here and its position is
			// restored after the scan.
			if (currentIndex > -1)
			{
				iterator.Reset();
			}
			else if (iterator == null)
			{
				iterator = engine.CreateRangeIterator(firstFound, lastFound, isReversed);
			}
			bool hasFormula = false;
			while (iterator.MoveNext())
			{
				ValueBuffer buffer = iterator.Current();
				if (buffer.GetCount() < 1)
				{
					continue;
				}
				int slot = buffer.IndexOf(valueTemplate.Style);
				if (slot >= 0 && buffer.GetHandle(slot) != 0)
				{
					CellValue2 value = buffer.Extract(slot, valueTemplate, 4);
					if (!hasFormula && value.Kind == ValueKind11.Formula)
					{
						hasFormula = true;
					}
					// Forward example: firstFound 12 puts the entry at index 14 into slot 2;
					// reversed fills from lastFound downward.
					cells[(!isReversed) ? (buffer.Capacity() - firstFound) : (lastFound - buffer.Capacity())] = ToCellValue(value);
				}
			}
			if (currentIndex > -1)
			{
				// Moves the iterator just past currentIndex so a caller's ongoing MoveNext
				// continues where it was.
				iterator.MoveTo(isReversed ? (currentIndex - 1) : (currentIndex + 1));
			}
			else
			{
				iterator.Reset();
			}
			return new ArrayCell(ValueFactory2.BuildTypedArray(cells, 0, cells.Length, ArgumentSentinels.Instance), !isRowRange, isReversed ? (lastFound - end) : (start - firstFound), Width(), ValueKind4.Reference, ArgumentSentinels.Instance, -1, false, hasFormula);
		}
		return new ArrayCell(ValueFactory2.BuildTypedArray(cells, 0, cells.Length, ArgumentSentinels.Instance), !isRowRange, isReversed ? (lastFound - end) : (start - firstFound), Width(), ValueKind4.Reference, ArgumentSentinels.Instance, -1, false, false);
	}

	public override bool IsLoaded()
	{
		return loaded;
	}

	/// <summary>
	/// Returns the first stored cell's position relative to the logical start; reversed reading
	/// meets lastFound first, hence end - lastFound.
	/// </summary>
	public override int FirstIndex()
	{
		if (!loaded)
		{
			Load();
		}
		if (firstFound < 0)
		{
			return -1;
		}
		if (isRowRange)
		{
			return 0;
		}
		if (!isReversed)
		{
			return firstFound - start;
		}
		return end - lastFound;
	}

	public override int LastIndex()
	{
		if (!loaded)
		{
			Load();
		}
		if (firstFound < 0)
		{
			return -1;
		}
		if (isRowRange)
		{
			return 0;
		}
		if (!isReversed)
		{
			return lastFound - start;
		}
		return end - firstFound;
	}

	public override int FirstRowIndex()
	{
		if (!loaded)
		{
			Load();
		}
		if (firstFound < 0)
		{
			return -1;
		}
		if (isRowRange)
		{
			if (!isReversed)
			{
				return firstFound - start;
			}
			return end - lastFound;
		}
		return 0;
	}

	public override int LastRowIndex()
	{
		if (!loaded)
		{
			Load();
		}
		if (firstFound < 0)
		{
			return -1;
		}
		if (isRowRange)
		{
			if (!isReversed)
			{
				return lastFound - start;
			}
			return end - firstFound;
		}
		return 0;
	}

	public override int FirstColumnIndex()
	{
		if (!loaded)
		{
			Load();
		}
		if (firstFound < 0)
		{
			return -1;
		}
		if (!isReversed)
		{
			return firstFound - start;
		}
		return end - lastFound;
	}

	public override int LastColumnIndex()
	{
		if (!loaded)
		{
			Load();
		}
		if (lastFound < 0)
		{
			return -1;
		}
		if (!isReversed)
		{
			return lastFound - start;
		}
		return end - firstFound;
	}

	/// <summary>
	/// Runs in two phases: a forward scan finds the first stored index, then a backward scan from
	/// end down to it finds the last.
	/// </summary>
	private void Load()
	{
		loaded = true;
		CellItem cursor;
		if (isReversed)
		{
			// Reversed cursors use a separate forward cursor here, so the shared backward iterator
			// keeps its direction.
			cursor = engine.CreateRangeIterator(start, end, false);
		}
		else if (iterator == null)
		{
			cursor = engine.CreateRangeIterator(start, end, false);
			iterator = cursor;
		}
		else
		{
			cursor = iterator;
			cursor.Reset();
		}
		while (cursor.MoveNext())
		{
			ValueBuffer buffer = cursor.Current();
			if (buffer.GetCount() < 1)
			{
				continue;
			}
			int slot = buffer.IndexOf(valueTemplate.Style);
			if (slot < 0 || buffer.GetHandle(slot) == 0)
			{
				continue;
			}
			firstFound = buffer.Capacity();
			// If the forward cursor has no more entries, the cell just found is the only one, and
			// the code falls through to the single-cell path.
			if (cursor.MoveNext())
			{
				if (isReversed)
				{
					if (iterator == null)
					{
						cursor = engine.CreateRangeIterator(firstFound, end, true);
						iterator = cursor;
					}
					else
					{
						cursor = iterator;
						cursor.Reset();
					}
				}
				else
				{
					// Forward cursors search backward with a temporary cursor, leaving the shared
					// forward iterator intact.
					cursor = engine.CreateRangeIterator(firstFound, end, true);
				}
				while (cursor.MoveNext())
				{
					ValueBuffer last = cursor.Current();
					if (last.GetCount() < 1)
					{
						continue;
					}
					slot = last.IndexOf(valueTemplate.Style);
					if (slot < 0 || last.GetHandle(slot) == 0)
					{
						continue;
					}
					lastFound = last.Capacity();
					if (lastFound == firstFound)
					{
						break;
					}
					// When the stored bounds are narrower than the segment, the iterator is
					// rebuilt over the bounds if a walk is in progress, or dropped otherwise.
					if ((!isReversed && firstFound > start) || lastFound < end)
					{
						if (currentIndex > -1)
						{
							iterator = engine.CreateRangeIterator(firstFound, lastFound, isReversed);
							iterator.MoveTo(isReversed ? (currentIndex - 1) : (currentIndex + 1));
						}
						else
						{
							iterator = null;
						}
					}
					else if (currentIndex > -1)
					{
						iterator.MoveTo(isReversed ? (currentIndex - 1) : (currentIndex + 1));
					}
					else
					{
						iterator.Reset();
					}
					return;
				}
			}
			// Single stored cell: its value is cached with extract mode 7, and the iterator is
			// dropped so MoveNext serves the cache.
			lastFound = firstFound;
			if (currentValue == null)
			{
				currentValue = buffer.Extract(slot, valueTemplate, 7);
			}
			iterator = null;
			break;
		}
	}
}
