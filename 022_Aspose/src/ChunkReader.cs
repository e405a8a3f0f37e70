/*
 * Lazily decodes a stream into strings, one per read of up to chunkSize bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkReader
{
    public static IEnumerable<string> ReadChunks(
        Stream stream,
        int chunkSize,
        Encoding encoding)
    {
        byte[] buffer;
        int count;
        buffer =
            new byte[chunkSize];
        // A single decoder spans all reads, so a multi-byte character split between chunks is
        // carried over.
        Decoder decoder = encoding.GetDecoder();
        char[] chars = new char[encoding.GetMaxCharCount(chunkSize)];
        while ((count = stream.Read(buffer, 0, chunkSize)) > 0)
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
        // Flushing releases bytes the decoder still holds when the stream ends.
        int charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0)
            yield return new string(chars, 0, charsLeft);
    }
}
