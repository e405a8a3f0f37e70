/*
 * Decodes one progressive JPEG scan, one block per DecodeBlock call, following the spectral band
 * dki..dkh and the shift v() from n.kvf(). Prepare must run before each scan. It resets the DC
 * predictors in fuu, writes v() into n.kvi() for every component over the band, and picks one of
 * four modes from whether the band starts at 0 and whether jvz() is zero. It also selects the
 * Huffman tables. Each decoder returns -1 as soon as a table lookup (d) or mjt fails. Each
 * decrements B and calls ResetState when n.t() is nonzero and B has reached zero. endOfBandRun
 * carries a pending end-of-band count from one AC call to the next.
 */
using System;

internal sealed class HuffmanBlockDecoder2 : DecoderBase2
{
    private int endOfBandRun;
    private HuffmanTable acTable;
    private ScanMode scanMode;

    public HuffmanBlockDecoder2(DecoderOptions options)
        : base(options)
    {
        // Ten arrays of 64 entries, each entry -1, are handed to options.d before any scan starts.
        int[][] array = new int[10][];
        for (int i = 0; i < array.Length; i++)
        {
            int[] array2 = new int[64];
            for (int j = 0; j < array2.Length; j++)
            {
                array2[j] = -1;
            }
            array[i] = array2;
        }
        options.d(array);
        this.m = new HuffmanTable[4];
    }

    /// <summary>
    /// The four combinations of DC or AC band with first pass or refinement pass.
    /// </summary>
    private enum ScanMode
    {
        DcFirst,
        AcFirst,
        DcRefinement,
        AcRefinement,
    }

    /// <summary>
    /// AC first pass. While an end-of-band run is pending, the block is skipped with its
    /// coefficients untouched, and the method returns 0 instead of 1.
    /// </summary>
    public int DecodeCodeLengths(short[][] blocks)
    {
        if (this.n.t() != 0 && this.B == 0)
        {
            ResetState();
        }

        int num;
        int c2;
        int num2 = 0;
        if (endOfBandRun > 0)
        {
            endOfBandRun--;
        }
        else
        {
            byte dki = this.n.kvf().dki;
            byte dkh = this.n.kvf().dkh;
            short[] array = blocks[0];
            int num3 = this.n.kvf().v();
            for (int b = dki; b <= dkh; b++)
            {
                if (!this.d(acTable, out c2))
                {
                    return -1;
                }

                // The symbol's high nibble is the zero run and the low nibble the value size, as
                // in the JPEG AC coding scheme.
                num = c2 >> 4;
                c2 &= 15;
                if (c2 != 0)
                {
                    // Skipping the run lands b on the coefficient that receives the value. It is
                    // stored at its zigzag position, shifted left by v().
                    b += num;
                    if (!mjt(c2))
                    {
                        return -1;
                    }

                    int i = mju(c2);
                    c2 = DecoderBase2.d(i, c2);
                    array[ScanOrderTables.GetZigzagOrder()[b]] = (short)(c2 << num3);
                    continue;
                }

                // Run 15 with size 0 skips 16 zero positions: 15 here plus the loop's own
                // increment.
                if (num == 15)
                {
                    b += 15;
                    continue;
                }

                // Any other size-0 symbol starts an end-of-band run of 2^run plus the mju value.
                // Example: run 3 with extra 5 gives 13. The decrement below counts the current
                // block, so the next 12 blocks are skipped.
                endOfBandRun = 1 << num;
                if (num != 0)
                {
                    if (!mjt(num))
                    {
                        return -1;
                    }

                    int b2 = mju(num);
                    endOfBandRun += b2;
                }

                endOfBandRun--;
                break;
            }

            num2 = 1;
        }

        this.B--;
        return num2;
    }

    public override int DecodeBlock(short[][] blocks)
    {
        return scanMode switch
        {
            ScanMode.DcFirst => DecodeDcFirst(blocks),
            ScanMode.AcFirst => DecodeCodeLengths(blocks),
            ScanMode.DcRefinement => DecodeBitPlane(blocks),
            ScanMode.AcRefinement => DecodeRuns(blocks),
            _ => throw new ArgumentOutOfRangeException(),
        };
    }

    /// <summary>
    /// Sets B from n.t() only when n.t() is positive, so a zero or negative value keeps the
    /// previous B.
    /// </summary>
    public override void Prepare()
    {
        if (this.n.t() > 0)
        {
            this.B = this.n.t();
        }

        // A band that starts at coefficient 0 is treated as the DC band.
        bool flag = this.n.kvf().dki == 0;
        for (int i = 0; i < this.n.kvf().dkg.Length; i++)
        {
            for (int j = this.n.kvf().dki; j <= this.n.kvf().dkh; j++)
            {
                this.n.kvi()[i][j] = this.n.kvf().v();
            }

            fuu[i] = 0;
        }

        if (this.n.kvf().jvz() == 0)
        {
            scanMode = (flag ? ScanMode.DcFirst : ScanMode.AcFirst);
        }
        else
        {
            scanMode = (flag ? ScanMode.DcRefinement : ScanMode.AcRefinement);
        }

        for (int k = 0; k < this.n.kvf().n(); k++)
        {
            int num = this.n.kvf().jwa()[k];
            ChunkDescriptor descriptor = this.n.kvd().npt()[num];
            if (flag)
            {
                // DC tables in m are replaced only on the first DC pass. DC refinement reads plain
                // bits and uses no table.
                if (this.n.kvf().jvz() == 0)
                {
                    this.m[(int)descriptor.v()] = this.n.d()[(int)descriptor.v()];
                }
            }
            else
            {
                // AC tables are looked up at index 16 | descriptor.d(). Only the last component in
                // the loop sets acTable.
                acTable = this.n.d()[16 | descriptor.d()];
            }
        }

        endOfBandRun = 0;
        this.c();
    }

