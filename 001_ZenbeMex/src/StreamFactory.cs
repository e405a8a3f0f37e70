/*
 * Chooses a wrapper stream: WrapBuffered picks StreamAdapter2 or BlockStream by flag, WrapChunked
 * picks ArchiveStream or DecompressionStream, and every wrapper receives true as its last
 * argument.
 */
using System.IO;

internal static class StreamFactory
{
    internal static Stream WrapBuffered(Stream stream, int size, bool useAdapter)
    {
        return !useAdapter ? new BlockStream(stream, size, true) : (Stream)new StreamAdapter2(stream, size, true);
    }

    internal static Stream WrapChunked(Stream stream, bool useArchive)
    {
        return !useArchive ? new DecompressionStream(stream, true) : (Stream)new ArchiveStream(stream, true);
    }
}
