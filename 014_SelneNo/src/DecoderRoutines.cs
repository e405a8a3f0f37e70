/*
 * Decodes raw image samples from the stream in state's internal data into the arrays on rawData,
 * with the layout taken from state.GetUnpackerData() and rawData.ctvt(). UnpackBitPackedRows pulls
 * fixed-width samples from a bit buffer that it refills in chunks, and flag bits of acjn control
 * the chunk size, the row interleave, column-pair swapping and an extra check value. ReadRawRows
 * fills one row buffer at a time, with either raw 16-bit values or Huffman-decoded ones, and
 * passes each row to DngColorMath.CopyRowSamples. RebuildBayerQuadrants follows a table of four
 * 32-bit positions at acip and scatters the samples into the four planes of ctvn().
 */
using System;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dng;
using SelneNo.FileFormats.Dng.Decoder;
using SelneNo.Multithreading;

internal sealed class DecoderRoutines
{
    internal static void UnpackBitPackedRows(ref ProcessingState state, ref RawData rawData, ref DngDocument document)
    {
        var col = 0;
        int n;
        int i;
        long bit = 0;
        // n is the bytes per row: cogh samples of acjd bits each. With cogh=10 and acjd=12 this
        // gives 120 bits, so n=15. When acjn>>7 is 1, an odd n is rounded up to 16, which leaves
        // lblks=8 padding bits.
        n = (int)(rawData.ctvt().cogh() * state.GetUnpackerData().acjd() / 8u);
        n += n & (int)((ulong)state.GetUnpackerData().acjn() >> 7);
        int pi;
        int rbsh;
        int lrg;
        int channel;
        var lblks = n * 8 - rawData.ctvt().cogh() * (int)state.GetUnpackerData().acjd();
        if ((state.GetUnpackerData().acjn() & 1u) > 0)
        {
            // When acjn bit 0 is set, one extra value follows every 15, so n grows by 16/15. n is
            // used only in the seek below, and lblks is already fixed at this point.
            n = (n * 16) / 15;
        }

        // Sets the refill chunk to 8, 16, 24 or 32 bits, depending on bits 3 and 4 of acjn.
        rbsh = 8 + (int)(state.GetUnpackerData().acjn() & 24u);
        lrg = ((int)rawData.ctvt().cogf() + 1) >> 1;
        for (i = 0; i < rawData.ctvt().cogf(); i++)
        {
            channel = i;
            int pb;
            if ((state.GetUnpackerData().acjn() & 2u) > 0)
            {
                // The interleave sends the first half of the input rows to even targets and the
                // second half to odd targets. With cogf=6 and lrg=3, i=0..5 map to 0,2,4,1,3,5.
                if ((channel = i % lrg * 2 + i / lrg) == 1 && (state.GetUnpackerData().acjn() & 4u) > 0)
                {
                    col = 0;
                    if (state.GetUnpackerData().acjf() > 0)
                    {
                        // (-lrg*n) & -2048 is the negative of lrg*n rounded up to a multiple of
                        // 2048. For lrg=3 and n=1000 this gives acip+4096.
                        state.GetInternalData().bahz().__n24491472320ef5356b7062cb(state.GetUnpackerData().acip() - ((-lrg * n) & -2048), 0);
                    }
                    else
                    {
                        state.GetInternalData().bahz().__n24491472320ef5356b7062cb(0, 2);
                        // Moves to the value returned above, shifted right by 3 and then left by
                        // 2. This is half of that value, rounded down to a multiple of 4.
                        state.GetInternalData().bahz().__n24491472320ef5356b7062cb((long)((ulong)(state.GetInternalData().bahz().__nb881b1c37cae38c6431c23c1() >> 3) << 2), 0);
                    }
                }
            }

            for (pb = 0; pb < rawData.ctvt().cogh(); pb++)
            {
                col -= (int)state.GetUnpackerData().acjd();
                // col counts the bits in bit that are not yet consumed. Each refill shifts the old
                // bits up, and each read is shifted by pi, so earlier reads within a chunk land in
                // the lower bits.
                while (col < 0)
                {
                    bit <<= rbsh;
                    for (pi = 0; pi < rbsh; pi += 8)
                    {
                        bit |= (uint)(state.GetInternalData().bahz().__n9386cf40a8cc4a090480c25b() << pi);
                    }

                    col += rbsh;
                }

                // Takes the acjd bits that sit just above the lowest col bits of the buffer.
                var lrawBase = (int)((ulong)bit << (int)(64 - state.GetUnpackerData().acjd() - col) >> 64 - (int)state.GetUnpackerData().acjd());
                // When acjn bit 6 is set, XOR with 1 swaps each pair of adjacent columns.
                rawData.ctvh().ahrm()[channel * (int)rawData.ctvt().cogh() + (pb ^ (state.GetUnpackerData().acjn() >> 6 & 1))] = (ushort)lrawBase;
                // After every tenth sample this reads one more value, and it throws if that value
                // is nonzero inside the cogj/cogl area offset by cogn/cogp.
                if ((state.GetUnpackerData().acjn() & 1u) > 0 && pb % 10 == 9 && state.GetInternalData().bahz().__n9386cf40a8cc4a090480c25b() > 0 && (channel < rawData.ctvt().cogj() + rawData.ctvt().cogn()) && (pb < rawData.ctvt().cogl() + rawData.ctvt().cogp()))
                {
                    throw new DngException(StringDecoder.DecodeString(312517992));
                }
            }

            // Drops the padding bits at the end of the row.
            col -= lblks;
        }
    }

