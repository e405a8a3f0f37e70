using System;
using System.Collections.Generic;
using System.IO;

[MarkerAttribute2]
internal static partial class StreamChunker
{
    /// <summary>Reads data from stream in slices of <paramref name="maxDataLength" /> bytes.</summary>
    /// <param name="stream">Stream to read.</param>
    /// <param name="maxDataLength">Slice length.</param>
    public static IEnumerable<ArraySegment<byte>> ReadSegments(Stream stream, int maxDataLength)
    {
        byte[] tmpData = new byte[maxDataLength];
        int rd;
        do
        {
            rd = ReadFully(stream, tmpData, 0, tmpData.Length);

            // A final empty segment is always yielded when the stream ends, and it also ends the
            // loop; the buffer is reused across segments.
            yield return new ArraySegment<byte>(tmpData, 0, rd);
        }
        while (rd > 0);
    }
}
