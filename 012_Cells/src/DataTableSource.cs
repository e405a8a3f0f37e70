/// <summary>
/// Walks the rows of a DataTable one at a time as a source of argument values. HasValue moves to
/// the next row and reports whether one exists, the indexer and GetValue read columns of that row,
/// and Clear rewinds to before the first row.
/// </summary>
internal sealed class DataTableSource : IArgumentSource {
    internal string[] columnNames;

    internal System.Data.DataTable table;
    private System.Data.DataRow currentRow;

    /// <summary>
    /// -1 means no row is selected yet; the first HasValue moves to row 0.
    /// </summary>
    private int rowIndex = -1;

    public DataTableSource(System.Data.DataTable dataTable) {
        table = dataTable;
        // Names are copied once here, so columns added to the table later do not appear in
        // GetNames.
        columnNames = new string[dataTable.Columns.Count];
        for (int i = 0; i < dataTable.Columns.Count; i++) {
            columnNames[i] = dataTable.Columns[i].ColumnName;
        }
    }

    public string[] GetNames() {
        return columnNames;
    }

    public int GetCount() {
        return table.Rows.Count;
    }

    public void Clear() {
        rowIndex = -1;
        currentRow = null;
    }

    public object this[int index] {
        get {
            return currentRow[index];
        }
    }

    public object GetValue(string name) {
        return currentRow[name];
    }

    public bool HasValue() {
        rowIndex++;

        if (rowIndex < table.Rows.Count) {
            currentRow = table.Rows[rowIndex];
            return true;
        }

        return false;
    }
}