    internal static void ReadRawRows(ref ProcessingState state, ref RawData rawData, ref DngDocument document)
    {
        int count;
        int f;
        ushort[] rawBase;
        var interruptMonitor = InterruptMonitor.ThreadLocalInstance;
        count = (int)((ulong)rawData.ctvt().cogh() * state.GetUnpackerData().acjb());
        // The same buffer is reused for every row unless the 16-bit path replaces it.
        rawBase = new ushort[count];
        for (f = 0; f < rawData.ctvt().cogf(); f++)
        {
            // The interrupt is checked once per row, before that row is read.
            if (interruptMonitor != null && interruptMonitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
            }

            if (state.GetUnpackerData().acjd() == 16)
            {
                ushort[] rawBaseAsU;
                rawBaseAsU = new ushort[count];
                DngDecodeHelpers.ReadUInt16Array(ref rawBaseAsU, 0, count, ref state);
                rawBase = rawBaseAsU;
            }
            else
            {
                // Called with -1 before each row instead of a bit count, then once for each sample
                // with acjd bits.
                DngDecodeHelpers.DecodeHuffmanValue(-1, ref state, ref rawData, ref document);
                for (var i = 0; i < count; i++)
                {
                    rawBase[i] = (ushort)DngDecodeHelpers.DecodeHuffmanValue((int)state.GetUnpackerData().acjd(), ref state, ref rawData, ref document);
                }
            }

            DngColorMath.CopyRowSamples(f, rawBase, state, rawData, document);
        }
    }

    internal static void RebuildBayerQuadrants(ref ProcessingState state, ref RawData rawData, ref DngDocument document)
    {
        uint row;
        if (rawData.ctvh().ahrm() != null)
        {
            // This always evaluates to 2, so only the third entry of the position table is
            // followed.
            row = (uint)(Math.Max(1, Math.Min(3, 4)) - 1);
            state.GetInternalData().bahz().__n24491472320ef5356b7062cb((long)(state.GetUnpackerData().acip() + row * 4), 0);
            state.GetInternalData().bahz().__n24491472320ef5356b7062cb((long)DngDecodeHelpers.ReadUInt32Value(ref state), 0);
            ValidateSampleRange(ref state, ref rawData, ref document);
            return;
        }

        uint col;
        uint ipix;
        var pix = new ushort[rawData.ctvt().cogh()];
        row = 0;
        for (; row < 4; row++)
        {
            state.GetInternalData().bahz().__n24491472320ef5356b7062cb((long)(state.GetUnpackerData().acip() + row * 4), 0);
            state.GetInternalData().bahz().__n24491472320ef5356b7062cb((long)DngDecodeHelpers.ReadUInt32Value(ref state), 0);
            for (ipix = 0; ipix < rawData.ctvt().cogf(); ipix++)
            {
                DngDecodeHelpers.ReadUInt16Array(ref pix, 0, rawData.ctvt().cogh(), ref state);
                uint outRow;
                // Subtraction on uint wraps negative results to large values, so this single
                // comparison rejects rows before cogn as well. Rows 2 and 3 are shifted down by
                // one.
                if ((outRow = ipix - rawData.ctvt().cogn() - ((row >> 1) & 1)) < rawData.ctvt().cogj())
                {
                    for (col = 0; col < rawData.ctvt().cogh(); col++)
                    {
                        uint p;
                        if ((p = (col - rawData.ctvt().cogp()) - (row & 1)) < rawData.ctvt().cogl())
                        {
                            // The plane comes from the parities of ipix and col. Even/even gives
                            // 1, even/odd gives 0, odd/even gives 2 and odd/odd gives 3.
                            rawData.ctvn()[(int)outRow * (int)rawData.ctvt().cogl() + (int)p, ((int)ipix & 1) * 3 ^ ~(int)col & 1] = pix[(int)col];
                        }
                    }
                }
            }
        }
    }

    internal static void ValidateSampleRange(ref ProcessingState state, ref RawData rawData, ref DngDecodeHelpersDocument document)
    {
    }
}
