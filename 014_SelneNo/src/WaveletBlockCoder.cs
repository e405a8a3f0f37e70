/*
 * Codes a macroblock's 16-coefficient blocks against context-dependent probability tables.
 * ProcessSubblocks sends each block's decisions to a bit writer and records writer-position
 * differences for the two block groups. ProcessBlocks walks the same blocks but only updates
 * packed statistics, and EstimateCost prices one block from cost tables. SetContext picks a table
 * set and first position; SetCoefficients loads a block. Neighbouring blocks share context through
 * GetCoeffs and GetCounts, which hold each previous block's 0 or 1 result.
 */
using System;

internal struct WaveletBlockCoder
{
    public short[] Coefficients;
    public int tableIndex;
    public int[][][] costTables;
    /// <summary>
    /// First position to code: 1 after the separate vector block was coded, otherwise 0.
    /// </summary>
    public int blockType;
    /// <summary>
    /// Last non-zero position among the first 16, or -1 for an all-zero block; set by
    /// SetCoefficients.
    /// </summary>
    public int lastIndex;
    public byte[][][] byteTables;
    public long[][][] stateTables;

    public WaveletBlockCoder(int type, int table, ByteSource source)
    {
        this = default(WaveletBlockCoder);
        this.SetContext(type, table, source);
        this.lastIndex = 0;
        this.Coefficients = new short[0];
    }

    public static void ProcessSubblocks(EntropyState state, BlockDecoder decoder)
    {
        int y;
        int x;
        int channel;
        jia writer = decoder.GetContext();
        WaveletBlockCoder coder = new WaveletBlockCoder(0, 1, decoder.GetSource());
        int type = decoder.GetSource().cpgf()[decoder.GetAuxPos()].__n29a3940551500a5470d83f72();
        int segment = decoder.GetSource().cpgf()[decoder.GetAuxPos()].__n32467eb2f66f17619e46618b();
        decoder.LoadCoefficients();
        int result;
        long lumaEnd;
        // Writer positions before, between and after the two groups give the sizes passed to
        // SetBits and SetMask.
        long start = writer.bxfh();

        if (type != 0)
        {
            // With a non-zero type the vector block is coded first with table set 1 and slot 8 of
            // both context arrays; the 16 blocks then start at position 1 with set 0. Otherwise
            // they start at 0 with set 3.
            coder.SetCoefficients(state.GetVector());
            result = EncodeCoefficients(decoder.GetCoeffs()[8] + decoder.GetCounts()[8], coder, writer);
            decoder.GetCounts()[8] = result;
            decoder.GetCoeffs()[8] = result;
            coder.SetContext(1, 0, decoder.GetSource());
        }
        else
        {
            coder.SetContext(0, 3, decoder.GetSource());
        }

        for (y = 0; y < 4; y++)
        {
            for (x = 0; x < 4; x++)
            {
                // Context adds the result kept for column x and the one kept for row y, giving 0,
                // 1 or 2; both slots are then overwritten with this block's result.
                int context = decoder.GetCoeffs()[x] + decoder.GetCounts()[y];
                coder.SetCoefficients(state.GetTable2()[x + y * 4]);
                decoder.GetCoeffs()[x] = decoder.GetCounts()[y] = EncodeCoefficients(context, coder, writer);
            }
        }

        lumaEnd = writer.bxfh();
        coder.SetContext(0, 2, decoder.GetSource());

        // channel takes 0 and 2, so the two 2 by 2 groups use table entries 0-3 and 4-7 and
        // context slots 4-5 and 6-7.
        for (channel = 0; channel <= 2; channel += 2)
        {
            for (y = 0; y < 2; y++)
            {
                for (x = 0; x < 2; x++)
                {
                    int context = decoder.GetCoeffs()[4 + channel + x] + decoder.GetCounts()[4 + channel + y];
                    coder.SetCoefficients(state.GetTable1()[channel * 2 + x + y * 2]);
                    result = EncodeCoefficients(context, coder, writer);
                    decoder.GetCounts()[4 + channel + y] = result;
                    decoder.GetCoeffs()[4 + channel + x] = result;
                }
            }
        }

        long end = writer.bxfh();
        decoder.SetBits(lumaEnd - start);
        decoder.SetMask(end - lumaEnd);
        decoder.GetBuffers()[segment][type] += decoder.GetBits();
        decoder.GetBuffers()[segment][2] += decoder.GetMask();
        decoder.PackCoefficients();
    }

