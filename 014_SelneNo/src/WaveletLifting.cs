/*
 * Runs wavelet lifting steps in place on coefficient buffers from a DecoderContext, in integer
 * form on interleaved stripes and in float form on rows of four columns. The Write*, Load and
 * Store methods first copy coefficients from a source into those buffers. They place one group of
 * samples at even or odd slots, chosen by a parity value, and the other group in the remaining
 * slots. ApplyIntegerLifting and ApplyLifting97 then modify the filled buffers. A buffer must be
 * filled before it is lifted, because each lifting step reads neighbouring slots of both groups.
 */
using SelneNo;
using System.Collections.Generic;
using System;

internal static class WaveletLifting
{
    /// <summary>
    /// Passes alrh as leftLen and alrj as rigthLen. alrj counts the samples placed from slot alrl
    /// onward and alrh those at the opposite parity, which matches how the Write* methods fill the
    /// buffer.
    /// </summary>
    public static void ApplyIntegerLiftingToStripe(DecoderContext.IntStripe fdctProcessing)
    {
        ApplyIntegerLifting(fdctProcessing.alrf(), fdctProcessing.alrh(),
            (int)fdctProcessing.alrj(), fdctProcessing.alrl());
    }

    /// <summary>
    /// The alqv rows of one group sit at parity alqx (rows alqx, alqx+2, …) and the alqt rows of
    /// the other group at the opposite parity. Both groups are scaled, then four lifting steps
    /// alternate between them. With parity 0 the method exits early when there is no opposite row
    /// and at most one alqv row; with parity 1 the roles swap.
    /// </summary>
    public static void ApplyLifting97(DecoderContext.FloatBandBuffer idctProcessing)
    {
        int samplingIndex;
        int resultSwitchIndex;

        if (idctProcessing.alqx() == 0)
        {
            if ((idctProcessing.alqt()) <= 0 && (idctProcessing.alqv() <= 1))
                return;

            samplingIndex = 0;

            resultSwitchIndex = 1;
        }
        else
        {
            if (idctProcessing.alqv() <= 0 && (idctProcessing.alqt()) <= 1)
                return;

            samplingIndex = 1;

            resultSwitchIndex = 0;
        }

        {
            ScaleRows(idctProcessing.alqz(), samplingIndex,
                idctProcessing.alqv(), 1.2301741f);

            ScaleRows(idctProcessing.alqz(), resultSwitchIndex,
                idctProcessing.alqt(), 1.6257324f);

            // Updates the alqv rows from samplingIndex using the rows around them. Example with
            // parity 0, alqv 3 and alqt 2: rcount is min(3, 2) = 2. Row 0 gets (row1 + row1) times
            // the factor, mirroring at the start, row 2 gets (row1 + row3), and row 4, past
            // rcount, gets twice the factor times row 3.
            LiftRows(idctProcessing.alqz(), resultSwitchIndex,
                idctProcessing.alqz(), samplingIndex + 1,
                idctProcessing.alqv(), System.Math.Min(idctProcessing.alqv(), idctProcessing.alqt() - samplingIndex),
                -0.44350687f);

            // Updates the opposite group the same way. In the example above rcount is min(2, 3 -
            // 1) = 2, so row 1 uses rows 0 and 2 and row 3 uses rows 2 and 4. The last two calls
            // repeat this pair of steps with new factors.
            LiftRows(idctProcessing.alqz(), samplingIndex,
                idctProcessing.alqz(), resultSwitchIndex + 1,
                idctProcessing.alqt(), System.Math.Min(idctProcessing.alqt(), idctProcessing.alqv() - resultSwitchIndex),
                -0.8829111f);

            LiftRows(idctProcessing.alqz(), resultSwitchIndex,
                idctProcessing.alqz(), samplingIndex + 1,
                idctProcessing.alqv(), System.Math.Min(idctProcessing.alqv(), idctProcessing.alqt() - samplingIndex),
                0.052980117f);

            LiftRows(idctProcessing.alqz(), samplingIndex,
                idctProcessing.alqz(), resultSwitchIndex + 1,
                idctProcessing.alqt(), System.Math.Min(idctProcessing.alqt(), idctProcessing.alqv() - resultSwitchIndex),
                1.5861343f);
        }
    }

