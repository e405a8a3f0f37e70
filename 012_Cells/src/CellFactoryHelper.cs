/*
 * Fills and reads a two-dimensional grid of Cell2 entries through a movable window, and counts how
 * often each entry occurs. Positions from callers are relative: adding rowOffset and colOffset
 * turns them into array indices, which are clipped to rowStart..rowEnd and colStart..colEnd. The
 * blank entry is resolved lazily from the source's MinValue. IsFull, Write and MoveNextInRow move
 * one shared cursor (currentRow, currentCol, rowValues, current) past cells equal to that blank.
 * Resize and Compact fill null cells with the blank, and Insert uses the counts to choose a sparse
 * view or a dense ArrayCursor.
 */
#nullable disable
using System;
using System.Runtime.CompilerServices;

internal sealed class CellFactoryHelper : IBlockBuffer
{
  private readonly ICursor source;
  /// <summary>
  /// The grid, indexed [row][column]; rows may stay null until first visited and are then allocated
  /// with length columns. Instances made by Append share this same array.
  /// </summary>
  private readonly Cell2[][] rows;
  /// <summary>
  /// Every stored entry goes through this counter (Enter, Record, Increment), and Insert reads its
  /// totals to choose the output shape.
  /// </summary>
  private readonly SymbolCounter counter;
  private readonly int pageHeight;
  private readonly int pageWidth;
  private readonly int columns;
  private readonly bool followRows;
  private readonly bool followColumns;
  private int stepRow;
  private int stepCol;
  /// <summary>
  /// Added to a relative row to get an array row. The first constructor sets it to minus the
  /// source's first row, and the second sets it to startRow.
  /// </summary>
  private int rowOffset;
  private int colOffset;
  private int currentRow;
  private int currentCol;
  /// <summary>
  /// Half-open window bounds in array coordinates; an empty column window forces rowEnd to equal
  /// rowStart, so no rows are visited.
  /// </summary>
  private int rowStart;
  private int rowEnd;
  private int colStart;
  private int colEnd;
  private Cell2 blank;
  private Cell2[] rowValues;
  private Cell2 current;
  /// <summary>
  /// While true, blank has not been taken from the source yet; each reader of blank first calls
  /// SetBlank(source.MinValue()).
  /// </summary>
  private bool blankPending = true;

  public CellFactoryHelper(ICursor ig, Cell2 nullEntry)
  {
    this.source = ig;
    // The negative offsets shift source coordinates to zero-based indices. For example, a first
    // row of 3 and a last row of 7 give rowOffset -3 and a rows array of length 5.
    this.rowOffset = -ig.FirstRow();
    this.colOffset = -ig.FirstColumn();
    this.rows = new Cell2[ig.LastRow() + this.rowOffset + 1][];
    this.columns = ig.LastColumn() + this.colOffset + 1;
    this.counter = new SymbolCounter(this.rows.Length * this.columns);
    this.pageHeight = ig.RowCount();
    this.pageWidth = ig.ColumnCount();
    if (nullEntry != null)
      this.SetBlank(nullEntry);
    else
      this.blankPending = true;
    this.followRows = false;
    this.followColumns = false;
    this.stepRow = 0;
    this.stepCol = 0;
    this.rowStart = 0;
    this.colStart = 0;
    this.colEnd = this.columns;
    this.rowEnd = this.rows.Length;
  }

