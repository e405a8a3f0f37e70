/*
 * Splits part of a primitive array into byte segments of at most maxLength bytes. A byte[] is
 * handed back whole as a single segment. Any other array type is copied through one reused buffer.
 */
using System;
using System.Collections.Generic;

[MarkerAttribute2]
internal static partial class ArrayChunking
{
    /// <summary>Returns the bytes of the array part as segments of at most the given length.</summary>
    public static IEnumerable<ArraySegment<byte>> ToByteSegments(Array array, int start, int count, int maxLength)
    {
        // Byte arrays need no copying, so start and count are used directly as byte offsets.
        var bytes = array as byte[];
        if (bytes != null)
        {
            yield return new ArraySegment<byte>(bytes, start, count);
            yield break;
        }

        // Buffer.BlockCopy works in byte offsets, so element positions are scaled by the element
        // size. For example, with a 4-byte element size, count 10 gives 40 bytes, and maxLength 16
        // yields segments of 16, 16 and 8 bytes.
        int elementSize = GetElementSize(array.GetType().GetElementType());
        int totalBytes = count * elementSize;
        int chunkSize = Math.Min(maxLength, totalBytes);
        var buffer = new byte[chunkSize];
        int position = start * elementSize;
        int end = position + totalBytes;
        while (position < end)
        {
            int length = Math.Min(chunkSize, end - position);
            Buffer.BlockCopy(array, position, buffer, 0, length);
            position += length;
            // Every segment wraps the same buffer, so a consumer must use it before asking for the
            // next one.
            yield return new ArraySegment<byte>(buffer, 0, length);
        }
    }
}
