/*
 * Copies a run of bits between byte lists at any bit offsets, where bit 0 of each byte is its most
 * significant bit. The public method walks the source one partial byte at a time and splits each
 * piece across at most two destination bytes. Each part is merged by the private single-byte
 * overload.
 */
using System;

/// <summary>
/// Helper class to shift and copy bits in byte lists.
/// </summary>
internal static class BitCopier
{
    /// <summary>
    /// Shifts and copies bits from source to destination collection.
    /// </summary>
    public static void CopyBitsWithShift(
        System.Collections.Generic.IList<byte> source,
        int sourcePosition,
        System.Collections.Generic.IList<byte> destinationList,
        int destinationPosition,
        int count)
    {
        int i = count;
        while (i > 0)
        {
            byte value1 = source[sourcePosition / 8];
            int sourceShift = sourcePosition % 8;
            // Each pass takes the rest of the current source byte, capped by the remaining count.
            // Example: sourcePosition 3, destinationPosition 6 and count 5 give length1 5 and
            // length2 2, so two bits fill the end of destination byte 0 and the other three start
            // byte 1.
            int length1 = Math.Min(8 - sourceShift, i);

            int destShift = destinationPosition % 8;
            byte dstValue = destinationList[destinationPosition / 8];
            int length2 = Math.Min(8 - destShift, length1);
            CopyBitsWithShift(value1, sourceShift, ref dstValue, destShift, length2);
            destinationList[destinationPosition / 8] = dstValue;
            destinationPosition += length2;
            if (length1 > length2)
            {
                dstValue = destinationList[destinationPosition / 8];
                CopyBitsWithShift(value1, sourceShift + length2, ref dstValue, destinationPosition % 8, length1 - length2);
                destinationList[destinationPosition / 8] = dstValue;
                destinationPosition += length1 - length2;
            }

            i -= length1;
            sourcePosition += length1;
        }
    }

    private static void CopyBitsWithShift(byte source, int sourceShift, ref byte destination, int destShift, int length)
    {
        // Both values are lifted to the top of a 32-bit word and then shifted down, so the run
        // starts destShift bits below the byte's top. Destination bits outside the run keep their
        // old values.
        uint maskDestination = ~(((255u >> (8 - destShift - length)) << (32 - length)) >> (24 + destShift));
        uint maskSource = (((uint)source >> (8 - sourceShift - length)) << (32 - length)) >> (24 + destShift);
        destination = (byte)((destination & maskDestination) | maskSource);
    }
}
