using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads text from a byte source in chunks.
/// </summary>
internal sealed class TextStreamReader
{
    /// <summary>
    /// Reads the source in chunks of the given size and decodes each chunk.
    /// </summary>
    /// <param name="source">The byte source.</param>
    /// <param name="bufferSize">The chunk size in bytes.</param>
    /// <param name="encoding">The text encoding.</param>
    /// <returns>The decoded text of each chunk.</returns>
    internal static IEnumerable<string> ReadChunks(oz source, int bufferSize, Encoding encoding)
    {
        // One buffer is reused for every chunk; only the first count bytes are decoded.
        byte[] buffer = new byte[bufferSize];
        int count;
        // Reading stops when the source returns 0 or less.
        while ((count = source.oziFd(buffer, 0, bufferSize)) > 0)
        {
            // Each chunk is decoded on its own, so a multi-byte character split across two reads
            // does not decode correctly.
            yield return encoding.GetString(buffer, 0, count);
        }
    }
}