    /// <summary>
    /// Returns the largest width or height among the blocks. The pre-decrement runs the body
    /// erasedCount - 1 times starting at index 1, so block 0 is never examined; with erasedCount 3,
    /// only blocks 1 and 2 count.
    /// </summary>
    public static int GetMaxSpan(TileGeometry[] erasedBlocks, uint erasedCount)
    {
        var max = 0;
        var blockIndex = 0;
        while (--erasedCount > 0)
        {
            blockIndex++;
            var block = erasedBlocks[blockIndex];

            int h = block.X1 - block.X0;
            if (max < h)
                max = h;

            h = block.Y1 - block.Y0;
            if (max < h)
                max = h;
        }

        return max;
    }

    /// <summary>
    /// Copies alrj values from block[offset] onward to dest slots alrl, alrl+2, …, then the next
    /// alrh values to the slots of the other parity. Example: alrl 0, alrj 3, alrh 2 and block
    /// {a,b,c,d,e} give dest {a,d,b,e,c}.
    /// </summary>
    public static void WriteInterleaved(DecoderContext.IntStripe fdctProcessing, int[] block, int offset)
    {
        var nc = fdctProcessing.alrj();
        int cp = fdctProcessing.alrl();
        int i = offset;

        int[] dest = fdctProcessing.alrf();

        while (nc-- > 0)
        {
            dest[cp] = block[i++];
            cp += 2;
        }

        i = offset + (int)fdctProcessing.alrj();
        cp = 1 - fdctProcessing.alrl();
        nc = (uint)fdctProcessing.alrh();
        while (nc-- > 0)
        {
            dest[cp] = block[i++];
            cp += 2;
        }
    }

    /// <summary>
    /// Same placement as WriteInterleaved, but read from an IList.
    /// </summary>
    public static void WriteInterleavedList(DecoderContext.IntStripe fdctProcessing, System.Collections.Generic.IList<int> block, int offset)
    {
        var nc = fdctProcessing.alrj();
        int cp = fdctProcessing.alrl();
        int i = offset;

        int[] dest = fdctProcessing.alrf();

        while (nc-- > 0)
        {
            dest[cp] = block[i++];
            cp += 2;
        }

        nc = (uint)fdctProcessing.alrh();
        cp = 1 - fdctProcessing.alrl();
        i = offset + (int)fdctProcessing.alrj();
        while (nc-- > 0)
        {
            dest[cp] = block[i++];
            cp += 2;
        }
    }