  public CellFactoryHelper(
    Cell2[][] trueValues,
    ICursor ig,
    Cell2 nullEntry,
    int columns,
    int pageHeight,
    int pageWidth,
    int startRow,
    int startCol,
    int stepRow,
    int stepCol,
    bool hor,
    bool vert)
  {
    this.rows = trueValues;
    this.source = ig;
    this.columns = columns;
    this.counter = new SymbolCounter(this.rows.Length * this.columns);
    if (nullEntry != null)
      this.SetBlank(nullEntry);
    else
      this.blankPending = true;
    this.pageHeight = pageHeight;
    this.pageWidth = pageWidth;
    this.rowOffset = startRow;
    this.colOffset = startCol;
    this.followRows = hor;
    this.followColumns = vert;
    this.stepRow = stepRow;
    this.stepCol = stepCol;
    // The window is clipped to the shared array. For example, columns 10, colOffset 8 and
    // pageWidth 5 give colStart 8 and colEnd 10.
    this.rowStart = Math.Max(0, this.rowOffset);
    this.colStart = Math.Max(this.colOffset, 0);
    this.colEnd = Math.Min(this.columns, this.colOffset + this.pageWidth);
    if (this.colStart < this.colEnd)
      this.rowEnd = Math.Min(this.rows.Length, this.rowOffset + this.pageHeight);
    else
      this.rowEnd = this.rowStart;
  }

  public IBlockBuffer Append(ICursor ig)
  {
    return (IBlockBuffer) new CellFactoryHelper(this.rows, ig, this.blank, this.columns, this.pageHeight, this.pageWidth, this.rowOffset, this.colOffset, this.stepRow, this.stepCol, this.followRows, this.followColumns);
  }

  public void Clear()
  {
    // Starting one column before colStart lets the first IsFull call advance onto colStart through
    // MoveNextInRow. If the window has no rows, currentCol is set to colEnd instead.
    this.currentRow = this.rowStart;
    if (this.currentRow >= this.rowEnd)
    {
      this.currentCol = this.colEnd;
    }
    else
    {
      this.rowValues = this.rows[this.currentRow];
      if (this.rowValues == null)
      {
        this.rowValues = new Cell2[this.columns];
        this.rows[this.currentRow] = this.rowValues;
      }
      this.currentCol = this.colStart - 1;
    }
  }

  public bool IsFull()
  {
    // Advances to the next cell that differs from blank, first in the current row and then in
    // later rows, and returns false once rowEnd is passed. A row that was still null is allocated
    // and reported at once, with current set to null.
    if (this.MoveNextInRow())
      return true;
    ++this.currentRow;
    if (this.currentRow >= this.rowEnd)
      return false;
    this.rowValues = this.rows[this.currentRow];
    this.currentCol = this.colStart;
    if (this.rowValues == null)
    {
      this.rowValues = new Cell2[this.columns];
      this.rows[this.currentRow] = this.rowValues;
      this.current = (Cell2) null;
      return true;
    }
    this.current = this.rowValues[this.currentCol];
    if (this.blankPending)
      this.SetBlank(this.source.MinValue());
    if (this.current != this.blank)
      return true;
    if (this.MoveNextInRow())
      return true;
    ++this.currentRow;
    if (this.currentRow == this.rowEnd)
      return false;
    do
    {
      this.rowValues = this.rows[this.currentRow];
      this.currentCol = this.colStart;
      if (this.rowValues == null)
      {
        this.rowValues = new Cell2[this.columns];
        this.rows[this.currentRow] = this.rowValues;
        this.current = (Cell2) null;
        return true;
      }
      this.current = this.rowValues[this.currentCol];
      if (this.current != this.blank)
        return true;
      if (this.MoveNextInRow())
        return true;
      ++this.currentRow;
    }
    while (this.currentRow != this.rowEnd);
    return false;
  }

  private bool MoveNextInRow()
  {
    // Moves along rowValues until a cell differs from blank, leaving current on it. It returns
    // false when colEnd is reached, with currentCol left at colEnd.
    ++this.currentCol;
    if (this.currentCol >= this.colEnd)
      return false;
    this.current = this.rowValues[this.currentCol];
    if (this.blankPending)
      this.SetBlank(this.source.MinValue());
    if (this.current != this.blank)
      return true;
    ++this.currentCol;
    if (this.currentCol == this.colEnd)
      return false;
    do
    {
      this.current = this.rowValues[this.currentCol];
      if (this.current != this.blank)
        return true;
      ++this.currentCol;
    }
    while (this.currentCol != this.colEnd);
    return false;
  }

