/// <summary>
/// Walks the stored cells of one row between absolute positions startOffset and endOffset of an
/// IndexEntry, reporting positions relative to startOffset. keyCursor supplies stored keys in
/// order; keys that xcq(value) rejects are skipped, and Current converts the key found last only
/// when asked. Any First or Last method resolves the bounds once; afterwards offsets outside the
/// first and last stored cell yield xco, and a range with a single stored cell is served from a
/// cached result, with xcn.aktq as a one-shot flag for MoveNext.
/// </summary>
internal sealed class RowCellCursor : CursorBase
{
	private readonly IndexEntry index;

	private readonly KeyRangeCursor keyCursor;

	private readonly short startOffset;

	private readonly short endOffset;

	private bool boundsResolved;

	private int currentOffset = -1;

	private int firstOffset = -1;

	private int lastOffset = -1;

	private CellValue2 currentValue;

	private Cell2 currentResult;

	public RowCellCursor(EvalContext context, IndexEntry entry, int start, int end, bool flag)
		: base(context, flag)
	{
		index = entry;
		startOffset = (short)start;
		endOffset = (short)end;
		keyCursor = entry.acbq(start, end);
	}

	/// <summary>
	/// Copies share index and bounds but open their own keyCursor, so moving one does not move the
	/// other; a null context keeps the source's.
	/// </summary>
	private RowCellCursor(EvalContext context, RowCellCursor source)
		: base((context == null) ? source.xcm : context, source.xco)
	{
		index = source.index;
		startOffset = source.startOffset;
		endOffset = source.endOffset;
		keyCursor = index.acbq(startOffset, endOffset);
		if (source.boundsResolved)
		{
			boundsResolved = true;
			firstOffset = source.firstOffset;
			lastOffset = source.lastOffset;
		}
		currentValue = source.currentValue;
		currentResult = source.currentResult;
	}

	private RowCellCursor(EvalContext context, IndexEntry entry, int start, int end, Cell2 defaultValue)
		: base(context, defaultValue)
	{
		index = entry;
		startOffset = (short)start;
		endOffset = (short)end;
		keyCursor = entry.acbq(start, end);
	}

	public override ICursor Transpose()
	{
		return new RowCellCursor(xcm, this);
	}

	public override ICursor Slice(EvalContext context)
	{
		return new RowCellCursor(context, this);
	}

	public override int RowCount()
	{
		return 1;
	}

	public override int ColumnCount()
	{
		// Inclusive range: start 3 and end 7 give 5 columns.
		return endOffset - startOffset + 1;
	}

	public override int CellCount()
	{
		return ColumnCount();
	}

	public override bool IsSingleCell()
	{
		return false;
	}

	public override bool IsRowWise()
	{
		return true;
	}

	public override bool IsColumnWise()
	{
		return false;
	}

	public override Cell2 GetValue(int row, int column)
	{
		return Evaluate(column);
	}

	/// <summary>
	/// Once bounds are resolved, offsets outside the stored cells return xco without touching the
	/// index, and a single stored cell returns its cached result.
	/// </summary>
	public override Cell2 Evaluate(int offset)
	{
		if (boundsResolved)
		{
			if (offset >= firstOffset && offset <= lastOffset)
			{
				if (firstOffset == lastOffset)
				{
					return currentResult;
				}
				return xcq(index, offset + (int)startOffset);
			}
			return xco;
		}
		return xcq(index, offset + (int)startOffset);
	}

	/// <summary>
	/// For a single stored cell, setting xcn.aktq to 0 re-arms MoveNext; with no stored cell there
	/// is nothing to rewind.
	/// </summary>
	public override void Reset()
	{
		if (boundsResolved)
		{
			if (firstOffset < lastOffset)
			{
				keyCursor.Reset();
				return;
			}
			if (firstOffset > -1)
			{
				xcn.aktq = 0;
			}
			return;
		}
		keyCursor.Reset();
	}

	public override bool Contains(int row, int column)
	{
		return IsValidIndex(column);
	}

	/// <summary>
	/// Moves to the first cell at or after offset that xcq does not reject and reports whether one
	/// exists; offsets at or before the start rewind to the first cell instead of seeking.
	/// </summary>
	public override bool IsValidIndex(int offset)
	{
		if (boundsResolved)
		{
			if (firstOffset < 0)
			{
				return false;
			}
			if (offset <= firstOffset)
			{
				if (firstOffset < lastOffset)
				{
					keyCursor.Reset();
					return MoveNext();
				}
				xcn.aktq = 0;
				return true;
			}
			if (offset > lastOffset)
			{
				return false;
			}
			offset += startOffset;
		}
		else
		{
			if (offset <= 0)
			{
				keyCursor.Reset();
				return MoveNext();
			}
			offset += startOffset;
			if (offset > endOffset)
			{
				return false;
			}
		}
		// Already on that position, so currentValue and any cached result stay valid.
		if (currentOffset + startOffset == offset)
		{
			return true;
		}
		if (!keyCursor.SeekTo(offset))
		{
			return false;
		}
		currentValue = keyCursor.CurrentKey();
		if (xcq(currentValue))
		{
			while (keyCursor.IsReady())
			{
				currentValue = keyCursor.CurrentKey();
				if (!xcq(currentValue))
				{
					currentOffset = currentValue.aktq - startOffset;
					currentResult = null;
					return true;
				}
			}
			return false;
		}
		currentOffset = currentValue.aktq - startOffset;
		currentResult = null;
		return true;
	}

