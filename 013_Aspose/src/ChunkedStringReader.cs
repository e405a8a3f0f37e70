/*
 * Decodes a stream in fixed-size byte reads and lazily yields one string per read chunk, not per
 * text line, then flushes leftover decoder state.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedStringReader
{
    public static IEnumerable<string> ReadLines(Stream stream, Encoding encoding, int chunkSize)
    {
        var array = new byte[chunkSize];
        // One decoder spans all reads, so a multi-byte character split across chunks is held back
        // and finished on the next read.
        var decoder = encoding.GetDecoder();
        var buffer = new char[encoding.GetMaxCharCount(chunkSize)];
        int chars;
        string line;
        int count;
        while ((count = stream.Read(array, 0, chunkSize)) > 0)
        {
            chars = decoder.GetChars(array, 0, count, buffer, 0);
            line = new string(buffer, 0, chars);
            yield return line;
        }
        // Flushing emits whatever bytes the decoder still holds from an incomplete trailing
        // sequence.
        chars = decoder.GetChars(array, 0, 0, buffer, 0, true);
        if (chars > 0)
        {
            yield return new string(buffer, 0, chars);
        }
    }
}