    /// <summary>
    /// Reads a column-major source with column stride eraseWordsCount. In the first pass, row k of
    /// the alqx group takes entry eraseListPtr + k + c × stride for column c. In the second pass,
    /// the opposite group does the same after the first alqv entries of each column. Source indices
    /// past the list's end leave the row entry unchanged.
    /// </summary>
    public static void LoadFloatCoefficients(DecoderContext.FloatBandBuffer idctProcessing, System.Collections.Generic.IList<float> erasedBlocks, int eraseListPtr,
        int eraseWordsCount, int blockSize)
    {
        int wordsToCopy;
        int position;
        int k;
        int dataOffset;
        float[] buff2;
        float[] workspace;
        int gsr = idctProcessing.alqx();
        int h = idctProcessing.alqv();
        var words = 0;
        var bufLen = erasedBlocks.Count;
        for (var pass = 0; pass < 2; pass++)
        {
            // In this branch the largest offset, h - 1 + 3 × stride, is below blockSize, so no
            // column needs the blockSize check; for example, h 4, stride 8 and blockSize 32 give
            // 28 < 32.
            if ((h + (3 * eraseWordsCount)) < blockSize)
            {
                k = 0;

                while (k < h)
                {
                    workspace = idctProcessing.alqz()[gsr + (k * 2)];
                    position = k;
                    var index = eraseListPtr + position + words;
                    if (index < bufLen)
                    {
                        workspace[0] = erasedBlocks[index];
                    }

                    position += eraseWordsCount;
                    index = eraseListPtr + position + words;
                    if (index < bufLen)
                    {
                        workspace[1] = erasedBlocks[index];
                    }

                    position += eraseWordsCount;
                    index = eraseListPtr + position + words;
                    if (index < bufLen)
                    {
                        workspace[2] = erasedBlocks[index];
                    }

                    position += eraseWordsCount;
                    index = eraseListPtr + position + words;
                    if (index < bufLen)
                    {
                        workspace[3] = erasedBlocks[index];
                    }

                    k++;
                }
            }
            else
            {
                // Each later column is read only while its in-column offset stays below blockSize;
                // from the first column that fails, that column and every later one keep their old
                // values.
                k = 0;

                while (k < h)
                {
                    buff2 = idctProcessing.alqz()[gsr + (k * 2)];
                    dataOffset = k;
                    position = eraseListPtr + dataOffset + words;
                    if (position < bufLen)
                    {
                        buff2[0] = erasedBlocks[eraseListPtr + dataOffset + words];
                    }

                    dataOffset += eraseWordsCount;
                    if (dataOffset < blockSize)
                    {
                        position = eraseListPtr + dataOffset + words;
                        if (position < bufLen)
                        {
                            buff2[1] = erasedBlocks[position];
                        }

                        dataOffset += eraseWordsCount;
                        if (dataOffset < blockSize)
                        {
                            position = eraseListPtr + dataOffset + words;
                            if (position < bufLen)
                            {
                                buff2[2] = erasedBlocks[position];
                            }

                            dataOffset += eraseWordsCount;
                            if (dataOffset < blockSize)
                            {
                                position = eraseListPtr + dataOffset + words;
                                if (position < bufLen)
                                {
                                    buff2[3] = erasedBlocks[position];
                                }
                            }
                        }
                    }

                    k++;
                }
            }

            // The opposite group's rows follow the first group's alqv entries in each column.
            // words therefore grows by alqv and blockSize shrinks by alqv, which keeps the bound
            // on the full column offset the same.
            gsr = 1 - idctProcessing.alqx();
            words += idctProcessing.alqv();

            blockSize -= idctProcessing.alqv();
            h = idctProcessing.alqt();
        }
    }

    /// <summary>
    /// Copies blockSize consecutive source values into each row, with rows eraseWordsCount apart in
    /// the source. The alqv rows at parity alqx come first; the alqt rows at the other parity start
    /// alqv × eraseWordsCount entries later. Each row array needs at least blockSize entries, and
    /// indices past the source's end are skipped.
    /// </summary>
    public static void StoreFloatCoefficients(DecoderContext.FloatBandBuffer idctProcessing, System.Collections.Generic.IList<float> erasedBlocks, int eraseListPtr,
        int eraseWordsCount, int blockSize)
    {
        var trows = idctProcessing.alqx();
        var bufLen = erasedBlocks.Count;

        var count = 0;
        while (count < idctProcessing.alqv())
        {
            var wsptr = idctProcessing.alqz()[trows + (count * 2)];
            for (var wkNum = 0; wkNum < blockSize; wkNum++)
            {
                var workspaceId = eraseListPtr + (count * eraseWordsCount) + wkNum;
                if (workspaceId < bufLen)
                {
                    var ival = erasedBlocks[workspaceId];
                    wsptr[wkNum] = ival;
                }
            }

            count++;
        }
        var shift = idctProcessing.alqv() * eraseWordsCount;
        trows = 1 - idctProcessing.alqx();

        count = 0;
        while (count < idctProcessing.alqt())
        {
            var wsptr2 = idctProcessing.alqz()[trows + (count * 2)];
            for (var wkNum = 0; wkNum < blockSize; wkNum++)
            {
                var workspaceId = eraseListPtr + shift + (count * eraseWordsCount) + wkNum;
                if (workspaceId < bufLen)
                {
                    var ival = erasedBlocks[workspaceId];
                    wsptr2[wkNum] = ival;
                }
            }

            count++;
        }
    }