    /// <summary>
    /// Sums eha.auof prices for each coefficient up to lastIndex, taking each coefficient's cost
    /// table from the previous level capped at 2; an all-zero block returns only the price of a
    /// false first bit.
    /// </summary>
    public int EstimateCost(int context)
    {
        int position = this.blockType;
        int cost;
        int nextContext;
        int[] costTable;
        int level;
        int probability = this.byteTables[position][context][0];
        int[][][] tables = this.costTables;
        costTable = tables[position][context];
        // The extra true-bit price is added only for context 0, and the all-zero early return
        // drops it.
        cost = context == 0 ? ByteOrderConverter2.LookupTableEntry(true, (byte)probability) : 0;

        if (this.lastIndex < 0)
        {
            return ByteOrderConverter2.LookupTableEntry(false, (byte)probability);
        }

        nextContext = context;

        for (; position < this.lastIndex; position++)
        {
            level = Math.Abs(this.Coefficients[position]);
            cost += eha.auof(costTable, level);
            nextContext = level >= 2 ? 2 : level;
            costTable = tables[position + 1][nextContext];
        }

        int lastLevel = Math.Abs(this.Coefficients[position]);
        cost += eha.auof(costTable, lastLevel);

        // Unless the last coefficient is at 15, an end-of-block false bit is priced. Example:
        // lastIndex 2 from position 0 prices positions 0-2, then uses CodecTables.adht[3] with
        // context 1 if the last level is 1, else 2.
        if (position < 15)
        {
            int band = CodecTables.adht[position + 1];
            nextContext = lastLevel == 1 ? 1 : 2;
            int lastProbability = this.byteTables[band][nextContext][0];
            cost += ByteOrderConverter2.LookupTableEntry(false, (byte)lastProbability);
        }

        return cost;
    }

    /// <summary>
    /// One index selects the probability, statistics and cost tables alike from the arrays
    /// source.cpfr() returns.
    /// </summary>
    public void SetContext(int type, int table, ByteSource source)
    {
        this.tableIndex = table;
        this.byteTables = source.cpfr().atbg()[this.tableIndex];
        this.stateTables = source.cpfr().atbi()[this.tableIndex];
        this.costTables = source.cpfr().atbm()[this.tableIndex];
        this.blockType = type;
    }

    /// <summary>
    /// Statistics-only mirror of EncodeCoefficients: each decision updates a slot of the current
    /// stats row via RecordBit, signs are skipped, and after a zero, a 1 or a larger level the row
    /// moves to band context 0, 1 or 2.
    /// </summary>
    public int WriteCoefficients(int context)
    {
        int position = this.blockType;
        long[] stats = this.stateTables[position][context];

        if (this.lastIndex < 0)
        {
            this.RecordBit(false, stats, 0L);
            return 0;
        }

        while (position <= this.lastIndex)
        {
            this.RecordBit(true, stats, 0L);
            int level = this.Coefficients[position++];

            while (level == 0)
            {
                this.RecordBit(false, stats, 1L);
                stats = this.stateTables[CodecTables.adht[position]][0];
                level = this.Coefficients[position++];
            }

            this.RecordBit(true, stats, 1L);

            if (!this.RecordBit(Math.Abs(level) > 1, stats, 2L))
            {
                stats = this.stateTables[CodecTables.adht[position]][1];
            }
            else
            {
                level = Math.Abs(level);

                // Above 1 the level is narrowed in slots 3 to 10: 2-4 via slots 4 and 5, 5-10 via
                // 6 and 7, 11-34 via 6, 8 and 9, 35 and up via 6, 8 and 10.
                if (!this.RecordBit(level > 4, stats, 3L))
                {
                    if (this.RecordBit(level != 2, stats, 4L))
                    {
                        this.RecordBit(level == 4, stats, 5L);
                    }
                }
                else if (!this.RecordBit(level > 10, stats, 6L))
                {
                    this.RecordBit(level > 6, stats, 7L);
                }
                else if (!this.RecordBit(level >= 35, stats, 8L))
                {
                    this.RecordBit(level >= 19, stats, 9L);
                }
                else
                {
                    this.RecordBit(level >= 67, stats, 10L);
                }

                stats = this.stateTables[CodecTables.adht[position]][2];
            }
        }

        if (position < 16)
        {
            this.RecordBit(false, stats, 0L);
        }

        return 1;
    }