  public bool Write(int row, int col)
  {
    // A row before the window snaps to the window's first cell, and a column past colEnd wraps to
    // the start of the next row. If the wrap runs past rowEnd, the cursor parks at colEnd and the
    // method returns false.
    row += this.rowOffset;
    if (row >= this.rowEnd)
    {
      this.currentCol = this.colEnd;
      return false;
    }
    if (row < this.rowStart)
    {
      row = this.rowStart;
      col = this.colOffset;
    }
    else
    {
      col += this.colOffset;
      if (col >= this.colEnd)
      {
        ++row;
        if (row >= this.rowEnd)
        {
          this.currentCol = this.colEnd;
          return false;
        }
        col = this.colOffset;
      }
    }
    if (col < this.colStart)
      col = this.colStart;
    // Asking again for the current position returns true without rereading the cell.
    if (row == this.currentRow)
    {
      if (col == this.currentCol)
        return true;
      this.currentCol = col;
    }
    else
    {
      this.currentRow = row;
      this.rowValues = this.rows[row];
      this.currentCol = col;
      // This freshly made row is stored into rows, like the allocations in the other
      // methods.
      if (this.rowValues == null)
      {
        this.rowValues = new Cell2[this.columns];
        this.rows[row] = this.rowValues;
        this.current = (Cell2) null;
        return true;
      }
    }
    this.current = this.rowValues[this.currentCol];
    if (this.blankPending)
      this.SetBlank(this.source.MinValue());
    // When the target cell holds the blank, IsFull moves on to the next non-blank cell, so the
    // cursor may end up past the requested position.
    return this.current != this.blank || this.IsFull();
  }

  /// <summary>
  /// Converts a linear index to row and column by pageWidth. For example, index 13 with pageWidth 5
  /// gives row 2, column 3.
  /// </summary>
  public bool Skip(int index) => this.Write(index / this.pageWidth, index % this.pageWidth);

  [SpecialName]
  public Cell2 GetHead() => this.current;

  [SpecialName]
  public int GetCapacity() => this.currentRow - this.rowOffset;

  [SpecialName]
  public int GetUsed() => this.currentCol - this.colOffset;

  /// <summary>
  /// The inverse of Skip's split. For example, relative row 2, column 3 and pageWidth 5 give 2*5+3
  /// = 13.
  /// </summary>
  [SpecialName]
  public int GetFree() => (this.currentRow - this.rowOffset) * this.pageWidth + this.currentCol - this.colOffset;

