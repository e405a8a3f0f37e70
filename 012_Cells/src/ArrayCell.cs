/*
 * Presents a one-dimensional window of an IValueArray as a cell range. The window is either
 * vertical (rows) or horizontal (columns), starts at offset and spans length cells, and any
 * position outside the array yields defaultValue. Initialize sets the absolute inclusive bounds
 * firstIndex..lastIndex. TrimBounds later narrows those bounds past cells for which
 * values.CanAccept(i, defaultValue) holds, and MoveNext skips such cells while walking position.
 * Relative views move their window through Handle, which re-runs Initialize. Each slicing method
 * returns this view, a new ArrayCell, or a scalar or empty view over the same values.
 */
using System;

internal sealed class ArrayCell : CellRange7
{
	private readonly IValueArray values;

	private readonly ValueKind4 kind;

	private readonly Cell2 defaultValue;

	private readonly int length;

	/// <summary>
	/// True for length below 2, so a zero-length window also counts as single and answers through
	/// current.
	/// </summary>
	private readonly bool isSingle;

	private readonly bool isVertical;

	private readonly bool isRelative;

	private readonly bool sparse;

	/// <summary>
	/// anchor and offset change only in Handle, which shifts offset by the anchor's move.
	/// </summary>
	private int anchor;

	private int offset;

	/// <summary>
	/// Absolute, inclusive indices into values for the part of the window inside the array; both
	/// are -1 once the view is empty.
	/// </summary>
	private int firstIndex;

	private int lastIndex;

	/// <summary>
	/// Written by SetFlag and read by GetFlag only; CompareTo's local flag is a different variable.
	/// </summary>
	private bool flag;

	/// <summary>
	/// True once the bounds skip accepted cells at both ends, either through TrimBounds or because
	/// Initialize handled a one-element window.
	/// </summary>
	private bool trimmed;

	private bool empty;

	/// <summary>
	/// Absolute cursor into values, one before firstIndex until the first MoveNext; current caches
	/// the cell there, or the single cell.
	/// </summary>
	private int position;

	private Cell2 current;

	/// <summary>
	/// Initialize must run last because it reads offset, length, values and defaultValue.
	/// </summary>
	public ArrayCell(IValueArray values, bool isVertical, int offset, int length, ValueKind4 kind, Cell2 defaultValue, int anchor, bool isRelative, bool sparse)
	{
		this.values = values;
		this.kind = kind;
		this.defaultValue = defaultValue;
		this.isVertical = isVertical;
		this.isRelative = isRelative;
		this.length = length;
		isSingle = this.length < 2;
		this.offset = offset;
		this.anchor = anchor;
		this.sparse = sparse;
		Initialize();
	}

	/// <summary>
	/// Copies bounds and cursor state so the copy resumes from the same place but moves on its own;
	/// the values array is shared.
	/// </summary>
	private ArrayCell(ArrayCell source, bool vertical, ValueKind4 valueKind, bool relative)
	{
		values = source.values;
		kind = valueKind;
		defaultValue = source.defaultValue;
		length = source.length;
		isSingle = source.isSingle;
		isVertical = vertical;
		isRelative = relative;
		anchor = source.anchor;
		offset = source.offset;
		firstIndex = source.firstIndex;
		lastIndex = source.lastIndex;
		trimmed = source.trimmed;
		empty = source.empty;
		position = source.position;
		current = source.current;
		sparse = source.sparse;
	}

	public sealed override ICursor Transpose()
	{
		return new ArrayCell(this, isVertical, kind, isRelative);
	}

	public sealed override ICursor Slice(EvalContext context)
	{
		return new ArrayCell(this, isVertical, kind, isRelative);
	}

	public sealed override ICursor CreateIterator()
	{
		// Flips the orientation and clears relative mode, so the copy no longer follows Handle.
		return new ArrayCell(this, !isVertical, kind, false);
	}

	public sealed override ICursor CreateSequence()
	{
		// Wraps values in a ReversedArray and restarts the window at the count of elements after
		// it: Length 10, offset 2, length 3 gives offset 5.
		return new ArrayCell(new ReversedArray(values), isVertical, values.Length() - offset - length, length, kind, defaultValue, anchor, false, sparse);
	}