    /// <summary>
    /// Reads a column from a row-major source whose rows are blockSize apart. alrj values from
    /// eraseListPtr go to dest slots alrl, alrl+2, …, then alrh values starting alrj rows further
    /// down go to the opposite slots. Example: blockSize 8, pointer 0, alrj 2, alrh 2 and alrl 0
    /// give dest[0]=src[0], dest[2]=src[8], dest[1]=src[16], dest[3]=src[24].
    /// </summary>
    public static void WriteStridedInts(DecoderContext.IntStripe fdctProcessing, int[] erasedBlocks, int eraseListPtr, int blockSize)
    {
        int gsr = fdctProcessing.alrl();
        var nw = (int)fdctProcessing.alrj();
        var count = eraseListPtr;
        int[] dest = fdctProcessing.alrf();

        while (nw-- > 0)
        {
            dest[gsr] = erasedBlocks[count];
            gsr += 2;
            count += blockSize;
        }

        count = eraseListPtr + (int)((long)fdctProcessing.alrj() * blockSize);
        gsr = 1 - fdctProcessing.alrl();
        nw = fdctProcessing.alrh();
        while (nw-- > 0)
        {
            dest[gsr] = erasedBlocks[count];
            gsr += 2;
            count += blockSize;
        }
    }

    /// <summary>
    /// Same column read as WriteStridedInts, from an IList.
    /// </summary>
    public static void WriteStridedIntList(DecoderContext.IntStripe fdctProcessing, System.Collections.Generic.IList<int> erasedBlocks, int eraseListPtr, int blockSize)
    {
        int rightStart = fdctProcessing.alrl();
        var nw = (int)fdctProcessing.alrj();
        var count = eraseListPtr;
        int[] dest = fdctProcessing.alrf();

        while (nw-- > 0)
        {
            dest[rightStart] = erasedBlocks[count];
            rightStart += 2;
            count += blockSize;
        }

        count = eraseListPtr + (int)((long)fdctProcessing.alrj() * blockSize);
        nw = fdctProcessing.alrh();
        rightStart = 1 - fdctProcessing.alrl();
        while (nw-- > 0)
        {
            dest[rightStart] = erasedBlocks[count];
            rightStart += 2;
            count += blockSize;
        }
    }

