using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary> Represents a table, that could be used as document content</summary>
internal sealed class TableModel2 : System.IEquatable<TableModel2>
{
    /// <summary> Represents a collection of rows</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<CellTable> m_rows;

    /// <summary> Row properties</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TableElement m_properties;

    /// <summary> Specified table style model, that was mapped for this table</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly HtmlDom m_tableStyle;

    /// <summary> Construct table with specified number of rows and columns</summary>
    /// <param name="rowsCount"> Specified number of rows</param>
    /// <param name="columnsCount"> Specified number of columns</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Rows number is 0</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Columns number is 0</exception>
    public TableModel2(int rowsCount, int columnsCount)
    {
        // Every table has at least one row and one column, so the first row always exists for
        // column counts.
        if (rowsCount < 1)
        {
            throw new System.ArgumentOutOfRangeException("rowsCount", rowsCount, "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
        }

        if (columnsCount < 1)
        {
            throw new System.ArgumentOutOfRangeException("columnsCount", columnsCount, "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
        }

        m_rows = new List<CellTable>(rowsCount);

        // Rows are numbered from 1, and each row keeps a reference back to this table.
        for (int i = 1; i <= rowsCount; i++)
        {
            CellTable row = CellTable.Create(this, i, columnsCount);
            m_rows.Add(row);
        }
    }

    /// <summary> Construct table with specified number of rows and columns and specified style</summary>
    /// <param name="rowsCount"> Specified number of rows</param>
    /// <param name="columnsCount"> Specified number of columns</param>
    /// <param name="tableStyle"> Specified table style</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Rows number is 0</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Columns number is 0</exception>
    public TableModel2(int rowsCount, int columnsCount, HtmlDom tableStyle)
        : this(rowsCount, columnsCount)
    {
        m_tableStyle = tableStyle; 
    }

    /// <summary> Count of rows in the table</summary>
    public int GetRowCount()
    {
        return m_rows.Count;
    }

    /// <summary> Count of columns in the table</summary>
    public int GetColumnCount()
    {
        // All rows are built with the same column count, so the first row stands for the whole
        // table.
        return m_rows[0].GetColumnCount();
    }

    /// <summary> Returns row for the specified index</summary>
    /// <param name="rowNumber"> Specified row index</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Row number is 0</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified row index exceeds the number of rows in this table</exception>
    public CellTable GetRow(int rowNumber)
    {
        // Negative numbers count from the end, so 0 is the only invalid value below 1.
        if (rowNumber == 0)
        {
            throw new System.ArgumentOutOfRangeException("rowNumber", rowNumber, "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
        }

        // The bound applies to both signs. With 3 rows, 3 and -3 are accepted, but 4 and -4 are
        // rejected.
        if (System.Math.Abs(rowNumber) > m_rows.Count)
        {
            throw new System.ArgumentOutOfRangeException("rowNumber", rowNumber, string.Format("Specified row number '{0}' exceeds the number of rows in this table ('{1}')", rowNumber, m_rows.Count));
        }

        if (rowNumber > 0)
        {
            return m_rows[rowNumber - 1]; // rows numeration is 1-based
        }
        else
        {
            // With 3 rows, -1 maps to index 2 (the last row) and -3 maps to index 0 (the first
            // row).
            return m_rows[m_rows.Count + rowNumber]; // access row from the end of table
        }
    }

    /// <summary> Returns cell position for the specified row and column indexes</summary>
    /// <param name="rowNumber"> Specified row number</param>
    /// <param name="columnNumber"> Specified column number</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified row number cannot be lesser then 1</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified column number cannot be lesser then 1</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified row number exceeds the number of rows in this table</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified column number exceeds the number of columns in this table</exception>
    public CellReference CreatePosition(int rowNumber, int columnNumber)
    {
        // Unlike GetRow, positions accept no negative numbers that count back from the end.
        if (rowNumber < 1)
        {
            throw new System.ArgumentOutOfRangeException("rowNumber", rowNumber, "Specified row number cannot be lesser then 1");
        }

        if (columnNumber < 1)
        {
            throw new System.ArgumentOutOfRangeException("columnNumber", columnNumber, "Specified column number cannot be lesser then 1");
        }

        if (rowNumber > m_rows.Count)
        {
            throw new System.ArgumentOutOfRangeException("rowNumber", rowNumber, string.Format("Specified row number '{0}' exceeds the number of rows in this table ('{1}')", rowNumber, m_rows.Count));
        }

        if (columnNumber > m_rows[0].GetColumnCount())
        {
            throw new System.ArgumentOutOfRangeException("columnNumber", columnNumber, string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", columnNumber, m_rows[0].GetColumnCount()));
        }

        // The position keeps this table, which GetCell later uses to reject positions from other
        // tables.
        return new CellReference(rowNumber, columnNumber, this);
    }

    /// <summary> Returns cell for the specified Cell Position</summary>
    /// <param name="position"> Specified table cell position</param>
    /// <exception cref="System.ArgumentException">Position is uninitialized</exception>
    /// <exception cref="System.ArgumentException">Table model of the specified position doesn&apos;t match with this table model</exception>
    /// <exception cref="System.InvalidOperationException">Internal error - position row number is invalid</exception>
    /// <exception cref="System.InvalidOperationException">Internal error - position column number is invalid</exception>
    public INodeNavigator GetCell(CellReference position)
    {
        if (!position.IsValid())
        {
            throw new System.ArgumentException("Position is uninitialized", "position");
        }

        if (position.BaseTable() != this)
        {
            throw new System.ArgumentException("Table model of the specified position doesn't match with this table model");
        }

        // A position that passed CreatePosition's checks is already within range, so a failure
        // here is reported as an internal error rather than a bad argument.
        if (position.RowNumber() > m_rows.Count)
        {
            throw new System.InvalidOperationException("Internal error - position row number is invalid");
        }

        CellTable row = m_rows[position.RowNumber() - 1];

        if (position.ColumnNumber() > row.GetColumnCount())
        {
            throw new System.InvalidOperationException("Internal error - position column number is invalid");
        }

        // The row indexer takes the 1-based column number as it is.
        return row[position.ColumnNumber()];
    }

    /// <summary> Returns cell for the specified row and column indexes </summary>
    /// <param name="rowNumber"> Specified row number</param>
    /// <param name="columnNumber"> Specified column number</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified row number cannot be lesser then 1</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified column number cannot be lesser then 1</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified row number exceeds the number of rows in this table</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified column number exceeds the number of columns in this table</exception>
    public INodeNavigator GetCell(int rowNumber, int columnNumber)
    {
        if (rowNumber < 1)
        {
            throw new System.ArgumentOutOfRangeException("rowNumber", rowNumber, "Specified row number cannot be lesser then 1");
        }

        if (columnNumber < 1)
        {
            throw new System.ArgumentOutOfRangeException("columnNumber", columnNumber, "Specified column number cannot be lesser then 1");
        }

        if (rowNumber > m_rows.Count)
        {
            throw new System.ArgumentOutOfRangeException("rowNumber", rowNumber, string.Format("Specified row number '{0}' exceeds the number of rows in this table ('{1}')", rowNumber, m_rows.Count));
        }

        if (columnNumber > m_rows[0].GetColumnCount())
        {
            throw new System.ArgumentOutOfRangeException("columnNumber", columnNumber, string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", columnNumber, m_rows[0].GetColumnCount()));
        }

        return m_rows[rowNumber - 1][columnNumber];
    }

    /// <summary> Returns top row of table </summary>
    public CellTable GetFirstRow()
    {
        // The constructor guarantees at least one row, so neither this nor GetLastRow can hit an
        // empty list.
        return m_rows[0];
    }

    /// <summary> Returns bottom row of table</summary>
    public CellTable GetLastRow()
    {
        return m_rows[m_rows.Count - 1];
    }

    /// <summary> Sets the value to this cell.</summary>
    /// <param name="cell"> Table cell for setting of value</param>
    /// <exception cref="System.ArgumentNullException">Cell is null</exception>
    /// <exception cref="System.ArgumentException">Table model of the specified cell doesn&apos;t match with this table model</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified row number exceeds the number of rows in this table </exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Specified column number exceeds the number of columns in this table </exception>
    internal void SetCell(INodeNavigator cell)
    {
        if (ValueValidator.IsNull(cell))
        {
            throw new System.ArgumentNullException("cell");
        }

        // A cell can only be stored in the table it belongs to, and it goes back into the position
        // it reports.
        if (cell.Cells() != this)
        {
            throw new System.ArgumentException("Table model of the specified cell doesn't match with this table model");
        }

        cell.GetCellPosition();

        if (cell.GetCellPosition().RowNumber() > m_rows.Count)
        {
            throw new System.ArgumentOutOfRangeException("cell", cell.GetCellPosition().RowNumber(), string.Format("Specified row number '{0}' exceeds the number of rows in this table ('{1}')", cell.GetCellPosition().RowNumber(), m_rows.Count));
        }
        if (cell.GetCellPosition().ColumnNumber() > m_rows[0].GetColumnCount())
        {
            throw new System.ArgumentOutOfRangeException("cell", cell.GetCellPosition().ColumnNumber(), string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", cell.GetCellPosition().ColumnNumber(), m_rows[0].GetColumnCount()));
        }

        CellTable row = this.GetRow(cell.GetCellPosition().RowNumber());
        row[cell.GetCellPosition().ColumnNumber()] = cell;
    }

    /// <summary> Returns table styling model</summary> 
    public HtmlDom GetOwner()
    {
        return m_tableStyle;
    }

    /// <summary> Table properties</summary>  
    public TableElement GetStyles()
    {
        // Created on first request. The table style, if any, is applied only at that moment.
        if (m_properties == null)
        {
            m_properties = new TableElement();

            if (m_tableStyle != null)
            {
                ((IResultHolder)m_properties).SetResult(m_tableStyle);
            }
        }
        return m_properties;
    }

    /// <summary> Determines whether specified objects are equal.</summary>
    private static bool Equals(TableModel2 s1, TableModel2 s2)
    {
        // Equality is identity: two tables with identical content are still unequal.
        return System.Object.ReferenceEquals(s1, s2);
    }

    /// <summary> Determines whether specified table is equal to the current table</summary>
    /// <param name="other"> The table to compare with the current table.</param>
    public bool Equals(TableModel2 other)
    {
        return Equals(this, other);
    }

    /// <summary> Determines whether specified object is equal to the current Table</summary>
    /// <param name="obj"> The object to compare with the current table.</param>
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if ((object) this == obj) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals(this, (TableModel2)obj);
    }

    public static bool operator ==(TableModel2 left, TableModel2 right)
    {
        // Calls the static reference comparison, not ==, so the operator does not recurse. Here
        // null == null is true.
        return Equals(left, right);
    }
    
    public static bool operator !=(TableModel2 left, TableModel2 right)
    {
        return !Equals(left, right);
    }

    public override int GetHashCode()
    {
        if (m_rows == null) return 0;
        // The row list is readonly and never replaced, so this hash stays stable for the table's
        // lifetime and fits reference equality.
        return m_rows.GetHashCode();
    }
}
