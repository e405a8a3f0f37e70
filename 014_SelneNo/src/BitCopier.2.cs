/*
 * Copies a run of bits between byte lists, with bits numbered from the most significant bit of
 * each byte, so bit 0 is the top bit of element 0. The public method walks the source one source
 * byte at a time. It hands each piece to the private byte-level overload, which splices the bits
 * into one target byte and leaves that byte's other bits unchanged.
 */
using System;
using System.Collections.Generic;
internal static class BitCopier {
    public static void CopyBits(IList<byte> source, int sourceBit, IList<byte> target, int targetBit, int bitCount) {
        int chunk;
        int written;
        int remaining = bitCount;
        // Each pass consumes source bits up to the end of the current source byte. A zero or
        // negative bitCount copies nothing.
        while (remaining > 0) {
            int sourceOffset = sourceBit % 8;
            byte targetByte;
            byte sourceByte = source[sourceBit / 8];
            chunk = Math.Min(8 - sourceOffset, remaining);
            int targetOffset = targetBit % 8;
            targetByte = target[targetBit / 8];
            written = Math.Min(8 - targetOffset, chunk);
            CopyBits(sourceByte, sourceOffset, ref targetByte, targetOffset, written);
            target[targetBit / 8] = targetByte;
            targetBit += written;
            // A piece that crosses a target byte boundary is split. In that case written equals 8
            // - targetOffset, so the rest starts at bit 0 of the next target byte. For example,
            // sourceBit 0, targetBit 5 and bitCount 8 put 3 bits at offsets 5..7 and then 5 bits
            // at offsets 0..4 of the following byte.
            if (chunk > written) {
                targetByte = target[targetBit / 8];
                CopyBits(sourceByte, sourceOffset + written, ref targetByte, targetBit % 8, chunk - written);
                target[targetBit / 8] = targetByte;
                targetBit += chunk - written;
            }
            remaining -= chunk;
            sourceBit += chunk;
        }
    }
    private static void CopyBits(byte source, int sourceOffset, ref byte target, int targetOffset, int count) {
        // Subtraction and addition bind tighter than the shifts here. The method requires
        // sourceOffset + count and targetOffset + count to be at most 8. For example, with
        // sourceOffset 2, targetOffset 5 and count 3, the mask clears the low three bits, and 0x38
        // >> 3 = 7, << 29, >> 29 places those bits at offsets 5..7.
        uint mask = ~(255u >> 8 - targetOffset - count << 32 - count >> 24 + targetOffset);
        uint bits = (uint)source >> 8 - sourceOffset - count << 32 - count >> 24 + targetOffset;
        target = (byte)(target & mask | bits);
    }
}
