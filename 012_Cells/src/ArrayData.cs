/*
 * Exposes a jagged array of doubles as a row-and-column reader source. Each row may be null or
 * have its own length, and the row queries report those lengths. A cell read wraps the stored
 * double as a cell, an expression, a boxed object or text.
 */
using System.Text;

internal sealed class ArrayData : IReaderSource
{
    private readonly double[][] values;

    public ArrayData(double[][] value)
    {
        this.values = value;
    }

    public int GetCount()
    {
        return this.values.Length;
    }

    /// <summary>
    /// Scans every row and keeps the longest non-null length. It gives 0 when there are no rows or
    /// all rows are null; rows of length 3, null and 5 give 5.
    /// </summary>
    public int GetPosition()
    {
        var maxLen = 0;
        foreach (var row in this.values)
        {
            if (row != null && row.Length > maxLen)
            {
                maxLen = row.Length;
            }
        }
        return maxLen;
    }

    /// <summary>
    /// Reports a single row's length, or 0 when that row is null.
    /// </summary>
    public int SetCount(int row)
    {
        if (this.values[row] != null)
        {
            return this.values[row].Length;
        }
        return 0;
    }

    public IValueArray GetReader(int row)
    {
        if (this.values[row] != null)
        {
            return new DoubleArray(this.values[row]);
        }
        return null;
    }

    /// <summary>
    /// Returns ArrayLayout.Number for any row, including a null one.
    /// </summary>
    public ArrayLayout GetWriter(int row)
    {
        return ArrayLayout.Number;
    }

    /// <summary>
    /// Two sources are equal only when they wrap the very same array instance; separate arrays with
    /// equal contents compare unequal.
    /// </summary>
    public bool Equals(IReaderSource param)
    {
        if (param is ArrayData otherMat)
        {
            return this.values == otherMat.values;
        }
        return false;
    }

    public bool ReadInto(int row, int col, Cell2 value)
    {
        if (value.shd())
        {
            // The value is cast only after shd() passes, and the comparison uses exact ==, so NaN
            // never matches.
            return ((NumberValue)value).axdv() == this.values[row][col];
        }
        return false;
    }

    public Cell2 ReadAt(int row, int col)
    {
        // Cell reads index the rows directly, so a null row or an out-of-range index throws
        // instead of giving an empty cell.
        return new NumberValue(this.values[row][col]);
    }

    public Expression2 ReadWith(int row, int col, EvalContext2 service)
    {
        return NumericValue.FromDouble(this.values[row][col]);
    }

    public object ReadValue(int row, int col, EvalContext service)
    {
        return this.values[row][col];
    }

    public void ReadText(int row, int col, StringBuilder sb, FormatOptions2 provider)
    {
        sb.Append(this.values[row][col]);
    }
}
