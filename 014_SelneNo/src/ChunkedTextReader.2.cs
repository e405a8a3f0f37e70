using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedTextReader
{
    /// <summary>
    /// Lazily yields one string per Read call until the stream returns 0 bytes; an empty stream
    /// yields nothing.
    /// </summary>
    public static IEnumerable<string> ReadChunks(Stream stream, int chunkSize, Encoding encoding)
    {
        byte[] buffer = new byte[chunkSize];
        int count;
        while ((count = stream.Read(buffer, 0, chunkSize)) > 0)
        {
            // Read may return fewer than chunkSize bytes, so only count bytes are decoded.
            yield return encoding.GetString(buffer, 0, count);
        }
    }
}