	public sealed override bool GetFlag()
	{
		return flag;
	}

	public sealed override void SetFlag(bool value)
	{
		flag = value;
	}

	public sealed override bool IsSparse()
	{
		return sparse;
	}

	public sealed override int RowCount()
	{
		if (isVertical)
		{
			return length;
		}
		return 1;
	}

	public sealed override int ColumnCount()
	{
		if (isVertical)
		{
			return 1;
		}
		return length;
	}

	public sealed override int CellCount()
	{
		return length;
	}

	public sealed override bool IsSingleCell()
	{
		return isSingle;
	}

	public sealed override bool IsRowWise()
	{
		if (!isSingle)
		{
			return !isVertical;
		}
		return true;
	}

	public sealed override bool IsColumnWise()
	{
		if (!isSingle)
		{
			return isVertical;
		}
		return true;
	}

	public sealed override ValueKind4 Context()
	{
		return kind;
	}

	public sealed override Cell2 GetValue(int row, int column)
	{
		// A single view returns its cached cell for any coordinates; otherwise only the coordinate
		// along the view's axis is used.
		if (isSingle)
		{
			return current;
		}
		if (empty)
		{
			return defaultValue;
		}
		if (isVertical)
		{
			row += offset;
			if (row >= firstIndex && row <= lastIndex)
			{
				return values.GetItem(row);
			}
		}
		else
		{
			column += offset;
			if (column >= firstIndex && column <= lastIndex)
			{
				return values.GetItem(column);
			}
		}
		return defaultValue;
	}

	public sealed override Cell2 Evaluate(int index)
	{
		if (isSingle)
		{
			return current;
		}
		if (empty)
		{
			return defaultValue;
		}
		index += offset;
		if (index >= firstIndex && index <= lastIndex)
		{
			return values.GetItem(index);
		}
		return defaultValue;
	}

	public sealed override void Reset()
	{
		if (!isSingle && !empty)
		{
			// Puts the cursor one before the first bounded cell so the next MoveNext visits it.
			position = firstIndex - 1;
		}
	}

	public sealed override bool Contains(int row, int column)
	{
		return IsValidIndex(isVertical ? row : column);
	}

	public sealed override bool IsValidIndex(int index)
	{
		// Moves the cursor to the first kept cell at or after index and reports whether one
		// exists, so true does not prove index itself is kept.
		if (isSingle || empty)
		{
			return false;
		}
		index += offset;
		if (index <= firstIndex)
		{
			// After trimming, firstIndex is known to hold a kept cell, so the cursor jumps there
			// without scanning.
			if (trimmed)
			{
				position = firstIndex;
				current = values.GetItem(position);
				return true;
			}
			if (position == firstIndex)
			{
				return true;
			}
			position = firstIndex - 1;
		}
		else
		{
			// The cursor is already on this index; it is valid while it is still inside the
			// bounds.
			if (index == position)
			{
				return position <= lastIndex;
			}
			if (index > lastIndex)
			{
				// Parks the cursor past the end so later MoveNext calls also fail.
				position = lastIndex + 1;
				return false;
			}
			position = index - 1;
		}
		return MoveNext();
	}

	public sealed override bool MoveNext()
	{
		if (isSingle || empty)
		{
			return false;
		}
		position++;
		if (position <= lastIndex)
		{
			// Accepted cells are skipped; running past lastIndex while skipping ends the walk with
			// false and leaves current unchanged.
			if (values.CanAccept(position, defaultValue))
			{
				do
				{
					position++;
					if (position > lastIndex)
					{
						return false;
					}
				}
				while (values.CanAccept(position, defaultValue));
				current = values.GetItem(position);
				return true;
			}
			current = values.GetItem(position);
			return true;
		}
		return false;
	}

	public sealed override Cell2 Current()
	{
		return current;
	}

	public sealed override int CurrentRow()
	{
		if (!isVertical)
		{
			return 0;
		}
		// position is absolute, so offset is subtracted to give window-relative coordinates.
		return position - offset;
	}

