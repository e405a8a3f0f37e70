/*
 * Passes the stream, offset and length to the chunked array's WriteTo.
 */
using System.IO;

internal sealed class StreamSegmentHelper
{
    public StreamSegmentHelper()
    {
    }

    internal static void CopySegment(Stream stream, ChunkedByteArray source, long offset, long length)
    {
        source.WriteTo(stream, offset, length);
    }
}
