/// <summary>
/// Copies a run of bits between byte lists, counting each byte's bits from its most significant
/// bit; CopyBits splits the run at byte boundaries and WriteBits merges each piece.
/// </summary>
internal static class BitCopier
{
    public static void CopyBits(System.Collections.Generic.IList<byte> source, int sourceBit, System.Collections.Generic.IList<byte> target, int targetBit, int count)
    {
        while (count > 0)
        {
            int bitInSource = sourceBit % 8;
            byte sourceByte = source[sourceBit / 8];
            // A chunk stops at the end of the source byte: sourceBit 3 with count 10 gives a chunk
            // of 5 bits.
            int chunk = System.Math.Min(8 - bitInSource, count);
            int targetIndex = targetBit / 8;
            int bitInTarget = targetBit % 8;
            byte targetByte = target[targetIndex];
            int srcBitCnt = chunk;
            int written = System.Math.Min(8 - bitInTarget, srcBitCnt);
            BitCopier.WriteBits(sourceByte, bitInSource, ref targetByte, bitInTarget, written);
            target[targetBit / 8] = targetByte;
            targetBit += written;
            // With targetBit 6, only 2 of the 5 bits fit, so the other 3 start the next target
            // byte at bit 0.
            if (chunk > written)
            {
                int nextIndex = targetBit / 8;
                byte nextByte = target[nextIndex];
                BitCopier.WriteBits(sourceByte, bitInSource + written, ref nextByte, targetBit % 8, chunk - written);
                target[targetBit / 8] = nextByte;
                targetBit += chunk - written;
            }
            count -= chunk;
            sourceBit += chunk;
        }
    }

    private static void WriteBits(byte source, int sourceBit, ref byte target, int targetBit, int count)
    {
        // Callers keep targetBit+count and sourceBit+count at most 8, so every shift amount stays
        // in range.
        uint mask = ~(255u >> 8 - targetBit - count << 32 - count >> 24 + targetBit);
        uint bits = (uint)source >> 8 - sourceBit - count << 32 - count >> 24 + targetBit;
        target = (byte)(target & mask | bits);
    }
}
