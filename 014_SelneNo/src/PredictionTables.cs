internal sealed partial class PredictionTables
{
    private readonly CodecContext codecContext;
    private readonly int[,] primaryTable;
    private readonly int[,] secondaryTable;

    /// <summary>
    /// When akuo holds, the result is cdpq plus the table offset, or baseValue plus the offset for
    /// component 0 with bqwa set, clamped to 0–255. Otherwise component 0 with bqwa returns
    /// baseValue unclamped, and every other case returns cdpq.
    /// </summary>
    public int ResolveSample(int component, int index, FrameHeader header, uint baseValue)
    {
        if (header.akuo(index, 0))
        {
            int offset = header.aklv.adma[index, 0];
            // The checked context makes an int overflow throw instead of wrapping.
            int sample = checked(header.akls.cdpq + offset);
            if (component == 0)
            {
                if (header.aklk.bqwa)
                {
                    sample = checked((int)((long)baseValue + offset));
                }
            }

            return BitMath.Clamp(0, 255, sample);
        }
        else
        {
            if (component == 0 && header.aklk.bqwa)
            {
                return checked((int)baseValue);
            }
        }

        return header.akls.cdpq;
    }

    public int ResolveSample(int component, int index, FrameHeader header, BlockContext context)
    {
        return ResolveSample(component, index, header, context.header.bntc.clhm());
    }

    private int LookupPrimary(int value, EncodedBlock block)
    {
        // Each row serves two aebl values: 8 and 9 map to row 0, and 10 and 11 to row 1.
        int row = checked(block.buea.aebl() - 8) >> 1;
        // Clamping the column to 0–255 keeps out-of-range sums inside the table.
        return primaryTable[row, BitMath.Clamp(0, 255, value)];
    }

    private int LookupSecondary(int value, EncodedBlock block)
    {
        int row = checked(block.buea.aebl() - 8) >> 1;
        return secondaryTable[row, BitMath.Clamp(0, 255, value)];
    }

    private int ComputePrimary(int component, FrameHeader header, BlockContext context, EncodedBlock block)
    {
        // Both Compute methods start from the component 0 sample at the colour space's bdmv index,
        // then add a per-component byte from akls before the lookup.
        int sample = ResolveSample(0, context.colorSpace.bnzw.bdmv, header, context);
        byte offset = 0;
        if (component == 0)
        {
            offset = header.akls.cdpv;
        }
        else if (component == 1)
        {
            offset = header.akls.cdps;
        }
        else if (component == 2)
        {
            offset = header.akls.cdpu;
        }

        return LookupPrimary(checked(sample + offset), block);
    }

    private int ComputeSecondary(int component, FrameHeader header, BlockContext context, EncodedBlock block)
    {
        int sample = ResolveSample(0, context.colorSpace.bnzw.bdmv, header, context);
        int offset = 0;
        if (component == 0)
        {
            // Component 0 adds nothing here, and neither does any component above 2.
            offset = 0;
        }
        else if (component == 1)
        {
            offset = header.akls.cdpr;
        }
        else if (component == 2)
        {
            offset = header.akls.cdpt;
        }

        return LookupSecondary(checked(sample + offset), block);
    }
}
