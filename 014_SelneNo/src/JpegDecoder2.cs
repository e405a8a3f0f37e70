/*
 * Takes 8x8 blocks of sample values, shifts them to centre on zero, runs an in-place integer
 * forward DCT on each, and writes the quantized coefficients back into the same block. Initialize
 * must run first. It builds, per table index, a copy of the table values times 8, and it records
 * which table each block position uses, in the order the scan state lists its records.
 * DecodeBlocks then passes ProcessBlock to NativeMemory.cpqk along with the shared workspace.
 * ProcessBlock walks the block arrays in order, so block n is quantized with the table Initialize
 * gave position n.
 */
using System;
internal sealed class JpegDecoder2
{
        private readonly JpegScanState2 scanState;
        private bool initialized;
        /// <summary>
        /// Indexed by table index 0 to 3. A slot stays null until Initialize meets a record naming
        /// that index; once filled, its 64 entries are the table values times 8.
        /// </summary>
        private readonly int[][] scaledTables = new int[4][];
        /// <summary>
        /// Holds the table for each block position, filled from 0 upward by Initialize. There are
        /// 10 slots; a record set that needs more throws.
        /// </summary>
        private readonly QuantizationTable[] componentTables = new QuantizationTable[10];
        /// <summary>
        /// Working storage for 64 ints, shared by every DecodeBlocks call on this instance.
        /// ProcessBlock overwrites it for each block.
        /// </summary>
        private readonly int[] workspace = new int[64];
    public JpegDecoder2(JpegScanState2 a) => (scanState) = (a);
    public bool IsInitialized() => initialized;
    public void SetInitialized(bool a) => initialized = a;
    /**
     * Builds the scaled quantization tables and assigns a table to every block.
     */
    public void Initialize()
    {
        // blockIndex keeps counting across all records, so positions follow record order. For
        // example, a 2x2 record and then a 1x1 record give positions 0 to 3 the first table and
        // position 4 the second.
        int blockIndex = 0;
        for (int k = 0; (k) < (scanState.GetQuantizationTable().btcp().Length); k++)
        {
            NibbleRecord companyCod = scanState.GetQuantizationTable().btcp()[k];
            byte tableIndex = companyCod.StyleCode();
            if ((tableIndex) >= (scaledTables.Length))
            {
                throw new System.ArgumentException("Invalid quantization table index: " + tableIndex);
            }
            {
                QuantizationTable huffmanTable = scanState.GetHuffmanTables()[(tableIndex)];
                // A table index named by several records is scaled only once; later records reuse
                // the same array.
                if (scaledTables[(tableIndex)] == null)
                {
                    scaledTables[(tableIndex)] = new int[64];
                    for (int i = 0; (i) < (64); i++)
                    {
                        // Shifting by 3 multiplies by 8, so a table value of 16 becomes a divisor
                        // of 128. This lets the single division in ProcessBlock both quantize and
                        // remove the factor of 8 that ForwardDct leaves on its outputs.
                        scaledTables[(tableIndex)][i] = (huffmanTable.values[i]) << (3);
                    }
                }
                // Each record claims NibblesHigh times NibblesLow consecutive positions; a zero in
                // either claims none.
                for (int tableNo = 0; (tableNo) < (companyCod.NibblesHigh()); tableNo++)
                {
                    for (int tableCnt = 0; (tableCnt) < (companyCod.NibblesLow()); tableCnt++)
                    {
                        if ((blockIndex) >= (componentTables.Length))
                        {
                            throw new System.ArgumentException("Too many blocks per MCU: " + (blockIndex + 1));
                        }
                        componentTables[blockIndex] = huffmanTable;
                        blockIndex++;
                    }
                }
            }
        }
        SetInitialized(true);
    }
    /// <summary>
    /// Quantizes the given blocks in place and returns the same outer array. Each inner array needs
    /// at least 64 entries, and every block index must have a position filled by Initialize, or
    /// ProcessBlock throws.
    /// </summary>
    public unsafe short[][] DecodeBlocks(short[][] a)
    {
        var context = new DecodeContext();
        context.Blocks = a;
        context.Owner = this;
        // Precision stays 8 when the scan state has no restart interval object; otherwise its
        // BitsPerChannel is used. ProcessBlock accepts only 8 and 12.
        context.Precision = 8;
        if (scanState.GetRestartInterval() != null)
        {
            context.Precision = scanState.GetRestartInterval().BitsPerChannel;
        }
        context.QuantTables = scaledTables;
        // ProcessBlock is the callback; it uses its first pointer as 64 ints of working storage
        // and never reads the second.
        NativeMemory.cpqk(workspace, null, new NativeMemory.IntPairAction(context.ProcessBlock));
        return context.Blocks;
    }
    /**
    * Convert image from the spatial domain to the frequency domain,
    * by doing a Forward Discrete Cosine Transform (8x8 FDCT).
    */
    private static unsafe void ForwardDct(int* data)
    {
        // Works in place on 64 ints in row-major order: the first loop transforms each row, the
        // second each column. Sums of products are kept in long locals.
        int tmp0, tmp1, tmp2, tmp3;
        long tmp4, tmp5, tmp6, tmp7;
        int tmp10, tmp11;
        long tmp12, tmp13, z1, z2, z3, z4, z5;
        int dataptr, rowctr, coefctr;
        dataptr = 0;
        rowctr = 7;
        while ((rowctr) >= (0))
        {
            tmp0 = data[dataptr] + data[dataptr + 7];
            tmp7 = data[dataptr] - data[dataptr + 7];
            tmp1 = data[dataptr + 1] + data[dataptr + 6];
            tmp6 = data[dataptr + 1] - data[dataptr + 6];
            tmp2 = data[dataptr + 2] + data[dataptr + 5];
            tmp5 = data[dataptr + 2] - data[dataptr + 5];
            tmp3 = data[dataptr + 3] + data[dataptr + 4];
            tmp4 = data[dataptr + 3] - data[dataptr + 4];
            tmp10 = tmp0 + tmp3;
            tmp13 = tmp0 - tmp3;
            tmp11 = tmp1 + tmp2;
            tmp12 = tmp1 - tmp2;
            // The row pass shifts these even outputs left by 2; the column pass later takes those
            // 2 bits back off with (x + 2) >> 2.
            data[dataptr] = (tmp10 + tmp11) << 2;
            data[dataptr + 4] = (tmp10 - tmp11) << 2;
            z1 = (tmp12 + tmp13) * 4433;
            data[dataptr + 2] = (int)((z1 + tmp13 * 6270 + 1024) >> 11);
            data[dataptr + 6] = (int)((z1 + tmp12 * -15137 + 1024) >> 11);
            z1 = tmp4 + tmp7;
            z2 = tmp5 + tmp6;
            z3 = tmp4 + tmp6;
            z4 = tmp5 + tmp7;
            z5 = (z3 + z4) * 9633;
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
            data[dataptr + 7] = (int)((tmp4 + z1 + z3 + 1024) >> 11);
            data[dataptr + 5] = (int)((tmp5 + z2 + z4 + 1024) >> 11);
            data[dataptr + 3] = (int)((tmp6 + z2 + z3 + 1024) >> 11);
            data[dataptr + 1] = (int)((tmp7 + z1 + z4 + 1024) >> 11);
            // The row pass steps 8 entries per row; the column pass below steps one entry per
            // column and reaches down it by multiples of 8.
            dataptr += 8;
            --rowctr;
        }
        dataptr = 0;
        coefctr = 7;
        while ((coefctr) >= (0))
        {
            tmp0 = data[dataptr] + data[dataptr + 56];
            tmp7 = data[dataptr] - data[dataptr + 56];
            tmp1 = data[dataptr + 8] + data[dataptr + 48];
            tmp6 = data[dataptr + 8] - data[dataptr + 48];
            tmp2 = data[dataptr + 16] + data[dataptr + 40];
            tmp5 = data[dataptr + 16] - data[dataptr + 40];
            tmp3 = data[dataptr + 24] + data[dataptr + 32];
            tmp4 = data[dataptr + 24] - data[dataptr + 32];
            tmp10 = tmp0 + tmp3;
            tmp13 = tmp0 - tmp3;
            tmp11 = tmp1 + tmp2;
            tmp12 = tmp1 - tmp2;
            data[dataptr] = (tmp10 + tmp11 + 2) >> 2;
            data[dataptr + 32] = (tmp10 - tmp11 + 2) >> 2;
            z1 = (tmp12 + tmp13) * 4433;
            // Adding 16384, half of 1 << 15, before shifting right by 15 rounds to nearest rather
            // than toward negative infinity.
            data[dataptr + 16] = (int)((z1 + tmp13 * 6270 + 16384) >> 15);
            data[dataptr + 48] = (int)((z1 + tmp12 * -15137 + 16384) >> 15);
            z1 = tmp4 + tmp7;
            z2 = tmp5 + tmp6;
            z3 = tmp4 + tmp6;
            z4 = tmp5 + tmp7;
            z5 = (z3 + z4) * 9633;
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
            data[dataptr + 56] = (int)((tmp4 + z1 + z3 + 16384) >> 15);
            data[dataptr + 40] = (int)((tmp5 + z2 + z4 + 16384) >> 15);
            data[dataptr + 24] = (int)((tmp6 + z2 + z3 + 16384) >> 15);
            data[dataptr + 8] = (int)((tmp7 + z1 + z4 + 16384) >> 15);
            ++dataptr;
            --coefctr;
        }
    }
/// <summary>
/// Bundles the blocks, precision, owner and scaled tables that ProcessBlock needs, since the
/// callback itself receives only two pointers.
/// </summary>
private sealed class DecodeContext
{
    public short[][] Blocks;
    public byte Precision;
    public JpegDecoder2 Owner;
    public int[][] QuantTables;
    internal unsafe void ProcessBlock(int* data, int* scratch)
    {
        for (int qpn = 0; (qpn) < (Blocks.Length); qpn++)
        {
            fixed (short* block = Blocks[(qpn)])
            {
                if (Precision == (byte)(8))
                {
                    for (int i = 0; (i) < (64); i++)
                    {
                        // Samples 0 to 255 become -128 to 127. The sbyte cast wraps values outside
                        // that range in an unchecked context, so 300 gives 172 and then -84.
                        data[(i)] = (sbyte)(((block[(i)])) - (128));
                    }
                }
                else if (Precision == (byte)(12))
                {
                    for (int i = 0; (i) < (64); i++)
                    {
                        // Samples 0 to 4095 become -2048 to 2047.
                        data[(i)] = (short)(((block[(i)])) - (2048));
                    }
                }
                else
                {
                    throw new System.NotSupportedException(StringTable.GetString(1522710900));
                }
                // Block n uses the table Initialize assigned to position n. A position beyond
                // those filled throws.
                if ((qpn) >= (Owner.componentTables.Length) || Owner.componentTables[(qpn)] == null)
                {
                    throw new System.ArgumentException("No quantization table for block: " + qpn);
                }
                // The divisors are looked up by the table's own identifier, not by the StyleCode
                // index Initialize used. That identifier must therefore name a slot Initialize
                // filled.
                byte componentIndex = Owner.componentTables[(qpn)].GetIdentifier();
                if ((componentIndex) >= (QuantTables.Length) || QuantTables[(componentIndex)] == null)
                {
                    throw new System.ArgumentException("Invalid quantization table index: " + componentIndex);
                }
                int[] divisors = QuantTables[(componentIndex)];
                JpegDecoder2.ForwardDct(data);
                for (int i = 0; (i) < (64); i++)
                {
                    int divisor = divisors[(i)];
                    int value = data[(i)];
                    /* Apply the quantization and scaling factor
                     * & Round to nearest integer.    */
                    if ((value) < (0))
                    {
                        // The magnitude is rounded and divided, then the sign is restored, so
                        // rounding is half away from zero. For example, -37 with divisor 16 gives
                        // 37+8=45, then 45/16=2, then -2.
                        value = -(value);
                        value += divisor >> 1;
                        if ((value) >= (divisor))
                        {

                            value /= divisor;
                        }
                        else
                        {
                            value = 0;
                        }
                        value = -(value);
                    }
                    else
                    {
                        value += divisor >> 1;
                        if ((value) >= (divisor))
                        {

                            value /= divisor;
                        }
                        else
                        {
                            // A rounded magnitude below the divisor quantizes to 0; for example, 5
                            // with divisor 16 gives 13, so 0.
                            value = 0;
                        }
                    }
                    // unchecked keeps the narrowing cast from throwing even under overflow
                    // checking; values outside the short range wrap.
                    block[(i)] = unchecked((short)(value));
                }
            }
        }
    }
}
}
