/*
 * Yields count elements from element offset as byte segments. A byte[] comes back as one segment
 * over the array itself. Any other array is copied through one reused packet of at most maxPacket
 * bytes, so each segment must be used before the next is requested.
 */
using System;
using System.Collections.Generic;

internal static partial class ArrayHelpers
{
    internal static IEnumerable<ArraySegment<byte>> EnumerateByteSegments(this Array array, int offset, int count, int maxPacket)
    {
        if (array is byte[] bytes)
        {
            yield return new ArraySegment<byte>(bytes, offset, count);
            yield break;
        }
        int elementSize = array is bool[] ? 1 : GetElementSize(array.GetType().GetElementType());
        int byteCount = count * elementSize;
        int packetSize = Math.Min(maxPacket, byteCount);
        var packet = new byte[packetSize];
        // For an int[] with offset 2, count 3 and maxPacket 8, bytes 8 to 20 are copied and
        // yielded as 8 bytes, then 4.
        int end = offset * elementSize + byteCount;
        for (int start = offset * elementSize; start < end; )
        {
            int length = Math.Min(packetSize, end - start);
            Buffer.BlockCopy(array, start, packet, 0, length);
            start += length;
            yield return new ArraySegment<byte>(packet, 0, length);
        }
    }
}
