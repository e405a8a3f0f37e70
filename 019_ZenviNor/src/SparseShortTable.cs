/*
 * Packs many short arrays into one growing buffer, dropping leading and trailing zeros from each.
 * One run record per added array keeps its offset, start index and kept length. GetRun hands back
 * the shared buffer with those values, or null for an all-zero run.
 */
using System.Collections.Generic;

internal sealed class SparseShortTable
{
    private readonly List<SparseShortRun> runs;
    private int maxLength;
    private short[] data = new short[0];

    public SparseShortTable()
    {
        this.runs = new List<SparseShortRun>();
    }

    public int GetMaxLength()
    {
        return this.maxLength;
    }

    private void SetMaxLength(int value)
    {
        this.maxLength = value;
    }

    public int GetEntryCount()
    {
        return this.runs.Count;
    }

    /// <summary>
    /// Converts to 2.14 fixed point by multiplying by 0x4000 and truncating: 0.5 gives 8192 and -1
    /// gives -16384. Inputs from -2 up to just under 2 fit a short.
    /// </summary>
    public static short ToFixed214(float val)
    {
        float value = val;
        return (short)(value * 0x4000);
    }

    public void AddRun(int outerMark, short[] decodedData)
    {
        int length = decodedData.Length;
        int firstNonZeroIx;
        for (firstNonZeroIx = 0; firstNonZeroIx < length; firstNonZeroIx++)
        {
            if (decodedData[firstNonZeroIx] != 0)
                break;
        }

        int lastNonZeroIx;
        if (firstNonZeroIx < length)
        {
            for (lastNonZeroIx = length - 1; lastNonZeroIx >= 0; lastNonZeroIx--)
            {
                if (decodedData[lastNonZeroIx] != 0)
                    break;
            }

            // For example, outerMark 10 and data [0,0,5,0,7,0] give first index 2 and last index
            // 4, so the mark becomes 12 and [5,0,7] is appended; inner zeros stay.
            outerMark += firstNonZeroIx;
            length = lastNonZeroIx + 1 - firstNonZeroIx; //removing trailing and leading zeros
            // Each call resizes the buffer, copying all earlier data, and the kept values go at
            // its end.
            System.Array.Resize(ref this.data, this.data.Length + length);
            System.Array.Copy(decodedData, firstNonZeroIx, this.data, this.data.Length - length, length);
        }
        else
        {
            // Empty or all-zero input appends nothing and keeps outerMark. The run gets count 0
            // and an offset equal to the current buffer length.
            length = 0; //all zeros
        }

        var item = new SparseShortRun();
        item.SetDataOffset(this.data.Length - length);
        item.SetSourceIndex(outerMark);
        item.SetCount(length);
        // Flags holds the untrimmed input length, while count holds the trimmed one.
        item.SetFlags(decodedData.Length);
        this.runs.Add(item);
        this.SetMaxLength(System.Math.Max(this.GetMaxLength(), length));
    }

    /// <remarks>
    /// Returns short[] array without trailing zeroes.
    /// </remarks>
    public short[] GetRun(int position, out int mark, out int sizeWithTrailZeroes, out int dataOffset)
    {
        SparseShortRun dataPosition = this.runs[position];
        mark = dataPosition.GetSourceIndex();
        sizeWithTrailZeroes = dataPosition.GetCount();
        dataOffset = dataPosition.GetDataOffset();

        // Returns the whole shared buffer, not a copy. Callers read count values starting at
        // dataOffset, and writes to the buffer change other runs too.
        if (dataPosition.GetCount() == 0)
        {
            return null;
        }

        return this.data;
    }

    #region Nested type: SparseShortRun

    private sealed class SparseShortRun
    {
        private int dataOffset;
        private int sourceIndex;
        private int count;
        private int flags;

        public int GetDataOffset()
        {
            return this.dataOffset;
        }

        public void SetDataOffset(int value)
        {
            this.dataOffset = value;
        }

        public int GetSourceIndex()
        {
            return this.sourceIndex;
        }

        public void SetSourceIndex(int value)
        {
            this.sourceIndex = value;
        }

        public int GetCount()
        {
            return this.count;
        }

        public void SetCount(int value)
        {
            this.count = value;
        }

        public int GetFlags()
        {
            return this.flags;
        }

        public void SetFlags(int value)
        {
            this.flags = value;
        }
    }

    #endregion
}
