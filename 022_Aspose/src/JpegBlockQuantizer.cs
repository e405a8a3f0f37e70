/*
 * Turns 8x8 sample blocks into quantized DCT coefficients for a JPEG frame. BuildTables must run
 * first. For each scan component it caches the selected quantization table, scaled by 8 and built
 * once per table, and records one table reference for each block in that component's GetPackedHigh
 * × GetPackedLow group, in component order. Quantize then level-shifts each block by the frame
 * precision and runs ForwardDct. It divides each coefficient by the scaled table entry with
 * rounding and writes the results back into the caller's arrays.
 */
using System;

/// <summary>
/// Transforms and quantizes jpeg blocks.
/// </summary>
internal sealed class JpegBlockQuantizer
{
    /// <summary>
    /// The frame.
    /// </summary>
    private readonly JpegFrame _frame;

    /// <summary>
    /// BuildTables sets this to true when it finishes; Quantize does not read it.
    /// </summary>
    private bool _prepared;
    /// <summary>
    /// Scaled quantization values per table.
    /// </summary>
    private readonly int[][] _quantizedTable = new int[4][];

    /// <summary>
    /// Quantization table of every block.
    /// </summary>
    private readonly QuantizationTable[] _blockTables = new QuantizationTable[10];

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegBlockQuantizer" /> class.
    /// </summary>
    /// <param name="frame">The frame.</param>
    public JpegBlockQuantizer(JpegFrame frame)
    {
        this._frame = frame;
    }

    /// <summary>
    /// Gets a value indicating whether the tables are built.
    /// </summary>
    public bool IsPrepared()
    {
        return this._prepared;
    }

    /// <summary>
    /// Sets a value indicating whether the tables are built.
    /// </summary>
    public void SetPrepared(bool value)
    {
        this._prepared = value;
    }

    /// <summary>
    /// Builds the tables.
    /// </summary>
    public void BuildTables()
    {
        int i;
        int j;
        byte actid;
        int u = 0;

        for (j = 0; j < this._frame.GetScan().GetComponents().Length; j++)
        {
            LayerBlendHeader frameComponent = this._frame.GetScan().GetComponents()[j];
            actid = frameComponent.GetFlag();
            int k;
            int z;
            // The component's flag picks one of the frame's quantization tables, and the same
            // value indexes _quantizedTable.
            QuantizationTable tableId = this._frame.GetQuantizationTables()[actid];
            // A table shared by several components is scaled only once.
            if (this._quantizedTable[actid] == null)
            {
                this._quantizedTable[actid] = new int[64];
                for (i = 0; i < 64; i++)
                {
                    // Multiplying by 8 matches the factor of 8 that ForwardDct leaves in its
                    // output (see the DC example there), so the division in Quantize gives the
                    // plain quotient.
                    this._quantizedTable[actid][i] = tableId.Values[i] << 3;
                }
            }

            // u is never reset between components, so entry u is the table of whichever component
            // owns the u-th block. With groups of 2×2, 1×1 and 1×1, the entries are four
            // references to the first component's table, then one each for the others.
            for (k = 0; k < frameComponent.GetPackedHigh(); k++)
            {
                for (z = 0; z < frameComponent.GetPackedLow(); z++)
                {
                    this._blockTables[u] = tableId;
                    u++;
                }
            }
        }

        this.SetPrepared(true);
    }

    /// <summary>
    /// Transforms and quantizes the blocks.
    /// </summary>
    /// <param name="cs">The blocks.</param>
    /// <returns>
    /// The quantized blocks.
    /// </returns>
    public short[][] Quantize(short[][] cs)
    {
        int j, k, u;
        int[] z;
        int n, m;
        // Without a frame header the precision defaults to 8 bits.
        int precision = 8;
        if (this._frame.GetFrameHeader() != null)
        {
            precision = this._frame.GetFrameHeader().BitsPerChannel;
        }

        short[] mn;
        int[][] b = this._quantizedTable;
        for (u = 0; u < cs.Length; u++)
        {
            mn = cs[u];
            z = new int[64];
            // The level shift centres samples on zero: for 8-bit data 0..255 becomes -128..127,
            // and for 12-bit data 0..4095 becomes -2048..2047. Any other precision throws
            // NotSupportedException.
            if (precision == 8)
            {
                for (n = 0; n < 64; n++)
                {
                    z[n] = (sbyte)(mn[n] - 128);
                }
            }
            else if (precision == 12)
            {
                for (m = 0; m < 64; m++)
                {
                    z[m] = (short)(mn[m] - 2048);
                }
            }
            else
            {
                throw new NotSupportedException(StringTable.DecodeString(2109625876));
            }

            // The block's table comes from the order BuildTables recorded, so cs must list blocks
            // in that order.
            byte index = this._blockTables[u].GetTableId();
            z = ForwardDct(z);
            for (k = 0; k < 64; k++)
            {
                int n2 = b[index][k];
                j = z[k];

                // Rounding is to nearest, symmetric about zero: half the divisor is added to the
                // magnitude before dividing. With divisor 128, -100 becomes 164, and 164 / 128 =
                // 1, giving -1. 60 becomes 124, which is below 128, giving 0.
                if (j < 0)
                {
                    j = -j;
                    j += n2 >> 1;
                    if (j >= n2)
                    {
                        j /= n2;
                    }
                    else
                    {
                        j = 0;
                    }

                    j = -j;
                }
                else
                {
                    j += n2 >> 1;
                    if (j >= n2)
                    {
                        j /= n2;
                    }
                    else
                    {
                        j = 0;
                    }
                }

                // Coefficients overwrite the input block, so the array returned is cs itself,
                // holding the quantized values.
                mn[k] = (short)j;
            }
        }

        return cs;
    }

