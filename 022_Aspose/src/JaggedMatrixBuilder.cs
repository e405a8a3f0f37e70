/*
 * Builds two jagged tables of doubles from a stream of AddValue calls. The stream holds a row
 * count and that many rows for the primary table, then the same for the secondary table. A
 * negative value ends its row and is stored by magnitude, and Close discards both tables so the
 * next value starts a new primary count.
 */
using System;

internal sealed class JaggedMatrixBuilder
{
    private bool isClosed;
    private double[][] primaryRows;

    private double[][] secondaryRows;

    private int primaryRowsLeft;

    private int secondaryRowsLeft;

    private int columnIndex;

    public JaggedMatrixBuilder()
    {
        isClosed = false;
    }

    public bool IsClosed()
    {
        return isClosed;
    }

    public double[][] GetSecondaryRows()
    {
        return secondaryRows;
    }

    public double[][] GetPrimaryRows()
    {
        return primaryRows;
    }

    public void Close()
    {
        isClosed = true;
        primaryRows = null;
        secondaryRows = null;
    }

    /// <summary>
    /// Only clears the flag; partly built tables are kept.
    /// </summary>
    public void Open()
    {
        isClosed = false;
    }
    
    /// <summary>
    /// Values 2, 1, -3, 4, -5 give primary rows {1, 3} and {4, 5}. A count of 0 sends the next
    /// value to the secondary count, and values after both tables are complete are ignored.
    /// </summary>
    public void AddValue(double value)
    {
        double current = value;
        if (primaryRows == null)
        {
            primaryRowsLeft = (int)current;
            primaryRows = new double[primaryRowsLeft][];
        }
        else if (primaryRowsLeft > 0)
        {
            // The row index rises from 0 as rowsLeft falls, and each value grows its row by one
            // slot.
            Array.Resize(ref primaryRows[primaryRows.Length - primaryRowsLeft], columnIndex + 1);
            primaryRows[primaryRows.Length - primaryRowsLeft][columnIndex++] = Math.Abs(current);
            if (current < 0.0)
            {
                primaryRowsLeft--;
                columnIndex = 0;
            }
        }
        else if (secondaryRows == null)
        {
            secondaryRowsLeft = (int)current;
            secondaryRows = new double[secondaryRowsLeft][];
        }
        else if (secondaryRowsLeft > 0)
        {
            Array.Resize(ref secondaryRows[secondaryRows.Length - secondaryRowsLeft], columnIndex + 1);
            secondaryRows[secondaryRows.Length - secondaryRowsLeft][columnIndex++] = Math.Abs(current);
            if (current < 0.0)
            {
                secondaryRowsLeft--;
                columnIndex = 0;
            }
        }
    }
}