	public sealed override int CurrentColumn()
	{
		if (isVertical)
		{
			return 0;
		}
		return position - offset;
	}

	public sealed override int CurrentIndex()
	{
		return position - offset;
	}

	public sealed override ICursor Column(int index)
	{
		// Vertical views return the element at the window-relative index as a scalar, or
		// defaultValue outside the bounds; horizontal views return themselves.
		if (isVertical)
		{
			index += offset;
			Cell2 cell;
			if (index >= firstIndex && index <= lastIndex)
			{
				cell = values.GetItem(index);
			}
			else
			{
				cell = defaultValue;
			}
			return new ScalarTensorWrapper(cell, kind);
		}
		return this;
	}

	public sealed override ICursor SliceWithRange(int index, int start, int count, ValueKind4 valueKind)
	{
		if (isVertical)
		{
			index += offset;
			Cell2 cell;
			if (index >= firstIndex && index <= lastIndex)
			{
				cell = values.GetItem(index);
			}
			else
			{
				cell = defaultValue;
			}
			return new ScalarTensorWrapper(cell, valueKind);
		}
		// Asking for the whole window returns this view unchanged.
		if (start == 0 && count == length)
		{
			return this;
		}
		start += offset;
		// A window starting at or past the array's end, or ending before index 0 (start -3, count
		// 3), holds no array element, so an EmptyView of 1 by count is returned.
		if (start >= values.Length() || start + count < 1)
		{
			return new EmptyView(defaultValue, valueKind, 1, count);
		}
		return new ArrayCell(values, false, start, count, valueKind, defaultValue, anchor, isRelative, sparse);
	}

	public sealed override ICursor GetRow(int index)
	{
		if (isVertical)
		{
			return this;
		}
		index += offset;
		Cell2 cell;
		if (index >= firstIndex && index <= lastIndex)
		{
			cell = values.GetItem(index);
		}
		else
		{
			cell = defaultValue;
		}
		return new ScalarTensorWrapper(cell, kind);
	}

	public sealed override ICursor ClipRange(int index, int start, int count, ValueKind4 valueKind)
	{
		if (isVertical)
		{
			if (start == 0 && count == length)
			{
				return this;
			}
			start += offset;
			if (start >= values.Length() || start + count < 1)
			{
				return new EmptyView(defaultValue, valueKind, count, 1);
			}
			return new ArrayCell(values, true, start, count, valueKind, defaultValue, anchor, isRelative, sparse);
		}
		index += offset;
		Cell2 cell;
		if (index >= firstIndex && index <= lastIndex)
		{
			cell = values.GetItem(index);
		}
		else
		{
			cell = defaultValue;
		}
		return new ScalarTensorWrapper(cell, valueKind);
	}

	public sealed override ICursor Grow(int start, int count, bool vertical, ValueKind4 valueKind)
	{
		// Unlike the slicing methods, Grow may change orientation; the out-of-array test then
		// picks an EmptyView shaped count by 1 or 1 by count.
		if (vertical == isVertical && start == 0 && count == length)
		{
			return this;
		}
		start += offset;
		if (start + count < 1 || start >= values.Length())
		{
			if (vertical)
			{
				return new EmptyView(defaultValue, valueKind, count, 1);
			}
			return new EmptyView(defaultValue, valueKind, 1, count);
		}
		return new ArrayCell(values, vertical, start, count, valueKind, defaultValue, anchor, isRelative, sparse);
	}

	public sealed override bool IsFirstResult(Cell2 cell)
	{
		return CellRange7.SameCell(cell, isSingle ? current : defaultValue);
	}

	public sealed override Cell2 MinValue()
	{
		if (!isSingle)
		{
			return defaultValue;
		}
		return current;
	}

	public sealed override Cell2 FirstDefined()
	{
		if (!isSingle)
		{
			return defaultValue;
		}
		return current;
	}

	public sealed override bool IsReadOnly()
	{
		// Only relative views report read-only (vertical) or empty (horizontal); absolute views
		// report neither.
		if (isRelative)
		{
			return isVertical;
		}
		return false;
	}

