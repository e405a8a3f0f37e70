/*
 * Copies a run of bits between byte lists, where bit offset 0 is the most significant bit of byte
 * 0. CopyBits splits the run at byte boundaries, and Copy writes each piece into one destination
 * byte while keeping that byte's other bits.
 */
using System;
using System.Collections.Generic;

internal static class BitCopier
{
    public static void CopyBits(IList<byte> src, int srcBitOffset, IList<byte> dst, int dstBitOffset, int count)
    {
        int srcBitsLeft, dstBitsLeft;
        int bitsRemaining = count;
        while (bitsRemaining > 0)
        {
            var srcGaward = (byte)(srcBitOffset % 8);
            var srcByte = src[srcBitOffset / 8];
            srcBitsLeft = (int)Math.Min(8 - srcGaward, bitsRemaining);
            var dstGaward = dstBitOffset % 8;
            var dstByte = dst[dstBitOffset / 8];
            // Each pass takes what is left of the current source byte. Source offset 3 with
            // destination offset 6 gives 5 source bits: 2 are written here and 3 go into the next
            // destination byte below.
            dstBitsLeft = (int)Math.Min(8 - dstGaward, srcBitsLeft);
            Copy(srcByte, srcGaward, ref dstByte, (byte)dstGaward, dstBitsLeft);
            dst[dstBitOffset / 8] = dstByte;
            dstBitOffset += dstBitsLeft;
            if (srcBitsLeft > dstBitsLeft)
            {
                dstByte = dst[dstBitOffset / 8];
                Copy(srcByte, srcGaward + dstBitsLeft, ref dstByte, (byte)(dstBitOffset % 8), srcBitsLeft - dstBitsLeft);
                dst[dstBitOffset / 8] = dstByte;
                dstBitOffset += srcBitsLeft - dstBitsLeft;
            }

            bitsRemaining -= srcBitsLeft;
            srcBitOffset += srcBitsLeft;
        }
    }

    private static void Copy(byte src, int srcOffset, ref byte dst, int dstOffset, int count)
    {
        // Count must be 1 to 8, with offset plus count at most 8. For count 3 at offset 2, the
        // mask clears bits 0b00111000.
        uint dstMask = ~((255u >> (8 - dstOffset - count)) << (32 - count) >> (24 + dstOffset));
        uint srcFragment = (((uint)src >> (8 - srcOffset - count)) << (32 - count) >> (24 + dstOffset));

        dst = (byte)((dst & dstMask) | srcFragment);
    }
}