    /// <summary>
    /// AC refinement. num and num2 are the positive and negative step at the current bit; for
    /// example v() = 2 gives +4 and -4.
    /// </summary>
    public int DecodeRuns(short[][] blocks)
    {
        int num = 1 << this.n.kvf().v();
        int num2 = -1 << this.n.kvf().v();
        if (this.n.t() != 0 && this.B == 0)
        {
            ResetState();
        }

        int num3 = this.n.kvf().dki;
        int dkh = this.n.kvf().dkh;
        int num4 = num3;
        int b;
        int c;
        if (endOfBandRun == 0)
        {
            int i;
            for (i = num3; i <= dkh; i++)
            {
                if (!this.d(acTable, out var d2))
                {
                    return -1;
                }

                c = d2 >> 4;
                d2 &= 15;
                if (d2 != 0)
                {
                    if (!mjt(1))
                    {
                        return -1;
                    }

                    // A newly non-zero coefficient takes +num or -num depending on one extra bit.
                    d2 = ((mju(1) != 0) ? num : num2);
                }
                else
                {
                    // With size 0, any run other than 15 ends the band. Run 0 means a run of
                    // exactly 1, so no extra value is read.
                    if (c != 15)
                    {
                        endOfBandRun = 1 << c;
                        if (c == 0)
                        {
                            break;
                        }

                        if (!mjt(c))
                        {
                            return -1;
                        }

                        int num5 = mju(c);
                        endOfBandRun += num5;
                        break;
                    }
                }

                // Walks forward from i. Each already non-zero coefficient reads one correction
                // bit, and the step is added in the coefficient's own sign direction unless that
                // bit is already set. Zero coefficients count down c, and the walk stops on the
                // zero after the run.
                while (true)
                {
                    int num6 = ScanOrderTables.GetZigzagOrder()[i];
                    short num7 = blocks[0][num6];
                    if (num7 != 0)
                    {
                        if (!mjt(1))
                        {
                            return -1;
                        }

                        if (mju(1) != 0 && (num7 & num) == 0)
                        {
                            if (num7 >= 0)
                            {
                                blocks[0][num6] += (short)num;
                            }
                            else
                            {
                                blocks[0][num6] += (short)num2;
                            }
                        }
                    }
                    else if (--c < 0)
                    {
                        break;
                    }

                    i++;
                    if (i > dkh)
                    {
                        break;
                    }
                }

                // The new coefficient goes at the position where the zero run ended.
                if (d2 != 0)
                {
                    int num8 = ScanOrderTables.GetZigzagOrder()[i];
                    blocks[0][num8] = (short)d2;
                }
            }

            num4 = i;
        }

        // During an end-of-band run, the remaining non-zero coefficients still get correction
        // bits. The walk starts where the run began, or at dki when the run was already pending on
        // entry.
        if (endOfBandRun > 0)
        {
            for (b = num4; b <= dkh; b++)
            {
                int num9 = ScanOrderTables.GetZigzagOrder()[b];
                short num10 = blocks[0][num9];
                if (num10 != 0)
                {
                    if (!mjt(1))
                    {
                        return -1;
                    }

                    if (mju(1) != 0 && (num10 & num) == 0)
                    {
                        if (num10 >= 0)
                        {
                            blocks[0][num9] += (short)num;
                        }
                        else
                        {
                            blocks[0][num9] += (short)num2;
                        }
                    }
                }
            }

            endOfBandRun--;
        }

        this.B--;
        return 1;
    }

    /// <summary>
    /// DC refinement ORs one bit, 1 &lt;&lt; v(), into coefficient 0 of every block in the scan.
    /// For example v() = 1 adds the value 2 when the bit is set.
    /// </summary>
    public int DecodeBitPlane(short[][] blocks)
    {
        if (this.n.t() != 0 && this.B == 0)
        {
            ResetState();
        }

        int num = this.n.kvf().n();
        int num2 = this.n.kvf().v();
        for (int i = 0; i < num; i++)
        {
            if (!mjt(1))
            {
                return -1;
            }

            if (mju(1) != 0)
            {
                blocks[i][0] = (short)((uint)blocks[i][0] | (uint)(1 << num2));
            }
        }

        this.B--;
        return num;
    }

    private int DecodeDcFirst(short[][] blocks)
    {
        if (this.n.t() != 0 && this.B == 0)
        {
            ResetState();
        }

        // DC first pass. Each decoded difference is added to that component's predictor in fuu,
        // and the sum is stored shifted by v(). Example: predictor 10 and difference -3 give 7,
        // and v() = 1 then stores 14.
        int num = this.n.kvf().n();
        for (int i = 0; i < num; i++)
        {
            int num2 = this.n.kvf().jwa()[i];
            if (!this.d(this.m[(int)this.n.kvd().npt()[num2].v()], out var d2))
            {
                return -1;
            }

            if (d2 != 0)
            {
                if (!mjt(d2))
                {
                    return -1;
                }

                int i2 = mju(d2);
                d2 = DecoderBase2.d(i2, d2);
            }

            d2 += fuu[num2];
            fuu[num2] = d2;
            blocks[i][0] = (short)(d2 << this.n.kvf().v());
        }

        this.B--;
        return num;
    }

    /// <summary>
    /// Also clears any pending end-of-band run, so that a run never continues past a reset.
    /// </summary>
    protected override void ResetState()
    {
        base.ResetState();
        endOfBandRun = 0;
    }

    /// <summary>
    /// Only the low 8 bits of BitSource.d(false) are kept.
    /// </summary>
    protected override int ReadNextByte()
    {
        return (byte)BitSource.d(false);
    }
}