    /// <summary>
    /// Shift 0 puts the rigthLen samples at even slots and the leftLen samples at odd slots; shift
    /// 1 swaps them. Each branch first subtracts a rounded quarter of two neighbours from every
    /// rigthLen sample. It then adds half of two updated neighbours to every leftLen sample,
    /// reusing the edge sample where a neighbour is missing.
    /// </summary>
    public static void ApplyIntegerLifting(int[] buffer, int leftLen, int rigthLen, int shift)
    {
        if (shift == 0)
        {
            // A single even sample with no odd ones is left unchanged.
            if (leftLen > 0 || rigthLen > 1)
            {
                // Example: buffer {10,4,20,8,30,6} with both counts 3. The evens become
                // 10-((4+4+2)>>2)=8, 20-((4+8+2)>>2)=17 and 30-((8+6+2)>>2)=26. The odds become
                // 4+((8+17)>>1)=16, 8+((17+26)>>1)=29 and 6+((26+26)>>1)=32, the last reusing its
                // left neighbour.
                if (rigthLen == leftLen && leftLen > 2)
                {
                    buffer[0] -= ((buffer[1] + buffer[1] + 2) >> 2);
                    for (int i = 1; i < rigthLen; i++)
                    {
                        buffer[i << 1] -= ((buffer[1 + ((i - 1) << 1)] + buffer[1 + (i << 1)] + 2) >> 2);
                    }

                    buffer[1] += ((buffer[0] + buffer[2]) >> 1);
                    for (var index = 1; index < leftLen - 1; index++)
                    {
                        buffer[1 + (index << 1)] += ((buffer[index << 1] + buffer[(index + 1) << 1]) >> 1);
                    }

                    buffer[1 + ((leftLen - 1) << 1)] +=
                        ((buffer[(leftLen - 1) << 1] + buffer[(rigthLen - 1) << 1]) >> 1);
                }
                else
                {
                    // One more even than odd: the first even uses buffer[1] twice, the last even
                    // uses the last odd twice, and every odd has an even on both sides.
                    if ((leftLen + 1) == rigthLen)
                    {
                        buffer[0] -= ((buffer[1] + buffer[1] + 2) >> 2);
                        for (int i = 1; i < rigthLen - 1; i++)
                        {
                            buffer[i << 1] -= ((buffer[1 + ((i - 1) << 1)] + buffer[1 + (i << 1)] + 2) >> 2);
                        }

                        buffer[(rigthLen - 1) << 1] -= ((buffer[1 + ((rigthLen - 1 - 1) << 1)] +
                                                         buffer[1 + ((leftLen - 1) << 1)] + 2) >> 2);
                        buffer[1] += ((buffer[0] + buffer[2]) >> 1);
                        for (var index = 1; index < leftLen; index++)
                        {
                            buffer[1 + (index << 1)] += ((buffer[index << 1] + buffer[(index + 1) << 1]) >> 1);
                        }
                    }
                    else
                    {
                        // Covers the other shapes, such as equal counts of one or two.
                        // Out-of-range neighbour indices are clamped to the first or last sample
                        // of their set, which gives the same edge reuse per element.
                        for (int i = 0; i < rigthLen; i++)
                        {
                            buffer[i << 1] -=
                                (((i - 1) < 0 ? buffer[1] : (i - 1) >= leftLen ? buffer[1 + ((leftLen - 1) << 1)] : buffer[1 + ((i - 1) << 1)]) +
                                 (i < 0 ? buffer[1] : i >= leftLen ? buffer[1 + ((leftLen - 1) << 1)] : buffer[1 + (i << 1)]) + 2) >> 2;
                        }

                        for (var index = 0; index < leftLen; index++)
                        {
                            buffer[1 + (index << 1)] +=
                                ((index < 0 ? buffer[0] : index >= rigthLen ? buffer[(rigthLen - 1) << 1] : buffer[index << 1]) +
                                 ((index + 1) < 0 ? buffer[0] : (index + 1) >= rigthLen ? buffer[(rigthLen - 1) << 1] : buffer[(index + 1) << 1])) >>
                                1;
                        }
                    }
                }
            }
        }
        else
        {
            // With shift 1 the rigthLen samples sit at odd slots, and this branch needs at least
            // one of them.
            if (rigthLen > 0)
            {
                // One more even than odd: every odd has evens on both sides, and the first and
                // last evens use their single odd neighbour twice.
                if (leftLen == rigthLen + 1)
                {
                    buffer[1] -= ((buffer[0] + buffer[2] + 2) >> 2);
                    for (int i = 1; i < rigthLen; i++)
                    {
                        buffer[1 + (i << 1)] -= ((buffer[i << 1] + buffer[(i + 1) << 1] + 2) >> 2);
                    }

                    buffer[0] += ((buffer[1] + buffer[1]) >> 1);
                    for (var index = 1; index < leftLen - 1; index++)
                    {
                        buffer[index << 1] += ((buffer[1 + (index << 1)] + buffer[1 + ((index - 1) << 1)]) >> 1);
                    }

                    buffer[(leftLen - 1) << 1] += ((buffer[1 + ((rigthLen - 1) << 1)] + buffer[1 + ((rigthLen - 1) << 1)]) >> 1);
                }
                else
                {
                    for (var index = 0; index < rigthLen; index++)
                    {
                        buffer[1 + (index << 1)] -= (
                            (index < 0 ? buffer[0] : index >= leftLen ? buffer[(leftLen - 1) << 1] : buffer[index << 1]) +
                            ((index + 1) < 0 ? buffer[0] : (index + 1) >= leftLen ? buffer[(leftLen - 1) << 1] : buffer[(index + 1) << 1]) + 2) >> 2;
                    }

                    for (int i = 0; i < leftLen; i++)
                    {
                        buffer[i << 1] += ((i < 0 ? buffer[1] : i >= rigthLen ? buffer[1 + ((rigthLen - 1) << 1)] : buffer[1 + (i << 1)]) +
                                           ((i - 1) < 0 ? buffer[1] : (i - 1) >= rigthLen ? buffer[1 + ((rigthLen - 1) << 1)] : buffer[1 + ((i - 1) << 1)])) >>
                                          1;
                    }
                }
            }
            else if (rigthLen == 0 && leftLen == 1)
            {
                // A lone even sample is halved by an arithmetic shift that rounds toward negative
                // infinity, so 7 becomes 3 and -7 becomes -4.
                buffer[0] >>= 1;
            }
        }
    }

