/*
 * Holds one HistogramBuckets per channel for a row of fixed width, plus row and column cursors
 * that callers set and read. A channel is created by the first SetChannelFrom call for its index,
 * and each value is then added with its position. IsComplete asks every channel whether it is
 * consistent with the current row. Every index below channelCount must therefore be filled before
 * IsComplete runs, because a slot that was never created is null and the call on it throws
 * NullReferenceException.
 */
using System;

internal sealed class ChannelBuffer
{
    private readonly int channelCount;
    private readonly HistogramBuckets[] channels;
    private int row;
    private int column;
    private int width;

    public ChannelBuffer(int width, int channelCount)
    {
        this.channels = new HistogramBuckets[channelCount];
        this.SetWidth(width);
        this.channelCount = channelCount;
    }

    public int GetRow()
    {
        return this.row;
    }

    public void SetRow(int value)
    {
        this.row = value;
    }

    public int GetColumn()
    {
        return this.column;
    }

    public void SetColumn(int value)
    {
        this.column = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    private void SetWidth(int value)
    {
        this.width = value;
    }

    /// <summary>
    /// Only the upper bound is checked here; a negative index is caught by the array's own bounds
    /// check. A slot that has not been filled returns null.
    /// </summary>
    public HistogramBuckets GetChannel(int index)
    {
        if (index >= this.channels.Length)
        {
            throw new System.IndexOutOfRangeException(string.Format(StringDecoder.DecodeString(312994628), index));
        }
        return this.channels[index];
    }

    /// <summary>
    /// Reads exactly GetWidth values, so values must hold at least that many. Each int is widened
    /// to double and added at positions 0 to width - 1.
    /// </summary>
    public void SetChannelFromInts(int index, int[] values)
    {
        if (this.channels[index] == null)
        {
            this.channels[index] = new HistogramBuckets(this.GetWidth(), index);
        }
        for (int i = 0; i < this.GetWidth(); i++)
        {
            this.channels[index].Add((double)values[i], i);
        }
    }

    public void SetChannelFromDoubles(int index, double[] values)
    {
        if (this.channels[index] == null)
        {
            this.channels[index] = new HistogramBuckets(this.GetWidth(), index);
        }
        for (int i = 0; i < this.GetWidth(); i++)
        {
            this.channels[index].Add(values[i], i);
        }
    }

    /// <summary>
    /// Walks the matrix column by column and numbers positions consecutively. For a 2x3 matrix,
    /// [0,0] and [1,0] go to positions 0 and 1, then [0,1] and [1,1] go to 2 and 3. The count comes
    /// from the matrix dimensions, not from the width.
    /// </summary>
    public void SetChannelFromMatrix(int index, double[,] values)
    {
        if (this.channels[index] == null)
        {
            this.channels[index] = new HistogramBuckets(this.GetWidth(), index);
        }
        int columnIndex = 0;
        int position = 0;
        while (columnIndex < values.GetLength(1))
        {
            for (int j = 0; j < values.GetLength(0); j++)
            {
                this.channels[index].Add(values[j, columnIndex], position);
                position++;
            }
            columnIndex++;
        }
    }

    public bool IsComplete()
    {
        for (int i = 0; i < this.channelCount; i++)
        {
            if (!this.channels[i].IsConsistent(this.GetRow()))
            {
                return false;
            }
        }
        return true;
    }
}
