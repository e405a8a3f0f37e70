/*
 * Copies count values from offset into int arrays of at most maxLength. For example, count 10 with
 * maxLength 4 yields 4, 4, then 2 values. A count of zero or less yields nothing.
 */
using System;
using System.Collections.Generic;

internal sealed partial class IntArrayChunker
{
    /// <summary>
    /// Returns the source values in chunks of at most the given length.
    /// </summary>
    public static IEnumerable<int[]> Split(int[] source, int offset, int count, int maxLength)
    {
        var length = Math.Min(count, maxLength);
        var buffer = new int[length];
        var remain = count;
        var srcOffset = offset;
        while (remain > 0)
        {
            var chunk = Math.Min(length, remain);
            remain -= chunk;

            // A new array is allocated only for a shorter final chunk. Full chunks reuse one
            // array, so each must be consumed before advancing.
            if (chunk != buffer.Length)
            {
                buffer = new int[chunk];
            }
            B<int>(source, srcOffset, buffer, 0L, chunk);
            srcOffset += chunk;

            yield return buffer;
        }
    }
}
