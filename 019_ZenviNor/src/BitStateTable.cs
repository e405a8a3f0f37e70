/// <summary>
/// Keeps a run-length table over positions: symbols[i] holds the length of the run that starts at
/// i, and counts[i] holds that run's byte value, so both arrays are indexed alike. SplitBlock cuts
/// runs so that boundaries fall at requested offsets and copies the value to each new run start.
/// EncodeRun uses those splits to add amounts to one cell, to a span of runs and then to another
/// cell.
/// </summary>
internal sealed class BitStateTable
{
    private short[] symbols;

    private byte[] counts;

    /// <summary>
    /// The extra slot lets InitializeSingle(size) place its zero-length marker at index size.
    /// </summary>
    public BitStateTable(int size)
    {
        this.symbols = new short[size + 1];
        this.counts = new byte[size + 1];
    }

    /// <summary>
    /// Gets the symbols
    /// </summary>
    public short[] GetSymbols()
    {
        return this.symbols;
    }

    /// <summary>
    /// Gets the counts
    /// </summary>
    public byte[] GetCounts()
    {
        return this.counts;
    }

    /// <summary>
    /// Example: a single run of 10 at index1 with p1 = 3 and band = 2 ends as runs of 3, 2 and 5,
    /// and each new start receives the copied value.
    /// </summary>
    public static void SplitBlock(short[] p1Counts, int index1, byte[] arr1, int p2Counts, int p1,
        int band)
    {
        int next1 = index1 + p1;
        int next2 = p2Counts + p1;
        int b = p1;

        while (b > 0)
        {
            int idx = p1Counts[index1];

            if (b < idx)
            {
                // This run can be split across the block boundary
                arr1[p2Counts + b] = arr1[p2Counts];
                p1Counts[index1] = (short)b;
                p1Counts[index1 + b] = (short)(idx - b);
                break;
            }

            b -= idx;
            index1 += idx;
            p2Counts += idx;
        }

        index1 = next1;
        p2Counts = next2;
        b = band;

        while (true)
        {
            int idx = p1Counts[index1];

            if (b < idx)
            {
                // This run can be split across the block boundary
                arr1[p2Counts + b] = arr1[p2Counts];
                p1Counts[index1] = (short)b;
                p1Counts[index1 + b] = (short)(idx - b);
                return;
            }

            b -= idx;
            if (b <= 0)
                break;
            index1 += idx;
            p2Counts += idx;
        }
    }

    public void SplitBlock(int index1, int index2, int index11, int index22)
    {
        BitStateTable.SplitBlock(this.symbols, index1, this.counts, index2, index11, index22);
    }

    public bool IsEmpty()
    {
        if(this.counts[0] != 0)
            return false;

        // A table fresh from InitializeSingle reports empty: its value at 0 is 0, and a
        // zero-length marker sits where the first run ends.
        return this.symbols[this.symbols[0]] == 0;
    }

    public void InitializeSingle(int index)
    {
        this.symbols[0] = (short)index;
        this.symbols[index] = 0;
        this.counts[0] = 0;
    }

    public int EncodeRun(int index1, uint p2, int up, uint down, uint length, int zero)
    {
        int v, left, right;

        right = zero;
        v = zero;
        left = v;
        index1 = index1 - zero;

        if (p2 != 0L)
        {
            this.SplitBlock(right, v, index1, 1);
            uint counter = (uint)this.counts[v + index1] + (uint)p2;
            // Adds p2 to that one-cell run. For example, 200 + 56 = 256 stores 255, while 200 + 50
            // stores 250.
            this.counts[v + index1] = (byte)(counter - (counter >> 8));
            right = right + index1 + 1;
            v = v + index1 + 1;
            index1 = 0;
            left = left + index1;
        }

        if (up != 0)
        {
            this.SplitBlock(right, v, index1, up);
            v += index1;
            right += index1;
            index1 = 0;

            do
            {
                this.counts[v] += (byte)length;
                int idx = this.symbols[right];
                v += idx;
                right += idx;
                up -= idx;
            } while (up > 0);

            left = v;
        }

        if (down != 0L)
        {
            this.SplitBlock(right, v, index1, 1);
            v = v + index1;
            this.counts[v] += (byte)down;
            left = v;
        }

        // Returns the down cell when down is set, otherwise the position after the up span,
        // otherwise the zero argument.
        return left;
    }
}
