/// <summary>
/// Builds two jagged arrays of doubles from a flat series of values passed one at a time to Add.
/// Each part opens with a row count, then row values follow, and a negative value ends its row and
/// is stored as its absolute value. Sealing raises a flag and drops both arrays, but Add never
/// checks the flag.
/// </summary>
internal sealed class CoordinateBuffer
{
    private bool isSealed;
    private double[][] primaryRows;
    private double[][] secondaryRows;
    private int primaryRemaining;
    private int secondaryRemaining;
    private int column;

    public CoordinateBuffer()
    {
        isSealed = false;
    }

    public bool IsSealed()
    {
        return isSealed;
    }

    public double[][] GetSecondaryRows()
    {
        return secondaryRows;
    }

    public double[][] GetPrimaryRows()
    {
        return primaryRows;
    }

    public void SealAndClear()
    {
        isSealed = true;
        primaryRows = null;
        secondaryRows = null;
    }

    public void Unseal()
    {
        isSealed = false;
    }

    /// <summary>
    /// Example: feeding 2, 1, -3, 4, 5, -6 gives the primary rows [1, 3] and [4, 5, 6], and the
    /// next value becomes the secondary row count. A count of 0 moves straight on to the secondary
    /// part, and values that arrive after both parts are full are ignored.
    /// </summary>
    public void Add(double value)
    {
        double num = value;
        if (primaryRows == null)
        {
            primaryRemaining = (int)num;
            primaryRows = new double[primaryRemaining][];
            return;
        }
        if (primaryRemaining > 0)
        {
            // Array.Resize on a null row creates it, so each row grows by one slot per value. The
            // column counter is shared by both parts and goes back to 0 at each row end.
            System.Array.Resize(ref primaryRows[primaryRows.Length - primaryRemaining], column + 1);
            primaryRows[primaryRows.Length - primaryRemaining][column++] = System.Math.Abs(num);
            if (num < 0d)
            {
                primaryRemaining--;
                column = 0;
                return;
            }
        }
        else
        {
            if (secondaryRows == null)
            {
                secondaryRemaining = (int)num;
                secondaryRows = new double[secondaryRemaining][];
                return;
            }
            if (secondaryRemaining > 0)
            {
                System.Array.Resize(ref secondaryRows[secondaryRows.Length - secondaryRemaining], column + 1);
                secondaryRows[secondaryRows.Length - secondaryRemaining][column++] = System.Math.Abs(num);
                if (num < 0d)
                {
                    secondaryRemaining--;
                    column = 0;
                }
            }
        }
    }
}
