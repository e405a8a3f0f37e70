using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedTextReader
{
    /// <summary>
    /// Lazily yields one string per Read call until the stream returns 0 bytes, then what is left of
    /// a character cut at the end; an empty stream yields nothing.
    /// </summary>
    public static IEnumerable<string> ReadChunks(Stream stream, int chunkSize, Encoding encoding)
    {
        return TextStreamReader.ReadChunks(stream, encoding, chunkSize);
    }
}
