/*
 * Keeps one HistogramSet per channel slot, the slot count fixed at construction, each created on
 * the first write to it and sized by the width. WriteChannel overloads feed values with their
 * positions from 1-D or 2-D arrays, and IsComplete asks each channel whether its total equals the
 * position set by the caller.
 */
using System;

/// <summary>
/// Buffer of per-channel values.
/// </summary>
internal sealed class ChannelBuffer2
{
    /// <summary>
    /// Slot count that IsComplete checks.
    /// </summary>
    private readonly int numberOfBicubicArguments;
    private readonly HistogramSet[] bufColor;
    private int position;
    private int offset;
    private int width;

    /// <summary>
    /// size becomes the width bounding every 1-D write; capBigCoef fixes the slot count.
    /// </summary>
    public ChannelBuffer2(int size, int capBigCoef)
    {
        this.bufColor = new HistogramSet[capBigCoef];
        this.SetWidth(size);
        numberOfBicubicArguments = capBigCoef;
    }

    public int GetPosition()
    {
        return this.position;
    }

    public void SetPosition(int value)
    {
        this.position = value;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(int value)
    {
        this.offset = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    private void SetWidth(int value)
    {
        this.width = value;
    }

    public HistogramSet GetChannel(int n)
    {
        if (n >= this.bufColor.Length)
        {
            throw new IndexOutOfRangeException(string.Format(StringTable.GetString(1522707465), n));
        }
        return this.bufColor[n];
    }

    public void WriteChannel(int n, int[] inputArray)
    {
        if (this.bufColor[n] == null)
        {
            this.bufColor[n] = new HistogramSet(this.GetWidth(), n);
        }
        // Only the first width values are read, so the input must hold at least that many.
        for (int i = 0; i < this.GetWidth(); i++)
        {
            this.bufColor[n].AddValue(inputArray[i], i);
        }
    }

    public void WriteChannel(int n, double[] inputArray)
    {
        if (this.bufColor[n] == null)
        {
            this.bufColor[n] = new HistogramSet(this.GetWidth(), n);
        }
        for (int i = 0; i < this.GetWidth(); i++)
        {
            this.bufColor[n].AddValue(inputArray[i], i);
        }
    }

    public void WriteChannel(int n, double[,] inputArray)
    {
        if (this.bufColor[n] == null)
        {
            this.bufColor[n] = new HistogramSet(this.GetWidth(), n);
        }

        // Column-major positions: with 2 rows, [0,0] goes to 0, [1,0] to 1 and [0,1] to 2.
        for (int c = 0, cArg = 0; c < inputArray.GetLength(1); c++)
        {
            for (int r = 0; r < inputArray.GetLength(0); r++, cArg++)
            {
                this.bufColor[n].AddValue(inputArray[r, c], cArg);
            }
        }
    }

    public bool IsComplete()
    {
        for (int i = 0; i < this.numberOfBicubicArguments; i++)
        {
            // Each slot is asked in turn, so all must have been written; the first mismatch
            // returns false.
            if (!this.bufColor[i].IsTotalEqualTo(this.GetPosition()))
            {
                return false;
            }
        }

        return true;
    }
}
