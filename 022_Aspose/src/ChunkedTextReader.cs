/*
 * Forwards the stream, chunk size and encoding unchanged to ChunkReader.ReadChunks and returns its
 * sequence of strings.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedTextReader
{
    internal static IEnumerable<string> ReadChunks(Stream stream, int chunkSize, Encoding encoding)
    {
        return ChunkReader.ReadChunks(stream, chunkSize, encoding);
    }
}