    /// <summary>
    /// Same block order and context updates as ProcessSubblocks, but only statistics are gathered;
    /// the vector block is visited only when that selector equals 1.
    /// </summary>
    public static void ProcessBlocks(EntropyState state, BlockDecoder decoder)
    {
        int y;
        int x;
        int channel;
        int result;
        int context;
        WaveletBlockCoder coder;
        coder = default(WaveletBlockCoder);
        decoder.LoadCoefficients();

        if (decoder.GetSource().cpgf()[decoder.GetAuxPos()].__n29a3940551500a5470d83f72() == 1)
        {
            coder.SetContext(0, 1, decoder.GetSource());
            coder.SetCoefficients(state.GetVector());
            result = coder.WriteCoefficients(decoder.GetCoeffs()[8] + decoder.GetCounts()[8]);
            decoder.GetCoeffs()[8] = result;
            decoder.GetCounts()[8] = result;
            coder.SetContext(1, 0, decoder.GetSource());
        }
        else
        {
            coder.SetContext(0, 3, decoder.GetSource());
        }

        for (y = 0; y < 4; y++)
        {
            for (x = 0; x < 4; x++)
            {
                context = decoder.GetCoeffs()[x] + decoder.GetCounts()[y];
                coder.SetCoefficients(state.GetTable2()[x + y * 4]);
                result = coder.WriteCoefficients(context);
                decoder.GetCoeffs()[x] = result;
                decoder.GetCounts()[y] = result;
            }
        }

        coder.SetContext(0, 2, decoder.GetSource());

        for (channel = 0; channel <= 2; channel += 2)
        {
            for (y = 0; y < 2; y++)
            {
                for (x = 0; x < 2; x++)
                {
                    context = decoder.GetCoeffs()[4 + channel + x] + decoder.GetCounts()[4 + channel + y];
                    coder.SetCoefficients(state.GetTable1()[channel * 2 + x + y * 2]);
                    result = coder.WriteCoefficients(context);
                    decoder.GetCoeffs()[4 + channel + x] = result;
                    decoder.GetCounts()[4 + channel + y] = result;
                }
            }
        }

        decoder.PackCoefficients();
    }

    /// <summary>
    /// Reads only the first 16 entries, so values needs at least 16. Copying into a same-length
    /// array, or cloning, keeps later changes to values out of the coder.
    /// </summary>
    public void SetCoefficients(short[] values)
    {
        this.lastIndex = -1;

        for (int i = 15; i >= 0; i--)
        {
            if (values[i] != 0)
            {
                this.lastIndex = i;
                break;
            }
        }

        short[] current = this.Coefficients;

        if (current != null && current.Length == values.Length)
        {
            values.CopyTo(current, 0);
            return;
        }

        this.Coefficients = (short[])values.Clone();
    }

