/*
 * Copies a byte range from one stream container to another through one reusable buffer. CopyStream
 * copies from the source's current position to its end and writes at the destination's current
 * position.
 */
using System;
using ZenviNor;

internal sealed class StreamCopier2
{
    public static void CopyRange(StreamContainer a, long b, long c, StreamContainer d, long e)
    {
        // The length is capped at int.MaxValue, so a single call copies at most that many bytes.
        const long maxLength = int.MaxValue;

        if (c > maxLength)
        {
            c = maxLength;
        }

        var buffer = ArrayAllocator.Allocate(c, false);

        var end = b + c;

        a.Seek(b, SeekOrigin.Begin);

        d.Seek(e, SeekOrigin.Begin);

        while (b < end)
        {
            var chunkLength = (int)System.Math.Min(end - b, buffer.Length);

            // A short read throws an IOException instead of retrying to fill the chunk.
            if (a.Read(buffer, 0,
                    chunkLength) != chunkLength)
            {
                throw new System.IO.IOException(ResourceStrings2.GetString(-923326482) + chunkLength +
                                                 ResourceStrings2.GetString(-923326472));
            }

            d.Write(buffer);

            b += chunkLength;
        }
    }

    public static void CopyStream(StreamContainer a, StreamContainer b)
    {
        StreamCopier2.CopyRange(a, a.Position, a.Length - a.Position, b, b.Position);
    }
}
