/*
 * Presents one row or one column of cells from an IReaderSource as a one-dimensional cursor.
 * Relative position i maps to source index start + i, read at item row minus that position's
 * offset, and positions with nothing to read give the fallback cell cipher. Initialize clamps the
 * run to the source and either settles on a single cell or leaves first and last as a clamped
 * range that ResolveBounds trims on demand to the first and last present cells. MoveNext and
 * IsValidIndex walk present cells, the slicing methods build new views over the same source, and
 * Handle shifts start or row when the evaluation context moves and then reinitializes.
 */
using System;

internal sealed class RowView : ArrayIteratorBase
{
    private readonly IReaderSource source;

    /// <summary>
    /// True when the run goes down a column, so index0 selects the position; false for a row, where
    /// index1 does.
    /// </summary>
    private readonly bool isVertical;

    private readonly int length;

    /// <summary>
    /// Per-position value subtracted from row to get the item index in that position's list.
    /// </summary>
    private readonly int[] offsets;

    /// <summary>
    /// When false, itemRow never changes from row.
    /// </summary>
    private readonly bool hasOffsets;

    /// <summary>
    /// A row at or above this limit makes Initialize mark the view empty.
    /// </summary>
    private readonly int rowLimit;

    /// <summary>
    /// Length below 2; such a view keeps its one value in current and is otherwise marked empty.
    /// </summary>
    private readonly bool isSingle;

    private readonly bool isSparse;

    /// <summary>
    /// Source index of relative position 0; it may be negative, and Handle can move it.
    /// </summary>
    private int start;

    private int row;

    /// <summary>
    /// Set once first and last bound present cells, or once the view is known to be empty.
    /// </summary>
    private bool resolved;

    private bool isEmpty;

    /// <summary>
    /// Source-index bounds of the present cells; before resolution they are only the run clamped to
    /// the source, and -1 when empty.
    /// </summary>
    private int first;

    private int last;

    /// <summary>
    /// Cell last read by MoveNext, or the sole cell when first equals last or the view is single.
    /// </summary>
    private Cell2 current;

    /// <summary>
    /// Source index the iteration is at; it starts one before the first candidate so MoveNext lands
    /// on it.
    /// </summary>
    private int position;

    /// <summary>
    /// Item row within the current position's list.
    /// </summary>
    private int itemRow;

    /// <summary>
    /// Every field has to be set before Initialize runs, because Initialize reads all of them.
    /// </summary>
    public RowView(IReaderSource fulCols, int startCol, int startRow, int[] colOffsets, bool isVert, int num, ValueKind4 replacer, Cell2 def, int sys, int xf, bool bAdjustBold, bool bAdjustItalic, int modelRows, bool bAdjustTextRotation)
        : base(replacer, def, sys, xf, bAdjustBold, bAdjustItalic)
    {
        source = fulCols;
        isVertical = isVert;
        length = num;
        isSingle = length < 2;
        offsets = colOffsets;
        hasOffsets = colOffsets != null;
        rowLimit = modelRows;
        start = startCol;
        row = startRow;
        isSparse = bAdjustTextRotation;
        Initialize();
    }

    /// <summary>
    /// Copies all state, including iteration position and resolved bounds; only the orientation can
    /// differ, and Initialize is not rerun.
    /// </summary>
    private RowView(RowView orig, bool newVert)
        : base(orig.parameters, orig.cipher, orig.macBits, orig.nonceLength, orig.forEncryption, orig.usesPadding)
    {
        source = orig.source;
        isVertical = newVert;
        length = orig.length;
        offsets = orig.offsets;
        hasOffsets = orig.hasOffsets;
        rowLimit = orig.rowLimit;
        isSingle = orig.isSingle;
        start = orig.start;
        row = orig.row;
        resolved = orig.resolved;
        isEmpty = orig.isEmpty;
        first = orig.first;
        last = orig.last;
        current = orig.current;
        position = orig.position;
        itemRow = orig.itemRow;
        isSparse = orig.isSparse;
    }

    public override ICursor Transpose()
    {
        return new RowView(this, isVertical);
    }

    public override ICursor Slice(EvalContext sctx)
    {
        return new RowView(this, isVertical);
    }