    private static int EncodeCoefficients(int context, WaveletBlockCoder coder, jia writer)
    {
        int level;
        byte[] probabilities;
        int position = coder.blockType;
        probabilities = coder.byteTables[position][context];

        // The first decision carries lastIndex >= 0; when bxfj returns false the block result is
        // 0.
        if (!writer.bxfj(coder.lastIndex >= 0, probabilities[0]))
        {
            return 0;
        }

        while (position < 16)
        {
            int mask;
            byte[] extraProbabilities;
            int value = coder.Coefficients[position++];
            bool negative = value < 0;
            level = negative ? -value : value;

            // Zero moves to band context 0 and skips the end-of-block decision, which follows only
            // non-zero levels.
            if (!writer.bxfj(level != 0, probabilities[1]))
            {
                probabilities = coder.byteTables[CodecTables.adht[position]][0];
            }
            else
            {
                if (!writer.bxfj(level > 1, probabilities[2]))
                {
                    probabilities = coder.byteTables[CodecTables.adht[position]][1];
                }
                else
                {
                    if (!writer.bxfj(level > 4, probabilities[3]))
                    {
                        if (writer.bxfj(level != 2, probabilities[4]))
                        {
                            writer.bxfj(level == 4, probabilities[5]);
                        }
                    }
                    else if (!writer.bxfj(level > 10, probabilities[6]))
                    {
                        // Levels 5 and 6 take one fixed-probability bit; 7-10 take two, the second
                        // being the low bit, so 7, 8, 9, 10 send (false,false), (false,true),
                        // (true,false), (true,true).
                        if (!writer.bxfj(level > 6, probabilities[7]))
                        {
                            writer.bxfj(level == 6, 159);
                        }
                        else
                        {
                            writer.bxfj(level >= 9, 165);
                            writer.bxfj((level & 1) == 0, 145);
                        }
                    }
                    else
                    {
                        // From 11 up, two category bits pick a range and the offset follows high
                        // bit first with that range's table: 11-18 three bits, 19-34 four, 35-66
                        // five, 67 and up eleven. Example: 25 sends false, true, then 6 as 0110.
                        if (level < 19)
                        {
                            writer.bxfj(false, probabilities[8]);
                            writer.bxfj(false, probabilities[9]);
                            level -= 11;
                            mask = 4;
                            extraProbabilities = CodecTables.adic;
                        }
                        else if (level < 35)
                        {
                            writer.bxfj(false, probabilities[8]);
                            writer.bxfj(true, probabilities[9]);
                            level -= 19;
                            mask = 8;
                            extraProbabilities = CodecTables.adid;
                        }
                        else if (level < 67)
                        {
                            writer.bxfj(true, probabilities[8]);
                            writer.bxfj(false, probabilities[10]);
                            level -= 35;
                            mask = 16;
                            extraProbabilities = CodecTables.adie;
                        }
                        else
                        {
                            writer.bxfj(true, probabilities[8]);
                            writer.bxfj(true, probabilities[10]);
                            level -= 67;
                            mask = 1024;
                            extraProbabilities = CodecTables.adif;
                        }

                        int index = 0;

                        for (; mask != 0; mask >>= 1)
                        {
                            writer.bxfj((level & mask) != 0, extraProbabilities[index++]);
                        }
                    }

                    probabilities = coder.byteTables[CodecTables.adht[position]][2];
                }

                writer.bxfl(negative);

                if (position == 16 || !writer.bxfj(position <= coder.lastIndex, probabilities[0]))
                {
                    return 1;
                }
            }
        }

        return 1;
    }

    /// <summary>
    /// Each slot packs two counters: upper bits count calls, lower 16 bits count true bits, so
    /// 0x00030001 becomes 0x00040002 after a true bit. At the threshold both halves are halved, the
    /// mask clearing the bit the shift moves into the lower half; returning bit lets callers
    /// branch.
    /// </summary>
    private bool RecordBit(bool bit, long[] stats, long index)
    {
        long value = stats[index];

        if (value >= 4294901760L)
        {
            value = stats[index] + 1L >> 1 & 2147450879L;
        }

        value += 65536L + Convert.ToInt32(bit);
        stats[index] = value;
        return bit;
    }
}
