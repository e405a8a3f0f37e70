/*
 * Copies a run of bits between byte lists at any bit offsets, counting from the most significant
 * bit of each byte. CopyBits cuts the run at source byte boundaries and CopyBitsInByte splices
 * each piece into a destination byte, keeping its other bits.
 */
using System;
using System.Collections.Generic;

internal static class BitCopier
{
    public static void CopyBits(System.Collections.Generic.IList<byte> source, int sourceBitOffset, System.Collections.Generic.IList<byte> destination, int destinationBitOffset, int bitCount)
    {
        int chunk, firstPart;
        int remaining = bitCount;
        while (remaining > 0)
        {
            int sourceBit = sourceBitOffset % 8;
            byte destinationByte;
            byte sourceByte = source[sourceBitOffset / 8];
            // A chunk never crosses a source byte; source offset 5 with 10 bits left gives a chunk
            // of 3.
            chunk = System.Math.Min(8 - sourceBit, remaining);
            int destinationBit = destinationBitOffset % 8;
            destinationByte = destination[destinationBitOffset / 8];
            firstPart = System.Math.Min(8 - destinationBit, chunk);
            BitCopier.CopyBitsInByte(sourceByte, sourceBit, ref destinationByte, destinationBit, firstPart);
            destination[destinationBitOffset / 8] = destinationByte;
            destinationBitOffset += firstPart;
            // A chunk that crosses a destination byte boundary is split: 3 bits at destination bit
            // 6 write 2 bits, then 1 into the next byte.
            if (chunk > firstPart)
            {
                destinationByte = destination[destinationBitOffset / 8];
                BitCopier.CopyBitsInByte(sourceByte, sourceBit + firstPart, ref destinationByte, destinationBitOffset % 8, chunk - firstPart);
                destination[destinationBitOffset / 8] = destinationByte;
                destinationBitOffset += chunk - firstPart;
            }
            remaining -= chunk;
            sourceBitOffset += chunk;
        }
    }
    private static void CopyBitsInByte(byte source, int sourceBit, ref byte destination, int destinationBit, int count)
    {
        // The callers keep destinationBit plus count at most 8; the shifts through the top of a
        // uint drop unwanted higher bits, so keepMask is zero exactly over the count target bits.
        uint keepMask = ~(255u >> 8 - destinationBit - count << 32 - count >> 24 + destinationBit);
        uint bits = (uint)source >> 8 - sourceBit - count << 32 - count >> 24 + destinationBit;
        destination = (byte)(destination & keepMask | bits);
    }
}
