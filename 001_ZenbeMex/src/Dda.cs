/// <summary>
/// Tracks a zero-based column and row inside a table, built from a cell or parsed from a text
/// reference. Callers move the position with k and l, which change it only when the target exists.
/// They then fetch the cell with n, or test the first and last column and row with p, q, r and s.
/// </summary>
internal sealed class Dda
{
    private int column;
    private int row;
    private readonly ZenbeMex.Tables.Table table;
    internal Dda(ZenbeMex.Tables.Cell cell) : this(cell.e(), cell.f(), cell.g())
    {
    }

    private Dda(ZenbeMex.Tables.Table table, int column, int row)
    {
        this.table = table;
        this.w(column);
        this.x(row);
    }

    private static readonly System.Text.RegularExpressions.Regex a1ReferenceRegex = new System.Text.RegularExpressions.Regex(iEb.i(-613071635), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

    private static readonly System.Text.RegularExpressions.Regex r1c1ReferenceRegex = new System.Text.RegularExpressions.Regex(iEb.i(-613071667), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

    /// <summary>
    /// The A1 form is tried first, and R1C1 parsing runs only when that returns null. Null comes
    /// back if both fail.
    /// </summary>
    internal static Dda f(ZenbeMex.Tables.Table table, string reference, int defaultIndex)
    {
        return ParseA1(table, reference, defaultIndex) ?? ParseR1C1(table, reference);
    }

    private static Dda ParseA1(ZenbeMex.Tables.Table table, string reference, int defaultIndex)
    {
        System.Text.RegularExpressions.Match match = a1ReferenceRegex.Match(reference);
        if (!match.Success)
        {
            return null;
        }
        System.Text.RegularExpressions.Group columnGroup = match.Groups[1];
        System.Text.RegularExpressions.Group rowGroup = match.Groups[2];
        // Row numbers in the reference are one-based, so a parsed 5 becomes row index 4. A missing
        // column or row part falls back to defaultIndex.
        if (columnGroup.Success && rowGroup.Success)
        {
            eg rowNumber = Tf.pa(rowGroup.Value);
            if (!rowNumber.d())
            {
                return null;
            }

            return new Dda(table, Pva.f(columnGroup.Value), rowNumber.e() - 1);
        }

        if (columnGroup.Success)
        {
            return new Dda(table, Pva.f(columnGroup.Value), defaultIndex);
        }
        eg onlyRowNumber = Tf.pa(rowGroup.Value);
        if (!onlyRowNumber.d())
        {
            return null;
        }

        return    new Dda(table, defaultIndex, onlyRowNumber.e() - 1);
    }

    private static Dda ParseR1C1(ZenbeMex.Tables.Table table, string reference)
    {
        System.Text.RegularExpressions.Match match = r1c1ReferenceRegex.Match(reference);
        if (!match.Success)
        {
            return null;
        }
        System.Text.RegularExpressions.Group rowGroup = match.Groups[1];
        System.Text.RegularExpressions.Group columnGroup = match.Groups[2];

        eg rowNumber = Tf.pa(rowGroup.Value);
        eg columnNumber = Tf.pa(columnGroup.Value);
        if (!rowNumber.d() || !columnNumber.d())
        {
            return null;
        }

        // Both parts must parse and be non-zero. Row 3 and column 2 give row index 2 and column
        // index 1.
        if (rowNumber.e() == 0 || columnNumber.e() == 0)
        {
            return null;
        }

        return new Dda(table, columnNumber.e() - 1, rowNumber.e() - 1);
    }

    /// <summary>
    /// Compares only column and row, so positions in different tables can count as equal.
    /// </summary>
    internal static bool i(Dda first, Dda second)
    {
        return first.u() == second.u() && first.v() == second.v();
    }

    /// <summary>
    /// Shallow copy: the clone shares the same table but moves independently.
    /// </summary>
    internal Dda j()
    {
        return (Dda)this.MemberwiseClone();
    }

    /// <summary>
    /// Shows the column name, or a fallback text when Pva.g gives none, with the row turned back to
    /// one-based.
    /// </summary>
    public override string ToString()
    {
        string columnName = Pva.g(this.u()) ?? iEb.i(-613071832);
        return string.Format(iEb.i(-612981732), columnName, this.v() + 1);
    }

    /// <summary>
    /// Shifts the column by offset within the current row's cell count. If the target is out of
    /// range, the position is unchanged and false is returned.
    /// </summary>
    internal bool k(int offset)
    {
        if (this.u() < 0)
        {
            return false;
        }

        int newColumn = this.u() + offset;
        bool isValid = this.IsValidCell(this.v(), newColumn);
        if (isValid)
        {
            this.w(newColumn);
        }

        return isValid;
    }

    /// <summary>
    /// Shifts the row by offset, accepting any row index inside the table. Otherwise it returns
    /// false without moving.
    /// </summary>
    internal bool l(int offset)
    {
        if (this.u() < 0)
        {
            return false;
        }

        int newRow = this.v() + offset;
        bool isValid = this.IsValidRow(newRow);
        if (isValid)
        {
            this.x(newRow);
        }

        return isValid;
    }

    internal ZenbeMex.Tables.Cell n()
    {
        return this.table.v(this.u(), this.v());
    }

    internal bool o()
    {
        return this.IsValidCell(this.v(), this.u());
    }

    private bool IsValidRow(int rowIndex)
    {
        return 0 <= rowIndex && rowIndex < this.table.Rows.Count;
    }

    /// <summary>
    /// Column bounds are checked against the given row, because each row's own cell count is used.
    /// </summary>
    private bool IsValidCell(int rowIndex, int columnIndex)
    {
        return this.IsValidRow(rowIndex) && 0 <= columnIndex && columnIndex < this.table.Rows[rowIndex].Cells.Count;
    }

    internal bool p()
    {
        return this.u() == 0;
    }

    internal bool q()
    {
        return this.v() == 0;
    }

    /// <summary>
    /// Requires the current row to be a valid index, because it reads that row's cell count.
    /// </summary>
    internal bool r()
    {
        return this.u() == this.table.Rows[this.v()].Cells.Count - 1;
    }

    internal bool s()
    {
        return this.v() == this.table.Rows.Count - 1;
    }

    internal int u()
    {
        return this.column;
    }

    internal void w(int value)
    {
        this.column = value;
    }

    internal int v()
    {
        return this.row;
    }

    internal void x(int value)
    {
        this.row = value;
    }
}