    /// <summary>
    /// Applies the integer forward DCT to an 8x8 block in place.
    /// </summary>
    /// <param name="block">The block.</param>
    /// <returns>The transformed block.</returns>
    private static int[] ForwardDct(int[] block)
    {
        // Row pass: butterflies combine each row's mirrored pairs. Outputs 0 and 4 are plain sums
        // shifted left by 2. The other outputs are fixed-point products, rounded by adding 1024
        // before the shift right by 11.
        int offset = 0;
        for (int row = 0; row < 8; row++)
        {
            int tmp0 = block[offset] + block[offset + 7];
            int tmp7 = block[offset] - block[offset + 7];
            int tmp1 = block[offset + 1] + block[offset + 6];
            int tmp6 = block[offset + 1] - block[offset + 6];
            int tmp2 = block[offset + 2] + block[offset + 5];
            int tmp5 = block[offset + 2] - block[offset + 5];
            int tmp3 = block[offset + 3] + block[offset + 4];
            int tmp4 = block[offset + 3] - block[offset + 4];

            int tmp10 = tmp0 + tmp3;
            int tmp13 = tmp0 - tmp3;
            int tmp11 = tmp1 + tmp2;
            int tmp12 = tmp1 - tmp2;

            block[offset] = (tmp10 + tmp11) << 2;
            block[offset + 4] = (tmp10 - tmp11) << 2;

            int z1 = (tmp12 + tmp13) * 4433;
            block[offset + 2] = (z1 + tmp13 * 6270 + 1024) >> 11;
            block[offset + 6] = (z1 + tmp12 * -15137 + 1024) >> 11;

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

            block[offset + 7] = (tmp4 + z1 + z3 + 1024) >> 11;
            block[offset + 5] = (tmp5 + z2 + z4 + 1024) >> 11;
            block[offset + 3] = (tmp6 + z2 + z3 + 1024) >> 11;
            block[offset + 1] = (tmp7 + z1 + z4 + 1024) >> 11;
            offset += 8;
        }

        // Column pass over the row results. Differences and products are held in long, and 2 or
        // 16384 is added before each shift to round to nearest. Worked DC case: a flat block of
        // value v gives 32v in slot 0 of every row. Column 0 then sums to 8 × 32v = 256v, and
        // (256v + 2) >> 2 = 64v, eight times the orthonormal DC value of 8v.
        for (int column = 0; column < 8; column++)
        {
            int tmp0 = block[column] + block[column + 56];
            long tmp7 = block[column] - block[column + 56];
            int tmp1 = block[column + 8] + block[column + 48];
            long tmp6 = block[column + 8] - block[column + 48];
            int tmp2 = block[column + 16] + block[column + 40];
            long tmp5 = block[column + 16] - block[column + 40];
            int tmp3 = block[column + 24] + block[column + 32];
            long tmp4 = block[column + 24] - block[column + 32];

            int tmp10 = tmp0 + tmp3;
            long tmp13 = tmp0 - tmp3;
            int tmp11 = tmp1 + tmp2;
            long tmp12 = tmp1 - tmp2;

            block[column] = (tmp10 + tmp11 + 2) >> 2;
            block[column + 32] = (tmp10 - tmp11 + 2) >> 2;

            long z1 = (tmp12 + tmp13) * 4433;
            block[column + 16] = (int)((z1 + tmp13 * 6270 + 16384) >> 15);
            block[column + 48] = (int)((z1 + tmp12 * -15137 + 16384) >> 15);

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

            block[column + 56] = (int)((tmp4 + z1 + z3 + 16384) >> 15);
            block[column + 40] = (int)((tmp5 + z2 + z4 + 16384) >> 15);
            block[column + 24] = (int)((tmp6 + z2 + z3 + 16384) >> 15);
            block[column + 8] = (int)((tmp7 + z1 + z4 + 16384) >> 15);
        }

        return block;
    }
}
