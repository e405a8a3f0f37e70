using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedTextReader
{
    /// <summary>
    /// Runs only when enumerated; a zero chunkSize yields nothing.
    /// </summary>
    internal static IEnumerable<string> ReadChunks(Stream stream, int chunkSize, Encoding encoding)
    {
        byte[] buffer = new byte[chunkSize];
        Decoder decoder = encoding.GetDecoder();
        char[] chars = new char[encoding.GetMaxCharCount(chunkSize)];
        int bytesRead;
        // Read may return fewer bytes than requested.
        while ((bytesRead = stream.Read(buffer, 0, chunkSize)) > 0)
        {
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, bytesRead, chars, 0));
        }
        int charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0)
        {
            yield return new string(chars, 0, charsLeft);
        }
    }
}
