/*
 * Copies an arbitrary run of bits from one byte sequence to another. Bits are numbered from the
 * most significant end of each byte, so bit n is in byte n / 8 at position n % 8 from the top.
 * CopyBits takes any IList<byte> and CopyBitsBuffer a ChunkedByteArray, and both run the same
 * loop. Each step goes through CopyBitsInByte, which overwrites only the addressed bits of one
 * target byte and keeps all its other bits.
 */
using System.Collections.Generic;

internal static class BitCopier
{
    /// <summary>
    /// Each pass takes the bits left in the current source byte and writes as many as fit in the
    /// current target byte; the remainder spills into the next target byte. Example: sourceBit 3,
    /// targetBit 6, bitCount 10. The first five source bits split 2 into target byte 0 and 3 into
    /// byte 1, reaching targetBit 11; the next five fill positions 3 to 7 of byte 1. A bitCount of
    /// zero or less copies nothing.
    /// </summary>
    public static void CopyBits(IList<byte> source, int sourceBit, IList<byte> target, int targetBit, int bitCount)
    {
        int sourceChunk, targetChunk;
        int remaining = bitCount;
        while (remaining > 0)
        {
            int sourceShift = sourceBit % 8;
            byte targetByte;
            byte sourceByte = source[sourceBit / 8];
            sourceChunk = System.Math.Min(8 - sourceShift, remaining);
            int targetShift = targetBit % 8;
            targetByte = target[targetBit / 8];
            targetChunk = System.Math.Min(8 - targetShift, sourceChunk);
            CopyBitsInByte(sourceByte, sourceShift, ref targetByte, targetShift, targetChunk);
            target[targetBit / 8] = targetByte;
            targetBit += targetChunk;
            if (sourceChunk > targetChunk)
            {
                targetByte = target[targetBit / 8];
                CopyBitsInByte(sourceByte, sourceShift + targetChunk, ref targetByte, targetBit % 8, sourceChunk - targetChunk);
                target[targetBit / 8] = targetByte;
                targetBit += sourceChunk - targetChunk;
            }
            remaining -= sourceChunk;
            sourceBit += sourceChunk;
        }
    }

    public static void CopyBitsBuffer(ChunkedByteArray source, int sourceBit, ChunkedByteArray target, int targetBit, int bitCount)
    {
        int sourceChunk, targetChunk;
        int remaining = bitCount;
        while (remaining > 0)
        {
            int sourceShift = sourceBit % 8;
            byte targetByte;
            byte sourceByte = source[sourceBit / 8];
            sourceChunk = System.Math.Min(8 - sourceShift, remaining);
            int targetShift = targetBit % 8;
            targetByte = target[targetBit / 8];
            targetChunk = System.Math.Min(8 - targetShift, sourceChunk);
            CopyBitsInByte(sourceByte, sourceShift, ref targetByte, targetShift, targetChunk);
            target[targetBit / 8] = targetByte;
            targetBit += targetChunk;
            if (sourceChunk > targetChunk)
            {
                targetByte = target[targetBit / 8];
                CopyBitsInByte(sourceByte, sourceShift + targetChunk, ref targetByte, targetBit % 8, sourceChunk - targetChunk);
                target[targetBit / 8] = targetByte;
                targetBit += sourceChunk - targetChunk;
            }
            remaining -= sourceChunk;
            sourceBit += sourceChunk;
        }
    }

    private static void CopyBitsInByte(byte source, int sourceShift, ref byte target, int targetShift, int bitCount)
    {
        // The shifts move bitCount ones into place from the top of the byte: targetShift 2 with
        // bitCount 3 gives 0x38. Its complement keeps every other target bit.
        uint mask = ~(255u >> 8 - targetShift - bitCount << 32 - bitCount >> 24 + targetShift);
        uint bits = (uint)source >> 8 - sourceShift - bitCount << 32 - bitCount >> 24 + targetShift;
        target = (byte)(target & mask | bits);
    }
}
