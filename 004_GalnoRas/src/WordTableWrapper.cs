/// <summary>
/// Wraps an ZenbeMex table for comparison, exposing its rows, lazily built column groups and
/// cached flattened text.
/// </summary>
internal sealed class WordTableWrapper : ComparisonNodeList, IGroupCollection, IChangeGroup, IStyledChange, System.Collections.IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.Tables.Table table;
    /// <summary>
    /// Flattened row text, built on the first GetText call and reused afterward; nothing in this
    /// class clears it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string text;
    /// <summary>
    /// Column groups built once by GetCellGroups; if BuildCellGroups throws, the field is never
    /// assigned, so the next call tries again.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IChangeTree[] cellGroups;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IComparisonStyle2 element;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int position;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int maxIndex;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int startIndex;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int endIndex;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<object> extras;
    internal WordTableWrapper(ZenbeMex.Tables.Table sourceTable)
        : base(sourceTable)
    {
        table = sourceTable;
        // The comparison style is derived from the same table and stored through the Element
        // setter.
        Element(new GalnoRas.Comparison.Words.Styles.ComparisonTableStyle(sourceTable));
    }
    internal sealed override IComparisonStyle2 Element()
    {
        return element;
    }
    internal sealed override void Element(IComparisonStyle2 value)
    {
        element = value;
    }
    public int Position()
    {
        return position;
    }
    public void SetPosition(int value)
    {
        position = value;
    }
    public int MaxIndex()
    {
        return maxIndex;
    }
    public void SetMaxIndex(int value)
    {
        maxIndex = value;
    }
    public int StartIndex()
    {
        return startIndex;
    }
    public void SetStartIndex(int value)
    {
        startIndex = value;
    }
    public int EndIndex()
    {
        return endIndex;
    }
    public void SetEndIndex(int value)
    {
        endIndex = value;
    }
    public System.Collections.Generic.List<object> Extras()
    {
        return extras;
    }
    public void SetExtras(System.Collections.Generic.List<object> value)
    {
        extras = value;
    }
    public ISegmentCollection[] GetRows()
    {
        // Builds a new RowSegmentCollection for every row on each call, in table order, so callers
        // get fresh wrappers rather than a cached array.
        System.Collections.Generic.Queue<ISegmentCollection> queue = new System.Collections.Generic.Queue<ISegmentCollection>();
        for (int i = 0; i < table.Rows.Count; i++)
        {
            queue.Enqueue(new RowSegmentCollection(table.Rows[i]));
        }
        return queue.ToArray();
    }
    public IChangeTree[] GetCellGroups()
    {
        if (cellGroups == null)
        {
            cellGroups = BuildCellGroups();
        }
        return cellGroups;
    }
    public override string GetText()
    {
        if (text == null)
        {
            text = BuildText();
        }
        return text;
    }
    private string BuildText()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < GetRows().Length; i++)
        {
            // Each row's text is followed by one space, so adjacent rows never run together even
            // when a row ends without whitespace.
            stringBuilder.Append(((IStyledChange)GetRows()[i]).GetText()).Append(' ');
        }
        // BEL characters ('\a') become spaces before CollapseSpaces runs; for rows "A\aB" and "C"
        // the string it receives is "A B C ".
        return ComparisonTextHelper.CollapseSpaces(stringBuilder.ToString().Replace('\a', ' '));
    }
    private IChangeTree[] BuildCellGroups()
    {
        try
        {
            // widths is column-major: widths[column][row] holds the width of that row's cell at
            // that position, and slots past a row's last cell stay 0. The column count is the
            // largest GetSegments length over all rows.
            double[][] widths = new double[GetColumnCount()][];
            for (int i = 0; i < widths.Length; i++)
            {
                widths[i] = new double[table.Rows.Count];
            }
            int rowIndex = 0;
            System.Collections.Generic.IEnumerator<ZenbeMex.Node> rowEnumerator = ((ZenbeMex.NodeCollection)table.Rows).GetEnumerator();
            try
            {
                while (rowEnumerator.MoveNext())
                {
                    ZenbeMex.Tables.Row row = (ZenbeMex.Tables.Row)rowEnumerator.Current;
                    int cellIndex = 0;
                    System.Collections.Generic.IEnumerator<ZenbeMex.Node> cellEnumerator = ((ZenbeMex.NodeCollection)row.Cells).GetEnumerator();
                    try
                    {
                        while (cellEnumerator.MoveNext())
                        {
                            ZenbeMex.Tables.Cell cell = (ZenbeMex.Tables.Cell)cellEnumerator.Current;
                            // A row with more cells than GetColumnCount reports runs past the
                            // first index here; the exception is caught below and turned into a
                            // TableComparisonException.
                            widths[cellIndex][rowIndex] = cell.CellFormat.Width;
                            cellIndex++;
                        }
                    }
                    finally
                    {
                        // Disposing in finally releases the enumerator even when a cast or index
                        // throws inside the loop.
                        if (cellEnumerator != null)
                        {
                            cellEnumerator.Dispose();
                        }
                    }
                    rowIndex++;
                }
            }
            finally
            {
                if (rowEnumerator != null)
                {
                    rowEnumerator.Dispose();
                }
            }
            System.Collections.Generic.Queue<IChangeTree> queue = new System.Collections.Generic.Queue<IChangeTree>();
            System.Collections.Generic.List<IChangeCollection>[] columns = new System.Collections.Generic.List<IChangeCollection>[GetColumnCount()];
            // nextCellIndexes[row] is the index of the next real cell of that row not yet placed;
            // only AddCell advances it, and only when it wraps a real cell.
            int[] nextCellIndexes = new int[table.Rows.Count];
            // Columns are the outer loop and rows the inner loop, so each row's cells are consumed
            // left to right as the column index grows.
            for (int column = 0; column < columns.Length; column++)
            {
                columns[column] = new System.Collections.Generic.List<IChangeCollection>();
                for (int row = 0; row < table.Rows.Count; row++)
                {
                    AddCell(ref widths, ref row, ref column, ref columns, ref nextCellIndexes);
                }
            }
            for (int l = 0; l < columns.Length; l++)
            {
                // Each column becomes one ColumnSet with its entries in row order; a row with no
                // cell left for that column adds nothing, so a list can be shorter than the row
                // count.
                queue.Enqueue(new ColumnSet(columns[l].ToArray()));
            }
            return queue.ToArray();
        }
        catch (System.Exception ex)
        {
            // Any failure is logged with its message and replaced by a TableComparisonException
            // that does not carry the original exception.
            LoggerHub.LogError(ex.Message, ex);
            throw new TableComparisonException();
        }
    }
    private void AddCell(ref double[][] widths, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.List<IChangeCollection>[] columns, ref int[] nextCellIndexes)
    {
        // The width is truncated to int, so widths below 1 count as empty. Example: in a 3-column
        // table, a row with cells of width 120 and 80 gives slots 120, 80, 0; column 0 wraps cell
        // 0, column 1 wraps cell 1 and marks it SpanRow because the next slot is 0, and column 2
        // gets a SpanColumn placeholder.
        if ((int)widths[columnIndex][rowIndex] == 0)
        {
            columns[columnIndex].Add(new ComparisonCell(GalnoRas.Comparison.Options.ChangeType.None));
            // The placeholder does not consume a real cell, so nextCellIndexes for this row stays
            // as it is.
            columns[columnIndex][columns[columnIndex].Count - 1].SetItems(CellMergeKind.SpanColumn);
        }
        else if (nextCellIndexes[rowIndex] < table.Rows[rowIndex].Cells.Count)
        {
            // Reached only while the row still has unplaced cells; once they are used up, this
            // column gets no entry for the row.
            columns[columnIndex].Add(new ComparisonCell(table.Rows[rowIndex].Cells[nextCellIndexes[rowIndex]]));
            nextCellIndexes[rowIndex]++;
            // If the next slot in this row is empty, the cell just added is marked as spanning
            // into it; the last column has no next slot to check.
            if (columnIndex + 1 < widths.Length && (int)widths[columnIndex + 1][rowIndex] == 0)
            {
                columns[columnIndex][columns[columnIndex].Count - 1].SetItems(CellMergeKind.SpanRow);
            }
        }
    }
    private int GetColumnCount()
    {
        // Returns 0 for a table with no rows, which makes every array in BuildCellGroups empty and
        // yields no column groups.
        int maxCount = 0;
        // GetRows builds fresh wrappers here as well, and BuildCellGroups calls this method twice.
        ISegmentCollection[] rows = GetRows();
        foreach (ISegmentCollection row in rows)
        {
            if (maxCount < row.GetSegments().Length)
            {
                maxCount = row.GetSegments().Length;
            }
        }
        return maxCount;
    }
}
