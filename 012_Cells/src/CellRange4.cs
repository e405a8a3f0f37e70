/*
 * Wraps a rectangular block of cells on one sheet, held as a CellRange6 value plus the owning
 * Worksheet2, and performs block-level work on it: geometry tests, value and text writes, style
 * and border application, moves and copies. Most writers first call sheet.SetModified and then
 * walk the block row by row, creating cells through GetOrCreateCell. Styling passes keep a
 * Hashtable that maps a cell's original style index to the index produced for it, so cells sharing
 * a style are restyled once per pass. Copy splits a target into source-sized blocks and hands each
 * one to CopyInternal. CopyInternal clears the target, snapshots overlapping cells and then writes
 * them according to the CopyOptions2 mode. MoveTo and MoveToSheet relocate cells and then rewrite
 * formula tokens and sheet-level collections to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;

internal sealed class CellRange4
{
  /// <summary>
  /// Inclusive, zero-based bounds of the block. CellRange6 is a value type: it is filled field by
  /// field without construction, and it is compared with null only after boxing. Assignments such
  /// as saved = this.area in Copy are therefore independent snapshots, and a change such as
  /// head.area.EndRow alters only that one instance.
  /// </summary>
  internal CellRange6 area;

  /// <summary>
  /// Owning sheet. It is readonly, so it never changes after construction. Assign copies only the
  /// area and the style name. Sheet identity is the first thing Overlaps, Intersect, SubtractRanges
  /// and IsSameRange compare.
  /// </summary>
  [Tracked]
  internal readonly Worksheet2 sheet;

  [Tracked]
  internal object Tag;

  /// <summary>
  /// Holds the last name set through ApplyStyle (trimmed, at most 255 characters) or through
  /// SetStyleNameRaw. MoveTo applies it again so the name entry follows the moved area, and
  /// ToString and AppendTo put it in front of the reference.
  /// </summary>
  private string styleName;

  /// <summary>
  /// Takes a ready-made area as it is; unlike the count-based constructor, it checks neither bounds
  /// nor emptiness.
  /// </summary>
  internal CellRange4(CellRange6 area, Worksheet2 sheet)
  {
    this.sheet = sheet;
    this.area = area;
  }

  /// <summary>
  /// Turns a start and a size into inclusive end bounds: firstRow 2 with rowCount 3 gives EndRow 4.
  /// A zero count on either axis throws FormulaException. The end column passes through a ushort
  /// cast before it is stored.
  /// </summary>
  internal CellRange4(int firstRow, int firstColumn, int rowCount, int columnCount, Worksheet2 sheet)
  {
    if (rowCount == 0 || columnCount == 0)
      throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056266));
    this.sheet = sheet;
    int endRow = firstRow + rowCount - 1;
    ushort endColumn = (ushort) (firstColumn + columnCount - 1);
    this.area.StartRow = firstRow;
    this.area.StartColumn = firstColumn;
    this.area.EndRow = endRow;
    this.area.EndColumn = endColumn;
  }

  public void CopyTo(CellRange4 destination)
  {
    // Marks the destination sheet, not this one, as modified, because FillPlanner writes into the
    // destination. CopyTo is CopyToWithOptions with AutoFillKind.Default.
    destination.sheet.SetModified(2);
    FillPlanner.Fill(this, destination, AutoFillKind.Default);
  }

  public void CopyToWithOptions(CellRange4 destination, AutoFillKind kind)
  {
    destination.sheet.SetModified(2);
    FillPlanner.Fill(this, destination, kind);
  }

  public CellRange4 Expand()
  {
    bool[] edges = null;
    // Grows the area with RangeOps.ExpandWhileValid, then repeats CheckEdges and AdjustBounds
    // until CheckEdges reports true in all four entries of its result. The loop has no other exit.
    CellRange6 bounds = RangeOps.ExpandWhileValid(this.area, this.sheet);
    while (true)
    {
      edges = RangeOps.CheckEdges(this.sheet, bounds);
      if (edges[0] && edges[1] && edges[2] && edges[3])
        break;
      bounds = RangeOps.AdjustBounds(bounds, edges);
    }
    // Pulls each edge in by one cell, so the result is the final bounds minus a one-cell border:
    // bounds at rows 3..10 and columns 1..6 give rows 4..9 and columns 2..5.
    ++bounds.StartRow;
    ++bounds.StartColumn;
    --bounds.EndRow;
    --bounds.EndColumn;
    return new CellRange4(bounds, this.sheet);
  }

  public CellLink[] GetCells()
  {
    // Gathers matching links through CollectCells and copies them into an array of exact size. An
    // area with no intersecting links, or a sheet whose GetWorksheet returns null, yields an empty
    // array.
    List<CellLink> linkList = new List<CellLink>();
    this.CollectCells(linkList);
    CellLink[] links = new CellLink[linkList.Count];
    for (int index = 0; index < links.Length; ++index)
      links[index] = linkList[index];
    return links;
  }

  public CellLink FindCell(string address, string textToDisplay, string screenTip)
  {
    // Registers a new link in this.sheet.workbook's link list, keyed by the names of the top-left
    // and bottom-right cells, and returns the entry of workbook.ranges at the index that Add
    // reported. Every call adds an entry; nothing checks whether the same link already exists.
    int index = this.sheet.workbook.GetLinks().Add(DateConverter3.GetCellName(this.area.StartRow, this.area.StartColumn), DateConverter3.GetCellName(this.area.EndRow, this.area.EndColumn), address, textToDisplay, screenTip);
    return this.sheet.workbook.ranges[index];
  }

  internal void CollectCells(List<CellLink> links)
  {
    // Appends, in list order, every link of the worksheet whose Address intersects this area.
    // Entries already present in the passed list are not checked against. A null worksheet leaves
    // the list unchanged.
    Worksheet3 worksheet = this.GetWorksheet();
    if (worksheet == null)
      return;
    for (int index = 0; index < worksheet.GetLinks().Count; ++index)
    {
      CellLink link = worksheet.GetLinks()[index];
      if (RangeOps.Intersect(this.area, link.Address) != null)
        links.Add(link);
    }
  }

  [ItemName("Cell")]
  public IEnumerator EnumerateCells()
  {
    // A single-column area is walked with ColumnCellEnumerator down rows StartRow..EndRow of
    // StartColumn. Any other shape goes through SelectionScanner over the whole area. Both are
    // wrapped in EnumeratorAdapter and receive the same constant arguments.
    if (this.area.IsSingleColumn())
      return new EnumeratorAdapter(new ColumnCellEnumerator(this.sheet, this.area.StartRow, this.area.EndRow, this.area.StartColumn, false, 7, false));
    return new EnumeratorAdapter(new SelectionScanner(this.sheet, this.area, false, 7));
  }

  public bool Overlaps(CellRange4 other)
  {
    // Ranges on different sheets never overlap. Otherwise the overlap on each axis runs from the
    // larger start to the smaller end. Rows 2..5 against 4..8 give 4..5, so they overlap. Rows
    // 2..3 against 4..8 give top 4 above bottom 3, so merely touching ranges do not overlap.
    if ((object) this.sheet != (object) other.sheet)
      return false;
    int top = this.area.StartRow < other.area.StartRow ? other.area.StartRow : this.area.StartRow;
    int bottom = this.area.EndRow > other.area.EndRow ? other.area.EndRow : this.area.EndRow;
    if (top > bottom)
      return false;
    int left = this.area.StartColumn < other.area.StartColumn ? other.area.StartColumn : this.area.StartColumn;
    int right = this.area.EndColumn > other.area.EndColumn ? other.area.EndColumn : this.area.EndColumn;
    if (left > right)
      return false;
    return true;
  }

  public CellRange4 Intersect(CellRange4 other)
  {
    // Uses the same clamping as Overlaps but returns the shared block. When that block equals one
    // operand exactly, the operand itself is returned rather than a copy, so a caller may receive
    // this or other and changing its area changes the original. Rows 2..5, columns 0..3 against
    // rows 4..8, columns 1..9 give a new range at rows 4..5, columns 1..3.
    if ((object) this.sheet != (object) other.sheet)
      return null;
    int top = this.area.StartRow < other.area.StartRow ? other.area.StartRow : this.area.StartRow;
    int bottom = this.area.EndRow > other.area.EndRow ? other.area.EndRow : this.area.EndRow;
    if (top > bottom)
      return null;
    int left = this.area.StartColumn < other.area.StartColumn ? other.area.StartColumn : this.area.StartColumn;
    int right = this.area.EndColumn > other.area.EndColumn ? other.area.EndColumn : this.area.EndColumn;
    if (left > right)
      return null;
    if (top == this.area.StartRow && left == this.area.StartColumn && bottom == this.area.EndRow && right == this.area.EndColumn)
      return this;
    if (top == other.area.StartRow && left == other.area.StartColumn && bottom == other.area.EndRow && right == other.area.EndColumn)
      return other;
    return new CellRange4(top, left, bottom - top + 1, right - left + 1, this.sheet);
  }

  public CellRange4[] Subtract(CellRange4 other)
  {
    // Copies the ArrayList from SubtractRanges into a typed array, keeping the same order.
    ArrayList ranges = this.SubtractRanges(other);
    CellRange4[] result = new CellRange4[ranges.Count];
    for (int index = 0; index < ranges.Count; ++index)
      result[index] = (CellRange4) ranges[index];
    return result;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  [ExtraMarker]
  public ArrayList SubtractRanges(CellRange4 other)
  {
    // Combines the two ranges into a list of rectangles that together cover both. Ranges on
    // different sheets, and disjoint ranges that cannot be joined, come back as the pair this,
    // other. A nested range comes back as the outer one. Ranges sharing their full rows or full
    // columns come back as one bounding range. Any other overlap is cut into up to three
    // horizontal bands.
    ArrayList result = new ArrayList();
    if ((object) this.sheet != (object) other.sheet)
    {
      result.Add(this);
      result.Add(other);
      return result;
    }
    int top = this.area.StartRow < other.area.StartRow ? other.area.StartRow : this.area.StartRow;
    int bottom = this.area.EndRow > other.area.EndRow ? other.area.EndRow : this.area.EndRow;
    if (top > bottom)
    {
      // The rows do not overlap. If they are directly adjacent (bottom + 1 == top) and cover
      // exactly the same columns, they form one block: rows 0..2 and 3..5 over columns 1..4 become
      // rows 0..5 over columns 1..4.
      if (bottom + 1 == top && this.area.StartColumn == other.area.StartColumn && this.area.EndColumn == other.area.EndColumn)
      {
        int firstRow = this.area.StartRow > other.area.StartRow ? other.area.StartRow : this.area.StartRow;
        int lastRow = this.area.EndRow < other.area.EndRow ? other.area.EndRow : this.area.EndRow;
        result.Add(new CellRange4(firstRow, this.area.StartColumn, lastRow - firstRow + 1, this.area.EndColumn - this.area.StartColumn + 1, this.sheet));
        return result;
      }
      result.Add(this);
      result.Add(other);
      return result;
    }
    int left = this.area.StartColumn < other.area.StartColumn ? other.area.StartColumn : this.area.StartColumn;
    int right = this.area.EndColumn > other.area.EndColumn ? other.area.EndColumn : this.area.EndColumn;
    if (left > right)
    {
      // Applies the same joining rule on the column axis: adjacent column spans over exactly the
      // same rows collapse into one range.
      if (right + 1 == left && this.area.StartRow == other.area.StartRow && this.area.EndRow == other.area.EndRow)
      {
        int firstColumn = this.area.StartColumn > other.area.StartColumn ? other.area.StartColumn : this.area.StartColumn;
        int lastColumn = this.area.EndColumn < other.area.EndColumn ? other.area.EndColumn : this.area.EndColumn;
        result.Add(new CellRange4(this.area.StartRow, firstColumn, this.area.EndRow - this.area.StartRow + 1, lastColumn - firstColumn + 1, this.sheet));
        return result;
      }
      result.Add(this);
      result.Add(other);
      return result;
    }
    // The overlap equals this area, so this lies inside other, and other alone covers both.
    if (top == this.area.StartRow && bottom == this.area.EndRow && left == this.area.StartColumn && right == this.area.EndColumn)
    {
      result.Add(other);
      return result;
    }
    // The overlap equals other, so this range alone covers both.
    if (top == other.area.StartRow && bottom == other.area.EndRow && left == other.area.StartColumn && right == other.area.EndColumn)
    {
      result.Add(this);
      return result;
    }
    // Both cover the same rows and their columns overlap, so one range from the smaller start
    // column to the larger end column is exactly their union.
    if (this.area.StartRow == other.area.StartRow && this.area.EndRow == other.area.EndRow)
    {
      int firstColumn = this.area.StartColumn > other.area.StartColumn ? other.area.StartColumn : this.area.StartColumn;
      int lastColumn = this.area.EndColumn < other.area.EndColumn ? other.area.EndColumn : this.area.EndColumn;
      result.Add(new CellRange4(this.area.StartRow, firstColumn, this.area.EndRow - this.area.StartRow + 1, lastColumn - firstColumn + 1, this.sheet));
      return result;
    }
    // Both cover the same columns and their rows overlap, so one range from the smaller start row
    // to the larger end row is their union.
    if (this.area.StartColumn == other.area.StartColumn && this.area.EndColumn == other.area.EndColumn)
    {
      int firstRow = this.area.StartRow > other.area.StartRow ? other.area.StartRow : this.area.StartRow;
      int lastRow = this.area.EndRow < other.area.EndRow ? other.area.EndRow : this.area.EndRow;
      result.Add(new CellRange4(firstRow, this.area.StartColumn, lastRow - firstRow + 1, this.area.EndColumn - this.area.StartColumn + 1, this.sheet));
      return result;
    }
    // General overlap, traced with this at rows 0..4, columns 0..2 and other at rows 2..6, columns
    // 1..4. upper becomes the range that starts higher, which is this.
    CellRange6 upper = this.area;
    CellRange6 lower = other.area;
    if (upper.StartRow > lower.StartRow)
    {
      CellRange6 swap = upper;
      upper = lower;
      lower = swap;
    }
    CellRange4 head = null;
    // head holds the rows of upper that lie above the start of lower, with upper's columns: rows
    // 0..1, columns 0..2 in the example. Equal start rows produce no head.
    if (upper.StartRow < lower.StartRow)
    {
      head = new CellRange4(upper.StartRow, upper.StartColumn, lower.StartRow - upper.StartRow, upper.EndColumn - upper.StartColumn + 1, this.sheet);
      result.Add(head);
    }
    // middle spans the overlapping rows top..bottom (2..4 in the example) across the combined
    // column extent 0..4. If head already spans that extent, head is stretched down to bottom
    // instead of adding a second band.
    int minColumn = this.area.StartColumn < other.area.StartColumn ? this.area.StartColumn : other.area.StartColumn;
    int maxColumn = this.area.EndColumn > other.area.EndColumn ? this.area.EndColumn : other.area.EndColumn;
    CellRange4 middle;
    if (head != null && head.area.StartColumn == minColumn && head.area.EndColumn == maxColumn)
    {
      head.area.EndRow = bottom;
      middle = head;
    }
    else
    {
      middle = new CellRange4(top, minColumn, bottom - top + 1, maxColumn - minColumn + 1, this.sheet);
      result.Add(middle);
    }
    // Rows after the earlier end belong only to the range that ends later, and they keep that
    // range's columns. Upper ends at 4 and lower at 6, so the tail is rows 5..6, columns 1..4. The
    // tail merges into middle when the columns match; otherwise it is added, so the example yields
    // three ranges.
    if (upper.EndRow != lower.EndRow)
    {
      CellRange6 tail = default(CellRange6);
      if (upper.EndRow > lower.EndRow)
      {
        tail.StartRow = lower.EndRow + 1;
        tail.EndRow = upper.EndRow;
        tail.StartColumn = upper.StartColumn;
        tail.EndColumn = upper.EndColumn;
      }
      else
      {
        tail.StartRow = upper.EndRow + 1;
        tail.EndRow = lower.EndRow;
        tail.StartColumn = lower.StartColumn;
        tail.EndColumn = lower.EndColumn;
      }
      if (middle != null && middle.area.StartColumn == tail.StartColumn && middle.area.EndColumn == tail.EndColumn)
      {
        middle.area.EndRow = tail.EndRow;
      }
      else
      {
        CellRange4 rest = new CellRange4(tail.StartRow, tail.StartColumn, tail.EndRow - tail.StartRow + 1, tail.EndColumn - tail.StartColumn + 1, this.sheet);
        result.Add(rest);
      }
    }
    return result;
  }

  /// <summary>
  /// Returns a copy of the bounds, because CellRange6 is a value type.
  /// </summary>
  internal CellRange6 Area()
  {
    return this.area;
  }

  /// <summary>
  /// Moves the area along rows through RangeOps.ShiftVertical with the given start and count. The
  /// changed flag it reports is discarded.
  /// </summary>
  internal void Shift(int start, int count)
  {
    bool changed = false;
    this.area = RangeOps.ShiftVertical(this.area, start, count, ref changed);
  }

  /// <summary>
  /// Moves the area along columns through RangeOps.ShiftHorizontal; the changed flag is discarded
  /// here as well.
  /// </summary>
  internal void Move(int start, int count)
  {
    bool changed = false;
    this.area = RangeOps.ShiftHorizontal(this.area, start, count, ref changed);
  }

  /// <summary>
  /// Counts rows, not columns: EndRow - StartRow + 1, so rows 4..9 give 6. Every caller in this
  /// class uses Width as the row count.
  /// </summary>
  public int Width()
  {
    return this.area.EndRow - this.area.StartRow + 1;
  }

  /// <summary>
  /// Counts columns: EndColumn - StartColumn + 1. Columns 0..16383 give 16384, the value SetHeight
  /// checks for a full-width area.
  /// </summary>
  public int Height()
  {
    return this.area.EndColumn - this.area.StartColumn + 1;
  }

  public string StyleName()
  {
    return this.styleName;
  }

  /// <summary>
  /// Trims the name and keeps at most its first 255 characters. It then adds the name to the
  /// workbook's name list and points that entry at this area on the sheet's index. A null name
  /// throws from Trim. An entry in the Unused state is switched to Used; other states are left
  /// alone.
  /// </summary>
  public void ApplyStyle(string name)
  {
    string trimmed = name.Trim();
    if (trimmed.Length > 255)
      trimmed = trimmed.Substring(0, 255);
    this.styleName = trimmed;
    int index = this.sheet.GetWorkbook().GetNames().Add(this.styleName);
    NameEntry entry = this.sheet.GetWorkbook().GetNames()[index];
    entry.SetArea(this.sheet.workbook.GetIndex(), this.area);
    if (entry.GetState() == NameState.Unused)
      entry.SetState(NameState.Used);
  }

  /// <summary>
  /// Sets the name as given, without trimming and without touching the workbook's names, unlike
  /// ApplyStyle.
  /// </summary>
  internal void SetStyleNameRaw(string name)
  {
    this.styleName = name;
  }

  public string Address()
  {
    // Builds an absolute reference that starts with '='. The sheet name is wrapped in pooled
    // delimiter strings, with inner occurrences replaced, only when
    // FormatUtilities.IsLikelyReference accepts the name.
    StringBuilder builder = new StringBuilder();
    builder.Append('=');
    string sheetName = this.sheet.workbook.GetName();
    if (FormatUtilities.IsLikelyReference(sheetName))
      sheetName = StringPool.Lookup(-187750150) + sheetName.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590)) + StringPool.Lookup(-187750150);
    builder.Append(sheetName);
    builder.Append('!');
    // Rows 0..1048575 mean whole columns, written as '$' plus the two column names around a pooled
    // separator. This test runs first, so an area covering the entire grid also takes this form.
    if (this.area.StartRow == 0 && this.area.EndRow == 1048575)
    {
      builder.Append('$');
      DateConverter3.AppendColumnName(builder, this.area.StartColumn);
      builder.Append(StringPool.Lookup(-187745941));
      DateConverter3.AppendColumnName(builder, this.area.EndColumn);
      return builder.ToString();
    }
    // Columns 0..16383 mean whole rows, written with 1-based row numbers: rows 4..6 give '$5', the
    // separator, then '6'.
    if (this.area.StartColumn == 0 && this.area.EndColumn == 16383)
    {
      builder.Append('$');
      builder.Append(this.area.StartRow + 1);
      builder.Append(StringPool.Lookup(-187745941));
      builder.Append(this.area.EndRow + 1);
      return builder.ToString();
    }
    // An ordinary block is written as '$', the column, '$' and the row of the top-left cell.
    // Unless the area is a single cell, ':' and the bottom-right cell follow. Rows print 1-based,
    // so StartRow 4 prints 5.
    builder.Append('$');
    DateConverter3.AppendColumnName(builder, this.area.StartColumn);
    builder.Append('$');
    builder.Append(this.area.StartRow + 1);
    if (!this.area.IsSingleCell())
    {
      builder.Append(':');
      builder.Append('$');
      DateConverter3.AppendColumnName(builder, this.area.EndColumn);
      builder.Append('$');
      builder.Append(this.area.EndRow + 1);
    }
    return builder.ToString();
  }

  internal string SheetName()
  {
    return this.sheet.workbook.GetName();
  }

  /// <summary>
  /// Formats against the large-grid limits with absolute set to false. Text passes its caller's
  /// limits and flag to the same Format.
  /// </summary>
  public string A1Address()
  {
    return this.area.Format(1048575, 16383, false);
  }

  /// <summary>
  /// ToString uses this text. Its limits are fixed at the large grid, whereas AppendTo picks its
  /// limits according to IsLargeGrid.
  /// </summary>
  internal string Reference()
  {
    return RangeOps.FormatRangeList(this.area.StartRow, this.area.StartColumn, this.area.EndRow, this.area.EndColumn, 1048575, 16383);
  }

  internal string Text(int maxRow, int maxColumn, bool absolute)
  {
    return this.area.Format(maxRow, maxColumn, absolute);
  }

  internal bool IsColumnIncluded(int value)
  {
    return this.area.IsColumnIncluded(value);
  }

  internal bool IsRowIncluded(int value)
  {
    return this.area.IsRowIncluded(value);
  }

  public bool IsBlank()
  {
    // Walks only the stored rows between StartRow and EndRow. For each one, ResolveRange narrows
    // to the area's columns, and a null cursor means that row holds nothing there. The cursor
    // yields slot indexes until it returns a negative one, and any slot with a nonzero handle
    // makes the area non-blank. An area with no stored rows counts as blank.
    CellItem rowEnumerator = this.sheet.GetRows().store.EnumerateRows(this.area.StartRow, this.area.EndRow, false);
    while (rowEnumerator.IsReady())
    {
      ValueBuffer buffer = rowEnumerator.GetCurrent();
      Cursor cursor = buffer.ResolveRange(this.area.StartColumn, this.area.EndColumn, false);
      if (cursor != null)
      {
        while (true)
        {
          int index = cursor.Next();
          if (index < 0)
            break;
          if (buffer.GetHandle(index) != 0)
            return false;
        }
      }
    }
    return true;
  }

  public double Top()
  {
    // Measures along columns: the columnMetrics average over columns 0..StartColumn-1, multiplied
    // by 72.
    return this.sheet.columnMetrics.AverageRange(0, this.area.StartColumn - 1) * 72.0;
  }

  public double Left()
  {
    // Measures along rows: the heightIndex sum over rows 0..StartRow-1.
    return this.sheet.GetRows().heightIndex.Sum(0, this.area.StartRow - 1);
  }

  public double Bottom()
  {
    // Uses the same column measure as Top, taken over the area's own columns
    // StartColumn..EndColumn.
    return this.sheet.columnMetrics.AverageRange(this.area.StartColumn, this.area.EndColumn) * 72.0;
  }

  public double Right()
  {
    // Uses the same row sum as Left, taken over the area's own rows StartRow..EndRow.
    return this.sheet.GetRows().heightIndex.Sum(this.area.StartRow, this.area.EndRow);
  }

  public int FirstColumn()
  {
    // Returns StartRow. The indexer, CellAt and Copy add row offsets to it, and Invalidate passes
    // it first, as the start row.
    return this.area.StartRow;
  }

  public int FirstRow()
  {
    // Returns StartColumn. Callers pair it with FirstColumn as the start column and add column
    // offsets to it.
    return this.area.StartColumn;
  }

  public void Invalidate()
  {
    // Passes the start row, start column, row count and column count, in that order; Redraw passes
    // the same four values.
    this.sheet.InvalidateRange(this.FirstColumn(), this.FirstRow(), this.Width(), this.Height());
  }

  public void Redraw()
  {
    this.sheet.RedrawRange(this.FirstColumn(), this.FirstRow(), this.Width(), this.Height());
  }

  public void SetText(string text, bool parse, bool keepFormat)
  {
    // Creates every cell of the area if missing and gives each the same text, so a large area
    // materializes all its cells. parse and keepFormat are passed unchanged to each cell.
    this.sheet.SetModified(1);
    CellRange6 range = this.area;
    for (int row = range.StartRow; row <= range.EndRow; ++row)
    {
      for (int column = range.StartColumn; column <= range.EndColumn; ++column)
        this.sheet.GetOrCreateCell(row, column, false).SetParsedText(text, parse, keepFormat);
    }
  }

  public object GetValue()
  {
    // A single-cell area returns that cell's value object, or null when no cell is stored there.
    // Larger areas return whatever GetValues builds from the start row, start column, row count
    // and column count.
    if (this.area.StartRow == this.area.EndRow && this.area.StartColumn == this.area.EndColumn)
    {
      CellEditor cell = this.sheet.GetCell(this.area.StartRow, this.area.StartColumn);
      if (cell == null)
        return null;
      return cell.GetValueObject();
    }
    return this.sheet.GetValues(this.area.StartRow, this.area.StartColumn, this.area.EndRow - this.area.StartRow + 1, this.area.EndColumn - this.area.StartColumn + 1);
  }

  public void SetValue(object value)
  {
    // Writes a scalar, a jagged array, a one-dimensional array or a two-dimensional array. The
    // sheet is marked modified before any check, so even an empty or rejected array leaves the
    // flag set.
    this.sheet.SetModified(1);
    CellRange6 range = this.area;
    // A null value skips the array handling, and the closing loop writes it to every cell.
    if (value != null)
    {
      if (value is Array)
      {
        Array array = (Array) value;
        // Empty arrays and arrays of rank 3 or more return without writing anything.
        if (array.Length == 0)
          return;
        int rank = array.Rank;
        if (rank != 1)
        {
          if (rank != 2)
            return;
        }
        else
        {
          object first = array.GetValue(0);
          // For jagged input, the outer index is the row and the inner index the column, starting
          // at the top-left cell. The first inner array's length sets the column count for every
          // row. Neither count is clipped to the area.
          if (first is Array)
          {
            int length = ((Array) first).Length;
            for (int index1 = 0; index1 < array.Length; ++index1)
            {
              Array inner = (Array) array.GetValue(index1);
              for (int index2 = 0; index2 < length; ++index2)
                this.sheet.GetOrCreateCell(index1 + range.StartRow, index2 + range.StartColumn, false).SetValue(inner.GetValue(index2));
            }
            return;
          }
          // Flat input fills one row rightwards from the top-left cell, again without clipping:
          // five items into a 2x2 area write columns StartColumn..StartColumn+4 of StartRow.
          for (int index = 0; index < array.Length; ++index)
            this.sheet.GetOrCreateCell(range.StartRow, index + range.StartColumn, false).SetValue(array.GetValue(index));
          return;
        }
        // Rank-2 input is clipped to the area only on an axis where the area has more than one row
        // or column. A 3x4 array written into a 2x2 area fills 2x2. Written into a 1x1 area, both
        // limits are 1, so all 3x4 values are written.
        int rowCount = array.GetLength(0);
        int rowLimit = this.Width();
        if (rowCount > rowLimit && rowLimit > 1)
          rowCount = rowLimit;
        int columnCount = array.GetLength(1);
        int columnLimit = this.Height();
        if (columnCount > columnLimit && columnLimit > 1)
          columnCount = columnLimit;
        for (int index3 = 0; index3 < rowCount; ++index3)
        {
          for (int index4 = 0; index4 < columnCount; ++index4)
            this.sheet.GetOrCreateCell(index3 + range.StartRow, index4 + range.StartColumn, false).SetValue(array.GetValue(index3, index4));
        }
        return;
      }
    }
    // Scalars, including null, go to every cell of the area, creating cells as needed.
    for (int row = range.StartRow; row <= range.EndRow; ++row)
    {
      for (int column = range.StartColumn; column <= range.EndColumn; ++column)
        this.sheet.GetOrCreateCell(row, column, false).SetValue(value);
    }
  }

  internal bool HasErrors()
  {
    // Returns true at the first enumerated cell whose value type is CellKind3.Numeric, and false
    // if there is none; an area without cells returns false.
    IEnumerator enumerator = this.EnumerateCells();
    while (enumerator.MoveNext())
    {
      if (((CellEditor) enumerator.Current).GetValueType() == CellKind3.Numeric)
        return true;
    }
    return false;
  }

  internal bool AllValid()
  {
    // Returns false at the first cell whose value type is not CellKind3.Numeric. An area with no
    // enumerated cells returns true.
    IEnumerator enumerator = this.EnumerateCells();
    while (enumerator.MoveNext())
    {
      if (((CellEditor) enumerator.Current).GetValueType() != CellKind3.Numeric)
        return false;
    }
    return true;
  }

  private void ApplyStyleToGraphics(CellFormat7 format)
  {
    // First collects the sheet graphics whose bounds intersect the area, storing each bounds value
    // so it is read only once. With none collected, it returns before the cell walk. Each cell of
    // the area is then handed to the collected graphic that FindGraphic reports as containing it.
    RangeItemCollection graphics = this.GetWorksheet().GetGraphics();
    Hashtable bounds = new Hashtable();
    int count = graphics.Count;
    for (int index = 0; index < count; ++index)
    {
      SheetGraphic graphic = graphics[index];
      CellRange6 graphicBounds = graphic.GetBounds();
      if (graphicBounds.Intersects(this.area))
        bounds.Add(graphic, graphicBounds);
    }
    count = bounds.Count;
    if (count == 0)
      return;
    for (int row = this.area.StartRow; row <= this.area.EndRow; ++row)
    {
      for (int column = this.area.StartColumn; column <= this.area.EndColumn; ++column)
      {
        SheetGraphic graphic = this.FindGraphic(bounds, row, column);
        if (graphic != null)
          graphic.ApplyStyle(row, column, format);
      }
    }
  }

  private SheetGraphic FindGraphic(Hashtable bounds, int row, int column)
  {
    // Searches the Hashtable keys in sequence and returns null when no bounds contain the cell.
    // Hashtable enumeration order is not defined, so when several collected graphics contain the
    // cell, this code does not fix which one is returned.
    IEnumerator enumerator = bounds.Keys.GetEnumerator();
    while (enumerator.MoveNext())
    {
      object current = enumerator.Current;
      if (((CellRange6) bounds[current]).Contains(row, column))
        return (SheetGraphic) current;
    }
    return null;
  }

  public void ApplyFormat(CellFormat7 format, bool applyOptions)
  {
    // Builds the flag set for the main overload. With applyOptions, the flags come from the format
    // itself through ApplyOptions. Otherwise only Flag26 is set, which sends the main overload
    // down the path that registers the whole format once and assigns its index to every cell.
    FlagSet4 flags = new FlagSet4();
    if (applyOptions)
      flags.ApplyOptions(format);
    else
      flags.Flag26(true);
    this.ApplyFormat(format, flags);
  }

  public void ApplyFormat(CellFormat7 format, FlagSet4 flags)
  {
    // Takes one of two paths chosen by Flag26: whole-style assignment by index, or per-cell
    // merging of the flagged parts through ChartFactory.MergeStyle. Both first mark the sheet,
    // give the format a workbook if it has none and call PrepareStyles. Both end by restyling the
    // intersecting graphics.
    this.sheet.SetModified(1);
    if (format.GetWorkbook() == null)
      format.SetWorkbook(this.sheet.GetWorkbook());
    CellRange6 range = this.area;
    RowCollection2 rows = this.sheet.GetRows();
    this.sheet.PrepareStyles();
    int lastRow = range.EndRow;
    // -1 is the index written when Flag26 is set but no format is given.
    int styleIndex = -1;
    if (flags.Flag26())
    {
      if (format != null)
        styleIndex = this.GetWorksheet().workbook.RegisterStyle(format);
    }
    // When the area includes the grid's last row, column records are styled too and the loop runs
    // to the sheet's max row.
    if (this.IsRowIncluded(this.sheet.workbook.GetSettings().IsLargeGrid() ? 1048575 : 65535))
    {
      // lastRow becomes the sheet's max row, so the cell loops below reach every row down to it,
      // not just the area's EndRow.
      lastRow = this.sheet.GetMaxRow();
      for (int column = range.StartColumn; column <= range.EndColumn; ++column)
      {
        // Under Flag26 the column record receives the registered index. Otherwise the column's own
        // style is merged with the flagged parts and stored back.
        ColumnInfo2 columnInfo = this.sheet.GetColumns()[column];
        if (flags.Flag26())
        {
          columnInfo.SetStyleIndex(styleIndex);
        }
        else
        {
          CellFormat7 columnStyle = columnInfo.CreateStyle();
          ChartFactory.MergeStyle(format, columnStyle, flags);
          columnInfo.SetStyle(columnStyle);
        }
      }
    }
    if (flags.Flag26())
    {
      // Index path: every cell in rows StartRow..lastRow is reached through the row from
      // GetCellWithOptions and its PeekCell, then given styleIndex.
      for (int row = range.StartRow; row <= lastRow; ++row)
      {
        Row rowData = rows.GetCellWithOptions(row, false, true, false);
        for (int column = range.StartColumn; column <= range.EndColumn; ++column)
        {
          CellEditor cell = rowData.PeekCell(column);
          // On the area's first row, unless that is row 0, a format carrying BorderFlags3.Borders
          // is applied to the cell as a style object before the index is set on the next line.
          if (row == range.StartRow && row != 0 && format.HasFlag(BorderFlags3.Borders))
            cell.ApplyStyle(format);
          cell.SetStyleIndex(styleIndex);
        }
      }
      this.ApplyStyleToGraphics(format);
      return;
    }
    // Merge path. cache maps a cell's original xf index to the stored format produced by merging,
    // so cells sharing a style merge only once. With no edge flags set, a 10x10 block whose 100
    // cells share xf 20 costs one merge and 99 index copies.
    Hashtable cache = new Hashtable();
    int key = 0;
    for (int row = range.StartRow; row <= lastRow; ++row)
    {
      Row rowData = rows.GetCellWithOptions(row, false, true, false);
      for (int column = range.StartColumn; column <= range.EndColumn; ++column)
      {
        CellEditor cell = rowData.PeekCell(column);
        // A cell on an edge whose side is flagged is merged on its own, because its result depends
        // on its position as well as its old style. The flags are Flag0 for the first column,
        // Flag1 for the last column, Flag2 for the first row, Flag3 for the last row, and Flag27
        // for all four. These results are not cached.
        if (column == range.StartColumn && (flags.Flag27() || flags.Flag0()) || (column == range.EndColumn && (flags.Flag27() || flags.Flag1()) || (row == range.StartRow && (flags.Flag27() || flags.Flag2()) || row == range.EndRow && (flags.Flag27() || flags.Flag3()))))
        {
          CellFormat7 edgeStyle = cell.CreateStyle();
          ChartFactory.MergeStyle(format, edgeStyle, flags);
          cell.ApplyStyle(edgeStyle);
        }
        else
        {
          key = cell.GetXfIndex();
          if (cache[key] != null)
          {
            cell.SetStyleIndex((int) cache[key]);
          }
          else
          {
            CellFormat7 cellStyle = cell.CreateStyle();
            // A style with neither a parent nor a name is marked standalone before merging; named
            // or parented styles are merged as they are.
            if (!cellStyle.HasParentStyle() && string.IsNullOrEmpty(cellStyle.GetName()))
              cellStyle.SetStandalone(true);
            ChartFactory.MergeStyle(format, cellStyle, flags);
            cell.ApplyStyleInternal(cellStyle);
            // The key is the original xf index, read before the merge. The value is the new stored
            // format, which later cells with the same original index receive directly.
            cache.Add(key, cell.GetStoredFormat());
          }
        }
      }
    }
    this.ApplyStyleToGraphics(format);
  }

  public void SetFormat(CellFormat7 format)
  {
    // Registers the format once and writes the resulting index to every cell; a null format writes
    // -1 to each cell. Unlike ApplyFormat, it does no merging and no column-record or graphics
    // handling.
    this.sheet.SetModified(1);
    int styleIndex = -1;
    if (format != null)
      styleIndex = this.sheet.GetWorkbook().RegisterStyle(format);
    this.ApplyFormatIndex(styleIndex);
  }

  internal void ApplyFormatIndex(int styleIndex)
  {
    // Creates any missing cell in the area before setting its index.
    CellRange6 range = this.area;
    for (int row = range.StartRow; row <= range.EndRow; ++row)
    {
      for (int column = range.StartColumn; column <= range.EndColumn; ++column)
        this.sheet.GetOrCreateCell(row, column, false).SetStyleIndex(styleIndex);
    }
  }

  public void SetOutlineBorder(BorderStyle2 lineStyle, Fill3 fill)
  {
    // Draws the frame of the area in one of four shapes. A single cell gets all four sides. A
    // single row gets top and bottom on every cell, left on the first and right on the last. A
    // single column mirrors that. A larger block is handled as top row, bottom row, left column
    // and right column. Corner cells are styled one by one; the runs between them use a cache
    // keyed on the original xf index.
    this.sheet.SetModified(1);
    CellFormat7 style = null;
    CellEditor cell = null;
    int row = this.area.StartRow;
    int column = this.area.StartColumn;
    if (this.area.StartRow == this.area.EndRow)
    {
      if (this.area.StartColumn == this.area.EndColumn)
      {
        cell = this.sheet.GetOrCreateCell(row, this.area.StartColumn, false);
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.LeftBorder, lineStyle, fill);
        style.SetBorder(BorderSide.RightBorder, lineStyle, fill);
        style.SetBorder(BorderSide.TopBorder, lineStyle, fill);
        style.SetBorder(BorderSide.BottomBorder, lineStyle, fill);
        cell.ApplyStyleInternal(style);
        return;
      }
      cell = this.sheet.GetOrCreateCell(row, this.area.StartColumn, false);
      style = cell.CreateStyle();
      style.SetBorder(BorderSide.LeftBorder, lineStyle, fill);
      style.SetBorder(BorderSide.TopBorder, lineStyle, fill);
      style.SetBorder(BorderSide.BottomBorder, lineStyle, fill);
      cell.ApplyStyleInternal(style);
      // Middle cells of a single-row area are only those strictly between the first and last
      // column, and each gets top and bottom.
      Hashtable rowCache = new Hashtable();
      for (column = this.area.StartColumn + 1; column < this.area.EndColumn; ++column)
      {
        cell = this.sheet.GetOrCreateCell(row, column, false);
        int key = cell.GetXfIndex();
        if (rowCache[key] != null)
        {
          cell.SetStyleIndex((int) rowCache[key]);
        }
        else
        {
          style = cell.CreateStyle();
          style.SetBorder(BorderSide.TopBorder, lineStyle, fill);
          style.SetBorder(BorderSide.BottomBorder, lineStyle, fill);
          cell.ApplyStyleInternal(style);
          rowCache.Add(key, cell.GetStoredFormat());
        }
      }
      // Styles the last cell of the row. A two-cell row has no middle cells and arrives here
      // straight after the first cell.
      cell = this.sheet.GetOrCreateCell(this.area.StartRow, this.area.EndColumn, false);
      style = cell.CreateStyle();
      style.SetBorder(BorderSide.RightBorder, lineStyle, fill);
      style.SetBorder(BorderSide.TopBorder, lineStyle, fill);
      style.SetBorder(BorderSide.BottomBorder, lineStyle, fill);
      cell.ApplyStyleInternal(style);
      return;
    }
    if (this.area.StartColumn == this.area.EndColumn)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      style = cell.CreateStyle();
      style.SetBorder(BorderSide.LeftBorder, lineStyle, fill);
      style.SetBorder(BorderSide.RightBorder, lineStyle, fill);
      style.SetBorder(BorderSide.TopBorder, lineStyle, fill);
      cell.ApplyStyleInternal(style);
      // Each run gets a new cache because a cached result encodes that run's particular sides.
      // Sharing one cache across runs would give cells the wrong borders.
      Hashtable columnCache = new Hashtable();
      for (row = this.area.StartRow + 1; row < this.area.EndRow; ++row)
      {
        cell = this.sheet.GetOrCreateCell(row, column, false);
        int key = cell.GetXfIndex();
        if (columnCache[key] != null)
        {
          cell.SetStyleIndex((int) columnCache[key]);
        }
        else
        {
          style = cell.CreateStyle();
          style.SetBorder(BorderSide.LeftBorder, lineStyle, fill);
          style.SetBorder(BorderSide.RightBorder, lineStyle, fill);
          cell.ApplyStyleInternal(style);
          columnCache.Add(key, cell.GetStoredFormat());
        }
      }
      // The loop ends with row equal to EndRow, so this styles the bottom cell of the column.
      cell = this.sheet.GetOrCreateCell(row, column, false);
      style = cell.CreateStyle();
      style.SetBorder(BorderSide.LeftBorder, lineStyle, fill);
      style.SetBorder(BorderSide.RightBorder, lineStyle, fill);
      style.SetBorder(BorderSide.BottomBorder, lineStyle, fill);
      cell.ApplyStyleInternal(style);
      return;
    }
    Hashtable cache = null;
    cell = this.sheet.GetOrCreateCell(row, column, false);
    style = cell.CreateStyle();
    style.SetBorder(BorderSide.LeftBorder, lineStyle, fill);
    style.SetBorder(BorderSide.TopBorder, lineStyle, fill);
    cell.ApplyStyleInternal(style);
    cache = new Hashtable();
    // Top-row interior. After this loop, column equals EndColumn, which the next block uses for
    // the top-right corner.
    ++column;
    for (; column < this.area.EndColumn; ++column)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      int key = cell.GetXfIndex();
      if (cache[key] != null)
      {
        cell.SetStyleIndex((int) cache[key]);
      }
      else
      {
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.TopBorder, lineStyle, fill);
        cell.ApplyStyleInternal(style);
        cache.Add(key, cell.GetStoredFormat());
      }
    }
    cell = this.sheet.GetOrCreateCell(row, column, false);
    style = cell.CreateStyle();
    style.SetBorder(BorderSide.RightBorder, lineStyle, fill);
    style.SetBorder(BorderSide.TopBorder, lineStyle, fill);
    cell.ApplyStyleInternal(style);
    // Bottom row: left corner, interior cells with a bottom side only, then the right corner. It
    // uses a fresh cache because its sides differ from the top run's.
    row = this.area.EndRow;
    column = this.area.StartColumn;
    cell = this.sheet.GetOrCreateCell(row, column, false);
    style = cell.CreateStyle();
    style.SetBorder(BorderSide.LeftBorder, lineStyle, fill);
    style.SetBorder(BorderSide.BottomBorder, lineStyle, fill);
    cell.ApplyStyleInternal(style);
    cache = new Hashtable();
    ++column;
    for (; column < this.area.EndColumn; ++column)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      int key = cell.GetXfIndex();
      if (cache[key] != null)
      {
        cell.SetStyleIndex((int) cache[key]);
      }
      else
      {
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.BottomBorder, lineStyle, fill);
        cell.ApplyStyleInternal(style);
        cache.Add(key, cell.GetStoredFormat());
      }
    }
    cell = this.sheet.GetOrCreateCell(row, column, false);
    style = cell.CreateStyle();
    style.SetBorder(BorderSide.RightBorder, lineStyle, fill);
    style.SetBorder(BorderSide.BottomBorder, lineStyle, fill);
    cell.ApplyStyleInternal(style);
    // The left and right edges cover only the rows strictly between the first and last rows, since
    // the corners are done already; a two-row block has none.
    row = this.area.StartRow + 1;
    column = this.area.StartColumn;
    cache = new Hashtable();
    for (; row < this.area.EndRow; ++row)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      int key = cell.GetXfIndex();
      if (cache[key] != null)
      {
        cell.SetStyleIndex((int) cache[key]);
      }
      else
      {
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.LeftBorder, lineStyle, fill);
        cell.ApplyStyleInternal(style);
        cache.Add(key, cell.GetStoredFormat());
      }
    }
    row = this.area.StartRow + 1;
    column = this.area.EndColumn;
    cache = new Hashtable();
    for (; row < this.area.EndRow; ++row)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      int key = cell.GetXfIndex();
      if (cache[key] != null)
      {
        cell.SetStyleIndex((int) cache[key]);
      }
      else
      {
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.RightBorder, lineStyle, fill);
        cell.ApplyStyleInternal(style);
        cache.Add(key, cell.GetStoredFormat());
      }
    }
  }

  public void SetOutlineBorder(BorderStyle2 lineStyle, Color color)
  {
    // Builds a fill from the sheet's limits object, sets its color and delegates to the Fill3
    // overload.
    Fill3 fill = this.GetWorksheet().GetLimits().CreateFill();
    fill.SetColor(color);
    this.SetOutlineBorder(lineStyle, fill);
  }

  public void SetOutlineBorder(BorderStyle2[] lineStyles, Color[] colors)
  {
    // Walks the frame like the Fill3 overload, but takes a style and color for each side by fixed
    // index: 0 top, 1 bottom, 2 left, 3 right. Both arrays therefore need at least four entries.
    this.sheet.SetModified(1);
    CellFormat7 style = null;
    CellEditor cell = null;
    int row = this.area.StartRow;
    int column = this.area.StartColumn;
    if (this.area.StartRow == this.area.EndRow)
    {
      if (this.area.StartColumn == this.area.EndColumn)
      {
        cell = this.sheet.GetOrCreateCell(row, this.area.StartColumn, false);
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.LeftBorder, lineStyles[2], colors[2]);
        style.SetBorder(BorderSide.RightBorder, lineStyles[3], colors[3]);
        style.SetBorder(BorderSide.TopBorder, lineStyles[0], colors[0]);
        style.SetBorder(BorderSide.BottomBorder, lineStyles[1], colors[1]);
        cell.ApplyStyleInternal(style);
        return;
      }
      cell = this.sheet.GetOrCreateCell(row, this.area.StartColumn, false);
      style = cell.CreateStyle();
      style.SetBorder(BorderSide.LeftBorder, lineStyles[2], colors[2]);
      style.SetBorder(BorderSide.TopBorder, lineStyles[0], colors[0]);
      style.SetBorder(BorderSide.BottomBorder, lineStyles[1], colors[1]);
      cell.ApplyStyleInternal(style);
      Hashtable rowCache = new Hashtable();
      for (column = this.area.StartColumn + 1; column < this.area.EndColumn; ++column)
      {
        cell = this.sheet.GetOrCreateCell(row, column, false);
        int key = cell.GetXfIndex();
        if (rowCache[key] != null)
        {
          cell.SetStyleIndex((int) rowCache[key]);
        }
        else
        {
          style = cell.CreateStyle();
          style.SetBorder(BorderSide.TopBorder, lineStyles[0], colors[0]);
          style.SetBorder(BorderSide.BottomBorder, lineStyles[1], colors[1]);
          cell.ApplyStyleInternal(style);
          rowCache.Add(key, cell.GetStoredFormat());
        }
      }
      cell = this.sheet.GetOrCreateCell(this.area.StartRow, this.area.EndColumn, false);
      style = cell.CreateStyle();
      style.SetBorder(BorderSide.RightBorder, lineStyles[3], colors[3]);
      style.SetBorder(BorderSide.TopBorder, lineStyles[0], colors[0]);
      style.SetBorder(BorderSide.BottomBorder, lineStyles[1], colors[1]);
      cell.ApplyStyleInternal(style);
      return;
    }
    if (this.area.StartColumn == this.area.EndColumn)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      style = cell.CreateStyle();
      style.SetBorder(BorderSide.LeftBorder, lineStyles[2], colors[2]);
      style.SetBorder(BorderSide.RightBorder, lineStyles[3], colors[3]);
      style.SetBorder(BorderSide.TopBorder, lineStyles[0], colors[0]);
      cell.ApplyStyleInternal(style);
      Hashtable columnCache = new Hashtable();
      for (row = this.area.StartRow + 1; row < this.area.EndRow; ++row)
      {
        cell = this.sheet.GetOrCreateCell(row, column, false);
        int key = cell.GetXfIndex();
        if (columnCache[key] != null)
        {
          cell.SetStyleIndex((int) columnCache[key]);
        }
        else
        {
          style = cell.CreateStyle();
          style.SetBorder(BorderSide.LeftBorder, lineStyles[2], colors[2]);
          style.SetBorder(BorderSide.RightBorder, lineStyles[3], colors[3]);
          cell.ApplyStyleInternal(style);
          columnCache.Add(key, cell.GetStoredFormat());
        }
      }
      cell = this.sheet.GetOrCreateCell(row, column, false);
      style = cell.CreateStyle();
      style.SetBorder(BorderSide.LeftBorder, lineStyles[2], colors[2]);
      style.SetBorder(BorderSide.RightBorder, lineStyles[3], colors[3]);
      style.SetBorder(BorderSide.BottomBorder, lineStyles[1], colors[1]);
      cell.ApplyStyleInternal(style);
      return;
    }
    Hashtable cache = null;
    cell = this.sheet.GetOrCreateCell(row, column, false);
    style = cell.CreateStyle();
    style.SetBorder(BorderSide.LeftBorder, lineStyles[2], colors[2]);
    style.SetBorder(BorderSide.TopBorder, lineStyles[0], colors[0]);
    cell.ApplyStyleInternal(style);
    cache = new Hashtable();
    ++column;
    for (; column < this.area.EndColumn; ++column)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      int key = cell.GetXfIndex();
      if (cache[key] != null)
      {
        cell.SetStyleIndex((int) cache[key]);
      }
      else
      {
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.TopBorder, lineStyles[0], colors[0]);
        cell.ApplyStyleInternal(style);
        cache.Add(key, cell.GetStoredFormat());
      }
    }
    cell = this.sheet.GetOrCreateCell(row, column, false);
    style = cell.CreateStyle();
    style.SetBorder(BorderSide.RightBorder, lineStyles[3], colors[3]);
    style.SetBorder(BorderSide.TopBorder, lineStyles[0], colors[0]);
    cell.ApplyStyleInternal(style);
    row = this.area.EndRow;
    column = this.area.StartColumn;
    cell = this.sheet.GetOrCreateCell(row, column, false);
    style = cell.CreateStyle();
    style.SetBorder(BorderSide.LeftBorder, lineStyles[2], colors[2]);
    style.SetBorder(BorderSide.BottomBorder, lineStyles[1], colors[1]);
    cell.ApplyStyleInternal(style);
    cache = new Hashtable();
    ++column;
    for (; column < this.area.EndColumn; ++column)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      int key = cell.GetXfIndex();
      if (cache[key] != null)
      {
        cell.SetStyleIndex((int) cache[key]);
      }
      else
      {
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.BottomBorder, lineStyles[1], colors[1]);
        cell.ApplyStyleInternal(style);
        cache.Add(key, cell.GetStoredFormat());
      }
    }
    cell = this.sheet.GetOrCreateCell(row, column, false);
    style = cell.CreateStyle();
    style.SetBorder(BorderSide.RightBorder, lineStyles[3], colors[3]);
    style.SetBorder(BorderSide.BottomBorder, lineStyles[1], colors[1]);
    cell.ApplyStyleInternal(style);
    row = this.area.StartRow + 1;
    column = this.area.StartColumn;
    cache = new Hashtable();
    for (; row < this.area.EndRow; ++row)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      int key = cell.GetXfIndex();
      if (cache[key] != null)
      {
        cell.SetStyleIndex((int) cache[key]);
      }
      else
      {
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.LeftBorder, lineStyles[2], colors[2]);
        cell.ApplyStyleInternal(style);
        cache.Add(key, cell.GetStoredFormat());
      }
    }
    row = this.area.StartRow + 1;
    column = this.area.EndColumn;
    cache = new Hashtable();
    for (; row < this.area.EndRow; ++row)
    {
      cell = this.sheet.GetOrCreateCell(row, column, false);
      int key = cell.GetXfIndex();
      if (cache[key] != null)
      {
        cell.SetStyleIndex((int) cache[key]);
      }
      else
      {
        style = cell.CreateStyle();
        style.SetBorder(BorderSide.RightBorder, lineStyles[3], colors[3]);
        cell.ApplyStyleInternal(style);
        cache.Add(key, cell.GetStoredFormat());
      }
    }
  }

  private void SetCellBorder(CellEditor cell, Hashtable cache, BorderSide side, BorderStyle2 lineStyle, CellColor color)
  {
    // Writes one border side through the cache. A cell whose original xf index is already cached
    // just takes the stored index. Otherwise only the given side is changed on a new style, and
    // the result is recorded. The top-side pass of SetBorder uses it for both the top row and the
    // cells above it.
    int key = cell.GetXfIndex();
    if (cache[key] != null)
    {
      cell.SetStyleIndex((int) cache[key]);
      return;
    }
    CellFormat7 style = cell.CreateStyle();
    BorderLine line = style.GetBorders()[side];
    line.SetStyle(lineStyle);
    line.color = color;
    cell.ApplyStyleInternal(style);
    cache.Add(key, cell.GetStoredFormat());
  }

  private static FlagSet4 CreateBorderFlags(BorderSide side)
  {
    // Maps one side to the flag that the merge path in ApplyFormat reads for it: Left to Flag0,
    // Right to Flag1, Top to Flag2, Bottom to Flag3. Any other value, such as a combination of
    // sides, yields a set with no flag on.
    FlagSet4 flags = new FlagSet4();
    switch (side)
    {
      case BorderSide.TopBorder:
        flags.Flag2(true);
        break;
      case BorderSide.LeftBorder:
        flags.Flag0(true);
        break;
      case BorderSide.RightBorder:
        flags.Flag1(true);
        break;
      case BorderSide.BottomBorder:
        flags.Flag3(true);
        break;
    }
    return flags;
  }

  public void SetBorder(BorderSide side, BorderStyle2 lineStyle, Fill3 fill)
  {
    // Handles three cases. An area reaching the last column with a top or bottom side writes the
    // border to the row record, and the opposite side to the neighbouring row. An area reaching
    // the last row with a left or right side does the same on column records. Otherwise side is
    // treated as a set of flags, and each contained side is written cell by cell.
    if (this.IsColumnIncluded(16383))
    {
      if (side == BorderSide.TopBorder || side == BorderSide.BottomBorder)
      {
        CellFormat7 rowStyle = new CellFormat7(this.sheet.GetWorkbook());
        FlagSet4 rowFlags = CreateBorderFlags(side);
        rowStyle.GetBorders()[side].SetStyle(lineStyle);
        rowStyle.GetBorders()[side].color = fill.color;
        // The row record of the area's top or bottom row gets the border. For Top with StartRow 5,
        // row 5 gets a top border, and then row 4 gets a bottom border.
        int row = side == BorderSide.TopBorder ? this.area.StartRow : this.area.EndRow;
        this.sheet.GetRows()[row].WriteBorders(rowStyle, rowFlags);
        row = side == BorderSide.TopBorder ? this.area.StartRow - 1 : this.area.EndRow + 1;
        Row neighbour = null;
        // The neighbour row is considered only inside rows 0..1048575. GetCellWithOptions is
        // called with its first argument true, and a null result skips the neighbour.
        if (row >= 0)
        {
          if (row <= 1048575)
            neighbour = this.sheet.GetRows().GetCellWithOptions(row, true, true, false);
        }
        if (neighbour != null)
        {
          BorderSide opposite = side == BorderSide.TopBorder ? BorderSide.BottomBorder : BorderSide.TopBorder;
          rowStyle = new CellFormat7(this.sheet.GetWorkbook());
          rowFlags = CreateBorderFlags(opposite);
          rowStyle.GetBorders()[opposite].SetStyle(lineStyle);
          rowStyle.GetBorders()[opposite].color = fill.color;
          neighbour.WriteBorders(rowStyle, rowFlags);
        }
        return;
      }
    }
    if (this.IsRowIncluded(1048575))
    {
      if (side == BorderSide.LeftBorder || side == BorderSide.RightBorder)
      {
        CellFormat7 columnStyle = new CellFormat7(this.sheet.GetWorkbook());
        FlagSet4 columnFlags = CreateBorderFlags(side);
        columnStyle.GetBorders()[side].SetStyle(lineStyle);
        columnStyle.GetBorders()[side].color = fill.color;
        int column = side == BorderSide.LeftBorder ? this.area.StartColumn : this.area.EndColumn;
        ColumnInfo2 columnInfo = this.sheet.GetColumns()[column];
        columnInfo.ApplyBorders(columnStyle, columnFlags);
        column = side == BorderSide.LeftBorder ? this.area.StartColumn - 1 : this.area.EndColumn + 1;
        columnInfo = null;
        // The neighbour column is considered only inside 0..16383, and only if Find returns an
        // existing record; no record is created for it.
        if (column >= 0 && column <= 16383)
          columnInfo = this.sheet.GetColumns().Find(column);
        if (columnInfo != null)
        {
          BorderSide opposite = side == BorderSide.LeftBorder ? BorderSide.RightBorder : BorderSide.LeftBorder;
          columnStyle = new CellFormat7(this.sheet.GetWorkbook());
          columnFlags = CreateBorderFlags(opposite);
          columnStyle.GetBorders()[opposite].SetStyle(lineStyle);
          columnStyle.GetBorders()[opposite].color = fill.color;
          columnInfo.ApplyBorders(columnStyle, columnFlags);
        }
        return;
      }
    }
    BorderSide[] sides = new BorderSide[] { BorderSide.LeftBorder, BorderSide.RightBorder, BorderSide.TopBorder, BorderSide.BottomBorder };
    for (int index = 0; index < sides.Length; ++index)
    {
      // side may combine flags, so each of the four sides is tested in turn: Left|Top runs the
      // left pass and then the top pass, each with new caches.
      if ((side & sides[index]) == sides[index])
      {
        CellFormat7 style = null;
        CellRange6 range = this.area;
        Hashtable cache = new Hashtable();
        Hashtable neighbourCache = new Hashtable();
        switch (sides[index])
        {
          case BorderSide.TopBorder:
            for (int column = range.StartColumn; column <= range.EndColumn; ++column)
            {
              CellEditor topCell = this.sheet.GetOrCreateCell(range.StartRow, column, false);
              this.SetCellBorder(topCell, cache, BorderSide.TopBorder, lineStyle, fill.color);
              if (range.StartRow != 0)
              {
                // The top pass also gives the cell above a bottom border. It uses a separate cache
                // because those cells get a different side. GetOrCreateCell is called with true
                // here, and a null result is skipped.
                topCell = this.sheet.GetOrCreateCell(range.StartRow - 1, column, true);
                if (topCell != null)
                  this.SetCellBorder(topCell, neighbourCache, BorderSide.BottomBorder, lineStyle, fill.color);
              }
            }
            continue;
          case BorderSide.BottomBorder:
            for (int column = range.StartColumn; column <= range.EndColumn; ++column)
            {
              // The bottom, left and right passes inline the same cached write as SetCellBorder
              // and leave neighbouring cells untouched.
              CellEditor bottomCell = this.sheet.GetOrCreateCell(range.EndRow, column, false);
              int key = bottomCell.GetXfIndex();
              if (cache[key] != null)
              {
                bottomCell.SetStyleIndex((int) cache[key]);
              }
              else
              {
                style = bottomCell.CreateStyle();
                BorderLine line = style.GetBorders()[BorderSide.BottomBorder];
                line.SetStyle(lineStyle);
                line.color = fill.color;
                bottomCell.ApplyStyleInternal(style);
                cache.Add(key, bottomCell.GetStoredFormat());
              }
            }
            continue;
          case BorderSide.LeftBorder:
            for (int row = range.StartRow; row <= range.EndRow; ++row)
            {
              CellEditor leftCell = this.sheet.GetOrCreateCell(row, range.StartColumn, false);
              int key = leftCell.GetXfIndex();
              if (cache[key] != null)
              {
                leftCell.SetStyleIndex((int) cache[key]);
              }
              else
              {
                style = leftCell.CreateStyle();
                BorderLine line = style.GetBorders()[BorderSide.LeftBorder];
                line.SetStyle(lineStyle);
                line.color = fill.color;
                leftCell.ApplyStyleInternal(style);
                cache.Add(key, leftCell.GetStoredFormat());
              }
            }
            continue;
          case BorderSide.RightBorder:
            for (int row = range.StartRow; row <= range.EndRow; ++row)
            {
              CellEditor rightCell = this.sheet.GetOrCreateCell(row, range.EndColumn, false);
              int key = rightCell.GetXfIndex();
              if (cache[key] != null)
              {
                rightCell.SetStyleIndex((int) cache[key]);
              }
              else
              {
                style = rightCell.CreateStyle();
                BorderLine line = style.GetBorders()[BorderSide.RightBorder];
                line.SetStyle(lineStyle);
                line.color = fill.color;
                rightCell.ApplyStyleInternal(style);
                cache.Add(key, rightCell.GetStoredFormat());
              }
            }
            continue;
          default:
            return;
        }
      }
    }
  }

  public void SetBorder(BorderSide side, BorderStyle2 lineStyle, Color color)
  {
    // Color overload: builds a Fill3 from the sheet's limits, sets its color and delegates.
    Fill3 fill = this.GetWorksheet().GetLimits().CreateFill();
    fill.SetColor(color);
    this.SetBorder(side, lineStyle, fill);
  }

  public void SetInsideBorder(BorderSide side, BorderStyle2 lineStyle, Fill3 fill)
  {
    // Draws lines between cells only. A one-cell area, or a side with neither Horizontal nor
    // Vertical set, returns without marking the sheet. The area is handled as first row, middle
    // rows and last row.
    if (this.Width() * this.Height() == 1)
      return;
    bool horizontal = (side & BorderSide.Horizontal) != 0;
    bool vertical = (side & BorderSide.Vertical) != 0;
    if (!horizontal)
    {
      if (!vertical)
        return;
    }
    this.sheet.SetModified(1);
    int firstRow = this.area.StartRow;
    int lastRow = this.area.EndRow;
    Row rowData = this.sheet.GetRows()[firstRow];
    Hashtable cache = new Hashtable();
    for (int column = this.area.StartColumn; column <= this.area.EndColumn; ++column)
    {
      // Only inner columns use the cache. Edge columns get only one vertical side from
      // SetVerticalBorder, so their result differs from an inner cell with the same stored format.
      bool inner = column != this.area.StartColumn && column != this.area.EndColumn;
      CellEditor cell = rowData.LoadCell(column, false, true);
      int key = cell.GetStoredFormat();
      if (inner)
      {
        object cached = cache[key];
        if (cached != null)
        {
          cell.SetStyleIndex((int) cached);
          continue;
        }
      }
      // The first row gets a bottom line when there are several rows, plus its vertical lines.
      CellFormat7 style = cell.CloneStyle(false);
      if (firstRow != lastRow && horizontal)
        style.GetBorders()[BorderSide.BottomBorder].Set(lineStyle, fill.color);
      if (vertical)
        this.SetVerticalBorder(column, style, lineStyle, fill);
      cell.ApplyStyleInternal(style);
      if (inner)
        cache[key] = cell.GetStoredFormat();
    }
    // A single-row area is finished once its vertical lines are drawn.
    if (firstRow == lastRow)
      return;
    // The cache is cleared between row groups, because the first, middle and last rows get
    // different horizontal sides.
    cache.Clear();
    for (int row = firstRow + 1; row < this.area.EndRow; ++row)
    {
      rowData = this.sheet.GetRows()[row];
      for (int column = this.area.StartColumn; column <= this.area.EndColumn; ++column)
      {
        bool inner = column != this.area.StartColumn && column != this.area.EndColumn;
        CellEditor cell = rowData.LoadCell(column, false, true);
        int key = cell.GetStoredFormat();
        if (inner)
        {
          object cached = cache[key];
          if (cached != null)
          {
            cell.SetStyleIndex((int) cached);
            continue;
          }
        }
        CellFormat7 style = cell.CloneStyle(false);
        // Middle rows get both a top and a bottom line.
        if (firstRow != lastRow && horizontal)
        {
          style.GetBorders()[BorderSide.TopBorder].Set(lineStyle, fill.color);
          style.GetBorders()[BorderSide.BottomBorder].Set(lineStyle, fill.color);
        }
        if (vertical)
          this.SetVerticalBorder(column, style, lineStyle, fill);
        cell.ApplyStyleInternal(style);
        if (inner)
          cache[key] = cell.GetStoredFormat();
      }
    }
    cache.Clear();
    rowData = this.sheet.GetRows()[lastRow];
    for (int column = this.area.StartColumn; column <= this.area.EndColumn; ++column)
    {
      bool inner = column != this.area.StartColumn && column != this.area.EndColumn;
      CellEditor cell = rowData.LoadCell(column, false, true);
      int key = cell.GetStoredFormat();
      if (inner)
      {
        object cached = cache[key];
        if (cached != null)
        {
          cell.SetStyleIndex((int) cached);
          continue;
        }
      }
      // The last row gets only a top line, so the area's bottom edge is left untouched.
      CellFormat7 style = cell.CloneStyle(false);
      if (firstRow != lastRow && horizontal)
        style.GetBorders()[BorderSide.TopBorder].Set(lineStyle, fill.color);
      if (vertical)
        this.SetVerticalBorder(column, style, lineStyle, fill);
      cell.ApplyStyleInternal(style);
      if (inner)
        cache[key] = cell.GetStoredFormat();
    }
  }

  private void SetVerticalBorder(int column, CellFormat7 style, BorderStyle2 lineStyle, Fill3 fill)
  {
    // For columns 2..5: column 2 gets a right line, 3 and 4 get left and right, and 5 gets a left
    // line. A single-column area gets none, since its only column is both first and last.
    if (column == this.area.StartColumn)
    {
      if (column != this.area.EndColumn)
        style.GetBorders()[BorderSide.RightBorder].Set(lineStyle, fill.color);
      return;
    }
    if (column == this.area.EndColumn)
    {
      style.GetBorders()[BorderSide.LeftBorder].Set(lineStyle, fill.color);
      return;
    }
    style.GetBorders()[BorderSide.LeftBorder].Set(lineStyle, fill.color);
    style.GetBorders()[BorderSide.RightBorder].Set(lineStyle, fill.color);
  }

  public double ColumnWidth()
  {
    // Width of the area's first column, StartColumn.
    return this.sheet.GetColumnWidth(this.FirstRow());
  }

  public void SetHeight(double value)
  {
    // Uses value as the width of every column in the area and marks the sheet with 8. An area of
    // 16384 or more columns goes through SetAllColumnWidths instead of the per-column loop. Value
    // is not range-checked here.
    this.sheet.SetModified(8);
    if (this.Height() < 16384)
    {
      CellRange6 range = this.area;
      for (int column = range.StartColumn; column <= range.EndColumn; ++column)
        this.sheet.SetColumnWidth(column, value);
      return;
    }
    this.sheet.SetAllColumnWidths(value);
  }

  public double RowHeight()
  {
    // Height of the area's first row, StartRow.
    return this.sheet.GetRowHeight(this.FirstColumn());
  }

  public void SetWidth(double value)
  {
    // Uses value as the height of every row. A value outside 0..409 throws before anything is
    // marked. An area of 1048576 or more rows takes the SetAllRowHeights path.
    if (value < 0.0 || value > 409.0)
      throw new ArgumentOutOfRangeException();
    this.sheet.SetModified(4);
    if (this.Width() < 1048576)
    {
      CellRange6 range = this.area;
      for (int row = range.StartRow; row <= range.EndRow; ++row)
        this.sheet.SetRowHeight(row, value);
      return;
    }
    this.sheet.SetAllRowHeights(value);
  }

  internal void Assign(CellRange4 other)
  {
    // Copies only the bounds and the style name. sheet is readonly and Tag is not copied, so the
    // two objects may still refer to different sheets.
    this.area = other.area;
    this.styleName = other.StyleName();
  }

  private void MoveColumnInfo(int from, int to)
  {
    // Moves a column record from one index to another: an existing record at from is removed and
    // copied into the record at to. With nothing at from, any record at to is removed, so the
    // destination ends up matching the empty source.
    int index = this.sheet.GetColumns().IndexOf(from);
    if (index > -1)
    {
      ColumnInfo2 columnInfo = this.sheet.GetColumns().GetAt(index);
      this.sheet.GetColumns().RemoveAt(index);
      this.sheet.GetColumns()[to].CopyFrom(columnInfo);
      return;
    }
    index = this.sheet.GetColumns().IndexOf(to);
    if (index > -1)
      this.sheet.GetColumns().RemoveAt(index);
  }

  private void MoveRowInfo(int from, int to)
  {
    // Works like MoveColumnInfo for row records. GetRowHeight serves as a lookup that returns a
    // record position or -1.
    int index = this.sheet.GetRows().GetRowHeight(from);
    if (index != -1)
    {
      Row rowData = this.sheet.GetRows().GetRow(index);
      this.sheet.GetRows().RemoveRow(index);
      this.sheet.GetRows().GetCellWithOptions(to, false, true, false).CopyCellFrom(rowData);
      return;
    }
    index = this.sheet.GetRows().GetRowHeight(to);
    if (index != -1)
      this.sheet.GetRows().RemoveRow(index);
  }

  private void MoveCell(int rowOffset, int columnOffset, int targetRow, int targetColumn)
  {
    // Moves the cell at the given offset from the area's top-left to the same offset from
    // targetRow, targetColumn. A source cell is copied into the target cell, which is created if
    // needed; its formula tokens are adjusted, and then the source is removed. With no source
    // cell, the target cell is removed so the destination matches the gap.
    CellEditor source = this.sheet.GetCell(this.area.StartRow + rowOffset, this.area.StartColumn + columnOffset);
    if (source != null)
    {
      source.UpdateReferencedFormulas();
      // A negative result encodes an insertion point as -index - 1: -4 means a new row record goes
      // in at position 3.
      int index = this.sheet.GetRows().GetStyleIndex(targetRow + rowOffset);
      CellEditor target;
      if (index < 0)
      {
        // Both insertion branches call source.Reposition() before the copy. The branch that reuses
        // an existing target cell does not, since nothing was inserted.
        target = this.sheet.GetRows().GetOrCreateCell(targetRow + rowOffset, -index - 1, true).LoadCell(targetColumn + columnOffset, false, true);
        source.Reposition();
      }
      else
      {
        Row rowData = this.sheet.GetRows().GetCell(index, false);
        // Uses the same -index - 1 convention for the cell's position within the row.
        index = rowData.Data.LowerBound(targetColumn + columnOffset);
        if (index < 0)
        {
          target = rowData.CreateCell(this.sheet.GetRows(), targetColumn + columnOffset, -index - 1, true, true);
          source.Reposition();
        }
        else
          target = rowData.FetchCell(index);
      }
      CopyContext context = new CopyContext(CopyScope.Range, source, target);
      target.CopyCellFrom(source, context);
      // Rewrites the moved formula's tokens for the move from this.area to the target position.
      if (target.HasFormula())
        PayloadRouter.WriteRecordSimple(this.area, targetRow, targetColumn, this.sheet.workbook, true, target.GetFormula().tokens, -1, -1);
      // Removes the source cell only after the copy. MoveTo chooses the call order for overlapping
      // moves so that a source cell is not overwritten before this point.
      this.sheet.RemoveCell(this.area.StartRow + rowOffset, this.area.StartColumn + columnOffset);
      return;
    }
    this.sheet.RemoveCell(targetRow + rowOffset, targetColumn + columnOffset);
  }

  public void MoveTo(int row, int column)
  {
    // Moves the area's cells so that its top-left lands at row, column. It then updates formulas,
    // names and sheet collections and finally rebinds this object's area to the new place. A move
    // to the current position returns before anything is marked.
    if (row == this.area.StartRow && column == this.area.StartColumn)
      return;
    this.sheet.SetModified(2);
    this.sheet.GetWorkbook().GetSettings().Refresh();
    CellRange4 target = new CellRange4(row, column, this.Width(), this.Height(), this.sheet);
    bool overlapping = false;
    int rowCount = this.Width();
    int columnCount = this.Height();
    // Column records move only when the range spans every row of the grid, and row records only
    // when it spans every column. When moving forward, records are processed from the far end, so
    // none is overwritten before it is read.
    if (this.Width() == (this.sheet.workbook.GetSettings().IsLargeGrid() ? 1048576 : 65536))
    {
      if (this.area.StartColumn < column)
      {
        for (int index = columnCount - 1; index >= 0; --index)
          this.MoveColumnInfo(this.area.StartColumn + index, column + index);
      }
      else
      {
        for (int index = 0; index < columnCount; ++index)
          this.MoveColumnInfo(this.area.StartColumn + index, column + index);
      }
    }
    if (this.Height() == (this.sheet.workbook.GetSettings().IsLargeGrid() ? 16384 : 256))
    {
      if (this.area.StartRow < row)
      {
        for (int index = rowCount - 1; index >= 0; --index)
          this.MoveRowInfo(this.area.StartRow + index, row + index);
      }
      else
      {
        for (int index = 0; index < rowCount; ++index)
          this.MoveRowInfo(this.area.StartRow + index, row + index);
      }
    }
    // The destination start lies inside the source but is not its top-left. Cells are then moved
    // from the bottom-right backwards: moving rows 2..4 to row 3 moves row 4 to 5, then 3 to 4,
    // then 2 to 3, so no cell is overwritten before it is read.
    if (row > this.area.StartRow && row <= this.area.EndRow && column >= this.area.StartColumn && column <= this.area.EndColumn || row >= this.area.StartRow && row <= this.area.EndRow && column > this.area.StartColumn && column <= this.area.EndColumn)
    {
      overlapping = true;
      for (int rowOffset = rowCount - 1; rowOffset >= 0; --rowOffset)
      {
        for (int columnOffset = columnCount - 1; columnOffset >= 0; --columnOffset)
          this.MoveCell(rowOffset, columnOffset, row, column);
      }
    }
    // Destinations not caught by the test above are moved in forward, row-major order.
    if (!overlapping)
    {
      for (int rowOffset = 0; rowOffset < rowCount; ++rowOffset)
      {
        for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
          this.MoveCell(rowOffset, columnOffset, row, column);
      }
    }
    // Formulas on this sheet outside the destination block have their tokens rewritten for the
    // move; cells inside it were handled by MoveCell. Shared formulas (IsValueFalse) are also
    // encoded again through PartitionEncoder, using a reader from the settings.
    BinaryReader2 reader = this.sheet.workbook.GetSettings().CreateReader();
    for (int rowIndex = 0; rowIndex < this.sheet.GetRows().GetRowCount(); ++rowIndex)
    {
      Row rowData = this.sheet.GetRows().GetRow(rowIndex);
      for (int cellIndex = 0; cellIndex < rowData.GetCellCount(); ++cellIndex)
      {
        CellEditor cell = rowData.GetCell(cellIndex);
        if (cell.HasFormula())
        {
          if (cell.GetRow() < row || cell.GetRow() > target.area.EndRow || cell.GetColumn() < column || cell.GetColumn() > target.area.EndColumn)
          {
            FormulaCell2 formula = cell.GetFormula();
            if (formula.IsValueFalse())
            {
              FormulaCell4 shared = (FormulaCell4) (object) formula;
              PayloadRouter.WriteRecordSimple(this.area, row, column, this.sheet.workbook, true, shared.GetTokens(), -1, -1);
              PartitionEncoder.EncodeRoot(this.sheet, shared, reader);
            }
            else
            {
              if (formula.IsFormulaCell())
                PayloadRouter.WriteRecordSimple(this.area, row, column, this.sheet.workbook, true, ((FormulaCell4) (object) formula).GetTokens(), -1, -1);
              PayloadRouter.WriteRecordSimple(this.area, row, column, this.sheet.workbook, true, formula.tokens, -1, -1);
            }
          }
        }
      }
    }
    // Formulas on every other sheet of the workbook are rewritten with the same call, but with its
    // fourth argument false.
    foreach (Worksheet3 other in this.sheet.GetWorkbook())
    {
      if ((object) other != (object) this.sheet.workbook)
      {
        foreach (CellEditor cell in other.GetCells())
        {
          if (cell.HasFormula())
          {
            FormulaCell2 formula = cell.GetFormula();
            if (formula.IsFormulaCell())
              PayloadRouter.WriteRecordSimple(this.area, row, column, this.sheet.workbook, false, ((FormulaCell4) (object) formula).GetTokens(), -1, -1);
            else
              PayloadRouter.WriteRecordSimple(this.area, row, column, this.sheet.workbook, false, formula.tokens, -1, -1);
          }
        }
      }
    }
    Worksheet3 worksheet = this.sheet.workbook;
    CopyContext context = new CopyContext(CopyScope.Range, worksheet, worksheet, null);
    // Protected ranges, conditional formats, validations and merged areas are moved from the old
    // area to the target. Conditional formats are copied to the target and then removed from the
    // old area.
    if (worksheet.protectedRanges != null)
      worksheet.GetProtectedRanges().Move(this.area, target.area);
    if (worksheet.GetConditionalFormats().Count > 0)
    {
      worksheet.GetConditionalFormats().CopyFrom(worksheet.GetConditionalFormats(), this.area, target.area, context, false);
      worksheet.GetConditionalFormats().RemoveArea(this.area);
    }
    // Each name that has tokens gets them rewritten in place through the byte array, stored back,
    // and its cache reset.
    EntryCollection13 names = worksheet.workbook.GetNames();
    for (int index = 0; index < names.Count; ++index)
    {
      NameEntry entry = names[index];
      byte[] tokens = entry.GetTokens();
      if (tokens != null)
      {
        PayloadRouter.WriteRecordSimple(this.area, row, column, this.sheet.workbook, true, tokens, -1, -1);
        entry.SetTokens(tokens);
        entry.cache.Reset();
      }
    }
    worksheet.GetValidations().Move(this.area, row - this.area.StartRow, column - this.area.StartColumn);
    this.sheet.mergedAreas.Move(this.area, rowCount, columnCount, row, column);
    // The area is rebuilt only here, after every update above has used the old bounds in
    // this.area.
    this.area = default(CellRange6);
    this.area.StartRow = row;
    this.area.StartColumn = column;
    this.area.EndRow = row + rowCount - 1;
    this.area.EndColumn = column + columnCount - 1;
    // Applying the style name again points its name entry at the new bounds.
    if (this.styleName != null)
      this.ApplyStyle(this.styleName);
  }

  public void MergeInto(CellRange4 source)
  {
    // Copies from source into this area through Copy with CopyOptions2.Values.
    ViewState2 options = new ViewState2();
    options.SetStatus(CopyOptions2.Values);
    this.Copy(source, options);
  }

  public void SplitInto(CellRange4 source)
  {
    // Same as MergeInto, but with CopyOptions2.Formulas.
    ViewState2 options = new ViewState2();
    options.SetStatus(CopyOptions2.Formulas);
    this.Copy(source, options);
  }

  internal void RefreshTables(CellRange6 range, ViewState2 options)
  {
    // For the listed content-writing modes, each table of the sheet that has a header row gets
    // RefreshHeaders when its first row lies inside range's rows and its columns overlap range's
    // columns. Other modes, such as Formats, leave tables alone.
    switch (options.GetStatus())
    {
      case CopyOptions2.All:
      case CopyOptions2.Default:
      case CopyOptions2.AllKeepLayout:
      case CopyOptions2.DefaultKeepLayout:
      case CopyOptions2.Values:
      case CopyOptions2.ValuesAndNumberFormats:
      case CopyOptions2.Formulas:
      case CopyOptions2.FormatsAndValues:
      case CopyOptions2.FormulasAndNumberFormats:
        foreach (Table table in this.GetWorksheet().GetTables())
        {
          if (!table.HasHeaderRow())
            continue;
          if (table.GetFirstRow() >= range.StartRow && table.GetFirstRow() <= range.EndRow && table.GetFirstColumn() <= range.EndColumn && table.GetLastColumn() >= range.StartColumn)
            table.RefreshHeaders();
        }
        return;
      default:
        return;
    }
  }

  public void CopyStyle(CellRange4 source)
  {
    // Copies cell styles from source onto this area, clipped to the smaller of the two sizes.
    // Column or row records are copied too when the copy spans whole columns or whole rows, then
    // merged areas and protected ranges.
    this.sheet.SetModified(1);
    CopyContext context = new CopyContext(CopyScope.Range, source.sheet.workbook, this.sheet.workbook, null);
    CellRange6 sourceArea = source.area;
    CellRange6 targetArea = this.area;
    int rowCount = sourceArea.EndRow - sourceArea.StartRow + 1;
    int columnCount = sourceArea.EndColumn - sourceArea.StartColumn + 1;
    int targetRows = targetArea.EndRow - targetArea.StartRow + 1;
    int targetColumns = targetArea.EndColumn - targetArea.StartColumn + 1;
    // Row and column counts are clipped to the target: a 10x3 source onto a 4x5 target copies 4x3.
    if (rowCount > targetRows)
      rowCount = targetRows;
    if (columnCount > targetColumns)
      columnCount = targetColumns;
    // A copy spanning every row of the limits replaces the target's column records: existing ones
    // in the span are removed, and the source's are copied at the same offset.
    if (rowCount == this.GetWorksheet().GetLimits().GetMaxRow() + 1)
    {
      for (int column = targetArea.StartColumn; column < targetArea.StartColumn + columnCount; ++column)
      {
        int index = this.sheet.GetColumns().IndexOf(column);
        if (index > -1)
          this.sheet.GetColumns().RemoveAt(index);
      }
      for (int column = sourceArea.StartColumn; column <= sourceArea.EndColumn; ++column)
      {
        int index = source.sheet.GetColumns().IndexOf(column);
        if (index > -1)
        {
          ColumnInfo2 columnInfo = source.sheet.GetColumns().GetAt(index);
          this.sheet.GetColumns()[columnInfo.GetIndex() + targetArea.StartColumn - sourceArea.StartColumn].CopyFrom(columnInfo);
        }
      }
    }
    // A copy spanning every column handles row records. Target row records in the span are removed
    // when they hold no cells, and otherwise have their style index reset to -1. Source row
    // records are then copied, shifted by the source-to-target row offset.
    if (columnCount == this.GetWorksheet().GetLimits().GetMaxColumn() + 1)
    {
      for (int row = targetArea.StartRow; row < targetArea.StartRow + rowCount; ++row)
      {
        int index = this.sheet.GetRows().GetRowHeight(row);
        if (index != -1)
        {
          Row rowData = this.sheet.GetRows().GetRow(index);
          if (rowData.GetCellCount() == 0)
            this.sheet.GetRows().RemoveRow(index);
          else
            rowData.SetStyleIndex(-1);
        }
      }
      for (int row = sourceArea.StartRow; row <= sourceArea.EndRow; ++row)
      {
        int index = source.sheet.GetRows().GetRowHeight(row);
        if (index != -1)
        {
          Row rowData = source.sheet.GetRows().GetRow(index);
          this.sheet.GetRows().GetCellWithOptions(rowData.GetCount() + targetArea.StartRow - sourceArea.StartRow, false, true, false).CopyCellFrom(rowData);
        }
      }
    }
    bool sameWorkbook = (object) this.sheet.GetWorkbook() == (object) source.sheet.GetWorkbook();
    for (int rowOffset = 0; rowOffset < rowCount; ++rowOffset)
    {
      for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
      {
        int sourceStyle = source.GetBorderedStyleIndex(sourceArea.StartRow + rowOffset, sourceArea.StartColumn + columnOffset);
        int targetStyle = this.sheet.GetStyleIndex(targetArea.StartRow + rowOffset, targetArea.StartColumn + columnOffset);
        // A cell is skipped when its style already matches within one workbook, or when both sides
        // have a default style (-1 or 15). Within one workbook, or when the source style is a
        // default, the index is copied. Across workbooks the source's style object is applied,
        // because its index belongs to the other workbook's pool.
        if (!(sourceStyle == targetStyle && sameWorkbook))
        {
          if (sourceStyle != -1 && sourceStyle != 15 || targetStyle != -1 && targetStyle != 15)
          {
            CellEditor cell = this.sheet.GetOrCreateCell(targetArea.StartRow + rowOffset, targetArea.StartColumn + columnOffset, false);
            if (sameWorkbook || sourceStyle == -1 || sourceStyle == 15)
              cell.SetStyleIndex(sourceStyle);
            else
              cell.ApplyStyleInternal(source.sheet.GetWorkbook().GetStyle(sourceStyle));
          }
        }
      }
    }
    this.CopyMergedAreas(source, false);
    if (source.sheet.workbook.GetProtectedRanges().Count != 0)
      this.sheet.workbook.GetProtectedRanges().CopyFrom(source.sheet.workbook.GetProtectedRanges(), source.area, this.area, context, false);
  }

  internal int GetBorderedStyleIndex(int row, int column)
  {
    // Returns the cell's style index, extended on the area's first row. If that row is not row 0,
    // the cell has no top border, and the cell above has a custom format with a bottom border, a
    // copy of the style takes that bottom border as its top border. The copy goes into the style
    // pool and its index is returned, so a line drawn as the bottom of row 4 travels with row 5
    // when row 5 starts the copied area. -1 and 15 both resolve to the workbook's default style.
    Workbook3 workbook = this.sheet.GetWorkbook();
    int styleIndex = this.sheet.GetStyleIndex(row, column);
    CellFormat7 style = workbook.GetDefaultStyle();
    CellFormat7 merged = null;
    if (styleIndex != -1)
    {
      if (styleIndex != 15)
        style = workbook.GetStylePool().GetStyle(styleIndex);
    }
    if (row == this.area.StartRow && row != 0 && style.GetBorders()[BorderSide.TopBorder].GetStyle() == 0)
    {
      CellEditor above = this.sheet.GetCell(row - 1, column);
      if (above != null && above.HasCustomFormat())
      {
        CellFormat7 aboveStyle = above.CreateStyle();
        if (aboveStyle.GetBorders()[BorderSide.BottomBorder].GetStyle() != 0)
        {
          if (merged == null)
          {
            merged = new CellFormat7(workbook);
            merged.CopyFrom(style, null);
          }
          BorderLine top = merged.GetBorders()[BorderSide.TopBorder];
          top.SetStyle(aboveStyle.GetBorders()[BorderSide.BottomBorder].GetStyle());
          top.color.CopyFrom(aboveStyle.GetBorders()[BorderSide.BottomBorder].color);
        }
      }
    }
    if (merged != null)
      styleIndex = workbook.GetStylePool().Add(merged);
    return styleIndex;
  }

  private void CopyMergedAreas(CellRange4 source, bool transpose)
  {
    // First clears the target. Merged areas whose relation to the target is Equal or Contains are
    // removed, with the index stepped back so the next one is not skipped. Areas with any other
    // overlap are kept as blockers. Each source merged area lying wholly inside source is then
    // placed at the same offset in the target, with rows and columns swapped when transpose is
    // set, unless it would intersect a blocker.
    CellRange6 target = this.area;
    CellRange6 sourceArea = source.area;
    List<CellRange6> blocking = new List<CellRange6>();
    for (int index = 0; index < this.sheet.mergedAreas.Count; ++index)
    {
      CellRange6 merged = this.sheet.mergedAreas[index];
      RangeRelation relation = target.GetRelation(merged);
      if (relation == RangeRelation.Equal || relation == RangeRelation.Contains)
      {
        this.sheet.mergedAreas.RemoveAt(index);
        --index;
      }
      else if (relation != RangeRelation.None)
        blocking.Add(merged);
    }
    // The count is read once, so when source and target share a sheet, areas added below are not
    // visited again by this loop.
    int count = source.sheet.mergedAreas.Count;
    for (int index = 0; index < count; ++index)
    {
      CellRange6 merged = source.sheet.mergedAreas[index];
      if (merged.StartRow >= sourceArea.StartRow && merged.EndRow <= sourceArea.EndRow && merged.StartColumn >= sourceArea.StartColumn && merged.EndColumn <= sourceArea.EndColumn)
      {
        int rowOffset = merged.StartRow - sourceArea.StartRow;
        int columnOffset = merged.StartColumn - sourceArea.StartColumn;
        int rowCount = merged.EndRow - merged.StartRow + 1;
        int columnCount = merged.EndColumn - merged.StartColumn + 1;
        // Example: a source starting at row 10, column 0 with a merge at rows 12..13, columns
        // 1..3, copied to a target starting at row 30, column 8, gives rows 32..33, columns 9..11.
        // Transposed, it gives rows 31..33, columns 10..11.
        CellRange6 placed = default(CellRange6);
        if (transpose)
        {
          placed.StartRow = target.StartRow + columnOffset;
          placed.EndRow = placed.StartRow + columnCount - 1;
          placed.StartColumn = target.StartColumn + rowOffset;
          placed.EndColumn = placed.StartColumn + rowCount - 1;
        }
        else
        {
          placed.StartRow = target.StartRow + rowOffset;
          placed.EndRow = placed.StartRow + rowCount - 1;
          placed.StartColumn = target.StartColumn + columnOffset;
          placed.EndColumn = placed.StartColumn + columnCount - 1;
        }
        bool free = true;
        foreach (CellRange6 other in blocking)
        {
          if (other.Intersects(placed))
          {
            free = false;
            break;
          }
        }
        if (free)
          this.sheet.mergedAreas.Add(placed);
      }
    }
  }

  private static bool IsFormattingCopy(CopyOptions2 mode)
  {
    // Relies on the numeric order of CopyOptions2: every mode whose value is at most
    // DefaultKeepLayout counts, plus ValuesAndNumberFormats and FormulasAndNumberFormats.
    // CopyInternal uses the result to decide whether row-level styles are carried into target
    // cells.
    return mode <= CopyOptions2.DefaultKeepLayout || mode == CopyOptions2.ValuesAndNumberFormats || mode == CopyOptions2.FormulasAndNumberFormats;
  }

  public void Copy(CellRange4 source, ViewState2 options)
  {
    // Fits the source to the target and calls CopyInternal once or once per tile. With GetSelected
    // set, CopyInternal runs once on the area as it is. Otherwise both areas are saved first and
    // restored at the end, because the loops below rewrite this.area and source.area for each
    // block.
    this.sheet.SetModified(2);
    if (options.GetSelected())
    {
      this.CopyInternal(source, options);
      return;
    }
    CellRange6 saved = CellRange6.Copy(this.area);
    CellRange6 savedSource = CellRange6.Copy(source.area);
    int sourceColumns = source.Height();
    int sourceRows = source.Width();
    bool tiled = false;
    // Single-row target (Width counts rows). A single-cell target is widened to the source's size,
    // copied once, and then restored.
    if (this.Width() == 1)
    {
      if (this.Height() == 1)
      {
        this.area.EndRow = this.area.StartRow + source.Width() - 1;
        this.area.EndColumn = this.area.StartColumn + source.Height() - 1;
        this.CopyInternal(source, options);
        this.area = saved;
        return;
      }
      // A single-row target tiles a single-cell source, or a source with the same column count.
      if (sourceColumns == 1 && sourceRows == 1)
        tiled = true;
      else if (sourceColumns == this.Height())
        tiled = true;
    }
    else if (sourceColumns == this.Height())
    {
      // With the same column count and at least as many source rows as target rows, there is one
      // CopyInternal call with the target's end column set from the source. With fewer source
      // rows, the area tiles only when they divide the target's rows, e.g. 2 into 6. Other shapes
      // tile only when both dimensions divide evenly, e.g. a 2x3 source into a 6x9 target.
      if (sourceRows >= this.Width())
      {
        this.area.EndColumn = this.area.StartColumn + source.Height() - 1;
        this.CopyInternal(source, options);
        this.area = saved;
        return;
      }
      tiled = this.Width() % sourceRows == 0;
    }
    else
      tiled = this.Width() % sourceRows == 0 && this.Height() % sourceColumns == 0;
    // Without tiling, the target is resized to the source's shape. If that passes column 16383 or
    // row 1048575, the target stops at the limit and the source is shortened to match. Example: a
    // 5-row target and a 2-row source with equal columns fail 5 % 2, so the target becomes 2 rows
    // and is copied once.
    if (!tiled)
    {
      if (sourceColumns != this.Height())
      {
        this.area.EndColumn = this.area.StartColumn + sourceColumns - 1;
        if (this.area.EndColumn > 16383)
        {
          this.area.EndColumn = 16383;
          source.area.EndColumn = source.area.StartColumn + 16383 - this.area.StartColumn;
        }
      }
      if (sourceRows != this.Width())
      {
        this.area.EndRow = this.area.StartRow + sourceRows - 1;
        if (this.area.EndRow > 1048575)
        {
          this.area.EndRow = 1048575;
          source.area.EndRow = source.area.StartRow + 1048575 - this.area.StartRow;
        }
      }
    }
    // Block counts round up, so the last block may be partial. Inside the loops its end is clipped
    // to the saved bounds, and source.area is shortened to the same size.
    int columnRepeats = (int) Math.Ceiling((double) this.Height() / (double) source.Height());
    int rowRepeats = (int) Math.Ceiling((double) this.Width() / (double) source.Width());
    int firstColumn = this.FirstRow();
    int firstRow = this.FirstColumn();
    for (int rowBlock = 0; rowBlock < rowRepeats; ++rowBlock)
    {
      int blockStartRow = firstRow + source.Width() * rowBlock;
      int blockEndRow = blockStartRow + source.Width() - 1;
      if (blockEndRow >= saved.EndRow)
      {
        blockEndRow = saved.EndRow;
        source.area.EndRow = source.area.StartRow + blockEndRow - blockStartRow;
      }
      for (int columnBlock = 0; columnBlock < columnRepeats; ++columnBlock)
      {
        int blockStartColumn = firstColumn + source.Height() * columnBlock;
        int blockEndColumn = blockStartColumn + source.Height() - 1;
        if (blockEndColumn >= saved.EndColumn)
        {
          blockEndColumn = saved.EndColumn;
          source.area.EndColumn = source.area.StartColumn + blockEndColumn - blockStartColumn;
        }
        // this.area is set to each block in turn: a 6x2 target with a 2x2 source gets three
        // blocks, rows r..r+1, r+2..r+3 and r+4..r+5.
        this.area = CellRange6.Create(blockStartRow, blockStartColumn, blockEndRow, blockEndColumn);
        this.CopyInternal(source, options);
      }
    }
    this.area = saved;
    source.area = savedSource;
  }

  private bool IsSameRange(CellRange4 other)
  {
    // True only for the same sheet object and identical bounds on all four sides.
    if ((object) this.sheet != (object) other.sheet)
      return false;
    if (this.area.StartRow != other.area.StartRow)
      return false;
    if (this.area.StartColumn == other.area.StartColumn && this.area.EndRow == other.area.EndRow)
      return this.area.EndColumn == other.area.EndColumn;
    return false;
  }

  private void ApplyOperation(CellEditor cell, double left, double right, StyleInfo operation)
  {
    // Writes left op right into cell as a number. Division by zero writes a pooled text instead of
    // a number. An unlisted operation leaves the cell unchanged.
    switch (operation)
    {
      case StyleInfo.Add:
        cell.SetNumber(left + right);
        return;
      case StyleInfo.Divide:
        if (right == 0.0)
        {
          cell.SetText(StringPool.Lookup(-187722255));
          return;
        }
        cell.SetNumber(left / right);
        return;
      case StyleInfo.Multiply:
        cell.SetNumber(left * right);
        return;
      case StyleInfo.Subtract:
        cell.SetNumber(left - right);
        return;
      default:
        return;
    }
  }

  private CellRange4 CreateOperationRange(CellRange4 source, StyleInfo operation, Worksheet3[] holder)
  {
    // Builds the values that a paste with an operation produces, without touching the real target.
    // A new Worksheet3 is created and handed back through holder[0]. In it, a range at this area's
    // position is filled from source, and each of its cells is then combined with the cell of this
    // area at the same offset, this area's value being the left operand.
    CellRange4 result = source;
    Worksheet3 scratch = new Worksheet3(this.GetWorksheet().workbook);
    holder[0] = scratch;
    CellRange4 copy = scratch.GetCells().CreateRange(this.FirstColumn(), this.FirstRow(), this.Width(), this.Height());
    copy.Fill(result);
    result = copy;
    // EnumerateCells yields the existing cells of this area. Each is held in pending until the
    // loops reach its position, which assumes the enumerator runs in the same row-major order as
    // the loops.
    IEnumerator cells = this.EnumerateCells();
    CellEditor pending = null;
    int rowCount = result.Width();
    int columnCount = result.Height();
    for (int rowOffset = 0; rowOffset <= rowCount; ++rowOffset)
    {
      Row rowData = result.sheet.GetRows()[result.area.StartRow + rowOffset];
      for (int columnOffset = 0; columnOffset <= columnCount; ++columnOffset)
      {
        if (pending == null && cells.MoveNext())
          pending = (CellEditor) cells.Current;
        CellEditor current = null;
        if (pending != null && pending.GetRow() == this.area.StartRow + rowOffset && pending.GetColumn() == this.area.StartColumn + columnOffset)
        {
          current = pending;
          pending = null;
        }
        int column = result.area.StartColumn + columnOffset;
        if (current == null)
        {
          // With no cell of this area at this offset, a numeric copy cell becomes 0 op value, so
          // Subtract with source 4 gives -4; any other copy cell is cleared.
          CellEditor existing = rowData.LoadCell(column, true, false);
          if (existing != null)
          {
            if (existing.GetValueKind() == CellKind3.Numeric)
              this.ApplyOperation(existing, 0.0, existing.GetDouble(), operation);
            else
              existing.SetEmpty();
          }
        }
        else if (current.GetValueKind() == CellKind3.Numeric)
        {
          // When both are numeric, the result is destination value op source value, so 10 and 4
          // with Subtract give 6. A non-numeric copy cell takes the destination's value instead.
          CellEditor target = rowData.LoadCell(column, false, false);
          if (target.GetValueKind() == CellKind3.Numeric)
            this.ApplyOperation(target, current.GetDouble(), target.GetDouble(), operation);
          else
            target.SetValue(current.GetValueObject());
        }
        else
          rowData.LoadCell(column, false, false).SetValue(current.GetValueObject());
      }
    }
    return result;
  }

  private void CopyInternal(CellRange4 source, ViewState2 options)
  {
    // Performs one copy of source into this area for one CopyOptions2 mode. The steps run in this
    // order: the optional operation pass, the same-range snapshot, target clearing across sheets,
    // column widths, row heights, sheet-level structures, the cell writes, and last validations,
    // conditional formats, comments, links and sparklines.
    CellRange4 sourceRange = source;
    CopyOptions2 mode;
    if (options.operation != StyleInfo.None)
    {
      // With an operation and IsFinished, the source is replaced by the combined range from
      // CreateOperationRange.
      if (options.IsFinished())
      {
        Worksheet3[] holder = new Worksheet3[1];
        sourceRange = this.CreateOperationRange(sourceRange, options.operation, holder);
      }
    }
    // Copying a range onto itself: the full modes have nothing to do and return. Other modes first
    // copy the area into a new scratch sheet, so cells are read from the copy while the real ones
    // are rewritten.
    if (this.IsSameRange(sourceRange))
    {
      mode = options.GetStatus();
      if (mode <= CopyOptions2.DefaultKeepLayout)
        return;
      Worksheet3 scratch = new Worksheet3(this.GetWorksheet().workbook);
      CellRange4 snapshotRange = scratch.GetCells().CreateRange(this.FirstColumn(), this.FirstRow(), this.Width(), this.Height());
      snapshotRange.Fill(this);
      sourceRange = snapshotRange;
    }
    Worksheet2 sourceSheet = sourceRange.sheet;
    // Across sheets the target is cleared first, according to the mode. Keep-layout modes call
    // ClearRange and ClearFormats, All and Default call ClearContents, and the value and formula
    // modes call ClearRange only. Any other mode clears nothing here.
    if ((object) this.sheet != (object) sourceRange.sheet)
    {
      switch (options.GetStatus())
      {
        case CopyOptions2.AllKeepLayout:
        case CopyOptions2.DefaultKeepLayout:
          this.sheet.ClearRange(this.area);
          this.sheet.ClearFormats(this.area.StartRow, this.area.StartColumn, this.area.EndRow, this.area.EndColumn);
          break;
        case CopyOptions2.All:
        case CopyOptions2.Default:
          this.sheet.ClearContents(this.area);
          break;
        case CopyOptions2.Values:
        case CopyOptions2.ValuesAndNumberFormats:
        case CopyOptions2.Formulas:
        case CopyOptions2.FormatsAndValues:
        case CopyOptions2.FormulasAndNumberFormats:
          this.sheet.ClearRange(this.area);
          break;
      }
    }
    bool[] hiddenColumns = null;
    // With GetLocked, hidden source columns are marked. The later loops skip them and shift each
    // following column left by the number skipped so far.
    if (options.GetLocked())
    {
      hiddenColumns = new bool[sourceRange.Height()];
      for (int column = sourceRange.area.StartColumn; column <= sourceRange.area.EndColumn; ++column)
      {
        ColumnInfo2 columnInfo = sourceSheet.GetColumns().Find(column);
        if (columnInfo != null && columnInfo.IsHidden())
          hiddenColumns[column - sourceRange.area.StartColumn] = true;
      }
    }
    int skipped = 0;
    // Column widths are copied for ColumnWidths, All and AllKeepLayout, and only where they differ
    // by more than double.Epsilon. With source column 3 of 0..5 hidden, source column 4 writes to
    // target offset 3. ColumnWidths mode ends here.
    if (options.GetStatus() == CopyOptions2.ColumnWidths || options.GetStatus() == CopyOptions2.All || options.GetStatus() == CopyOptions2.AllKeepLayout)
    {
      for (int column = sourceRange.area.StartColumn; column <= sourceRange.area.EndColumn; ++column)
      {
        int offset = column - sourceRange.area.StartColumn;
        if (options.GetLocked() && hiddenColumns[offset])
        {
          ++skipped;
        }
        else
        {
          double sourceWidth = sourceSheet.GetColumnWidth(column);
          offset -= skipped;
          double targetWidth = this.sheet.GetColumnWidth(this.area.StartColumn + offset);
          if (Math.Abs(sourceWidth - targetWidth) > double.Epsilon)
            this.sheet.SetColumnWidth(this.area.StartColumn + offset, sourceWidth);
        }
      }
      if (options.GetStatus() == CopyOptions2.ColumnWidths)
        return;
    }
    CellRange6 sourceArea = sourceRange.area;
    CellRange6 targetArea = this.area;
    if (options.GetStatus() == CopyOptions2.RowHeights || options.GetStatus() == CopyOptions2.All || options.GetStatus() == CopyOptions2.AllKeepLayout)
    {
      // Row records are copied unless source and target are the same rows of the same sheet.
      // RowHeights mode ends after this step.
      if ((object) this.sheet != (object) sourceSheet || sourceArea.StartRow != targetArea.StartRow)
      {
        for (int row = sourceArea.StartRow; row <= sourceArea.EndRow; ++row)
        {
          int index = sourceRange.sheet.GetRows().GetRowHeight(row);
          if (index != -1)
          {
            Row sourceRow = sourceRange.sheet.GetRows().GetRow(index);
            Row targetRow = this.sheet.GetRows().GetCellWithOptions(sourceRow.GetCount() + targetArea.StartRow - sourceArea.StartRow, false, true, false);
            sourceRow.EnsureLoaded();
            targetRow.SetWidth(sourceRow.GetWidthRaw());
            targetRow.SetLocked(sourceRow.IsLocked());
            targetRow.SetFormula(sourceRow.IsFormula());
          }
        }
      }
      if (options.GetStatus() == CopyOptions2.RowHeights)
        return;
    }
    // copyRowFormats decides, in the row loop below, whether a source row's style fills target
    // cells that the source row lacks.
    bool copyRowFormats = IsFormattingCopy(options.GetStatus());
    CopyContext context = new CopyContext(CopyScope.Range, sourceRange.sheet.workbook, this.sheet.workbook, sourceRange);
    context.UpdateReferences = options.UpdateReferences;
    context.CopyNames = options.CopyNames;
    context.CopyLinks = options.CopyLinks;
    mode = options.GetStatus();
    // The table collection is copied only in full modes, and only when the source's pivotTables is
    // non-null and not empty.
    if (mode <= CopyOptions2.DefaultKeepLayout && sourceRange.sheet.workbook.pivotTables != null && sourceRange.sheet.workbook.pivotTables.Count > 0)
      this.sheet.workbook.GetTables().CopyFrom(sourceRange.sheet.workbook.GetTables(), sourceRange.area, this.area, context);
    mode = options.GetStatus();
    // Full, Formats and FormatsAndValues modes also copy merged areas (swapped when GetSelected is
    // set), protected ranges when either side has any, and whole-column or whole-row records.
    if (mode <= CopyOptions2.DefaultKeepLayout || mode == CopyOptions2.Formats || mode == CopyOptions2.FormatsAndValues)
    {
      this.CopyMergedAreas(sourceRange, options.GetSelected());
      if (this.sheet.workbook.protectedRanges != null && this.sheet.workbook.protectedRanges.Count > 0 || sourceRange.sheet.workbook.protectedRanges != null && sourceRange.sheet.workbook.protectedRanges.Count > 0)
        this.sheet.workbook.GetProtectedRanges().CopyFrom(sourceRange.sheet.workbook.GetProtectedRanges(), sourceRange.area, this.area, context, options.GetSelected());
      int sourceColumnCount = sourceRange.Height();
      int sourceRowCount = sourceRange.Width();
      // A source spanning every row (FirstColumn returns StartRow) replaces the target's column
      // records across the source's span.
      if (sourceRange.FirstColumn() == 0 && sourceRowCount == 1048576)
      {
        for (int column = targetArea.StartColumn; column < targetArea.StartColumn + sourceColumnCount; ++column)
        {
          int index = this.sheet.GetColumns().IndexOf(column);
          if (index > -1)
            this.sheet.GetColumns().RemoveAt(index);
        }
        for (int column = sourceArea.StartColumn; column <= sourceArea.EndColumn; ++column)
        {
          int index = sourceRange.sheet.GetColumns().IndexOf(column);
          if (index > -1)
          {
            ColumnInfo2 columnInfo = sourceRange.sheet.GetColumns().GetAt(index);
            this.sheet.GetColumns()[columnInfo.GetIndex() + targetArea.StartColumn - sourceArea.StartColumn].CopyFrom(columnInfo);
          }
        }
      }
      // For a source spanning every column, the Formats modes keep the target row records' cells
      // but reset their styles to -1; other modes remove those row records. The source row records
      // are then copied by offset.
      if (sourceRange.FirstRow() == 0 && sourceRange.Height() == 16384)
      {
        for (int row = targetArea.StartRow; row < targetArea.StartRow + sourceRowCount; ++row)
        {
          int index = this.sheet.GetRows().GetRowHeight(row);
          if (index != -1)
          {
            if (options.GetStatus() == CopyOptions2.Formats || options.GetStatus() == CopyOptions2.FormatsAndValues)
            {
              Row rowData = this.sheet.GetRows().GetRow(index);
              rowData.SetStyleIndex(-1);
              IEnumerator rowCells = rowData.GetEnumerator();
              while (rowCells.MoveNext())
                ((CellEditor) rowCells.Current).SetStyleIndex(-1);
            }
            else
              this.sheet.GetRows().RemoveRow(index);
          }
        }
        for (int row = sourceArea.StartRow; row <= sourceArea.EndRow; ++row)
        {
          int index = sourceRange.sheet.GetRows().GetRowHeight(row);
          if (index != -1)
          {
            Row sourceRow = sourceRange.sheet.GetRows().GetRow(index);
            Row targetRow = this.sheet.GetRows().GetCellWithOptions(sourceRow.GetCount() + targetArea.StartRow - sourceArea.StartRow, false, true, false);
            sourceRow.EnsureLoaded();
            targetRow.CopyCellFrom(sourceRow);
          }
        }
      }
    }
    // GetSelected path: row offsets map to target columns and column offsets to target rows, the
    // same swap CopyMergedAreas applies. Unless GetVisible is set, a missing source row or cell
    // clears the matching target cell through CopyByMode(null).
    if (options.GetSelected())
    {
      mode = options.GetStatus();
      switch (mode)
      {
        case CopyOptions2.All:
        case CopyOptions2.Default:
        case CopyOptions2.AllKeepLayout:
        case CopyOptions2.DefaultKeepLayout:
        case CopyOptions2.Formats:
        case CopyOptions2.Values:
        case CopyOptions2.ValuesAndNumberFormats:
        case CopyOptions2.Formulas:
        case CopyOptions2.FormatsAndValues:
        case CopyOptions2.FormulasAndNumberFormats:
        {
          int rowCount = sourceRange.area.EndRow - sourceRange.area.StartRow + 1;
          int columnCount = sourceRange.area.EndColumn - sourceRange.area.StartColumn + 1;
          for (int rowOffset = 0; rowOffset < rowCount; ++rowOffset)
          {
            Row sourceRow = sourceRange.sheet.GetRow(rowOffset + sourceRange.area.StartRow);
            if (sourceRow == null)
            {
              if (!options.GetVisible())
              {
                for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
                {
                  CellEditor target = this.sheet.GetCell(columnOffset + this.area.StartRow, rowOffset + this.area.StartColumn);
                  if (target != null)
                    target.CopyByMode(null, options.GetStatus(), context);
                }
              }
            }
            else
            {
              for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
              {
                CellEditor sourceCell = sourceRow.RequireCell(columnOffset + sourceRange.area.StartColumn);
                if (sourceCell != null || !options.GetVisible())
                {
                  if (sourceCell == null)
                  {
                    if (!options.GetVisible())
                    {
                      CellEditor target = this.sheet.GetCell(columnOffset + this.area.StartRow, rowOffset + this.area.StartColumn);
                      if (target != null)
                        target.CopyByMode(sourceCell, options.GetStatus(), context);
                    }
                  }
                  else
                  {
                    CellEditor target = this.sheet.GetOrCreateCell(columnOffset + this.area.StartRow, rowOffset + this.area.StartColumn, false);
                    sourceCell.Reposition();
                    target.CopyByMode(sourceCell, options.GetStatus(), context);
                  }
                }
              }
            }
          }
          this.RefreshTables(this.area, options);
          break;
        }
      }
    }
    else
    {
      int skippedRows = 0;
      mode = options.GetStatus();
      switch (mode)
      {
        case CopyOptions2.All:
        case CopyOptions2.Default:
        case CopyOptions2.AllKeepLayout:
        case CopyOptions2.DefaultKeepLayout:
        case CopyOptions2.Formats:
        case CopyOptions2.Values:
        case CopyOptions2.ValuesAndNumberFormats:
        case CopyOptions2.Formulas:
        case CopyOptions2.FormatsAndValues:
        case CopyOptions2.FormulasAndNumberFormats:
        {
          int rowCount = sourceRange.area.EndRow - sourceRange.area.StartRow + 1;
          int columnCount = sourceRange.area.EndColumn - sourceRange.area.StartColumn + 1;
          // Same-sheet copy where source and target overlap. Cells inside the overlap are first
          // copied into temporary rows built on a matrix buffer, so writing the target cannot
          // change a source value that has not been read yet. Cells outside the overlap are used
          // directly.
          if ((object) this.sheet == (object) sourceSheet)
          {
            object overlap = RangeOps.Intersect(sourceRange.area, this.area);
            if (overlap != null)
            {
              CellRange6 overlapArea = (CellRange6) overlap;
              CellEditor[][] snapshot = new CellEditor[rowCount][];
              IMatrixSource matrix = sourceRange.sheet.CreateMatrix(rowCount, 10, columnCount, 5);
              BorderInfo borderInfo = new BorderInfo();
              borderInfo.Load(0, sourceRange.sheet);
              for (int rowOffset = 0; rowOffset < rowCount; ++rowOffset)
              {
                Row sourceRow = sourceRange.sheet.GetRow(rowOffset + sourceRange.area.StartRow);
                if (sourceRow != null)
                {
                  snapshot[rowOffset] = new CellEditor[columnCount];
                  borderInfo.index = sourceRow.GetCount();
                  ValueBuffer buffer = matrix.GetBuffer(matrix.Allocate(-1, borderInfo, columnCount));
                  Row copyRow = new Row(sourceRange.sheet, sourceRange.sheet.GetRows(), buffer, false);
                  for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
                  {
                    CellEditor cell = sourceRow.RequireCell(columnOffset + sourceRange.area.StartColumn);
                    if (cell != null)
                    {
                      if (cell.GetRow() >= overlapArea.StartRow && cell.GetRow() <= overlapArea.EndRow && cell.GetColumn() >= overlapArea.StartColumn && cell.GetColumn() <= overlapArea.EndColumn)
                      {
                        CellValue2 value = new CellValue2();
                        value.column = (short) cell.GetColumn();
                        int slot = buffer.Add(-1, value);
                        // Raises the sheet's max column where needed to cover the buffered column.
                        if (value.column > sourceRange.sheet.GetMaxColumn())
                          sourceRange.sheet.SetMaxColumn(value.column);
                        CellEditor cellCopy = new CellEditor(copyRow, slot);
                        cellCopy.CopyCellFrom(cell, context);
                        snapshot[rowOffset][columnOffset] = cellCopy;
                      }
                      else
                        snapshot[rowOffset][columnOffset] = cell;
                    }
                  }
                }
              }
              // This second pass writes the snapshot into the target, clearing target cells for
              // missing source rows or cells unless GetVisible is set.
              for (int rowOffset = 0; rowOffset < rowCount; ++rowOffset)
              {
                if (snapshot[rowOffset] == null)
                {
                  if (!options.GetVisible())
                  {
                    Row targetRow = this.sheet.GetRow(rowOffset + this.area.StartRow);
                    if (targetRow != null)
                    {
                      for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
                      {
                        CellEditor target = targetRow.RequireCell(columnOffset + this.area.StartColumn);
                        if (target != null)
                          target.CopyByMode(null, options.GetStatus(), context);
                      }
                    }
                  }
                }
                else
                {
                  for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
                  {
                    if (snapshot[rowOffset][columnOffset] == null)
                    {
                      if (!options.GetVisible())
                      {
                        CellEditor target = this.sheet.GetCell(rowOffset + this.area.StartRow, columnOffset + this.area.StartColumn);
                        if (target != null)
                          target.CopyByMode(null, options.GetStatus(), context);
                      }
                    }
                    else
                    {
                      CellEditor target = this.sheet.GetOrCreateCell(rowOffset + this.area.StartRow, columnOffset + this.area.StartColumn, false);
                      snapshot[rowOffset][columnOffset].Reposition();
                      target.CopyByMode(snapshot[rowOffset][columnOffset], options.GetStatus(), context);
                    }
                  }
                }
              }
              // This break leaves the switch, so the overlap case skips the column-style mapping,
              // the row loop and RefreshTables.
              break;
            }
          }
          // Column styles: when the source does not reach the last row and a formatting copy
          // crosses sheets or columns, each column's style is mapped into the target's pool.
          // Styles at or below 15 count as defaults. mappedStyles gets entries only above 15, and
          // targetStyles keeps the target column's style.
          int[] mappedStyles = new int[columnCount];
          int[] targetStyles = new int[columnCount];
          bool hasMappedStyles = false;
          // sameRows means the same sheet and the same start row; the source row object then
          // doubles as the target row.
          bool sameRows = (object) this.sheet == (object) sourceSheet && sourceRange.area.StartRow == this.area.StartRow;
          if (!sourceRange.IsRowIncluded(1048575))
          {
            if ((object) this.sheet != (object) sourceSheet || sourceRange.area.StartColumn != this.Area().StartColumn)
            {
              CopyOptions2 current = options.GetStatus();
              if (current <= CopyOptions2.DefaultKeepLayout || current == CopyOptions2.Formats || current == CopyOptions2.FormatsAndValues)
              {
                LayoutMarker sourceLayout = new LayoutMarker(sourceSheet, sourceRange.area.StartColumn, sourceRange.area.EndColumn);
                LayoutMarker targetLayout = new LayoutMarker(this.sheet, this.area.StartColumn, this.area.EndColumn);
                for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
                {
                  int sourceStyle = sourceLayout.GetStyleIndex(sourceArea.StartColumn + columnOffset);
                  int targetStyle = targetLayout.GetStyleIndex(this.area.StartColumn + columnOffset);
                  targetStyles[columnOffset] = targetStyle;
                  if (sourceStyle > 15 || targetStyle > 15)
                  {
                    int mapped = context.MapStyle(sourceStyle);
                    if (mapped > 15)
                    {
                      mappedStyles[columnOffset] = mapped;
                      hasMappedStyles = true;
                    }
                  }
                }
              }
            }
          }
          for (int rowOffset = 0; rowOffset < rowCount; ++rowOffset)
          {
            Row sourceRow = sourceRange.sheet.GetRow(rowOffset + sourceRange.area.StartRow);
            Row targetRow = sameRows ? sourceRow : this.sheet.GetRow(rowOffset + this.area.StartRow - skippedRows);
            // No source row: unless GetVisible is set, target cells are cleared per mode. Where
            // mapped column styles exist, cells are created to carry them, with the row record
            // created on demand.
            if (sourceRow == null)
            {
              if (!options.GetVisible())
              {
                if (targetRow == null)
                {
                  if (hasMappedStyles)
                  {
                    for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
                    {
                      int mapped = mappedStyles[columnOffset];
                      if (mapped > 15)
                      {
                        if (targetRow == null)
                          targetRow = this.sheet.GetRows().GetCellWithOptions(rowOffset + this.area.StartRow - skippedRows, false, true, true);
                        targetRow.LoadCell(columnOffset + this.area.StartColumn, false, true).SetStyleIndex(mapped);
                      }
                    }
                  }
                }
                else
                {
                  for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
                  {
                    CellEditor target = targetRow.RequireCell(columnOffset + this.area.StartColumn);
                    if (target != null)
                    {
                      target.CopyByMode(null, options.GetStatus(), context);
                    }
                    else if (mappedStyles[columnOffset] > 15)
                    {
                      int mapped = mappedStyles[columnOffset];
                      target = targetRow.LoadCell(columnOffset + this.area.StartColumn, false, true);
                      target.SetStyleIndex(mapped);
                    }
                  }
                }
              }
            }
            else if (sourceRow.IsLocked() && options.GetLocked())
            {
              // A locked source row under GetLocked is skipped, and later rows move up by one
              // through skippedRows.
              ++skippedRows;
            }
            else
            {
              // skipped is reset for each row, since hidden-column shifts are counted again per
              // row.
              skipped = 0;
              // lastColumn is the source row's right span. rowStyle is its style, mapped into the
              // target pool when above 15.
              int lastColumn = sourceRow.GetRightSpan();
              int rowStyle = sourceRow.GetLastIndex();
              if (rowStyle > 15)
                rowStyle = context.MapStyle(rowStyle);
              // fillRow needs a formatting mode and source and target rows that differ under
              // IsSameKind. Without it, the column loop stops past the source row's last used
              // column.
              bool fillRow = copyRowFormats && !sourceRow.IsSameKind(targetRow);
              // Target cells inside the area are first cleared according to the mode. All and
              // Default drop value and style; the keep-layout, value and formula modes drop only
              // the value; Formats drops only the style; FormatsAndValues drops both.
              if (targetRow != null)
              {
                IEnumerator targetCells = targetRow.GetEnumerator();
                while (targetCells.MoveNext())
                {
                  CellEditor cell = (CellEditor) targetCells.Current;
                  if (cell.GetColumn() >= this.area.StartColumn && cell.GetColumn() <= this.area.EndColumn)
                  {
                    switch (options.GetStatus())
                    {
                      case CopyOptions2.All:
                      case CopyOptions2.Default:
                        cell.SetEmpty();
                        cell.SetStyleIndex(-1);
                        break;
                      case CopyOptions2.AllKeepLayout:
                      case CopyOptions2.DefaultKeepLayout:
                        cell.SetEmpty();
                        break;
                      case CopyOptions2.Formats:
                        cell.SetStyleIndex(-1);
                        break;
                      case CopyOptions2.FormatsAndValues:
                        cell.SetStyleIndex(-1);
                        cell.SetEmpty();
                        break;
                      case CopyOptions2.Values:
                      case CopyOptions2.ValuesAndNumberFormats:
                      case CopyOptions2.Formulas:
                      case CopyOptions2.FormulasAndNumberFormats:
                        cell.SetEmpty();
                        break;
                    }
                  }
                }
              }
              for (int columnOffset = 0; columnOffset < columnCount; ++columnOffset)
              {
                int sourceColumn = columnOffset + sourceRange.area.StartColumn;
                if (!fillRow && sourceColumn > lastColumn)
                  break;
                CellEditor sourceCell = sourceRow.RequireCell(sourceColumn);
                if (options.GetLocked() && hiddenColumns[columnOffset])
                {
                  ++skipped;
                }
                else if (sourceCell == null)
                {
                  // Missing source cell: the target cell is loaded, and it is created only under
                  // fillRow.
                  if (!options.GetVisible())
                  {
                    CellEditor target = null;
                    if (fillRow && targetRow == null)
                      targetRow = this.sheet.GetRows().GetCellWithOptions(rowOffset + this.area.StartRow - skippedRows, false, true, true);
                    if (targetRow != null)
                      target = targetRow.LoadCell(columnOffset + this.area.StartColumn - skipped, !fillRow, true);
                    if (target == null)
                    {
                      // Picks a style for a target cell that does not exist. The source row style
                      // is used unless the target row already has it; otherwise the mapped column
                      // style; otherwise 15 when the target row or column carries a non-default
                      // style. -1 means no cell is created. Example: rowStyle 40 with a target row
                      // style of 40 gives -1.
                      int style = -1;
                      if (rowStyle > 15)
                      {
                        style = rowStyle;
                        if (targetRow != null && targetRow.GetLastIndex() == style)
                          style = -1;
                      }
                      else if (mappedStyles[columnOffset] > 15)
                        style = mappedStyles[columnOffset];
                      else if (targetRow != null && targetRow.GetLastIndex() > 15)
                        style = 15;
                      else if (targetStyles[columnOffset] > 15)
                        style = 15;
                      if (style >= 15)
                      {
                        if (targetRow == null)
                          targetRow = this.sheet.GetRows().GetCellWithOptions(rowOffset + this.area.StartRow - skippedRows, false, true, true);
                        target = targetRow.LoadCell(columnOffset + this.area.StartColumn - skipped, false, true);
                        target.SetStyleIndex(style);
                      }
                    }
                    else
                    {
                      // An existing target cell is cleared per mode. Under fillRow it then gets
                      // the source row style, by index within one workbook or as an object across
                      // workbooks. Otherwise it gets the target row style, falling back to the
                      // mapped column style when that is negative.
                      target.CopyByMode(null, options.GetStatus(), context);
                      if (fillRow)
                      {
                        if (context.IsSameWorkbook())
                          target.SetStyleIndex(sourceRow.GetLastIndex());
                        else
                          target.ApplyStyle(sourceRow.GetStyleOrDefault(), context);
                      }
                      else if (mappedStyles[columnOffset] > 15)
                      {
                        int style = targetRow.GetLastIndex();
                        if (style < 0)
                          style = mappedStyles[columnOffset];
                        if (style > 15)
                          target.SetStyleIndex(style);
                      }
                    }
                  }
                }
                else
                {
                  // An existing source cell is written to the target shifted up by skippedRows and
                  // left by skipped.
                  CellEditor target = this.sheet.GetOrCreateCell(rowOffset + this.area.StartRow - skippedRows, columnOffset + this.area.StartColumn - skipped, false);
                  sourceCell.Reposition();
                  target.CopyByMode(sourceCell, options.GetStatus(), context);
                }
              }
            }
          }
          this.RefreshTables(this.area, options);
          break;
        }
      }
    }
    // Validations and conditional formats are copied for the full modes or their own dedicated
    // mode. Comments (not under GetSelected), links and sparklines are copied only for the full
    // modes, and only when the source has any.
    mode = options.GetStatus();
    if (mode <= CopyOptions2.DefaultKeepLayout || mode == CopyOptions2.Validations)
      this.sheet.workbook.GetValidations().CopyFrom(sourceRange, this, options.GetSelected(), context);
    mode = options.GetStatus();
    if (mode <= CopyOptions2.DefaultKeepLayout || mode == CopyOptions2.ConditionalFormats)
      this.sheet.workbook.GetConditionalFormats().CopyFrom(sourceRange.sheet.workbook.GetConditionalFormats(), sourceRange.area, this.area, context, options.GetSelected());
    mode = options.GetStatus();
    if (mode <= CopyOptions2.DefaultKeepLayout)
    {
      if (sourceRange.sheet.workbook.GetComments().Count != 0 && !options.GetSelected())
        this.sheet.workbook.GetComments().CopyFrom(sourceRange.sheet.workbook.GetComments(), sourceRange.area, this.area, context);
      if (sourceRange.sheet.workbook.GetLinks().Count != 0)
        this.sheet.workbook.GetLinks().CopyFrom(sourceRange.sheet.workbook.GetLinks(), sourceRange.area, this.area, context);
      if (sourceRange.sheet.workbook.sparklineGroups != null && sourceRange.sheet.workbook.sparklineGroups.Count != 0)
        this.sheet.workbook.GetSparklines().CopyFrom(sourceRange.sheet.workbook.sparklineGroups, sourceRange, this, context);
    }
  }

  public void Fill(CellRange4 source)
  {
    // Runs Copy with CopyOptions2.Default, so a smaller source tiles across this area by Copy's
    // rules.
    ViewState2 options = new ViewState2();
    options.SetStatus(CopyOptions2.Default);
    this.Copy(source, options);
  }

  public CellEditor this[int row, int column]
  {
    get
    {
      // row and column are offsets into the area, checked against Width (rows) and Height
      // (columns); out-of-range offsets throw FormulaException. A missing cell is created.
      if (row < 0 || row >= this.Width() || column < 0 || column >= this.Height())
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056090));
      return this.sheet.GetOrCreateCell(this.FirstColumn() + row, this.FirstRow() + column, false);
    }
  }

  public CellEditor GetCellOrNull(int row, int column)
  {
    // Uses the same bounds check as the indexer, but returns null for a missing cell instead of
    // creating it.
    if (row < 0 || row >= this.Width() || column < 0 || column >= this.Height())
      throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056090));
    return this.sheet.GetCell(this.FirstColumn() + row, this.FirstRow() + column);
  }

  public CellRange4 CellAt(int row, int column)
  {
    // Makes no bounds check: offsets beyond the area still give a 1x1 range on the sheet returned
    // by GetWorksheet().GetCells().
    int firstRow = this.FirstColumn() + row;
    return new CellRange4(firstRow, this.FirstRow() + column, 1, 1, this.GetWorksheet().GetCells());
  }

  public CellRange4 EntireColumn()
  {
    // Rows 0..1048575 over this area's columns; the large-grid size is used regardless of
    // IsLargeGrid.
    return new CellRange4(0, this.FirstRow(), 1048576, this.Height(), this.GetWorksheet().GetCells());
  }

  public CellRange4 EntireRow()
  {
    // Columns 0..16383 over this area's rows, again at the large-grid size.
    return new CellRange4(this.FirstColumn(), 0, this.Width(), 16384, this.GetWorksheet().GetCells());
  }

  public Worksheet3 GetWorksheet()
  {
    return this.sheet.workbook;
  }

  public override string ToString()
  {
    // Joins a pooled prefix, the style name with a pooled separator when one is set, the sheet
    // name, '!', the Reference() text and a pooled suffix.
    StringBuilder builder = new StringBuilder(StringPool.Lookup(-188056119));
    if (this.styleName != null)
      return builder.Append(this.styleName).Append(StringPool.Lookup(-188056147)).Append(this.sheet.workbook.GetName()).Append('!').Append(this.Reference()).Append(StringPool.Lookup(-187750729)).ToString();
    return builder.Append(this.sheet.workbook.GetName()).Append('!').Append(this.Reference()).Append(StringPool.Lookup(-187750729)).ToString();
  }

  internal void AppendTo(StringBuilder builder)
  {
    // Writes the same parts as ToString without the pooled prefix and suffix. The rectangle limits
    // follow IsLargeGrid: 1048575 and 16383 for the large grid, 65535 and 255 otherwise.
    if (this.styleName != null)
      builder.Append(this.styleName).Append(StringPool.Lookup(-188056147));
    builder.Append(this.sheet.workbook.GetName()).Append('!');
    if (this.sheet.workbook.GetSettings().IsLargeGrid())
    {
      RangeOps.AppendRectangle(builder, this.area.StartRow, this.area.StartColumn, this.area.EndRow, this.area.EndColumn, 1048575, 16383);
      return;
    }
    RangeOps.AppendRectangle(builder, this.area.StartRow, this.area.StartColumn, this.area.EndRow, this.area.EndColumn, 65535, 255);
  }

  [InternalUse]
  public DataTable ToDataTable()
  {
    // Passes the start row, start column, row count and column count; the other two exports take
    // the same arguments.
    return this.sheet.ExportDataTable(this.FirstColumn(), this.FirstRow(), this.Width(), this.Height());
  }

  [InternalUse]
  public DataTable ToDataTable(RenderOptions options)
  {
    return this.sheet.ExportDataTable(this.FirstColumn(), this.FirstRow(), this.Width(), this.Height(), options);
  }

  [InternalUse]
  public DataTable ToTable()
  {
    return this.sheet.ExportDataTableAsString(this.FirstColumn(), this.FirstRow(), this.Width(), this.Height());
  }

  internal void MoveToSheet(Worksheet2 destination, int row, int column, ShiftKind sourceShift, ShiftKind destinationShift)
  {
    // Moves the area to row, column on destination, optionally shifting the cells it leaves or
    // lands on. shifted is the strip below the source (Up) or to its right (Left), reaching to the
    // grid's last row or column. It is computed before anything changes.
    CellRange6 range = CellRange6.Copy(this.area);
    CellRange6 shifted;
    if (sourceShift == ShiftKind.Up)
      shifted = CellRange6.Create(range.EndRow + 1, range.StartColumn, this.sheet.workbook.GetSettings().IsLargeGrid() ? 1048575 : 65535, range.EndColumn);
    else if (sourceShift == ShiftKind.Left)
      shifted = CellRange6.Create(range.StartRow, range.EndColumn + 1, range.EndRow, this.sheet.workbook.GetSettings().IsLargeGrid() ? 16383 : 255);
    else
      shifted = CellRange6.Empty;
    this.sheet.workbook.GetSettings().Refresh();
    // The source sheet's cellAreas drop range, with shifted passed alongside it.
    this.sheet.cellAreas.Remove(range, shifted);
    // target has the source's size at row, column: moving rows 3..5 to row 10 gives rows 10..12.
    CellRange6 target = CellRange6.Create(row, column, row + range.RowCount() - 1, column + range.ColumnCount() - 1);
    destination.workbook.GetSettings().Refresh();
    CellRange6 inserted;
    // Down inserts rows from row to the grid's end within the target's columns, and Right does the
    // same across columns. MoveCellsDown or MoveCellsRight runs only when the destination is
    // another sheet.
    if (destinationShift == ShiftKind.Down)
    {
      if (destination.workbook.GetSettings().IsLargeGrid())
        inserted = CellRange6.Create(row, column, 1048575, column + range.ColumnCount() - 1);
      else
        inserted = CellRange6.Create(row, column, 65535, column + range.ColumnCount() - 1);
      destination.InsertRows(inserted, range.RowCount());
      if ((object) destination != (object) this.sheet)
        destination.MoveCellsDown(target, inserted, target.RowCount(), true);
    }
    else if (destinationShift == ShiftKind.Right)
    {
      if (destination.workbook.GetSettings().IsLargeGrid())
        inserted = CellRange6.Create(row, column, row + range.RowCount() - 1, 16383);
      else
        inserted = CellRange6.Create(row, column, row + range.RowCount() - 1, 255);
      destination.InsertColumns(inserted, range.ColumnCount());
      if ((object) destination != (object) this.sheet)
        destination.MoveCellsRight(target, inserted, target.ColumnCount(), true);
    }
    else
    {
      // Without a shift, any cell areas at the target are removed.
      inserted = CellRange6.Empty;
      destination.cellAreas.Remove(target);
    }
    // Only a different destination sheet receives the copy, using CopyOptions2.All with
    // UpdateReferences off. The source is then closed up by the chosen shift, or its cells are
    // deleted along with the protected ranges in the area. For the same sheet nothing is copied
    // here.
    if ((object) destination != (object) this.sheet)
    {
      CellRange4 targetRange = new CellRange4(target, destination);
      ViewState2 options = new ViewState2();
      options.SetStatus(CopyOptions2.All);
      options.UpdateReferences = false;
      targetRange.Copy(this, options);
      if (sourceShift == ShiftKind.Up)
      {
        this.sheet.ShiftCellsUp(range, shifted);
        return;
      }
      if (sourceShift == ShiftKind.Left)
      {
        this.sheet.ShiftCellsLeft(range, shifted);
        return;
      }
      this.sheet.DeleteCells(range.StartRow, range.StartColumn, range.EndRow, range.EndColumn);
      if (this.sheet.workbook.protectedRanges != null)
        this.sheet.workbook.protectedRanges.RemoveArea(range.StartRow, range.StartColumn, range.EndRow, range.EndColumn);
    }
  }
}