  public ICursor Insert(EvalContext rangeValues, ValueKind4 vs)
  {
    // No cursor is built until the counter reports that its limit has been reached.
    if (!this.counter.ReachedLimit())
      return (ICursor) null;
    Cell2 comparisonEntry = (Cell2) null;
    int cellCount;
    if (rangeValues.akpx)
    {
      int rowCount = this.source.RowCount();
      int columnCount = this.source.ColumnCount();
      if (this.source.IsReadOnly() && !rangeValues.akqd.bhmc())
        rowCount += rangeValues.akqd.bhmg() - 1;
      if (this.source.IsEmpty() && !rangeValues.akqd.bhmf())
        columnCount += rangeValues.akqd.bhmh() - 1;
      cellCount = rowCount * columnCount;
    }
    else
      cellCount = this.source.CellCount();
    int count;
    // When there are more cells than the counter tracks, the blank (or the source's first defined
    // entry) is the comparison entry. The untracked cells are counted as blank. For example, 150
    // cells with a limit of 100 and 10 counted blanks give a count of 150-100+10 = 60.
    if (cellCount > this.counter.Limit())
    {
      if (this.blank == null)
      {
        this.blank = this.source.FirstDefined();
        if (this.blank == null)
          return (ICursor) null;
      }
      comparisonEntry = this.blank;
      count = cellCount - this.counter.Limit() + this.counter.CountOf(comparisonEntry);
    }
    else
    {
      comparisonEntry = this.counter.MostFrequent();
      if (comparisonEntry == null)
        comparisonEntry = this.blank;
      count = this.counter.CountOf(comparisonEntry);
    }
    // The sparse view is chosen when the comparison entry fills at least half the limit. For
    // example, a count of 60 with a limit of 100 gives 120 >= 100, so BuildView is used; a count
    // of 40 gives 80 and a dense ArrayCursor.
    return count << 1 >= this.counter.Limit() ? BuildView(vs, this.rows, this.columns, comparisonEntry, this.rowOffset, this.colOffset, this.pageHeight, this.pageWidth, this.stepRow, this.stepCol, this.followRows, this.followColumns) : (ICursor) new ArrayCursor(ValueFactory2.BuildArrayOfArrays(this.rows, this.blank), this.rowOffset, this.colOffset, (int[]) null, this.pageHeight, this.pageWidth, vs, comparisonEntry, this.stepRow, this.stepCol, this.followRows, this.followColumns, this.columns, false);
  }

  internal static ICursor BuildView(
    ValueKind4 viewState,
    Cell2[][] values,
    int columns,
    Cell2 nullEntry,
    int startRow,
    int startCol,
    int pageHeight,
    int pageWidth,
    int stepRow,
    int stepCol,
    bool hor,
    bool vert)
  {
    // Scans rows until one holds an entry other than nullEntry. If every row holds only nullEntry,
    // an EmptyView is returned.
    int firstCol = -1;
    int firstRow = 0;
    Cell2[] rowValues;
    while (true)
    {
      rowValues = values[firstRow];
      for (int col = 0; col < columns; ++col)
      {
        if (rowValues[col] != nullEntry)
        {
          firstCol = col;
          break;
        }
      }
      if (firstCol > -1)
        break;
      ++firstRow;
      if (firstRow == values.Length)
        return (ICursor) new EmptyView(nullEntry, viewState, pageHeight, pageWidth);
    }
    IValueArray[] segments = new IValueArray[values.Length - firstRow];
    Cell2[] trimmed = TrimRow(firstCol, rowValues, columns, nullEntry);
    int width = trimmed.Length;
    segments[0] = ValueFactory2.BuildTypedArray(trimmed, 0, trimmed.Length, nullEntry);
    // Stays null while every later non-empty row starts at firstCol. At the first row that starts
    // elsewhere, earlier rows are back-filled with firstCol, and width is widened by firstCol so
    // it is measured from column 0.
    int[] offsets = null;
    int lastRow = firstRow;
    for (int row = firstRow + 1; row < values.Length; ++row)
    {
      rowValues = values[row];
      for (int col = 0; col < columns; ++col)
      {
        if (rowValues[col] != nullEntry)
        {
          lastRow = row;
          if (offsets != null)
          {
            // Only a row's first non-null column is recorded, and its segment is trimmed from
            // there. Rows holding only nullEntry keep a null segment.
            offsets[row - firstRow] = col;
          }
          else if (col != firstCol)
          {
            offsets = new int[values.Length - firstRow];
            ArrayHelper.Fill(offsets, 0, row - firstRow, firstCol);
            offsets[row - firstRow] = col;
            width += firstCol;
          }
          trimmed = TrimRow(col, rowValues, columns, nullEntry);
          segments[row - firstRow] = ValueFactory2.BuildTypedArray(trimmed, 0, trimmed.Length, nullEntry);
          // Width is the furthest column end seen. For example, a segment starting at column 4
          // with 3 entries makes width at least 7.
          width = Math.Max(width, col + trimmed.Length);
          break;
        }
      }
    }
    // A single non-empty row becomes a TileRun. Otherwise, trailing all-null rows after lastRow
    // are cut from segments and offsets before the row or array cursor is built.
    if (lastRow == firstRow)
      return (ICursor) new TileRun(segments[0], false, startCol - firstCol, pageWidth, firstRow - startRow, pageHeight, viewState, nullEntry, stepRow, stepCol, hor, vert, false);
    if (lastRow < values.Length - 1)
    {
      IValueArray[] shortened = new IValueArray[lastRow - firstRow + 1];
      Array.Copy((Array) segments, 0, (Array) shortened, 0, shortened.Length);
      segments = shortened;
      if (offsets != null)
      {
        int[] shortenedOffsets = new int[segments.Length];
        Array.Copy((Array) offsets, 0, (Array) shortenedOffsets, 0, shortenedOffsets.Length);
        offsets = shortenedOffsets;
      }
    }
    if (pageWidth == 1)
      return (ICursor) new RowView((IReaderSource) new SegmentCollection(segments), startRow - firstRow, offsets == null ? startCol - firstCol : startCol, offsets, true, pageHeight, viewState, nullEntry, stepRow, stepCol, hor, vert, width, false);
    // Without offsets, the column origin is moved by firstCol; with offsets, the stored columns
    // are absolute, so startCol is passed as is.
    return (ICursor) new ArrayCursor((IReaderSource) new SegmentCollection(segments), startRow - firstRow, offsets == null ? startCol - firstCol : startCol, offsets, pageHeight, pageWidth, viewState, nullEntry, stepRow, stepCol, hor, vert, width, false);
  }

