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
        Decoder decoder = encoding.GetDecoder();
        char[] chars = new char[encoding.GetMaxCharCount(bufferSize)];
        int count;
        // Reading stops when the source returns 0 or less.
        while ((count = source.oziFd(buffer, 0, bufferSize)) > 0)
        {
            // One decoder serves all chunks, so a multi-byte character split across two reads
            // is completed by the next read.
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
        }
        int charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0)
        {
            yield return new string(chars, 0, charsLeft);
        }
    }
}