	public sealed override bool IsEmpty()
	{
		if (isRelative)
		{
			return !isVertical;
		}
		return false;
	}

	public sealed override void Handle(EvalContext context)
	{
		// Relative views follow the context: the anchor's move is added to offset (anchor 5 moving
		// to 8 adds 3), then Initialize rebuilds the bounds and the cursor. Vertical views follow
		// bkye and horizontal views follow bkyf.
		if (!isRelative)
		{
			return;
		}
		if (isVertical)
		{
			if (context.bkye == anchor)
			{
				return;
			}
			offset += context.bkye - anchor;
			anchor = context.bkye;
		}
		else
		{
			if (context.bkyf == anchor)
			{
				return;
			}
			offset += context.bkyf - anchor;
			anchor = context.bkyf;
		}
		Initialize();
	}

	public sealed override bool IsFiltered()
	{
		return trimmed;
	}

	public sealed override int FirstRow()
	{
		// Bounds are trimmed lazily on the first query; results are window-relative, and -1 when
		// no kept cell remains.
		if (!trimmed)
		{
			TrimBounds();
		}
		if (!empty)
		{
			if (!isVertical)
			{
				return 0;
			}
			return firstIndex - offset;
		}
		return -1;
	}

	public sealed override int LastRow()
	{
		if (!trimmed)
		{
			TrimBounds();
		}
		if (!empty)
		{
			if (!isVertical)
			{
				return 0;
			}
			return lastIndex - offset;
		}
		return -1;
	}

	public sealed override int FirstColumn()
	{
		if (!trimmed)
		{
			TrimBounds();
		}
		if (!empty)
		{
			if (!isVertical)
			{
				return firstIndex - offset;
			}
			return 0;
		}
		return -1;
	}

	public sealed override int LastColumn()
	{
		if (!trimmed)
		{
			TrimBounds();
		}
		if (!empty)
		{
			if (!isVertical)
			{
				return lastIndex - offset;
			}
			return 0;
		}
		return -1;
	}

	public sealed override int FirstIndex()
	{
		if (!trimmed)
		{
			TrimBounds();
		}
		if (!empty)
		{
			return firstIndex - offset;
		}
		return -1;
	}

	public sealed override int LastIndex()
	{
		if (!trimmed)
		{
			TrimBounds();
		}
		if (!empty)
		{
			return lastIndex - offset;
		}
		return -1;
	}

	public sealed override bool MergeBounds4(EvalContext context, int[] bounds)
	{
		if (!MergeBounds2(context, bounds))
		{
			return false;
		}
		// Spreads the two bounds from MergeBounds2 over four slots: vertical views use slots 0 and
		// 2, horizontal views use slots 1 and 3, and the cross-axis slots are zero.
		if (isVertical)
		{
			bounds[2] = bounds[1];
			bounds[1] = 0;
			bounds[3] = 0;
		}
		else
		{
			bounds[3] = bounds[1];
			bounds[1] = bounds[0];
			bounds[0] = 0;
			bounds[2] = 0;
		}
		return true;
	}

	public sealed override bool MergeBounds2(EvalContext context, int[] bounds)
	{
		// Absolute views report their trimmed bounds, window-relative, and return false when no
		// kept cell remains.
		if (!isRelative)
		{
			if (!trimmed)
			{
				TrimBounds();
			}
			if (empty)
			{
				return false;
			}
			bounds[0] = firstIndex - offset;
			bounds[1] = lastIndex - offset;
		}
		else
		{
			// Relative views recompute the range from RangeMode. num is the exclusive end, capped
			// at the array length, and num2 is the start; both are shifted by the distance from
			// anchor, and the written bounds are relative to num2.
			int num = Math.Min(values.Length(), offset + length + (isVertical ? context.RangeMode.bhlx : context.RangeMode.bhlz) - anchor);
			int num2 = offset + ((!isVertical) ? context.RangeMode.bhly : context.RangeMode.bhlw) - anchor;
			for (int i = Math.Max(0, num2); i < num; i++)
			{
				// The first kept cell gives bounds[0]; num then scans back from the end for the
				// last kept cell, falling back to i when only that cell is kept.
				if (values.CanAccept(i, defaultValue))
				{
					continue;
				}
				bounds[0] = i - num2;
				num--;
				if (i < num)
				{
					do
					{
						if (!values.CanAccept(num, defaultValue))
						{
							bounds[1] = num - num2;
							return true;
						}
						num--;
					}
					while (num != i);
					bounds[1] = i - num2;
				}
				else
				{
					bounds[1] = i - num2;
				}
				return true;
			}
			// No kept cell lies in the range.
			return false;
		}
		return true;
	}

