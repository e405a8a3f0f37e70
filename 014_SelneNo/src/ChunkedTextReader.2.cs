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
        byte[] buffer = new byte[chunkSize];
        Decoder decoder = encoding.GetDecoder();
        char[] chars = new char[encoding.GetMaxCharCount(chunkSize)];
        int count;
        while ((count = stream.Read(buffer, 0, chunkSize)) > 0)
        {
            // Read may return fewer than chunkSize bytes, so only count bytes are decoded.
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
        }
        int charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0)
        {
            yield return new string(chars, 0, charsLeft);
        }
    }
}
