internal sealed partial class JpegBlockDecoder
{
    private readonly EncoderState state;
    private bool ready;
    /// <summary>
    /// Scaled copy of each quantization table, indexed by selector 0 to 3 and built at most once
    /// per selector.
    /// </summary>
    private readonly int[][] scaledQuantTables = new int[4][];
    /// <summary>
    /// Quantization table for each block of an MCU, in component order, one entry per horizontal ×
    /// vertical sampling unit, up to 10 entries.
    /// </summary>
    private readonly JpegQuantTable[] blockTables = new JpegQuantTable[10];
    /// <summary>
    /// Scratch area of 64 ints, one 8×8 block, handed to NativeMemory.vui by ProcessBlocks.
    /// </summary>
    private readonly int[] workspace = new int[64];

    public JpegBlockDecoder(EncoderState state)
    {
        this.state = state;
    }

    public bool IsReady()
    {
        return ready;
    }

    public void SetReady(bool value)
    {
        ready = value;
    }

    /// <summary>
    /// Must run before ProcessBlocks, which reads the scaled tables. Each table entry is multiplied
    /// by 8 through the shift; a component with 2×2 sampling adds four consecutive blockTables
    /// entries pointing at its table.
    /// </summary>
    public void PrepareTables()
    {
        int blockIndex = 0;
        for (int i = 0; i < state.GetColorMap().ComponentInfos.Length; i++)
        {
            ComponentInfo component = state.GetColorMap().ComponentInfos[i];
            byte tableIndex = component.QuantizationDestinationSelector;
            JpegQuantTable table = state.GetCodeTable()[tableIndex];
            if (scaledQuantTables[tableIndex] == null)
            {
                scaledQuantTables[tableIndex] = new int[64];
                for (int k = 0; k < 64; k++)
                {
                    scaledQuantTables[tableIndex][k] = table.Table[k] << 3;
                }
            }

            for (int h = 0; h < component.HorizontalSamplingFactor; h++)
            {
                for (int v = 0; v < component.VerticalSamplingFactor; v++)
                {
                    blockTables[blockIndex] = table;
                    blockIndex++;
                }
            }
        }

        SetReady(true);
    }

    /// <summary>
    /// Precision is 8 bits unless a filter supplies BitsPerChannel. The per-block work is done by
    /// workState.bkyt through NativeMemory.vui over the workspace, and the work state's block array
    /// is returned.
    /// </summary>
    public unsafe short[][] ProcessBlocks(short[][] blocks)
    {
        IdctWorkState workState = new IdctWorkState();
        workState.blocks = blocks;
        workState.owner = this;
        workState.precision = 8;
        if (state.GetFilter() != null)
        {
            workState.precision = state.GetFilter().BitsPerChannel;
        }

        workState.quantTables = scaledQuantTables;
        NativeMemory.vui(workspace, (int[])null, new NativeMemory.IntPointerAction(workState.bkyt));
        return workState.blocks;
    }

