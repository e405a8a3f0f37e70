/*
 * Gathers one argument per index, as either a scalar slot or a cursor, and then builds one cursor
 * that walks all non-scalar arguments together at a common size. AddNode must be called for each
 * argument index before BuildNode; it sorts each cursor into the row-wise, column-wise or full
 * group, counts each group, remembers each group's first index and grows the target row and column
 * counts to the largest seen. When TrackFlags is set it also clears Horizontal or Vertical bits in
 * the shared context flags as cursors disagree. BuildNode picks the node type from these counts
 * and gets the matching reader from the subclass's abstract Create methods.
 */
using System;
using System.Runtime.CompilerServices;

internal abstract class NodeBuilder
{
  protected readonly EvalContext context;
  protected readonly ICursor[] cursors;
  protected readonly Cell2[] slots;
  /// <summary>
  /// Pattern taken from the first non-scalar cursor and compared with later ones; it only counts
  /// once hasExpectedFlags is true.
  /// </summary>
  private CellFlags3 expectedFlags;
  /// <summary>
  /// Set when a cursor's row or column count differs from the running maximum; BuildNode then wraps
  /// every shorter cursor up to the full size.
  /// </summary>
  private bool sizeMismatch;
  private bool hasExpectedFlags;
  /// <summary>
  /// Target shape, starting at 1x1 and growing to the largest counts seen; a shape still 1x1 after
  /// all AddNode calls makes BuildNode return null.
  /// </summary>
  private int rowCount = 1;
  private int columnCount = 1;
  private int rowWiseCount;
  private int columnWiseCount;
  private int fullCount;
  /// <summary>
  /// First argument index of each group; the constructor sets these to the argument count, which
  /// marks a group that has no cursor.
  /// </summary>
  private int firstRowWise;
  private int firstColumnWise;
  private int firstFull;

  public NodeBuilder(EvalContext a, int b)
  {
    this.context = a;
    this.cursors = new ICursor[b];
    this.slots = new Cell2[b];
    this.firstRowWise = b;
    this.firstColumnWise = b;
    this.firstFull = b;
  }

  /// <summary>
  /// Reader factories supplied by subclasses: CreateSingle and CreatePair take one or two argument
  /// indices, CreateGroup an explicit index list, CreateRange a start index and count, and
  /// CreateTail only a count, chosen when the cursors begin at index 0.
  /// </summary>
  protected abstract CellCursor2 CreateSingle(int p0);

  protected abstract BaseResult CreatePair(int p0, int p1);

  protected abstract CellReader CreateGroup(int[] p0);

  protected virtual void StoreSlot(int a, Cell2 b) => this.slots[a] = b;

  public virtual void StoreSlotCopy(int a, Cell2 b) => this.slots[a] = b;

  protected abstract CellReader CreateRange(int p0, int p1);

  protected abstract CellReader CreateTail(int p0);