    /// <summary>
    /// Multiplies the first four entries of gsr rows at rightShift, rightShift+2, …, so each of
    /// those rows must hold at least four floats.
    /// </summary>
    private static void ScaleRows(float[][] inPtr, int rightShift, int gsr, float constLike)
    {
        for (var k = 0; k < gsr; k++)
        {
            var elPtr = inPtr[(k << 1) + rightShift];

            elPtr[0] *= constLike;
            elPtr[1] *= constLike;
            elPtr[2] *= constLike;
            elPtr[3] *= constLike;
        }
    }

    /// <summary>
    /// Adds constLike times the sum of two neighbouring rows to row j-1, for rcount rows. The first
    /// pass uses rows i and j as the neighbours. After that, the previous j becomes the left
    /// neighbour and j advances by two, so each updated row sits between its two neighbours.
    /// </summary>
    private static void LiftRows(float[][] inPtr, int i, float[][] outPointer, int j, int length, int rcount, float constLike)
    {
        float in0 = 0f, in2 = 0f, in4 = 0f, in6 = 0f;

        var total = 0;
        while (total < rcount)
        {
            var inptr0 = inPtr[i];
            in0 = inptr0[0];
            in2 = inptr0[1];
            in4 = inptr0[2];
            in6 = inptr0[3];

            var outptr0 = outPointer[j - 1];

            var out0 = outptr0[0];
            var out1 = outptr0[1];
            var out2 = outptr0[2];
            var out3 = outptr0[3];

            var in10 = outPointer[j];

            var in1 = in10[0];
            var in3 = in10[1];
            var in5 = in10[2];
            var in7 = in10[3];

            outptr0[0] = out0 + ((in0 + in1) * constLike);
            outptr0[1] = out1 + ((in2 + in3) * constLike);
            outptr0[2] = out2 + ((in4 + in5) * constLike);
            outptr0[3] = out3 + ((in6 + in7) * constLike);

            inPtr = outPointer;
            i = j;
            j += 2;
            total++;
        }

        // Rows from rcount up to length have no right neighbour. Each of them gets row i, the last
        // left neighbour, times a doubled factor, the same as counting that row twice; in the
        // earlier example, row 4 += 2f × row 3.
        if (rcount < length)
        {
            constLike += constLike;

            var inptr0 = inPtr[i];

            var ctr0 = inptr0[0] * constLike;
            var ctr2 = inptr0[1] * constLike;
            var ctr4 = inptr0[2] * constLike;
            var ctr6 = inptr0[3] * constLike;

            for (; rcount < length; rcount++)
            {
                var outptr0 = outPointer[j - 1];
                outptr0[0] += ctr0;
                outptr0[1] += ctr2;
                outptr0[2] += ctr4;
                outptr0[3] += ctr6;
                j += 2;
            }
        }
    }
}