	/// <summary>
	/// In single-cell mode the first call after resolving or Reset returns true and sets xcn.aktq
	/// to -1, so the next call returns false.
	/// </summary>
	public override bool MoveNext()
	{
		if (boundsResolved)
		{
			if (firstOffset < 0)
			{
				return false;
			}
			if (firstOffset == lastOffset && xcn.aktq < 0)
			{
				return false;
			}
			if (firstOffset == lastOffset)
			{
				xcn.aktq = -1;
				return true;
			}
		}
		if (keyCursor.IsReady())
		{
			currentValue = keyCursor.CurrentKey();
			if (xcq(currentValue))
			{
				while (keyCursor.IsReady())
				{
					currentValue = keyCursor.CurrentKey();
					if (!xcq(currentValue))
					{
						currentOffset = currentValue.aktq - startOffset;
						currentResult = null;
						return true;
					}
				}
				return false;
			}
			currentOffset = currentValue.aktq - startOffset;
			currentResult = null;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Converted on first request and cached until the cursor moves, which sets currentResult back
	/// to null.
	/// </summary>
	public override Cell2 Current()
	{
		if (currentResult == null)
		{
			currentResult = ValueFactory2.ConvertTypedValue(currentValue, xcm);
		}
		return currentResult;
	}

	public override int CurrentRow()
	{
		return 0;
	}

	public override int CurrentColumn()
	{
		return currentOffset;
	}

	public override int CurrentIndex()
	{
		return currentOffset;
	}

	public override ICursor Column(int column)
	{
		return this;
	}

	public override ICursor SliceWithRange(int dimension, int start, int count, ValueKind4 kind)
	{
		// The full width returns this cursor; otherwise, with startOffset 10, start 2 and count 3,
		// the new cursor covers positions 12 to 14 and carries xco as its default.
		if (start == 0 && count == ColumnCount())
		{
			return this;
		}
		// start and count are relative here and are shifted by startOffset, as offsets are
		// elsewhere.
		return new RowCellCursor(xcm, index, startOffset + start, startOffset + start + count - 1, xco);
	}

	/// <summary>
	/// Wraps the single cell at the relative offset as a scalar, always as a reference; ClipRange
	/// below uses the given kind and ignores start and count.
	/// </summary>
	public override ICursor GetRow(int offset)
	{
		return new ScalarTensorWrapper(xcq(index, offset + startOffset), ValueKind4.Reference);
	}

	public override ICursor ClipRange(int offset, int start, int count, ValueKind4 kind)
	{
		return new ScalarTensorWrapper(xcq(index, offset + startOffset), kind);
	}

	public override bool IsFiltered()
	{
		return boundsResolved;
	}

	public override int FirstColumn()
	{
		if (!boundsResolved)
		{
			ResolveBounds();
		}
		return firstOffset;
	}

	public override int LastColumn()
	{
		if (!boundsResolved)
		{
			ResolveBounds();
		}
		return lastOffset;
	}

	public override int FirstRow()
	{
		if (!boundsResolved)
		{
			ResolveBounds();
		}
		return (firstOffset >= 0) ? 0 : (-1);
	}

	public override int LastRow()
	{
		if (!boundsResolved)
		{
			ResolveBounds();
		}
		return (firstOffset >= 0) ? 0 : (-1);
	}

	public override int FirstIndex()
	{
		if (!boundsResolved)
		{
			ResolveBounds();
		}
		return firstOffset;
	}

	public override int LastIndex()
	{
		if (!boundsResolved)
		{
			ResolveBounds();
		}
		return lastOffset;
	}

	/// <summary>
	/// index.acbp leaves the found position in xcn.aktq: first a search from startOffset, then,
	/// unless that cell lies at endOffset, a second from endOffset given the first result. Example:
	/// startOffset 5, endOffset 12 and stored cells at 7 and 10 give firstOffset 2 and lastOffset
	/// 5; no stored cell gives -1 for both.
	/// </summary>
	private void ResolveBounds()
	{
		boundsResolved = true;
		xcn.aktq = startOffset;
		int position = index.acbp(xcn, -1, -1, true, false);
		if (position < 0)
		{
			firstOffset = -1;
			lastOffset = -1;
			return;
		}
		firstOffset = xcn.aktq;
		if (firstOffset == endOffset)
		{
			firstOffset -= startOffset;
			lastOffset = firstOffset;
		}
		else
		{
			xcn.aktq = endOffset;
			position = index.acbp(xcn, position, (short)firstOffset, true, true);
			lastOffset = xcn.aktq - startOffset;
			firstOffset -= startOffset;
		}
		// With one stored cell, its value is loaded and converted now so Evaluate and Current can
		// return it without keyCursor.
		if (firstOffset == lastOffset)
		{
			currentValue = new CellValue2();
			index.acbp(position, currentValue);
			currentResult = ValueFactory2.ConvertTypedValue(currentValue, xcm);
		}
	}
}