  /// <summary>
  /// A single-cell cursor is reduced to its one value and stored as a slot, so it never counts
  /// toward a group or the shape.
  /// </summary>
  public void AddNode(int a, ICursor b)
  {
    if (b.IsSingleCell())
    {
      this.StoreSlot(a, b.GetValue(0, 0));
    }
    else
    {
      this.cursors[a] = b;
      if (b.IsRowWise())
      {
        // For a row-wise cursor, a true IsReadOnly clears Horizontal, and an IsEmpty result that
        // disagrees with the Vertical bit of the expected pattern clears Vertical; the first
        // cursor instead sets the pattern, Horizontal when IsEmpty is true and Full otherwise.
        if (this.context.TrackFlags)
        {
          if (b.IsReadOnly())
          {
            this.context.Flags &= ~CellFlags3.Horizontal;
          }
          if (this.hasExpectedFlags)
          {
            if (b.IsEmpty() != ((this.expectedFlags & CellFlags3.Vertical) == 0))
            {
              this.context.Flags &= ~CellFlags3.Vertical;
            }
          }
          else
            this.expectedFlags = b.IsEmpty() ? CellFlags3.Horizontal : CellFlags3.Full;
          this.hasExpectedFlags = true;
        }
        ++this.rowWiseCount;
        if (this.rowWiseCount == 1)
          this.firstRowWise = a;
        // Row-wise cursors only change the column count: while it is 1 the cursor's width is taken
        // as is, and a later different width marks a mismatch and raises the count if wider.
        // Example: widths 3 then 5 leave columnCount 5 and sizeMismatch true.
        if (this.columnCount > 1)
        {
          if (b.ColumnCount() != this.columnCount)
          {
            this.sizeMismatch = true;
            if (this.context.TrackFlags)
            {
              this.context.Flags &= ~CellFlags3.Vertical;
            }
            if (b.ColumnCount() > this.columnCount)
            {
              this.columnCount = b.ColumnCount();
              return;
            }
          }
        }
        else
        {
          this.columnCount = b.ColumnCount();
          return;
        }
      }
      else if (b.IsColumnWise())
      {
        if (this.context.TrackFlags)
        {
          if (b.IsEmpty())
          {
            this.context.Flags &= ~CellFlags3.Vertical;
          }
          if (this.hasExpectedFlags)
          {
            if (b.IsReadOnly() != ((this.expectedFlags & CellFlags3.Horizontal) == 0))
            {
              this.context.Flags &= ~CellFlags3.Horizontal;
            }
          }
          else
            this.expectedFlags = b.IsReadOnly() ? CellFlags3.Vertical : CellFlags3.Full;
          this.hasExpectedFlags = true;
        }
        ++this.columnWiseCount;
        if (this.columnWiseCount == 1)
          this.firstColumnWise = a;
        // Column-wise cursors mirror the row-wise rules on the row count, clearing Horizontal
        // instead of Vertical on a mismatch.
        if (this.rowCount > 1)
        {
          if (b.RowCount() != this.rowCount)
          {
            this.sizeMismatch = true;
            if (this.context.TrackFlags)
            {
              this.context.Flags &= ~CellFlags3.Horizontal;
            }
            if (b.RowCount() > this.rowCount)
            {
              this.rowCount = b.RowCount();
              return;
            }
          }
        }
        else
        {
          this.rowCount = b.RowCount();
          return;
        }
      }
      else
      {
        // A full cursor is checked against both bits of the expected pattern, or sets the pattern
        // from its two results, and then updates both the row and the column count.
        if (this.context.TrackFlags)
        {
          if (this.hasExpectedFlags)
          {
            if (b.IsReadOnly() != ((this.expectedFlags & CellFlags3.Horizontal) == 0))
            {
              this.context.Flags &= ~CellFlags3.Horizontal;
            }
            if (b.IsEmpty() != ((this.expectedFlags & CellFlags3.Vertical) == 0))
            {
              this.context.Flags &= ~CellFlags3.Vertical;
            }
          }
          else if (b.IsReadOnly())
            this.expectedFlags = !b.IsEmpty() ? CellFlags3.Vertical : CellFlags3.None;
          else
            this.expectedFlags = !b.IsEmpty() ? CellFlags3.Full : CellFlags3.Horizontal;
          this.hasExpectedFlags = true;
        }
        ++this.fullCount;
        if (this.fullCount == 1)
          this.firstFull = a;
        if (this.rowCount > 1)
        {
          if (b.RowCount() != this.rowCount)
          {
            this.sizeMismatch = true;
            if (this.context.TrackFlags)
            {
              this.context.Flags &= ~CellFlags3.Horizontal;
            }
            if (b.RowCount() > this.rowCount)
              this.rowCount = b.RowCount();
          }
        }
        else
          this.rowCount = b.RowCount();
        if (this.columnCount <= 1)
          this.columnCount = b.ColumnCount();
        else if (b.ColumnCount() != this.columnCount)
        {
          this.sizeMismatch = true;
          if (this.context.TrackFlags)
          {
            this.context.Flags &= ~CellFlags3.Vertical;
          }
          if (b.ColumnCount() <= this.columnCount)
            return;
          this.columnCount = b.ColumnCount();
        }
      }
    }
  }

  internal Cell2[] GetSlots() => this.slots;

