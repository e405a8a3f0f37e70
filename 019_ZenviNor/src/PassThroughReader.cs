/*
 * Wraps the key in a PassThroughChunk without reading the stream, always reporting success.
 */
using System.IO;

internal sealed class PassThroughReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        var chunk = new PassThroughChunk(key);

        key = chunk;
        return true;
    }
}