	public sealed override Cell2 ConvertFromArray(double[] target, EvalContext context, CopyOptions options)
	{
		// Writes numbers into target and returns their count as a NumberValue, or returns a fault.
		if (isSingle)
		{
			return ComputeResult(target, current, context, options);
		}
		if (empty)
		{
			return ComputeResultWithSize(target, defaultValue, context, options, length);
		}
		NumberValue padding = null;
		// num is the gap between the window start and the first bounded cell, and it is also the
		// write position for the kept span.
		int num = firstIndex - offset;
		if (options.IsEnabled() || options.IsHidden())
		{
			// Gaps at either end are valued from defaultValue. A fault returns the secondary cap's
			// error (or the fault itself) when a secondary cap is configured, and a non-numeric
			// value returns the primary cap when set. Without either, IsEnabled drops the leading
			// gap by writing from 0.
			if (num > 0 || lastIndex - offset < length - 1)
			{
				Cell2 cell = defaultValue.pvj(context);
				if (cell.IsFault())
				{
					if (options.HasSecondaryCap())
					{
						ErrorValue error = options.GetSecondaryCap();
						if (error != null)
						{
							return error;
						}
						return cell;
					}
					if (options.IsEnabled())
					{
						num = 0;
					}
				}
				else if ((padding = cell.Resolve(context, options.GetKind())) != null)
				{
					if (num > 0 && options.IsHidden())
					{
						// The leading gap is filled with the padding value only under IsHidden.
						ArrayHelper.Fill(target, 0, num, padding.axdv());
					}
				}
				else
				{
					if (options.GetPrimaryCap() != null)
					{
						return options.GetPrimaryCap();
					}
					if (options.IsEnabled())
					{
						num = 0;
					}
				}
			}
		}
		// The kept span goes to values.ReverseDoubles at position num, with its count capped to
		// the room left in target.
		Cell2 result = values.ReverseDoubles(firstIndex, target, num, Math.Min(lastIndex - firstIndex + 1, target.Length - num), context, options);
		if (result.IsFault())
		{
			return result;
		}
		// With numeric padding and a trailing gap, the count covers the leading gap, the copied
		// cells and the trailing gap, filled only under IsHidden: offset 0, length 6 and bounds
		// 1..3 give gaps of 1 and 2.
		if (padding != null && lastIndex - offset < length - 1)
		{
			num += ((NumberValue)result).axdw();
			int num2 = length - 1 - lastIndex + offset;
			if (options.IsHidden())
			{
				ArrayHelper.Fill(target, num, num + num2, padding.axdv());
			}
			return new NumberValue(num + num2);
		}
		if (num > 0)
		{
			// The leading gap counts toward the total even when it was not filled.
			return new NumberValue(num + ((NumberValue)result).axdw());
		}
		return result;
	}

	public sealed override ErrorValue ConvertFromMatrix(double[][] target, EvalContext context, CopyOptions options)
	{
		// Horizontal views write straight into the first row. Vertical views fill a scratch array
		// of at most length entries, then copy it into column 0 of each row.
		double[] array = ((!isVertical) ? target[0] : new double[Math.Min(target.Length, length)]);
		Cell2 result;
		// IsEnabled is cleared for the call and restored afterwards, so ConvertFromArray keeps the
		// leading gap instead of writing from 0.
		if (options.IsEnabled())
		{
			options.SetEnabled(false);
			result = ConvertFromArray(array, context, options);
			options.SetEnabled(true);
		}
		else
		{
			result = ConvertFromArray(array, context, options);
		}
		if (result.IsFault())
		{
			return (ErrorValue)result;
		}
		if (isVertical)
		{
			for (int i = 0; i < array.Length; i++)
			{
				target[i][0] = array[i];
			}
		}
		return null;
	}

