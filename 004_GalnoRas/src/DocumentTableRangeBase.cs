/*
 * Resolves a cell range of one document table from options and subclass defaults, then describes
 * its columns and copies its values into a DataTable. ResolveRange must run first, since
 * FillColumns and FillDataTable loop over the resolved indices, and FillDataTable expects the
 * columns FillColumns produced. When the first row holds column names it serves as the header, and
 * values start one row below.
 */
using System;
using System.Data;
using GalnoRas.Assembly.Data;

internal abstract class DocumentTableRangeBase
{
	readonly int _tableIndex;
	readonly IRangeBounds _options;

	int _firstRowIndex;
	int _lastRowIndex;
	int _firstColumnIndex;
	int _lastColumnIndex;

	protected abstract object GetCellKind(int rowIndex, int columnIndex, CellFlags type);
	protected abstract int DefaultLastRow();
	protected abstract int DefaultLastColumn();

	protected DocumentTableRangeBase(int tableIndex, IRangeBounds options)
	{
		_tableIndex = tableIndex;
		// Null options fall back to a default DocumentTableOptions, so later reads of _options
		// never see null.
		_options = options ?? new DocumentTableOptions();
	}

	protected void ResolveRange()
	{
		// Requested bounds are clamped to the defaults: a MinRowIndex below the default first row
		// is raised to it, MaxRowIndex 10 with default last row 4 gives 4, and a negative
		// MaxRowIndex takes the default.
		_firstRowIndex = GetValidRowIndex(_options.MinRowIndex, DefaultFirstRow());
		_lastRowIndex = GetLastRowIndex(_options.MaxRowIndex, DefaultLastRow());
		// Rows are checked only when a header is expected; otherwise an empty row range just
		// leaves HasData false.
		if (HasHeader)
			VerifyRowRangeIndex(_firstRowIndex, _lastRowIndex);
		
		// Columns reuse the row helpers and are always checked, so a range with no columns throws.
		_firstColumnIndex = GetValidRowIndex(_options.MinColumnIndex, DefaultFirstColumn());
		_lastColumnIndex = GetLastRowIndex(_options.MaxColumnIndex, DefaultLastColumn());
		VerifyRowRangeIndex(_firstColumnIndex, _lastColumnIndex);
	}
	static int GetValidRowIndex(int requestIndex, int limitIndex)
	{
		return Math.Max(requestIndex, limitIndex);
	}
	static int GetLastRowIndex (int requestIndex, int limitIndex)
	{
		if (requestIndex < 0)
			return limitIndex;
		return Math.Min(requestIndex, limitIndex);
	}
	void VerifyRowRangeIndex(int firstIndex, int lastIndex)
	{
		if (firstIndex < 0 || lastIndex < 0 || firstIndex > lastIndex)
			throw new InvalidOperationException(String.Format("The specified options do not represent a valid range of cells for the document table with index {0}.", _tableIndex));
	}
	protected void ThrowIfMerged()
	{
		const string ERROR_MESSAGE = "Merged cells were detected in the processed range of the document table with index {0}. Merged cells are not supported during this operation and should be excluded from the processed range using {1}.";
		throw new InvalidOperationException(String.Format(ERROR_MESSAGE, _tableIndex, typeof(DocumentTableOptions).Name));
	}

	internal virtual string GetHeaderLabel() { return null; } 
	internal virtual string GetColumnLabel() { return null; }

	internal void FillColumns(DocumentTableColumnCollection columns)
	{
		for (int columnIndex = _firstColumnIndex; columnIndex <= _lastColumnIndex; columnIndex++)
		{
			CellFlags type = HasData ? GetColumnFlags(GetValueRowStart(), _lastRowIndex, columnIndex) : CellFlags.String;
			string customName = HasHeader ? GetCellText(_firstRowIndex, columnIndex) : null;

			string name = GetColumnName(columnIndex);

			columns.AddColumn(columnIndex, type, customName, name);
		}
	}

	protected virtual CellFlags GetColumnFlags(int rowIndex, int lastRowIndex, int columnIndex)
	{
		return CellFlags.String;
	}

	protected virtual string GetCellText(int rowIndex, int columnIndex)
	{
		return (string)this.GetCellKind(rowIndex, columnIndex, CellFlags.String);
	}

	protected virtual string GetColumnName(int columnIndex) { return null; }

	internal void FillDataTable(DataTable table, DocumentTableColumnCollection columns)
	{
		if (!HasData)
			return;

		for (int rowIndex = GetValueRowStart(); rowIndex <= _lastRowIndex; rowIndex++)
		{
			DataRow dataRow = table.NewRow();
			for (int columnIndex = _firstColumnIndex; columnIndex <= _lastColumnIndex; columnIndex++)
			{
				// Data columns are numbered from zero: with _firstColumnIndex 2, table column 3
				// goes to position 1.
				int dataColumnIndex = columnIndex - _firstColumnIndex;
				DocumentTableColumn column = columns[dataColumnIndex];
				object value = GetCellKind(rowIndex, columnIndex, column.GetFlags());
				dataRow[dataColumnIndex] = column.ToStoredValue(value);
			}
			table.Rows.Add(dataRow);
		}
	}

	protected virtual int DefaultFirstRow()
	{
		// A negative default last row marks an empty table, so the default first row is -1 too.
		if (DefaultLastRow() < 0)
			return -1;
		return 0;
	}

	protected virtual int DefaultFirstColumn()
	{
		if (DefaultLastColumn() < 0)
			return -1;
		return 0;
	}

	bool HasData
	{
		// With a header at row 3 and last row 3, values would start at row 4, so there is no data.
		get { return _firstRowIndex >= 0 && _lastRowIndex >= 0 && _lastRowIndex >= GetValueRowStart(); }
	}

	int GetValueRowStart()
	{
		if (HasHeader)
			return _firstRowIndex + 1 /* next row after header */;

		return _firstRowIndex;
	}

	bool HasHeader
	{
		get { return _options.FirstRowContainsColumnNames; }
	}

	protected int GetTableIndex()
	{
		return _tableIndex;
	}
}
