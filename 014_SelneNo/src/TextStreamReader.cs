using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads text from a stream in chunks.
/// </summary>
internal sealed class TextStreamReader
{
    /// <summary>
    /// Reads the stream chunk by chunk and decodes each chunk.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="encoding">The encoding.</param>
    /// <param name="bufferSize">The size of a chunk in bytes.</param>
    /// <returns>The decoded chunks.</returns>
    internal static IEnumerable<string> ReadChunks(Stream stream, Encoding encoding, int bufferSize)
    {
        // One buffer is reused for every chunk. bufferSize must be positive, since a zero size
        // reads nothing and ends the loop at once.
        byte[] buffer = new byte[bufferSize];
        Decoder decoder = encoding.GetDecoder();
        char[] chars = new char[encoding.GetMaxCharCount(bufferSize)];
        int read;
        while ((read = stream.Read(buffer, 0, bufferSize)) > 0)
        {
            // One decoder serves all chunks, so a multi-byte character split across two chunks is
            // completed by the next chunk.
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, read, chars, 0));
        }
        int charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0)
        {
            yield return new string(chars, 0, charsLeft);
        }
    }
}
