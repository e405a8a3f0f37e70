/*
 * Lazily decodes a byte stream into strings, one per chunk read, not per line; one Decoder carries
 * split multi-byte characters between chunks.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedTextReader
{
    public static IEnumerable<string> MyReadLines(int bufferSize, Encoding encoding, Stream stream)
    {
        var buffer = new byte[bufferSize];
        var decoder = encoding.GetDecoder();
        // Sized for the worst case, so any full buffer decodes into it.
        var chars = new char[encoding.GetMaxCharCount(bufferSize)];
        int readCount;
        while ((readCount = stream.Read(buffer, 0, bufferSize)) > 0)
        {
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, readCount, chars, 0));
        }
        // Flushing with no input emits bytes still held from an incomplete final character.
        var charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0)
        {
            yield return new string(chars, 0, charsLeft);
        }
    }
}