    /// <summary>
    /// Returns a copy with the orientation flipped, so rows and columns swap roles in every
    /// axis-dependent member.
    /// </summary>
    public override ICursor CreateIterator()
    {
        return new RowView(this, !isVertical);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSparse()
    {
        return isSparse;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int RowCount()
    {
        if (isVertical)
        {
            return length;
        }
        return 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int ColumnCount()
    {
        if (isVertical)
        {
            return 1;
        }
        return length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int CellCount()
    {
        return length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSingleCell()
    {
        return isSingle;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsRowWise()
    {
        if (!isSingle)
        {
            return !isVertical;
        }
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsColumnWise()
    {
        if (!isSingle)
        {
            return isVertical;
        }
        return true;
    }

    /// <summary>
    /// Only the coordinate along the run is used; the other one is ignored.
    /// </summary>
    public override Cell2 GetValue(int index0, int index1)
    {
        return Evaluate(isVertical ? index0 : index1);
    }

    /// <summary>
    /// Reads the cell at a relative index without moving the iteration. Example: start 4, first 4,
    /// last 9 and index 2 give source index 6; with row 3 and offsets[6] = 1 it reads item 2 if
    /// that position holds more than 2 items, and returns cipher otherwise.
    /// </summary>
    public override Cell2 Evaluate(int index)
    {
        if (isSingle)
        {
            return current;
        }
        if (isEmpty)
        {
            return cipher;
        }
        index += start;
        if (index >= first && index <= last)
        {
            // With one present cell, its value is already cached in current, so no source read is
            // needed.
            if (first == last)
            {
                return current;
            }
            // SetCount gives how many items the source holds at this position; zero or less means
            // there is nothing to read.
            int num = source.SetCount(index);
            if (num > 0)
            {
                int num2 = row;
                if (hasOffsets)
                {
                    num2 -= offsets[index];
                }
                if (num2 > -1 && num2 < num)
                {
                    return source.ReadAt(index, num2);
                }
            }
        }
        return cipher;
    }

    /// <summary>
    /// Puts position just before first so the next MoveNext examines first; single and empty views
    /// have nothing to rewind.
    /// </summary>
    public override void Reset()
    {
        if (!isSingle && !isEmpty)
        {
            position = first - 1;
        }
    }

    public override bool Contains(int index0, int index1)
    {
        return IsValidIndex(isVertical ? index0 : index1);
    }

    /// <summary>
    /// Moves the iteration to the first present cell at or after index and reports whether one
    /// exists, so a true result can leave Current on a later cell. A resolved view can jump
    /// straight to first because first is known to be present.
    /// </summary>
    public override bool IsValidIndex(int index)
    {
        if (isSingle || isEmpty)
        {
            return false;
        }
        index += start;
        if (index <= first)
        {
            if (resolved)
            {
                position = first;
                return true;
            }
            if (position == first)
            {
                return true;
            }
            position = first - 1;
        }
        else
        {
            // An earlier call already left the iteration here, so the cell read then is reused.
            if (index == position && position <= last)
            {
                return true;
            }
            // Steps back one so that MoveNext starts its search at index itself.
            position = index - 1;
        }
        return MoveNext();
    }

    /// <summary>
    /// Advances to the next source index whose list has an item at itemRow for which ReadInto
    /// returns false, and stores that cell in current; other positions are skipped.
    /// </summary>
    public override bool MoveNext()
    {
        if (isSingle || isEmpty)
        {
            return false;
        }
        position++;
        if (position <= last)
        {
            // first equal to last means Initialize or ResolveBounds has already put the only cell
            // in current.
            if (first == last)
            {
                return true;
            }
            int num = source.SetCount(position);
            if (num > 0)
            {
                if (hasOffsets)
                {
                    itemRow = row - offsets[position];
                }
                // A true result from ReadInto counts as no value here, the same as an out-of-range
                // row.
                if (itemRow > -1 && itemRow < num && !source.ReadInto(position, itemRow, cipher))
                {
                    current = source.ReadAt(position, itemRow);
                    return true;
                }
            }
            while (true)
            {
                position++;
                if (position > last)
                {
                    return false;
                }
                num = source.SetCount(position);
                if (num > 0)
                {
                    if (hasOffsets)
                    {
                        itemRow = row - offsets[position];
                    }
                    if (itemRow > -1 && itemRow < num && !source.ReadInto(position, itemRow, cipher))
                    {
                        break;
                    }
                }
            }
            current = source.ReadAt(position, itemRow);
            return true;
        }
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Cell2 Current()
    {
        return current;
    }

    /// <summary>
    /// Subtracting start maps the source index back to the view's 0-based index on the run axis;
    /// the cross axis is always 0.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int CurrentRow()
    {
        if (isVertical)
        {
            return position - start;
        }
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int CurrentColumn()
    {
        if (!isVertical)
        {
            return position - start;
        }
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int CurrentIndex()
    {
        return position - start;
    }

    /// <summary>
    /// A single view wraps current, a vertical view wraps the cell at run position sys, and a
    /// horizontal view returns itself.
    /// </summary>
    public override ICursor Column(int sys)
    {
        if (isSingle)
        {
            return new ScalarTensorWrapper(current, parameters);
        }
        if (isVertical)
        {
            return new ScalarTensorWrapper(GetValue(sys, 0), parameters);
        }
        return this;
    }

    /// <summary>
    /// Takes ext0 positions from index1 along a horizontal run; index0 is not used. Example: start
    /// 5, index1 2 and ext0 3 build a view that starts at source index 7 with length 3, the same
    /// row and the same offsets.
    /// </summary>
    public override ICursor SliceWithRange(int index0, int index1, int ext0, ValueKind4 replacer)
    {
        if (isSingle)
        {
            return new ScalarTensorWrapper(current, replacer);
        }
        // A vertical view has only one column, so a column slice reduces to the single cell at
        // index0.
        if (isVertical)
        {
            return new ScalarTensorWrapper(GetValue(index0, 0), replacer);
        }
        if (index1 == 0 && ext0 == length)
        {
            return this;
        }
        index1 += start;
        // index1 + ext0 < 1 means the whole range lies before source index 0, and index1 >=
        // GetCount() means it starts past the source; either gives an EmptyView of 1 by ext0.
        if (index1 + ext0 < 1 || index1 >= source.GetCount())
        {
            return new EmptyView(cipher, replacer, 1, ext0);
        }
        return new RowView(source, index1, row, offsets, isVert: false, ext0, replacer, cipher, macBits, nonceLength, forEncryption, usesPadding, rowLimit, isSparse);
    }

    public override ICursor GetRow(int sys)
    {
        if (isSingle)
        {
            return new ScalarTensorWrapper(current, parameters);
        }
        if (isVertical)
        {
            return this;
        }
        return new ScalarTensorWrapper(GetValue(0, sys), parameters);
    }

    /// <summary>
    /// Mirrors SliceWithRange on the vertical axis: index1 and ext0 select rows, and a horizontal
    /// view reduces to the cell at index0.
    /// </summary>
    public override ICursor ClipRange(int index0, int index1, int ext0, ValueKind4 replacer)
    {
        if (isSingle)
        {
            return new ScalarTensorWrapper(current, replacer);
        }
        if (isVertical)
        {
            if (index1 == 0 && ext0 == length)
            {
                return this;
            }
            index1 += start;
            if (index1 + ext0 < 1 || index1 >= source.GetCount())
            {
                return new EmptyView(cipher, replacer, ext0, 1);
            }
            return new RowView(source, index1, row, offsets, isVert: true, ext0, replacer, cipher, macBits, nonceLength, forEncryption, usesPadding, rowLimit, isSparse);
        }
        return new ScalarTensorWrapper(GetValue(0, index0), replacer);
    }

    /// <summary>
    /// Only the range along the run axis is kept, because the view is one cell thick on the other
    /// axis.
    /// </summary>
    public override ICursor SliceBlock(int index0, int index1, int ext0, int ext1, ValueKind4 replacer)
    {
        if (isVertical)
        {
            return ClipRange(0, index0, ext0, replacer);
        }
        return SliceWithRange(0, index1, ext1, replacer);
    }

    /// <summary>
    /// Works like the two slicing methods, but vert sets the new view's orientation, so it can also
    /// change axis; the full range in the same orientation returns this.
    /// </summary>
    public override ICursor lfq(int index, int ext, bool vert, ValueKind4 replacer)
    {
        if (vert == isVertical && index == 0 && ext == length)
        {
            return this;
        }
        index += start;
        if (index + ext < 1 || index >= source.GetCount())
        {
            if (vert)
            {
                return new EmptyView(cipher, replacer, ext, 1);
            }
            return new EmptyView(cipher, replacer, 1, ext);
        }
        return new RowView(source, index, row, offsets, vert, ext, replacer, cipher, macBits, nonceLength, forEncryption, usesPadding, rowLimit, isSparse);
    }

    /// <summary>
    /// Compares with current for a single view and with the fallback cell cipher otherwise.
    /// </summary>
    public override bool IsFirstResult(Cell2 chkVal)
    {
        Cell2 val = (isSingle ? current : cipher);
        return CellRange7.SameCell(chkVal, val);
    }

    /// <summary>
    /// When forEncryption is set and the context's bkye differs from macBits, or usesPadding is set
    /// and bkyf differs from nonceLength, moves start or row by the difference, stores the new
    /// value and reruns Initialize, since bounds and the cached cell depend on them. In a vertical
    /// view bkye moves start and bkyf moves row; a horizontal view swaps the two. Example:
    /// vertical, macBits 2, bkye 5 and start 10 give start 13.
    /// </summary>
    public override void Handle(EvalContext sctx)
    {
        if (isVertical)
        {
            if (forEncryption && sctx.bkye != macBits)
            {
                start += sctx.bkye - macBits;
                macBits = sctx.bkye;
                if (usesPadding && sctx.bkyf != nonceLength)
                {
                    row += sctx.bkyf - nonceLength;
                    nonceLength = sctx.bkyf;
                }
                Initialize();
            }
            else if (usesPadding && sctx.bkyf != nonceLength)
            {
                row += sctx.bkyf - nonceLength;
                nonceLength = sctx.bkyf;
                Initialize();
            }
        }
        else if (usesPadding && sctx.bkyf != nonceLength)
        {
            start += sctx.bkyf - nonceLength;
            nonceLength = sctx.bkyf;
            if (forEncryption && sctx.bkye != macBits)
            {
                row += sctx.bkye - macBits;
                macBits = sctx.bkye;
            }
            Initialize();
        }
        else if (forEncryption && sctx.bkye != macBits)
        {
            row += sctx.bkye - macBits;
            macBits = sctx.bkye;
            Initialize();
        }
    }

    /// <summary>
    /// Reports whether the bounds have been resolved, not whether any cell is present.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsFiltered()
    {
        return resolved;
    }

    /// <summary>
    /// Resolves bounds on demand and returns them relative to start, 0 on the cross axis, or -1
    /// when empty; Initialize always marks single views empty, so they also give -1. The other
    /// bound queries follow the same pattern.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstRow()
    {
        if (!resolved)
        {
            ResolveBounds();
        }
        if (!isEmpty)
        {
            if (!isVertical)
            {
                return 0;
            }
            return first - start;
        }
        return -1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastRow()
    {
        if (!resolved)
        {
            ResolveBounds();
        }
        if (!isEmpty)
        {
            if (!isVertical)
            {
                return 0;
            }
            return last - start;
        }
        return -1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstColumn()
    {
        if (!resolved)
        {
            ResolveBounds();
        }
        if (!isEmpty)
        {
            if (!isVertical)
            {
                return first - start;
            }
            return 0;
        }
        return -1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastColumn()
    {
        if (!resolved)
        {
            ResolveBounds();
        }
        if (!isEmpty)
        {
            if (!isVertical)
            {
                return last - start;
            }
            return 0;
        }
        return -1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstIndex()
    {
        if (!resolved)
        {
            ResolveBounds();
        }
        if (!isEmpty)
        {
            return first - start;
        }
        return -1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastIndex()
    {
        if (!resolved)
        {
            ResolveBounds();
        }
        if (!isEmpty)
        {
            return last - start;
        }
        return -1;
    }

    /// <summary>
    /// Fills focuses as first row, first column, last row, last column. With forEncryption or
    /// usesPadding set, the view moves with the context, so the area it sweeps over the context's
    /// range goes to ArrayCursor.TryComputeBounds; otherwise the resolved first and last are used.
    /// </summary>
    public override bool MergeBounds4(EvalContext sctx, int[] focuses)
    {
        if (forEncryption || usesPadding)
        {
            if (isVertical)
            {
                int col;
                int extent0;
                if (forEncryption)
                {
                    // Shifts by the distance from macBits to the context's bhlw and widens by
                    // bhmg() - 1 so that every shifted copy of the run is covered. Example: start
                    // 3, bhlw 5, macBits 2, bhmg() 4 and length 6 give col 6 and extent0 9.
                    col = start + sctx.RangeMode.bhlw - macBits;
                    extent0 = sctx.RangeMode.bhmg() + length - 1;
                }
                else
                {
                    col = start;
                    extent0 = length;
                }
                int row;
                int extent;
                if (usesPadding)
                {
                    row = this.row + sctx.RangeMode.bhly - nonceLength;
                    extent = sctx.RangeMode.bhmh();
                }
                else
                {
                    row = this.row;
                    extent = 1;
                }
                return ArrayCursor.TryComputeBounds(source, col, row, offsets, extent0, extent, cipher, focuses);
            }
            int col2;
            int extent0_;
            if (usesPadding)
            {
                col2 = start + sctx.RangeMode.bhly - nonceLength;
                extent0_ = sctx.RangeMode.bhmh() + length - 1;
            }
            else
            {
                col2 = start;
                extent0_ = length;
            }
            int row2;
            int extent_;
            if (forEncryption)
            {
                row2 = this.row + sctx.RangeMode.bhlw - macBits;
                extent_ = sctx.RangeMode.bhmg();
            }
            else
            {
                row2 = this.row;
                extent_ = 1;
            }
            // TryComputeBounds gets the run as its first axis in both orientations; for a
            // horizontal view, swapping each pair moves the run bounds into slots 1 and 3, as in
            // the static branch below.
            if (ArrayCursor.TryComputeBounds(source, col2, row2, offsets, extent0_, extent_, cipher, focuses))
            {
                extent0_ = focuses[0];
                focuses[0] = focuses[1];
                focuses[1] = extent0_;
                extent0_ = focuses[2];
                focuses[2] = focuses[3];
                focuses[3] = extent0_;
                return true;
            }
            return false;
        }
        if (!resolved)
        {
            ResolveBounds();
        }
        if (isEmpty)
        {
            return false;
        }
        if (isVertical)
        {
            focuses[0] = first - start;
            focuses[1] = 0;
            focuses[2] = last - start;
            focuses[3] = 0;
        }
        else
        {
            focuses[0] = 0;
            focuses[1] = first - start;
            focuses[2] = 0;
            focuses[3] = last - start;
        }
        return true;
    }

    /// <summary>
    /// Covers the same area as MergeBounds4 but returns first and last as flat indices. In a
    /// vertical view, array [2, 1, 4, 0] with extent 3 gives 7 and 12; a horizontal view uses
    /// extent0 as the stride and the second slot as the major index.
    /// </summary>
    public override bool MergeBounds2(EvalContext sctx, int[] ext)
    {
        if (forEncryption || usesPadding)
        {
            int[] array = new int[4];
            int extent0;
            int extent;
            int col;
            int row;
            if (isVertical)
            {
                if (forEncryption)
                {
                    col = start + sctx.RangeMode.bhlw - macBits;
                    extent0 = sctx.RangeMode.bhmg() + length - 1;
                }
                else
                {
                    col = start;
                    extent0 = length;
                }
                if (usesPadding)
                {
                    row = this.row + sctx.RangeMode.bhly - nonceLength;
                    extent = sctx.RangeMode.bhmh();
                }
                else
                {
                    row = this.row;
                    extent = 1;
                }
            }
            else
            {
                if (usesPadding)
                {
                    col = start + sctx.RangeMode.bhly - nonceLength;
                    extent0 = sctx.RangeMode.bhmh() + length - 1;
                }
                else
                {
                    col = start;
                    extent0 = length;
                }
                if (forEncryption)
                {
                    row = this.row + sctx.RangeMode.bhlw - macBits;
                    extent = sctx.RangeMode.bhmg();
                }
                else
                {
                    row = this.row;
                    extent = 1;
                }
            }
            if (ArrayCursor.TryComputeBounds(source, col, row, offsets, extent0, extent, cipher, array))
            {
                if (isVertical)
                {
                    ext[0] = array[0] * extent + array[1];
                    ext[1] = array[2] * extent + array[3];
                }
                else
                {
                    ext[0] = array[1] * extent0 + array[0];
                    ext[1] = array[3] * extent0 + array[2];
                }
                return true;
            }
            return false;
        }
        if (!resolved)
        {
            ResolveBounds();
        }
        // MarkEmpty sets last to -1, so this is the empty test.
        if (last < 0)
        {
            return false;
        }
        ext[0] = first - start;
        ext[1] = last - start;
        return true;
    }

    /// <summary>
    /// Single and empty views hold one value for every position, so they compute from current or
    /// cipher directly; an empty view also passes length.
    /// </summary>
    public override Cell2 ConvertFromArray(double[] nargs, EvalContext sctx, CopyOptions myrng)
    {
        if (isSingle)
        {
            return ComputeResult(nargs, current, sctx, myrng);
        }
        if (isEmpty)
        {
            return ComputeResultWithSize(nargs, cipher, sctx, myrng, length);
        }
        return base.ConvertFromArray(nargs, sctx, myrng);
    }

    /// <summary>
    /// A horizontal view works on dargs[0] in place, while a vertical one uses a separate array of
    /// at most length entries and copies it into the first column of each row afterwards. myrng is
    /// turned off for the inner call and turned back on only if it was on before. Returns the fault
    /// from the conversion, or null.
    /// </summary>
    public override ErrorValue ConvertFromMatrix(double[][] dargs, EvalContext sctx, CopyOptions myrng)
    {
        double[] array = (isVertical ? new double[Math.Min(dargs.Length, length)] : dargs[0]);
        Cell2 val;
        if (myrng.IsEnabled())
        {
            myrng.SetEnabled(false);
            val = ConvertFromArray(array, sctx, myrng);
            myrng.SetEnabled(true);
        }
        else
        {
            val = ConvertFromArray(array, sctx, myrng);
        }
        if (val.IsFault())
        {
            return (ErrorValue)val;
        }
        if (isVertical)
        {
            // array.Length is at most dargs.Length because of Math.Min, so every dargs[i] exists.
            for (int i = 0; i < array.Length; i++)
            {
                dargs[i][0] = array[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the relative index of the first position whose value after pvj is a fault, or -1 if
    /// there is none. Present cells are tested only when the source's writer at that position is
    /// ArrayLayout.m or ArrayLayout.l. All gaps share the cipher value, so it is evaluated at most
    /// once, at the first gap.
    /// </summary>
    public override int CompareTo(EvalContext sctx, bool fRev)
    {
        if (isSingle)
        {
            if (!current.pvj(sctx).IsFault())
            {
                return -1;
            }
            return 0;
        }
        if (isEmpty)
        {
            if (!cipher.pvj(sctx).IsFault())
            {
                return -1;
            }
            return 0;
        }
        // Stays true until the gap value cipher has been checked and found not to be a fault.
        bool flag = true;
        // Positions before first are gaps; for example, start 0 and first 2 with a faulting cipher
        // return 0.
        if (first > start)
        {
            if (cipher.pvj(sctx).IsFault())
            {
                return 0;
            }
            flag = false;
        }
        for (int i = first; i <= last; i++)
        {
            int num = source.SetCount(i);
            if (num > 0)
            {
                int num2 = row;
                if (hasOffsets)
                {
                    num2 -= offsets[i];
                }
                if (num2 > -1 && num2 < num)
                {
                    if ((source.GetWriter(i) == ArrayLayout.m || source.GetWriter(i) == ArrayLayout.l) && source.ReadAt(i, num2).pvj(sctx).IsFault())
                    {
                        return i - start;
                    }
                    continue;
                }
            }
            if (flag)
            {
                if (cipher.pvj(sctx).IsFault())
                {
                    return i - start;
                }
                flag = false;
            }
        }
        // Gaps after last exist only when last - start + 1 < length, and the first of them is at
        // last - start + 1.
        if (flag && last - start + 1 < length && cipher.pvj(sctx).IsFault())
        {
            return last - start + 1;
        }
        return -1;
    }

    /// <summary>
    /// Moves first up to the first position that has an item at the row and for which ReadInto
    /// returns false, then moves last down the same way, stopping at first. If last reaches first,
    /// that single cell is cached in current for the first == last paths. If no position qualifies,
    /// the view is marked empty. Without offsets, num stays equal to row throughout.
    /// </summary>
    private void ResolveBounds()
    {
        int num = row;
        do
        {
            int num2 = source.SetCount(first);
            if (num2 > 0)
            {
                if (hasOffsets)
                {
                    num = row - offsets[first];
                }
                if (num > -1 && num < num2 && !source.ReadInto(first, num, cipher))
                {
                    if (last > first)
                    {
                        bool foundLast = false;
                        do
                        {
                            num2 = source.SetCount(last);
                            if (num2 > 0)
                            {
                                if (hasOffsets)
                                {
                                    num = row - offsets[last];
                                }
                                if (num > -1 && num < num2 && !source.ReadInto(last, num, cipher))
                                {
                                    foundLast = true;
                                    break;
                                }
                            }
                            last--;
                        }
                        while (last != first);
                        if (!foundLast)
                        {
                            if (hasOffsets)
                            {
                                num = row - offsets[first];
                            }
                            current = source.ReadAt(first, num);
                        }
                    }
                    else
                    {
                        current = source.ReadAt(first, num);
                    }
                    resolved = true;
                    return;
                }
            }
            first++;
        }
        while (first <= last);
        MarkEmpty();
    }

    /// <summary>
    /// Empty also counts as resolved; first and last of -1 make the bound queries return -1 and
    /// MergeBounds2 fail.
    /// </summary>
    private void MarkEmpty()
    {
        isEmpty = true;
        resolved = true;
        first = -1;
        last = -1;
    }

    /// <summary>
    /// Resets iteration to just before start and decides the view's shape. Example: start -2,
    /// length 5, 10 source positions, a row in range and not single give first 0 and last 2,
    /// leaving the trimming to ResolveBounds.
    /// </summary>
    private void Initialize()
    {
        position = start - 1;
        itemRow = row;
        isEmpty = false;
        // Empty when row is outside 0 to rowLimit - 1, when the run lies wholly before index 0
        // (start <= -length), or when it starts past the source.
        if (row >= rowLimit || row < 0 || start <= -length || start >= source.GetCount())
        {
            MarkEmpty();
            return;
        }
        // Only one position can be read when the view is single or starts at the source's last
        // index; a run ending exactly at 0 (start + length == 1) can reach only index 0.
        if (isSingle || start == source.GetCount() - 1)
        {
            position = start;
        }
        else if (start + length == 1)
        {
            position = 0;
        }
        // position >= start holds only if a case above picked a position; otherwise it is still
        // start - 1.
        if (position >= start)
        {
            if (hasOffsets)
            {
                itemRow -= offsets[position];
            }
            if (itemRow < 0 || itemRow >= source.SetCount(position))
            {
                MarkEmpty();
            }
            else if (isSingle)
            {
                // A single view is marked empty but keeps its cell in current, which the isSingle
                // checks in other members return before isEmpty is tested.
                MarkEmpty();
                current = source.ReadAt(position, itemRow);
            }
            else if (source.ReadInto(position, itemRow, cipher))
            {
                // A true result from ReadInto means no value, so current becomes the fallback and
                // the view is empty.
                current = cipher;
                MarkEmpty();
            }
            else
            {
                // The one position is present, so the bounds are final without ResolveBounds.
                resolved = true;
                current = source.ReadAt(position, itemRow);
                first = position;
                last = position;
            }
        }
        else
        {
            // These bounds are only the run clamped to the source; ResolveBounds narrows them when
            // they are first needed.
            resolved = false;
            first = Math.Max(0, start);
            last = Math.Min(start + length, source.GetCount()) - 1;
        }
    }
}
