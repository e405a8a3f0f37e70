using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Cells;

/// <summary>
/// Represents excel worksheet text builder.
/// </summary>
internal sealed class WorkbookTextEnumerator : LineTextReader
{
    #region Fields
    private readonly PageLimiter _pageLimiter;
    private readonly bool _isLicensed;

    private readonly Workbook _workbook;
    private readonly ReadOnlyHandler _textOptions;
    private readonly IList<int> _hiddenColumnIndexes;
    private readonly Stack<IntRangeEnumerator> _nodes;
    private readonly Queue<string> _lineQueue;
    private readonly TextFormatterBase _tabularFormatting;

    private ChildBase _tabularTextLine;
    private Worksheet _currentWorksheet;
    #endregion

    #region <<Constructors>>
    /// <summary>
    /// Initializes a new instance of the <see cref="WorkbookTextEnumerator"/> class.
    /// </summary>
    /// <param name="workbook">The workbook.</param>
    /// <param name="currentWorksheetIndex">Index of the optional current worksheet.</param>
    /// <param name="textOptions">The text options.</param>
    /// <exception cref="System.ArgumentNullException">
    /// workbook
    /// or
    /// textOptions
    /// </exception>
    /// <exception cref="System.ArgumentOutOfRangeException">currentWorksheetIndex</exception>
    public WorkbookTextEnumerator(Workbook workbook, int? currentWorksheetIndex, ReadOnlyHandler textOptions)
    {
        // The licence state is read once here, so it does not change during the enumeration.
        _pageLimiter = new PageLimiter();
        _isLicensed = CapacityLimits.IsLicensed();

        if (workbook == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844071073));
        }

        if (currentWorksheetIndex.HasValue)
        {
            // A given worksheet index must lie within the worksheet collection.
            if (currentWorksheetIndex.Value < 0 || currentWorksheetIndex.Value >= workbook.Worksheets.Count)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844071082));
            }
        }

        if (textOptions == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844072799));
        }

        _workbook = workbook;
        _textOptions = textOptions;
        // This is an empty list, not null, so the null checks in CalculateVisibleIndex never pass
        // and every column counts as visible.
        _hiddenColumnIndexes = new int[0];
        _nodes = new Stack<IntRangeEnumerator>();
        _lineQueue = new Queue<string>();
        _currentWorksheet = null;
        _tabularFormatting = _textOptions.CreateWriter();

        if (!currentWorksheetIndex.HasValue)
        {
            // Without an index, the range covers all worksheets, limited by the page limiter.
            _nodes.Push(new IntRangeEnumerator(0, new PageLimiter().ClampIndex(_workbook.Worksheets.Count - 1)));
        }
        else
        {
            _nodes.Push(new IntRangeEnumerator(currentWorksheetIndex.Value, currentWorksheetIndex.Value));
        }
    }
    #endregion

    #region <<Methods>>
    /// <summary>
    /// Move next line.
    /// </summary>
    /// <returns>True if next line is available.</returns>
    protected override bool LoadNext()
    {
        // Lines already queued are handed out before the walk advances.
        if (TryGetLine())
        {
            return true;
        }

        // check if stack is empty -> walk completed
        if (_nodes.Count == 0)
        {
            return false;
        }

        // move to next node on the same level
        if (!_nodes.Peek().MoveNext())
        {
            // walk completed on current level, backtrack
            _nodes.Pop();

            // rerun on the lower level
            return LoadNext();
        }

        // load worksheet
        if (_nodes.Count == 1)
        {
            _currentWorksheet = _workbook.Worksheets[_nodes.Peek().Current.Value];
            _nodes.Push(new IntRangeEnumerator(0, _pageLimiter.ClampCount(_currentWorksheet.Cells.MaxDataRow)));
            return LoadNext();
        }

        // move to the next cell or row
        if (_currentWorksheet == null)
        {
            // there are no worksheest
            return false;
        }

        IntRangeEnumerator node = _nodes.Peek();
        int? row = node.Current;
        // The worksheet name is emitted once, before the first row of each sheet.
        if (row.Value == node.GetStart())
        {
            LinkStream();
        }

        row = node.Current;
        int rowValue = row.Value;

        row = node.Current;
        // The last row of the range closes the table, as ProcessRow(int, bool) shows.
        ProcessRow(rowValue, row.Value == node.GetEnd());

        if (!_isLicensed)
        {
            row = node.Current;
            // When unlicensed, an extra line is appended after each worksheet's last row.
            if (row.Value == node.GetEnd())
            {
                ProcessLine(_tabularFormatting.FormatAll(new string[] { ResourcePaths.GetLogPath() }));
            }
        }

        return TryGetLine();
    }

    /// <summary>
    /// Adds the item to the line.
    /// </summary>
    /// <param name="tabularTextLine">The line.</param>
    /// <param name="endCondition">The item.</param>
    private static void ProcessRow(AreaCollection tabularTextLine, RenderSettings endCondition)
    {
        bool addCondition;

        bool hasItem = endCondition != null;
        bool isEmpty = tabularTextLine.GetItemCount() == 0;

        // add only when the item is defined AND it is the first item or differs from the last one
        addCondition = isEmpty;
        if (hasItem)
        {
            if (!addCondition)
            {
                addCondition = addCondition | SortKeyComparer.Instance.Compare(tabularTextLine[tabularTextLine.GetItemCount() - 1], endCondition) != 0;
            }
        }

        if (hasItem && addCondition)
        {
            tabularTextLine.Add(endCondition);
        }
    }

    /// <summary>
    /// Get cell value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="width">The width.</param>
    /// <returns>formatted string</returns>
    private static string GetFormattedCellValue(string value, int width)
    {
        // A negative width marks a hidden column, whose text is suppressed.
        if (width < 0)
        {
            return string.Empty;
        }

        return value;
    }

    /// <summary>
    /// Calculates the visible index from the current index.
    /// </summary>
    /// <param name="index">The raw index.</param>
    private int CalculateVisibleIndex(int index)
    {
        // no hidden columns
        if (_hiddenColumnIndexes == null)
        {
            return index;
        }

        // the column is itself hidden, we don't need to calculate anything
        if (_hiddenColumnIndexes.Contains(index))
        {
            return -1;
        }

        // adjust column index according to hidden columns
        int visibleIndex = index;
        // For each hidden column at or before the index, the index shifts left by one. For
        // example, with columns 1 and 3 hidden, column 5 becomes visible index 3.
        for (int i = 0; i < _hiddenColumnIndexes.Count; i++)
        {
            if (index >= _hiddenColumnIndexes[i])
            {
                visibleIndex--;
            }
        }

        return visibleIndex;
    }

    /// <summary>
    /// Returns the number of visible columns in [index, index + length), not an index.
    /// </summary>
    private int CalculateVisibleIndex(int index, int length)
    {
        // no hidden columns
        if (_hiddenColumnIndexes == null)
        {
            return index;
        }

        int visibleLength = length;
        for (int i = 0; i < _hiddenColumnIndexes.Count; i++)
        {
            if (index <= _hiddenColumnIndexes[i] && _hiddenColumnIndexes[i] < index + length)
            {
                visibleLength--;
            }
        }

        return visibleLength;
    }

    /// <summary>
    /// Gets the content of the cell.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="columnIndex">Index of the column.</param>
    private RenderSettings GetCellContent(Worksheet worksheet, int rowIndex, int columnIndex)
    {
        int cellRow = rowIndex;
        int cellColumn = columnIndex;
        int rowSpan = 1;
        int columnSpan = 1;
        int width = (int)worksheet.Cells.Columns[columnIndex].Width;
        // When a cell lies inside a merged range, it takes the top-left cell's value and the
        // summed width of the range's columns. If ranges overlap, the last match wins.
        foreach (CellArea mergedRange in worksheet.Cells.MergedCells)
        {
            bool isBetweenRows = mergedRange.StartRow <= rowIndex && rowIndex <= mergedRange.EndRow;
            bool isBetweenColumns = mergedRange.StartColumn <= columnIndex && columnIndex <= mergedRange.EndColumn;

            if (isBetweenRows && isBetweenColumns)
            {
                cellRow = mergedRange.StartRow;
                cellColumn = mergedRange.StartColumn;
                rowSpan = mergedRange.EndRow - mergedRange.StartRow + 1;
                columnSpan = mergedRange.EndColumn - mergedRange.StartColumn + 1;
                width = 0;
                for (int i = mergedRange.StartColumn; i <= mergedRange.EndColumn; i++)
                {
                    width += (int)worksheet.Cells.Columns[i].Width;
                }
            }
        }

        Cell cell = worksheet.Cells[cellRow, cellColumn];
        // The cell value is formatted with the current culture, so the output varies by machine
        // locale.
        string value = cell.Value == null ? string.Empty : _tabularFormatting.ProcessTarget(new TextRun(Convert.ToString(cell.Value, System.Globalization.CultureInfo.CurrentCulture)), new ParserSettings2(new int?(width)));

        int visibleFrom = CalculateVisibleIndex(cellColumn);
        int spanCount = CalculateVisibleIndex(cellColumn, columnSpan);
        // A span with no visible columns yields null, which ProcessRow skips.
        if (spanCount >= 1)
        {
            // The hidden-column marker (-1) is passed as the width, so the text is emptied, while
            // the column index is clamped to 0.
            return new RenderSettings(cellRow, Math.Max(0, visibleFrom), GetFormattedCellValue(value, visibleFrom), DefaultStyles.Info, rowSpan, spanCount);
        }

        return null;
    }

    private bool TryGetLine()
    {
        if (_lineQueue.Count > 0)
        {
            Initialize(_lineQueue.Dequeue());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Add worksheet name to queue.
    /// </summary>
    void LinkStream()
    {
        ProcessLine(_tabularFormatting.ProcessTarget(new TextRun(_currentWorksheet.Name), ParserSettings2.Empty));
    }

    /// <summary>
    /// Gets the row as a line and add it to the queue.
    /// </summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="addNewLine">if set to <c>true</c> [add new line].</param>
    private void ProcessRow(int rowIndex, bool addNewLine)
    {
        Row row = _currentWorksheet.Cells.Rows[rowIndex];

        // Creates the table writer lazily on the first row of a worksheet; it is reset to null
        // after the last row.
        MergeCurrentLine();

        // Row height is turned into a line count at 15 units per line; for example, 30 gives 2.
        AreaCollection _textLine = new AreaCollection(row.Index, new int?((int)Math.Round(row.Height / 15.0)));

        foreach (Cell cell in row)
        {
            RenderSettings tabularTextItem = GetCellContent(_currentWorksheet, cell.Row, cell.Column);
            ProcessRow(_textLine, tabularTextItem);
        }

        ProcessLine(_tabularTextLine.ProcessTarget(_textLine, ParserSettings2.Empty));

        if (addNewLine)
        {
            // This flushes the table footer and clears the writer, so the next worksheet starts a
            // fresh table.
            ProcessLine(_tabularTextLine.GetDisplayName());
            _tabularTextLine = null;
        }
    }

    /// <summary>
    /// Add each line in input text to the queue.
    /// </summary>
    /// <param name="text">The text.</param>
    private void ProcessLine(string text)
    {
        string line;
        using (StringReader reader = new StringReader(text))
        {
            line = reader.ReadLine();
            // Splits on line breaks; an empty string enqueues nothing.
            while (line != null)
            {
                _lineQueue.Enqueue(line);
                line = reader.ReadLine();
            }
        }
    }

    private void MergeCurrentLine()
    {
        if (_tabularTextLine == null)
        {
            _tabularTextLine = _textOptions.CreateHandler();

            // Column widths are keyed by visible index; hidden columns are left out.
            for (int index = 0; index < _currentWorksheet.Cells.Columns.Count; index++)
            {
                int visibleIndex = CalculateVisibleIndex(index);
                if (visibleIndex > -1)
                {
                    _tabularTextLine.GetCache()[visibleIndex] = new int?((int)_currentWorksheet.Cells.Columns[index].Width);
                }
            }
        }
    }
    #endregion
}