	public sealed override int CompareTo(EvalContext context, bool exact)
	{
		// Returns the window-relative index of the first cell whose pvj(context) is a fault, or -1
		// when none is; single and empty views answer 0 or -1.
		if (isSingle)
		{
			if (!current.pvj(context).IsFault())
			{
				return -1;
			}
			return 0;
		}
		if (empty)
		{
			if (!defaultValue.pvj(context).IsFault())
			{
				return -1;
			}
			return 0;
		}
		bool flag = true;
		// A leading gap holds defaultValue, so a faulting default makes index 0 the first fault.
		// Otherwise the default is known to be fine, and the trailing check is skipped.
		if (firstIndex > offset)
		{
			if (defaultValue.pvj(context).IsFault())
			{
				return 0;
			}
			flag = false;
		}
		// An Items layout is scanned cell by cell; a Single layout checks only element 0 and
		// reports it at firstIndex.
		if (values.Layout() == ArrayLayout.Items)
		{
			for (int i = firstIndex; i <= lastIndex; i++)
			{
				if (values.GetItem(i).pvj(context).IsFault())
				{
					return i - offset;
				}
			}
		}
		else if (values.Layout() == ArrayLayout.Single && values.GetItem(0).pvj(context).IsFault())
		{
			return firstIndex - offset;
		}
		if (flag && lastIndex - offset + 1 < length && defaultValue.pvj(context).IsFault())
		{
			return lastIndex - offset + 1;
		}
		return -1;
	}

	/// <summary>
	/// Advances firstIndex past accepted cells, then pulls lastIndex back past accepted cells. When
	/// the two meet, current caches the one remaining cell, and a range where every cell is
	/// accepted becomes empty.
	/// </summary>
	private void TrimBounds()
	{
		trimmed = true;
		do
		{
			if (!values.CanAccept(firstIndex, defaultValue))
			{
				if (firstIndex < lastIndex)
				{
					do
					{
						if (!values.CanAccept(lastIndex, defaultValue))
						{
							return;
						}
						lastIndex--;
					}
					while (firstIndex != lastIndex);
				}
				current = values.GetItem(firstIndex);
				return;
			}
			firstIndex++;
		}
		while (firstIndex <= lastIndex);
		MarkEmpty();
	}

	private void MarkEmpty()
	{
		empty = true;
		firstIndex = -1;
		lastIndex = -1;
	}

	private void Initialize()
	{
		// position starts one before the window; the one-element cases below move it onto that
		// element.
		position = offset - 1;
		trimmed = false;
		empty = false;
		// The window lies wholly outside the array, either starting at or past its end or ending
		// before index 0.
		if (offset >= values.Length() || offset <= -length)
		{
			trimmed = true;
			MarkEmpty();
			return;
		}
		// Only one array element is looked at when the view is single, starts at the last element,
		// or ends exactly at index 0 (offset + length == 1).
		if (isSingle || offset == values.Length() - 1)
		{
			position = offset;
		}
		else if (offset + length == 1)
		{
			position = 0;
		}
		// In those cases the bounds are fixed now and marked trimmed: an accepted cell empties the
		// view, and any other cell becomes both bounds and current.
		if (position >= offset)
		{
			trimmed = true;
			if (values.CanAccept(position, defaultValue))
			{
				current = defaultValue;
				MarkEmpty();
			}
			else
			{
				current = values.GetItem(position);
				firstIndex = position;
				lastIndex = position;
			}
		}
		else
		{
			// Otherwise the bounds are the window clipped to the array, still untrimmed: offset -2
			// and length 5 over 10 elements give 0..2.
			firstIndex = Math.Max(0, offset);
			lastIndex = Math.Min(values.Length(), offset + length) - 1;
		}
	}
}