  private static Cell2[] TrimRow(int colBeg, Cell2[] rowValues, int columns, Cell2 blank)
  {
    // Returns rowValues from colBeg through its last entry that differs from blank. When colBeg is
    // 0 and the last cell is not blank, the array itself is returned without copying. For example,
    // columns 6, colBeg 2, and blank at 5 but not at 4 copy columns 2..4. If every cell after
    // colBeg is blank, a one-element array holding rowValues[colBeg] is returned.
    int index = columns - 1;
    if (index <= colBeg)
      return colBeg != 0 ? new Cell2[1]
      {
        rowValues[index]
      } : rowValues;
    if (rowValues[index] != blank)
    {
      if (colBeg == 0)
        return rowValues;
      Cell2[] destinationArray = new Cell2[index - colBeg + 1];
      Array.Copy((Array) rowValues, colBeg, (Array) destinationArray, 0, destinationArray.Length);
      return destinationArray;
    }
    do
    {
      --index;
    }
    while (index != colBeg && rowValues[index] == blank);
    if (index == colBeg)
      return new Cell2[1]
      {
        rowValues[index]
      };
    Cell2[] destinationArray1 = new Cell2[index - colBeg + 1];
    Array.Copy((Array) rowValues, colBeg, (Array) destinationArray1, 0, destinationArray1.Length);
    return destinationArray1;
  }

  public IBlockBuffer Slice(int row)
  {
    row += this.rowOffset;
    // Outside the row window, a ScopeWrapper of the blank, one row high and pageWidth wide, is
    // returned. Otherwise a ColumnIterator over that row shares the source, blank and counter.
    return row < this.rowStart || row >= this.rowEnd ? new ScopeWrapper(this.blank, 1, this.pageWidth) : (IBlockBuffer) new ColumnIterator(this.rows[row], this.source, this.blank, this.colOffset, this.pageWidth, this.stepCol, false, this.followColumns, this.counter);
  }

  public IBlockBuffer Reserve(int col)
  {
    col += this.colOffset;
    return col < this.colStart || col >= this.colEnd ? (IBlockBuffer) new ScopeWrapper(this.blank, this.pageHeight, 1) : (IBlockBuffer) new CellCursor(this.rows, this.source, this.blank, this.rowOffset, this.colOffset, this.pageHeight, this.columns, this.stepRow, this.stepCol, this.followRows, this.followColumns, this.counter);
  }

