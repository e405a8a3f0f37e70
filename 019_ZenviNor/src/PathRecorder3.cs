/*
 * Collects doubles passed to Add into two jagged tables. The first value, truncated to int, sets
 * the primary row count. Later values fill rows as absolute values, and a negative value closes
 * the current row. After the last primary row, the next value sizes the secondary table, which
 * fills the same way, and further values are ignored. Start clears both tables; Add does not check
 * the recording flag.
 */
using System;

internal sealed class PathRecorder3
{
    private bool isRecording;

    private double[][] primaryRows;

    private double[][] secondaryRows;

    private int primaryRemaining;

    private int secondaryRemaining;

    private int columnIndex;

    public PathRecorder3()
    {
        isRecording = false;
    }

    public bool IsRecording()
    {
        return isRecording;
    }

    public double[][] GetSecondaryRows()
    {
        return secondaryRows;
    }

    public double[][] GetPrimaryRows()
    {
        return primaryRows;
    }

    public void Start()
    {
        isRecording = true;
        primaryRows = null;
        secondaryRows = null;
    }

    public void Stop()
    {
        isRecording = false;
    }

    /// <summary>
    /// Example: Add(2), Add(1), Add(-3), Add(4), Add(-5) gives primary rows [1, 3] and [4, 5]. A
    /// size of 0 sends the next value straight to the secondary table's size.
    /// </summary>
    public void Add(double value)
    {
        if (primaryRows == null)
        {
            primaryRemaining = (int)value;
            primaryRows = new double[primaryRemaining][];
            return;
        }

        if (primaryRemaining > 0)
        {
            // Resize turns a null row into a one-element array and then grows it by one per value.
            Array.Resize(ref primaryRows[primaryRows.Length - primaryRemaining], columnIndex + 1);
            primaryRows[primaryRows.Length - primaryRemaining][columnIndex++] = Math.Abs(value);
            if (value < 0.0)
            {
                primaryRemaining--;
                columnIndex = 0;
            }

            return;
        }

        if (secondaryRows == null)
        {
            secondaryRemaining = (int)value;
            secondaryRows = new double[secondaryRemaining][];
        }
        else if (secondaryRemaining > 0)
        {
            Array.Resize(ref secondaryRows[secondaryRows.Length - secondaryRemaining], columnIndex + 1);
            secondaryRows[secondaryRows.Length - secondaryRemaining][columnIndex++] = Math.Abs(value);
            if (value < 0.0)
            {
                secondaryRemaining--;
                columnIndex = 0;
            }
        }
    }
}
