/// <summary>
/// Holds a table's run offsets, flags, data bytes and stream start and end offsets; FindRunBounds
/// turns the runs into a slice of the data.
/// </summary>
internal sealed class RunLengthTable2
{
    private int _count;

    private byte _flags;

    private int[] _runs;

    private byte[] _data;

    private long _startOffset;

    private long _endOffset;

    public long GetStartOffset()
    {
        return _startOffset;
    }

    public void SetStartOffset(long value)
    {
        _startOffset = value;
    }

    public long GetEndOffset()
    {
        return _endOffset;
    }

    public void SetEndOffset(long value)
    {
        _endOffset = value;
    }

    public int GetCount()
    {
        return _count;
    }

    public void SetCount(int value)
    {
        _count = value;
    }

    public byte GetFlags()
    {
        return _flags;
    }

    public void SetFlags(byte value)
    {
        _flags = value;
    }

    public int[] GetRuns()
    {
        return _runs;
    }

    public void SetRuns(int[] value)
    {
        _runs = value;
    }

    public byte[] GetData()
    {
        return _data;
    }

    public void SetData(byte[] value)
    {
        _data = value;
    }

    /// <summary>
    /// Runs are 1-based start offsets, and entry index spans to the next nonzero run within the
    /// first GetCount entries. For example, with runs {1, 5, 0, 9} and count 4, index 1 skips the
    /// zero and gives offset 4 and length 4.
    /// </summary>
    public void FindRunBounds(int index, out int offset, out int length)
    {
        int[] runs = GetRuns();
        if (runs == null || index < 0 || index >= runs.Length)
        {
            throw new System.IO.InvalidDataException();
        }
        int num3 = index + 1;
        while (num3 < GetCount() && num3 < runs.Length)
        {
            if (runs[num3] == 0)
            {
                num3++;
                continue;
            }
            break;
        }
        // The last run cannot be requested, since no later run ends it.
        if (num3 >= runs.Length)
        {
            throw new System.IO.InvalidDataException();
        }
        length = runs[num3] - runs[index];
        offset = runs[index] - 1;
        byte[] data = GetData();
        // When data is null, only the upper-bound check is skipped.
        if (offset < 0 || length < 0 || (data != null && (long)offset + length > data.Length))
        {
            throw new System.IO.InvalidDataException();
        }
    }
}