  public void Put(EvalContext rangeValues)
  {
    // When following rows, the window moves by the change in step. For example, stepRow going from
    // 2 to 5 adds 3 to rowOffset, and the row bounds are then clipped again to the array.
    if (this.followRows && rangeValues.bkye != this.stepRow)
    {
      this.rowOffset += rangeValues.bkye - this.stepRow;
      this.stepRow = rangeValues.bkye;
      this.rowStart = Math.Max(0, this.rowOffset);
      this.rowEnd = Math.Min(this.rows.Length, this.rowOffset + this.pageHeight);
    }
    if (!this.followColumns || rangeValues.bkyf == this.stepCol)
      return;
    this.colOffset += rangeValues.bkyf - this.stepCol;
    this.stepCol = rangeValues.bkyf;
    this.colStart = Math.Max(this.colOffset, 0);
    this.colEnd = Math.Min(this.columns, this.colOffset + this.pageWidth);
    // An empty column window after the shift leaves no rows to visit.
    if (this.colStart < this.colEnd)
      return;
    this.rowEnd = this.rowStart;
  }

  public void Resize(int row, int col)
  {
    row += this.rowOffset;
    // Moving to a later row first fills every still-null cell from currentCol to colEnd with the
    // blank. Each row between is filled the same way, and a row that was null is allocated and
    // filled in one step with IncrementBy. Every filled cell adds one to the counter.
    if (row > this.currentRow)
    {
      if (this.blankPending)
        this.SetBlank(this.source.MinValue());
      // The current cell is filled with the blank only if it is still unset.
      if (this.rowValues[this.currentCol] == null)
      {
        this.rowValues[this.currentCol] = this.blank;
        this.counter.Increment();
      }
      ++this.currentCol;
      if (this.currentCol < this.colEnd)
      {
        do
        {
          if (this.rowValues[this.currentCol] == null)
          {
            this.rowValues[this.currentCol] = this.blank;
            this.counter.Increment();
          }
          ++this.currentCol;
        }
        while (this.currentCol != this.colEnd);
      }
      ++this.currentRow;
      this.currentCol = this.colStart;
      if (this.currentRow < row)
      {
        do
        {
          this.rowValues = this.rows[this.currentRow];
          if (this.rowValues == null)
          {
            this.rowValues = new Cell2[this.columns];
            this.rows[this.currentRow] = this.rowValues;
            ArrayHelper.Fill(this.rowValues, this.colStart, this.colEnd, this.blank);
            this.counter.IncrementBy(this.colEnd - this.colStart);
          }
          else
          {
            do
            {
              if (this.rowValues[this.currentCol] == null)
              {
                this.rowValues[this.currentCol] = this.blank;
                this.counter.Increment();
              }
              ++this.currentCol;
            }
            while (this.currentCol != this.colEnd);
            this.currentCol = this.colStart;
          }
          ++this.currentRow;
        }
        while (this.currentRow != row);
      }
      // Stops without touching rowValues when the target row lies past the array.
      if (this.currentRow >= this.rows.Length)
        return;
      this.rowValues = this.rows[this.currentRow];
      if (this.rowValues == null)
      {
        this.rowValues = new Cell2[this.columns];
        this.rows[this.currentRow] = this.rowValues;
      }
    }
    col += this.colOffset;
    // Within the target row, null cells are filled with the blank up to, but not including, the
    // target column.
    if (this.currentCol < col)
    {
      if (this.blankPending)
        this.SetBlank(this.source.MinValue());
      do
      {
        if (this.rowValues[this.currentCol] == null)
        {
          this.rowValues[this.currentCol] = this.blank;
          this.counter.Increment();
        }
        ++this.currentCol;
      }
      while (this.currentCol != col);
    }
    // current is only refreshed when currentCol still lies inside the row array.
    if (this.currentCol >= this.rowValues.Length)
      return;
    this.current = this.rowValues[this.currentCol];
  }

