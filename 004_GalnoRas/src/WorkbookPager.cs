/*
 * Renders an Aspose.Cells workbook as text, handing out one line per TryAdvance call. A stack of
 * range enumerators drives the walk: the bottom one steps through worksheet indices, and one above
 * it steps through the current sheet's rows. Each row becomes TableCells, which a per-sheet row
 * renderer turns into text; that text is split into queued lines, and TryAdvance drains the queue
 * before moving on. The sheet name precedes the first row. After the last row come the renderer's
 * GetName text and, when LayoutMath.IsActivated was false at construction, an evaluation message.
 */
using Aspose.Cells;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

internal sealed class WorkbookPager : LineTextReader
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly DisplayGate displayGate;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly bool isActivated;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Workbook workbook;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly SignatureProviderBase2 formatter;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly IList<int> skippedColumns;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Stack<IntRangeEnumerator> ranges;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Queue<string> lines;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly UrlBuilderBase textBuilder;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ProcessorBase rowRenderer;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Worksheet currentSheet;

  public WorkbookPager(Workbook workbook, int? pageIndex, SignatureProviderBase2 formatter)
  {
    this.displayGate = new DisplayGate();
    this.isActivated = LayoutMath.IsActivated();
    if (workbook == null)
      throw new ArgumentNullException(nameof (workbook));
    // An explicit pageIndex must name an existing sheet; without one, the range runs from 0 to
    // Count − 1 as clamped by a DisplayGate.
    if (pageIndex.HasValue && (pageIndex.Value < 0 || pageIndex.Value >= workbook.Worksheets.Count))
      throw new ArgumentOutOfRangeException(nameof (pageIndex));
    if (formatter == null)
      throw new ArgumentNullException(nameof (formatter));
    this.workbook = workbook;
    this.formatter = formatter;
    this.skippedColumns = (IList<int>) Array.Empty<int>();
    this.ranges = new Stack<IntRangeEnumerator>();
    this.lines = new Queue<string>();
    this.currentSheet = (Worksheet) null;
    this.textBuilder = this.formatter.CreateSigner();
    if (!pageIndex.HasValue)
    {
      this.ranges.Push(new IntRangeEnumerator(0, new DisplayGate().ClampToMaxIndex(this.workbook.Worksheets.Count - 1)));
    }
    else
    {
      this.ranges.Push(new IntRangeEnumerator(pageIndex.Value, pageIndex.Value));
    }
  }

  protected override bool TryAdvance()
  {
    int? current;
    if (this.DequeueLine())
      return true;
    if (this.ranges.Count == 0)
      return false;
    // When a row range runs out it is popped, and the recursive call advances the sheet range;
    // when the sheet range runs out, the stack empties and reading ends.
    if (!this.ranges.Peek().MoveNext())
    {
      this.ranges.Pop();
      return this.TryAdvance();
    }
    // Only the sheet range is on the stack, so MoveNext just moved to a new sheet. The code loads
    // that sheet and pushes a row range up to its clamped MaxDataRow, then recurses so that
    // range's MoveNext yields the first row.
    if (this.ranges.Count == 1)
    {
      current = this.ranges.Peek().Current;
      this.currentSheet = this.workbook.Worksheets[current.Value];
      this.ranges.Push(new IntRangeEnumerator(0, this.displayGate.ClampToMaxCount(this.currentSheet.Cells.MaxDataRow)));
      return this.TryAdvance();
    }
    if (this.currentSheet == null)
      return false;
    IntRangeEnumerator range = this.ranges.Peek();
    current = range.Current;
    if (current.Value == range.GetStart())
      this.WriteSheetName();
    current = range.Current;
    int index = current.Value;
    current = range.Current;
    this.WriteRow(index, current.Value == range.GetEnd());
    // The message is queued after each sheet's last row, so it appears once per sheet.
    if (!this.isActivated)
    {
      current = range.Current;
      if (current.Value == range.GetEnd())
        this.EnqueueLines(this.textBuilder.BuildUrlFromSegments(new string[] { EvaluationMessages2.GetEvaluationMessage() }));
    }
    return this.DequeueLine();
  }

  /// <summary>
  /// Null cells are dropped, as is any cell that SortKeyComparer ranks equal to the row's last
  /// cell. Checking only the last cell is enough because cells built from one merged area arrive
  /// one after another.
  /// </summary>
  private static void AddCellIfDistinct(TableRow row, TableCell cell)
  {
    bool hasCell = cell != null;
    bool shouldAdd = row.GetCellCount() == 0;
    if (hasCell && !shouldAdd)
      shouldAdd = SortKeyComparer.Instance.Compare(row[row.GetCellCount() - 1], cell) != 0;
    if (!(hasCell & shouldAdd))
      return;
    row.AddCell(cell);
  }

  private static string GetCellText(string value, int columnIndex)
  {
    if (columnIndex >= 0)
    {
      return value;
    }
    return string.Empty;
  }

  /// <summary>
  /// Subtracts the number of skipped columns at or before the given column; a skipped column maps
  /// to −1. Example with skipped {1, 3}: column 4 gives 2, column 2 gives 1, and column 3 gives −1.
  /// </summary>
  private int MapColumnIndex(int column)
  {
    if (this.skippedColumns == null)
      return column;
    if (this.skippedColumns.Contains(column))
      return -1;
    int num = column;
    for (int index = 0; index < this.skippedColumns.Count; ++index)
    {
      if (column >= this.skippedColumns[index])
        --num;
    }
    return num;
  }

  /// <summary>
  /// Counts the columns in [column, column + count) that are not skipped. Example with skipped {1,
  /// 3}: column 0 with count 4 gives 2.
  /// </summary>
  private int CountVisibleColumns(int column, int count)
  {
    if (this.skippedColumns == null)
      return column;
    int num = count;
    for (int index = 0; index < this.skippedColumns.Count; ++index)
    {
      if (column <= this.skippedColumns[index] && this.skippedColumns[index] < column + count)
        --num;
    }
    return num;
  }

  private TableCell CreateCell(Worksheet worksheet, int rowIndex, int columnIndex)
  {
    int startRow = rowIndex;
    int startColumn = columnIndex;
    int columnSpan = 1;
    int rowSpan = 1;
    int width = (int) worksheet.Cells.Columns[columnIndex].Width;
    // A cell inside a merged area takes the area's top-left cell, its spans and the summed widths
    // of its columns. Example: for B2:C3 with column widths 10 and 12, a cell at C3 becomes B2
    // with spans of 2 by 2 and width 22.
    foreach (CellArea mergedCell in worksheet.Cells.MergedCells)
    {
      bool inRows = mergedCell.StartRow <= rowIndex && rowIndex <= mergedCell.EndRow;
      bool inColumns = mergedCell.StartColumn <= columnIndex && columnIndex <= mergedCell.EndColumn;
      if (inRows & inColumns)
      {
        startRow = mergedCell.StartRow;
        startColumn = mergedCell.StartColumn;
        rowSpan = mergedCell.EndRow - mergedCell.StartRow + 1;
        columnSpan = mergedCell.EndColumn - mergedCell.StartColumn + 1;
        width = 0;
        for (int column = mergedCell.StartColumn; column <= mergedCell.EndColumn; ++column)
          width += (int) worksheet.Cells.Columns[column].Width;
      }
    }
    Cell cell = worksheet.Cells[startRow, startColumn];
    string str = cell.Value == null ? string.Empty : this.textBuilder.Render(new PathSegment(Convert.ToString(cell.Value, (IFormatProvider) CultureInfo.CurrentCulture)), new TextLayoutOptions(new int?(width)));
    int mappedColumn = this.MapColumnIndex(startColumn);
    int visibleColumns = this.CountVisibleColumns(startColumn, columnSpan);
    // If every spanned column is skipped, the result is null, which AddCellIfDistinct ignores.
    // Otherwise the column is clamped to 0, and the text is blanked when the start column itself
    // is skipped.
    return visibleColumns < 1 ? (TableCell) null : new TableCell(startRow, Math.Max(0, mappedColumn), WorkbookPager.GetCellText(str, mappedColumn), Alignment.Left, rowSpan, visibleColumns);
  }

  private bool DequeueLine()
  {
    if (this.lines.Count <= 0)
      return false;
    this.SetText(this.lines.Dequeue());
    return true;
  }

  private void WriteSheetName() => this.EnqueueLines(this.textBuilder.Render(new PathSegment(this.currentSheet.Name), TextLayoutOptions.Default));

  private void WriteRow(int index, bool isLastRow)
  {
    Row row = this.currentSheet.Cells.Rows[index];
    this.EnsureRowRenderer();
    // The row height is divided by 15 and rounded, so a height of 30 gives 2.
    TableRow tableRow = new TableRow(row.Index, new int?((int) Math.Round(row.Height / 15.0)));
    foreach (Cell cell in row)
    {
      TableCell tableCell = this.CreateCell(this.currentSheet, cell.Row, cell.Column);
      WorkbookPager.AddCellIfDistinct(tableRow, tableCell);
    }
    this.EnqueueLines(this.rowRenderer.Render(tableRow, TextLayoutOptions.Default));
    // After the last row the renderer is discarded, so the next sheet gets a fresh one built with
    // its own column widths.
    if (!isLastRow)
      return;
    this.EnqueueLines(this.rowRenderer.GetName());
    this.rowRenderer = (ProcessorBase) null;
  }

  private void EnqueueLines(string s)
  {
    StringReader stringReader = new StringReader(s);
    try
    {
      string line = stringReader.ReadLine();
      while (line != null)
      {
        this.lines.Enqueue(line);
        line = stringReader.ReadLine();
      }
    }
    finally
    {
      if (stringReader != null)
        ((IDisposable) stringReader).Dispose();
    }
  }

  /// <summary>
  /// Runs on each row but builds a renderer only when none exists. Widths are stored under mapped
  /// indices, so skipped columns get no entry.
  /// </summary>
  private void EnsureRowRenderer()
  {
    if (this.rowRenderer != null)
      return;
    this.rowRenderer = this.formatter.CreateOptions();
    for (int index = 0; index < this.currentSheet.Cells.Columns.Count; ++index)
    {
      int num = this.MapColumnIndex(index);
      if (num > -1)
        this.rowRenderer.GetState()[num] = new int?((int) this.currentSheet.Cells.Columns[index].Width);
    }
  }
}
