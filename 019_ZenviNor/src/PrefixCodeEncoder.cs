/*
 * Builds a static frequency table from a symbol histogram for a range encoder and manages the
 * encoded output. The constructor scales the counts so they sum to a power of two, stores each
 * symbol's frequency and cumulative start, estimates the coded size and writes the table. Callers
 * then run Finish, EncodeSymbol for each symbol, and PrependHeader in that order, since each step
 * uses the offset or encoder state left by the step before.
 */
using System;

internal sealed class PrefixCodeEncoder : Metrics
{
    private int alphabetSize;

    private int precisionBits;

    private int totalFrequency;

    /// <summary>
    /// FirstValue is a symbol's scaled frequency and SecondValue is the sum of all earlier
    /// frequencies; EncodeSymbol hands this pair to the encoder.
    /// </summary>
    private Metrics.UIntPair[] symbols;

    private uint symbolCount;

    private ulong estimatedBits;

    private RangeEncoder2 encoder;

    private ulong dataOffset;

    public PrefixCodeEncoder(int logAlphabetSize, ulong[] histogram, BitWriter9 output) : base()
    {
        this.alphabetSize = 1 << logAlphabetSize;
        this.precisionBits = Metrics.ClampScaled(logAlphabetSize);
        this.totalFrequency = 1 << this.precisionBits;
        this.encoder = new RangeEncoder2(this.precisionBits);
        int sum;
        ulong total = 0uL;
        uint index;
        uint count = 0u;
        for (index = 0u; (ulong)index < (ulong)((long)histogram.Length); index += 1u)
        {
            total += histogram[(int)index];
            if (histogram[(int)index] > 0uL)
            {
                count = index;
            }
        }
        // Symbols after the last nonzero histogram entry are dropped, so a histogram {4, 0, 2, 0,
        // 0} yields a three-entry table.
        count += 1u;
        this.symbolCount = count;
        this.symbols = new Metrics.UIntPair[(int)count];
        ulong frequency;
        double totalCount = (double)total;
        double scale = (double)this.totalFrequency;
        sum = 0;
        for (int i = 0; (ulong)i < (ulong)count; i++)
        {
            frequency = histogram[i];
            // This rounds to the nearest share of totalFrequency: counts {3, 1} with a total of
            // 4096 give 3072 and 1024. Any nonzero count keeps at least 1.
            uint scaled = (uint)(frequency / totalCount * scale + 0.5);
            if (scaled == 0u && frequency > 0uL)
            {
                scaled = 1u;
            }
            this.symbols[i].FirstValue = scaled;
            sum += (int)scaled;
        }
        if (sum != this.totalFrequency)
        {
            int[] order = new int[(int)count];
            for (int i = 0; (ulong)i < (ulong)count; i++)
            {
                order[i] = i;
            }
            Array.Sort<int>(order, new Comparison<int>(this.CompareFrequencies));
            if (sum < this.totalFrequency)
            {
                // The order array is sorted ascending, so the whole shortfall goes to a most
                // frequent symbol; for {1, 1, 1} at 4096 each gets 1365, the sum is 4095, and one
                // symbol becomes 1366.
                this.symbols[order[order.Length - 1]].FirstValue += (uint)(this.totalFrequency - sum);
            }
            else
            {
                // Raising small counts to 1 can push the sum over the target. Symbols are then
                // trimmed from the largest down, each scaled by totalFrequency/sum and kept at 1
                // or more: with a total of 8 and counts {97, 1, 1, 1}, the values {8, 1, 1, 1} sum
                // to 11 and the largest drops by 3 to 5.
                int excess = sum - this.totalFrequency;
                while (excess > 0)
                {
                    double currentSum = (double)sum;
                    double ratio = scale / currentSum;
                    for (int k = (int)count - 1; k > 0; k--)
                    {
                        int symbol = order[k];
                        if (this.symbols[symbol].FirstValue <= 1u)
                        {
                            if (k != (int)(count - 1u))
                            {
                                break;
                            }
                            return;
                        }
                        else
                        {
                            int kept = (int)Math.Floor(ratio * (double)this.symbols[symbol].FirstValue);
                            int reduction = (int)this.symbols[symbol].FirstValue - kept;
                            if ((long)reduction == 0L)
                            {
                                reduction = 1;
                            }
                            if (reduction >= this.symbols[symbol].FirstValue)
                            {
                                reduction = (int)this.symbols[symbol].FirstValue - 1;
                            }
                            if (reduction > excess)
                            {
                                reduction = excess;
                            }
                            this.symbols[symbol].FirstValue -= (uint)reduction;
                            sum -= reduction;
                            excess -= reduction;
                            if (sum == this.totalFrequency)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Prefix sums give each symbol the start of its interval, and they must end at exactly
        // totalFrequency or the check below throws.
        uint cumulative = 0u;
        for (int i = 0; (ulong)i < (ulong)count; i++)
        {
            this.symbols[i].SecondValue = cumulative;
            cumulative += this.symbols[i].FirstValue;
        }
        if ((ulong)cumulative != (ulong)((long)this.totalFrequency))
        {
            throw new Exception(ResourceStrings2.GetString(-923580675));
        }
        double entropy = 0.0;
        for (int i = 0; (ulong)i < (ulong)count; i++)
        {
            if (this.symbols[i].FirstValue != 0u)
            {
                double probability = (double)this.symbols[i].FirstValue / scale;
                entropy += histogram[i] * Math.Log(probability, 2.0);
            }
        }
        // This is the sum of count times -log2(probability), the ideal coded size in bits under
        // the scaled table, and Finish sizes its buffer from it.
        this.estimatedBits = (ulong)Math.Ceiling(-entropy);
        this.WriteTable(output);
    }

    private void WriteTable(BitWriter9 output)
    {
        // The table is a varint symbol count, then for each symbol a byte holding the low six
        // frequency bits above a two-bit extra-byte count, followed by the higher bits; 100 is
        // written as 0x91 then 0x01.
        ResidualCoder.WriteVarint(this.symbolCount, output);
        for (uint symbol = 0u; symbol < this.symbolCount; symbol += 1u)
        {
            uint frequency = this.symbols[(int)symbol].FirstValue;
            int extraBytes = 0;
            if (frequency >= 64u)
            {
                extraBytes++;
                if (frequency >= 16384u)
                {
                    extraBytes++;
                    if (frequency >= 4194304u)
                    {
                        extraBytes++;
                    }
                }
            }
            if (frequency == 0u)
            {
                // A zero frequency writes one byte with low bits 3 and the number of following
                // zeros above them, at most 63; for {5, 0, 0, 0, 7}, symbol 1 writes 11 and the
                // loop moves on to symbol 4. The last table entry always comes from a nonzero
                // count, which ends the lookahead in range.
                uint run = 0u;
                while (run < 63u && this.symbols[(int)(symbol + run) + 1].FirstValue <= 0u)
                {
                    run += 1u;
                }
                output.Write((byte)(run << 2 | 3u));
                symbol += run;
            }
            else
            {
                output.Write((byte)((int)(frequency << 2) | (extraBytes & 3)));
                for (int i = 0; i < extraBytes; i++)
                {
                    output.Write((byte)(frequency >> 8 * (i + 1) - 2));
                }
            }
        }
    }

    public void Finish(BitWriter9 output)
    {
        // The reserved room is twice the estimated bits plus 32, rounded up to bytes, plus 8 more,
        // so an estimate of 100 bits reserves 29 + 8 = 37 bytes after the table.
        ulong bitCount = 2uL * this.estimatedBits + 32uL;
        this.dataOffset = (ulong)output.GetLength();
        ulong byteCount = (bitCount + 7uL) / 8uL;
        output.SetLength((int)this.dataOffset + (int)byteCount + 8);
        byte[] buffer = output.GetBuffer();
        this.encoder.Initialize(new ByteCursor(buffer, (int)this.dataOffset));
    }

    public void EncodeSymbol(int symbol)
    {
        this.encoder.EncodeBit(this.symbols[symbol]);
    }

    public void PrependHeader(BitWriter9 output)
    {
        int offset = (int)this.dataOffset;
        // The encoded bytes are first moved right by the size of the varint length, and only then
        // is the header copied into the gap; Array.Copy handles the overlapping move within one
        // buffer.
        ulong length = (ulong)this.encoder.WriteVarLength();
        BitWriter9 header = new BitWriter9();
        ResidualCoder.WriteVarint(length, header);
        int headerLength = header.GetLength();
        int target = offset + headerLength;
        Array.Copy(output.GetBuffer(), offset, output.GetBuffer(), target, (int)length);
        Array.Copy(header.GetBuffer(), 0, output.GetBuffer(), offset, headerLength);
        output.SetLength((int)this.dataOffset + (int)length + headerLength);
    }

    private int CompareFrequencies(int first, int second)
    {
        return this.symbols[first].FirstValue.CompareTo(this.symbols[second].FirstValue);
    }
}
