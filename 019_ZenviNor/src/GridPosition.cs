/*
 * Holds a row and a column that can be changed, on top of a base exception built from a counter
 * state.
 */
using System.Text;

internal sealed class GridPosition : ReferenceResolutionException
{
    private int row;
    private int column;

    public GridPosition(int row, int column, ICounterState header) : base(header)
    {
        this.row = row;
        this.column = column;
    }

    public int GetRow()
    {
        return this.row;
    }

    public void SetRow(int row)
    {
        this.row = row;
    }

    public int GetColumn()
    {
        return this.column;
    }

    public void SetColumn(int column)
    {
        this.column = column;
    }


    /// <summary>
    /// If GetLineNumberValue gives 3 with row 4 and column 5, the result is ", xUp = 3, yUp = 4,
    /// xBase = 5]".
    /// </summary>
    public override string ToString()
    {
        return new StringBuilder().Append(", xUp = ").Append(GetLineNumberValue()).Append(", yUp = ").
            Append(this.row).Append(", xBase = ").Append(this.column).Append("]").ToString();
    }
}