  public void SetCapacity(int index) => this.Resize(index / this.pageWidth, index % this.pageWidth);

  public void Compact()
  {
    // Fills every null cell from the cursor to the end of the window with the blank. The rest of
    // the current row is filled first, then each later row up to rowEnd, and the counter grows by
    // one for each filled cell.
    if (this.currentCol < this.colEnd)
    {
      if (this.blankPending)
        this.SetBlank(this.source.MinValue());
      do
      {
        if (this.rowValues[this.currentCol] == null)
        {
          this.rowValues[this.currentCol] = this.blank;
          this.counter.Increment();
        }
        ++this.currentCol;
      }
      while (this.currentCol != this.colEnd);
    }
    ++this.currentRow;
    this.currentCol = this.colStart;
    if (this.currentRow >= this.rowEnd)
      return;
    if (this.blankPending)
      this.SetBlank(this.source.MinValue());
    do
    {
      this.rowValues = this.rows[this.currentRow];
      if (this.rowValues == null)
      {
        this.rowValues = new Cell2[this.columns];
        this.rows[this.currentRow] = this.rowValues;
        ArrayHelper.Fill(this.rowValues, this.colStart, this.colEnd, this.blank);
        this.counter.IncrementBy(this.colEnd - this.colStart);
      }
      else
      {
        do
        {
          if (this.rowValues[this.currentCol] == null)
          {
            this.rowValues[this.currentCol] = this.blank;
            this.counter.Increment();
          }
          ++this.currentCol;
        }
        while (this.currentCol != this.colEnd);
        this.currentCol = this.colStart;
      }
      ++this.currentRow;
    }
    while (this.currentRow != this.rowEnd);
  }

  public void Push(Cell2 value)
  {
    // The value goes through the counter, and whatever Record returns is both stored at the cursor
    // and kept as current.
    this.current = this.counter.Record(value);
    this.rowValues[this.currentCol] = this.current;
  }

  public Cell2 GetRange(int row, int col)
  {
    row += this.rowOffset;
    if (row < 0 || row >= this.rowEnd)
    {
      if (this.blankPending)
        this.SetBlank(this.source.MinValue());
      return this.blank;
    }
    col += this.colOffset;
    // The upper check uses greater-or-equal, so col equal to colEnd reads as the blank.
    if (col < this.colStart || col >= this.colEnd)
    {
      if (this.blankPending)
        this.SetBlank(this.source.MinValue());
      return this.blank;
    }
    // A missing row is allocated here and null is returned, so an unset cell reads as null rather
    // than blank.
    if (this.rows[row] != null)
      return this.rows[row][col];
    this.rows[row] = new Cell2[this.columns];
    return (Cell2) null;
  }

  public Cell2 GetAt(int index) => this.GetRange(index / this.pageWidth, index % this.pageWidth);

  public void Splice(int row, int col)
  {
    if (this.blankPending)
      this.SetBlank(this.source.MinValue());
    // Writes the blank at a relative position without a window check, so the position must map
    // inside the array.
    this.rows[row + this.rowOffset][col + this.colOffset] = this.blank;
    this.counter.Increment();
  }

  public void SetHead(int index) => this.Splice(index / this.pageWidth, index % this.pageWidth);

  public void WriteAt(int row, int col, Cell2 value) => this.rows[row + this.rowOffset][col + this.colOffset] = this.counter.Record(value);

  public void WriteItem(int index, Cell2 value) => this.WriteAt(index / this.pageWidth, index % this.pageWidth, value);

  private void SetBlank(Cell2 nullValue)
  {
    this.blankPending = false;
    // The blank kept is the counter's result for the value, and blankPending is cleared, so later
    // calls do not reread MinValue.
    this.blank = this.counter.Enter(nullValue);
  }
}