    /// <summary>
    /// Integer forward DCT of one 8×8 block done in place: a pass over the eight rows, then a pass
    /// over the eight columns. Row outputs are left scaled up, and the column pass's larger shifts
    /// (2 and 15, against the row pass's 11) bring them back down.
    /// </summary>
    private static unsafe void ForwardDct(int* data)
    {
        int index = 0;
        // The counter only counts eight rows; index steps by 8 to reach the next row.
        for (int row = 7; row >= 0; row--)
        {
            int tmp0 = data[index] + data[index + 7];
            int tmp7 = data[index] - data[index + 7];
            int tmp1 = data[index + 1] + data[index + 6];
            int tmp6 = data[index + 1] - data[index + 6];
            int tmp2 = data[index + 2] + data[index + 5];
            int tmp5 = data[index + 2] - data[index + 5];
            int tmp3 = data[index + 3] + data[index + 4];
            int tmp4 = data[index + 3] - data[index + 4];

            int tmp10 = tmp0 + tmp3;
            int tmp13 = tmp0 - tmp3;
            int tmp11 = tmp1 + tmp2;
            int tmp12 = tmp1 - tmp2;

            // These two outputs need no multiply, only a left shift by 2.
            data[index] = tmp10 + tmp11 << 2;
            data[index + 4] = tmp10 - tmp11 << 2;

            int z1 = (tmp12 + tmp13) * 4433;
            // Adding 1024 before the shift by 11 rounds to nearest: 3072 gives (3072 + 1024) >> 11
            // = 2 rather than 1.
            data[index + 2] = z1 + tmp13 * 6270 + 1024 >> 11;
            data[index + 6] = z1 + tmp12 * -15137 + 1024 >> 11;

            z1 = tmp4 + tmp7;
            int z2 = tmp5 + tmp6;
            int z3 = tmp4 + tmp6;
            int z4 = tmp5 + tmp7;
            int z5 = (z3 + z4) * 9633;

            tmp4 *= 2446;
            tmp5 *= 16819;
            tmp6 *= 25172;
            tmp7 *= 12299;
            z1 *= -7373;
            z2 *= -20995;
            z3 *= -16069;
            z4 *= -3196;
            z3 += z5;
            z4 += z5;

            data[index + 7] = tmp4 + z1 + z3 + 1024 >> 11;
            data[index + 5] = tmp5 + z2 + z4 + 1024 >> 11;
            data[index + 3] = tmp6 + z2 + z3 + 1024 >> 11;
            data[index + 1] = tmp7 + z1 + z4 + 1024 >> 11;
            index += 8;
        }

        index = 0;
        // index steps by 1 to the next column; offsets 8 to 56 walk down it.
        for (int column = 7; column >= 0; column--)
        {
            int tmp0 = data[index] + data[index + 56];
            // Odd-part terms are long, so the products of the scaled row results are formed in 64
            // bits before being cast back to int.
            long tmp7 = data[index] - data[index + 56];
            int tmp1 = data[index + 8] + data[index + 48];
            long tmp6 = data[index + 8] - data[index + 48];
            int tmp2 = data[index + 16] + data[index + 40];
            long tmp5 = data[index + 16] - data[index + 40];
            int tmp3 = data[index + 24] + data[index + 32];
            long tmp4 = data[index + 24] - data[index + 32];

            int tmp10 = tmp0 + tmp3;
            long tmp13 = tmp0 - tmp3;
            int tmp11 = tmp1 + tmp2;
            long tmp12 = tmp1 - tmp2;

            // Adding 2 before the shift by 2 rounds the division by 4.
            data[index] = tmp10 + tmp11 + 2 >> 2;
            data[index + 32] = tmp10 - tmp11 + 2 >> 2;

            long z1 = (tmp12 + tmp13) * 4433;
            data[index + 16] = (int)(z1 + tmp13 * 6270 + 16384 >> 15);
            data[index + 48] = (int)(z1 + tmp12 * -15137 + 16384 >> 15);

            z1 = tmp4 + tmp7;
            long z2 = tmp5 + tmp6;
            long z3 = tmp4 + tmp6;
            long z4 = tmp5 + tmp7;
            long z5 = (z3 + z4) * 9633;

            tmp4 *= 2446;
            tmp5 *= 16819;
            tmp6 *= 25172;
            tmp7 *= 12299;
            z1 *= -7373;
            z2 *= -20995;
            z3 *= -16069;
            z4 *= -3196;
            z3 += z5;
            z4 += z5;

            data[index + 56] = (int)(tmp4 + z1 + z3 + 16384 >> 15);
            data[index + 40] = (int)(tmp5 + z2 + z4 + 16384 >> 15);
            data[index + 24] = (int)(tmp6 + z2 + z3 + 16384 >> 15);
            data[index + 8] = (int)(tmp7 + z1 + z4 + 16384 >> 15);
            index++;
        }
    }

    private sealed partial class IdctWorkState
    {
        public short[][] blocks;
        public byte precision;
        public JpegBlockDecoder owner;
        public int[][] quantTables;
    }
}
