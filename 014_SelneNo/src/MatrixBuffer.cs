/// <summary>
/// Rebuilds two jagged arrays of doubles from a flat stream of values fed through AddValue. Each
/// array begins with a row count, then its rows follow, and each row ends at its first negative
/// value; every stored value is the absolute value. The primary array fills first and the secondary
/// after it, and once both are complete any further values are ignored. Reset clears both arrays
/// and sets the ready flag, which AddValue never reads.
/// </summary>
internal sealed class MatrixBuffer
{
    #region Fields

    private bool ready;

    private double[][] primaryRows;

    private double[][] secondaryRows;

    private int primaryRemaining;

    private int secondaryRemaining;

    private int columnIndex;

    #endregion

    #region Constructors

    public MatrixBuffer()
    {
        ready = false;
    }

    #endregion

    #region Methods

    public bool IsReady()
    {
        return ready;
    }

    public double[][] GetSecondaryRows()
    {
        return secondaryRows;
    }

    public double[][] GetPrimaryRows()
    {
        return primaryRows;
    }

    public void Reset()
    {
        ready = true;
        primaryRows = null;
        secondaryRows = null;
    }

    public void MarkNotReady()
    {
        ready = false;
    }

    public void AddValue(double value)
    {
        // A header is truncated to int, so 2.9 gives two rows. A header of zero leaves no rows,
        // which makes the next value the secondary header.
        if (primaryRows == null)
        {
            primaryRemaining = (int)value;
            primaryRows = new double[primaryRemaining][];
            return;
        }

        if (primaryRemaining > 0)
        {
            System.Array.Resize(ref primaryRows[primaryRows.Length - primaryRemaining], columnIndex + 1);
            primaryRows[primaryRows.Length - primaryRemaining][columnIndex++] = System.Math.Abs(value);
            // Trace for 2, 1, -2, 3, -4: the header creates two rows, row 0 becomes [1, 2] and row
            // 1 becomes [3, 4]. The current row is Length minus remaining, and zero does not end a
            // row.
            if (value < 0)
            {
                primaryRemaining--;
                columnIndex = 0;
                return;
            }
        }
        else
        {
            if (secondaryRows == null)
            {
                secondaryRemaining = (int)value;
                secondaryRows = new double[secondaryRemaining][];
                return;
            }

            if (secondaryRemaining > 0)
            {
                System.Array.Resize(ref secondaryRows[secondaryRows.Length - secondaryRemaining], columnIndex + 1);
                secondaryRows[secondaryRows.Length - secondaryRemaining][columnIndex++] = System.Math.Abs(value);
                if (value < 0)
                {
                    secondaryRemaining--;
                    columnIndex = 0;
                }
            }
        }
    }

    #endregion
}