  /// <summary>
  /// A 1x1 shape means no argument needs walking, so null is returned.
  /// </summary>
  public ICursor BuildNode()
  {
    // A one-row shape is built from row-wise cursors only, and a one-column shape with more rows
    // from column-wise cursors only; any other shape mixes all three groups.
    if (this.rowCount == 1)
    {
      if (this.columnCount == 1)
        return null;
      switch (this.rowWiseCount)
      {
        case 1:
          return new CursorFilter(this.cursors[this.firstRowWise], this.CreateSingle(this.firstRowWise), this.context);
        case 2:
          // The second cursor is the next non-null one after the first; with just two arguments it
          // can only be at index 1, so no search is made.
          int second = this.firstRowWise + 1;
          if (this.slots.Length > 2 && this.cursors[second] == null)
          {
            ++second;
            while (this.cursors[second] == null)
              ++second;
          }
          return ArrayViewFactory.BroadcastPair(this.cursors[this.firstRowWise], this.cursors[second], this.context, this.CreatePair(this.firstRowWise, second));
        default:
          // Some arguments are scalar slots here, so the cursors are packed into a shorter array
          // and the reader is told which argument indices they came from.
          if (this.rowWiseCount != this.cursors.Length)
          {
            ICursor[] selected = new ICursor[this.rowWiseCount];
            int[] order = null;
            bool hasGap = false;
            int count = 0;
            for (int index = 0; index < this.cursors.Length; ++index)
            {
              ICursor cursor = this.cursors[index];
              if (cursor != null)
              {
                // A narrower cursor is wrapped to the common column count and written back so
                // later use sees the wrapped cursor.
                if (this.sizeMismatch && cursor.ColumnCount() < this.columnCount)
                {
                  cursor = ArrayViewFactory.WrapByLength(cursor, this.columnCount);
                  this.cursors[index] = cursor;
                }
                if (hasGap)
                  order[count] = index;
                selected[count] = cursor;
                ++count;
              }
              else if (!hasGap && count > 0 && count < this.rowWiseCount)
              {
                // The first null after some cursors means the indices are no longer one contiguous
                // run, so an explicit order is started and back-filled with the run just passed;
                // nulls before the first cursor or after the last do not trigger this. Example:
                // cursors at 0, 1 and 3 with a scalar at 2 give order [0, 1, 3] for CreateGroup.
                hasGap = true;
                order = new int[this.rowWiseCount];
                int start = index - count;
                order[0] = start;
                int next = start + 1;
                if (next < index)
                {
                  int slot = 1;
                  while (true)
                  {
                    order[slot] = next;
                    if (++next != index)
                      ++slot;
                    else
                      break;
                  }
                }
              }
            }
            // Without a gap the indices are contiguous: CreateTail when they start at 0, otherwise
            // CreateRange from the first index. Example: a scalar at 0 and cursors at 1 to 3 give
            // CreateRange(1, 3).
            return new ListNode(selected, hasGap ? this.CreateGroup(order) : (this.firstRowWise <= 0 ? this.CreateTail(this.rowWiseCount) : this.CreateRange(this.firstRowWise, this.rowWiseCount)), this.context);
          }
          // Every argument is a cursor here, so the array itself is wrapped in place and passed on
          // with a reader over all of them.
          if (this.sizeMismatch)
          {
            for (int index = 0; index < this.cursors.Length; ++index)
            {
              ICursor cursor = this.cursors[index];
              if (cursor != null && cursor.ColumnCount() < this.columnCount)
                this.cursors[index] = ArrayViewFactory.WrapByLength(cursor, this.columnCount);
            }
          }
          return new ListNode(this.cursors, this.CreateTail(this.rowWiseCount), this.context);
      }
    }
    else
    {
      // Same steps as the row-wise branch, using column-wise cursors and row counts.
      if (this.columnCount == 1)
      {
        switch (this.columnWiseCount)
        {
          case 1:
            return new CursorFilter(this.cursors[this.firstColumnWise], this.CreateSingle(this.firstColumnWise), this.context);
          case 2:
            int second = this.firstColumnWise + 1;
            if (this.slots.Length > 2 && this.cursors[second] == null)
            {
              ++second;
              while (this.cursors[second] == null)
                ++second;
            }
            return ArrayViewFactory.BroadcastPair(this.cursors[this.firstColumnWise], this.cursors[second], this.context, this.CreatePair(this.firstColumnWise, second));
          default:
            if (this.columnWiseCount != this.cursors.Length)
            {
              ICursor[] selected = new ICursor[this.columnWiseCount];
              int[] order = null;
              bool hasGap = false;
              int count = 0;
              for (int index = 0; index < this.cursors.Length; ++index)
              {
                ICursor cursor = this.cursors[index];
                if (cursor != null)
                {
                  if (this.sizeMismatch && cursor.RowCount() < this.rowCount)
                  {
                    cursor = ArrayViewFactory.WrapByLength(cursor, this.rowCount);
                    this.cursors[index] = cursor;
                  }
                  if (hasGap)
                    order[count] = index;
                  selected[count] = cursor;
                  ++count;
                }
                else if (!hasGap && count > 0 && count < this.columnWiseCount)
                {
                  hasGap = true;
                  order = new int[this.columnWiseCount];
                  int start = index - count;
                  order[0] = start;
                  int next = start + 1;
                  if (next < index)
                  {
                    int slot = 1;
                    while (true)
                    {
                      order[slot] = next;
                      if (++next != index)
                        ++slot;
                      else
                        break;
                    }
                  }
                }
              }
              return new ListNode(selected, hasGap ? this.CreateGroup(order) : (this.firstColumnWise <= 0 ? this.CreateTail(this.columnWiseCount) : this.CreateRange(this.firstColumnWise, this.columnWiseCount)), this.context);
            }
            if (this.sizeMismatch)
            {
              for (int index = 0; index < this.cursors.Length; ++index)
              {
                ICursor cursor = this.cursors[index];
                if (cursor != null && cursor.RowCount() < this.rowCount)
                  this.cursors[index] = ArrayViewFactory.WrapByLength(cursor, this.rowCount);
              }
            }
            return new ListNode(this.cursors, this.CreateTail(this.columnWiseCount), this.context);
        }
      }
      int total = this.fullCount + this.rowWiseCount + this.columnWiseCount;
      switch (total)
      {
        case 1:
          return new CursorFilter(this.cursors[this.firstFull], this.CreateSingle(this.firstFull), this.context);
        case 2:
          int first;
          int second;
          // Two full cursors pair the first with the next non-null one; one full cursor pairs with
          // whichever other group has a cursor, since firstRowWise equals the argument count when
          // there is none; with no full cursor the first row-wise and first column-wise cursors
          // are paired.
          if (this.fullCount == 2)
          {
            first = this.firstFull;
            second = this.firstFull + 1;
            if (this.slots.Length > 2 && this.cursors[second] == null)
            {
              ++second;
              while (this.cursors[second] == null)
                ++second;
            }
          }
          else if (this.fullCount == 1)
          {
            first = this.firstFull;
            second = this.firstRowWise >= this.cursors.Length ? this.firstColumnWise : this.firstRowWise;
          }
          else
          {
            first = this.firstRowWise;
            second = this.firstColumnWise;
          }
          return ArrayViewFactory.BroadcastPair(this.cursors[first], this.cursors[second], this.context, this.CreatePair(first, second));
        // The packed order puts full cursors first, row-wise from position fullCount, then
        // column-wise from columnStart, and the reader's index list must follow that order.
        default:
          ICursor[] ordered = null;
          int[] order;
          bool reordered;
          // If the first indices already show a later group starting before an earlier one, an
          // explicit order is needed from the outset.
          if (this.firstFull > this.firstRowWise || this.firstFull > this.firstColumnWise || this.firstRowWise > this.firstColumnWise)
          {
            order = new int[total];
            reordered = true;
          }
          else
          {
            order = null;
            reordered = false;
          }
          // A packed array is needed when reordering or when scalar slots leave nulls among the
          // cursors.
          if (reordered || total != this.cursors.Length)
            ordered = new ICursor[total];
          int seen = 0;
          int fullIndex = 0;
          int rowIndex = this.fullCount;
          // rowIndex and columnIndex are the next free positions in their groups, and fullIndex
          // counts the full cursors placed so far.
          int columnIndex = this.fullCount + this.rowWiseCount;
          int columnStart = columnIndex;
          for (int index = 0; index < this.cursors.Length; ++index)
          {
            ICursor cursor = this.cursors[index];
            if (cursor != null)
            {
              ++seen;
              if (cursor.IsRowWise())
              {
                if (this.sizeMismatch && cursor.ColumnCount() < this.columnCount)
                {
                  cursor = ArrayViewFactory.WrapByLength(cursor, this.columnCount);
                  this.cursors[index] = cursor;
                }
                if (reordered)
                {
                  order[rowIndex] = index;
                  ordered[rowIndex] = cursor;
                  ++rowIndex;
                }
                else if (fullIndex < this.fullCount)
                {
                  // A row-wise cursor that arrives while full cursors are still unseen breaks the
                  // grouped order, so FillLeading back-fills the order with the full cursors
                  // already passed, which lie just before this index.
                  reordered = true;
                  order = new int[total];
                  if (ordered == null)
                  {
                    ordered = new ICursor[total];
                    this.FillLeading(order, fullIndex, index, ordered);
                  }
                  else
                    this.FillLeading(order, fullIndex, index, null);
                  ordered[rowIndex] = cursor;
                  ++rowIndex;
                }
              }
              else if (cursor.IsColumnWise())
              {
                if (this.sizeMismatch && cursor.RowCount() < this.rowCount)
                {
                  cursor = ArrayViewFactory.WrapByLength(cursor, this.rowCount);
                  this.cursors[index] = cursor;
                }
                if (reordered)
                {
                  order[columnIndex] = index;
                  ordered[columnIndex] = cursor;
                  ++columnIndex;
                }
                else if (fullIndex < this.fullCount)
                {
                  reordered = true;
                  order = new int[total];
                  if (ordered == null)
                  {
                    ordered = new ICursor[total];
                    this.FillLeading(order, fullIndex, index, ordered);
                  }
                  else
                    this.FillLeading(order, fullIndex, index, null);
                  ordered[columnIndex] = cursor;
                  ++columnIndex;
                }
                else if (rowIndex < columnStart)
                {
                  // A column-wise cursor that arrives before all row-wise cursors are placed
                  // breaks the order in the same way.
                  reordered = true;
                  order = new int[total];
                  if (ordered == null)
                  {
                    ordered = new ICursor[total];
                    this.FillLeading(order, fullIndex + rowIndex, index, ordered);
                  }
                  else
                    this.FillLeading(order, fullIndex + rowIndex, index, null);
                  ordered[columnIndex] = cursor;
                  ++columnIndex;
                }
              }
              else
              {
                // A short full cursor is wrapped by the helper that matches which of its
                // dimensions fall short of the target shape.
                if (this.sizeMismatch)
                {
                  if (cursor.RowCount() < this.rowCount)
                  {
                    cursor = cursor.ColumnCount() >= this.columnCount ? ArrayViewFactory.WrapByColumns(cursor, this.rowCount) : ArrayViewFactory.WrapByRowsAndColumns(cursor, this.rowCount, this.columnCount);
                    this.cursors[index] = cursor;
                  }
                  else if (cursor.ColumnCount() < this.columnCount)
                  {
                    cursor = ArrayViewFactory.WrapByRows(cursor, this.columnCount);
                    this.cursors[index] = cursor;
                  }
                }
                // A full cursor's position is its rank among full cursors; its index goes into the
                // order only once reordering is active.
                if (reordered)
                {
                  order[fullIndex] = index;
                }
                if (ordered != null)
                  ordered[fullIndex] = cursor;
                ++fullIndex;
              }
            }
            else if (!reordered && fullIndex > 0 && seen < total)
            {
              // A scalar slot after some cursors breaks the contiguous run, so reordering starts
              // here too.
              reordered = true;
              order = new int[total];
              if (ordered == null)
              {
                ordered = new ICursor[total];
                this.FillLeading(order, fullIndex + rowIndex + columnIndex, index, ordered);
              }
              else
                this.FillLeading(order, fullIndex + rowIndex + columnIndex, index, null);
            }
          }
          // Same reader rule as the one-dimensional cases: an explicit group when reordered,
          // otherwise a tail or a range from the first full cursor.
          CellReader reader = reordered ? this.CreateGroup(order) : (this.firstFull <= 0 ? this.CreateTail(total) : this.CreateRange(this.firstFull, total));
          // If any row-wise or column-wise cursor is present, a partial node gets the shape, the
          // full count and where column-wise cursors start; inputs that are all full get a
          // cross-range iterator.
          if (this.fullCount != total)
            return new PartialNode(ordered, reader, this.context, this.rowCount, this.columnCount, this.fullCount, columnStart);
          return new CrossRangeIterator(ordered, reader, this.context);
      }
    }
  }

  /// <summary>
  /// Writes the b argument indices just before e, in ascending order, into a[0..b-1], and copies
  /// the matching cursors into g when one is given. Example: b 3 and e 5 give a = [2, 3, 4]; b 0
  /// writes nothing.
  /// </summary>
  private void FillLeading(int[] a, int b, int e, ICursor[] g)
  {
    switch (b)
    {
      case 0:
        break;
      case 1:
        if (g != null)
        {
          int index = e - 1;
          a[0] = index;
          g[0] = this.cursors[index];
          break;
        }
        a[0] = e - 1;
        break;
      case 2:
        if (g != null)
        {
          a[1] = e - 1;
          g[1] = this.cursors[e - 1];
          a[0] = e - 2;
          g[0] = this.cursors[e - 2];
          break;
        }
        a[0] = e - 2;
        a[1] = e - 1;
        break;
      default:
        int position = e - b;
        int slot = 0;
        if (g != null)
        {
          do
          {
            a[slot] = position;
            g[slot] = this.cursors[position];
            ++slot;
            ++position;
          }
          while (slot != b);
          break;
        }
        do
        {
          a[slot] = position;
          ++slot;
          ++position;
        }
        while (slot != b);
        break;
    }
  }
}
